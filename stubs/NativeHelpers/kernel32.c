/* Stand-in for kernel32.dll's GetCurrentProcess and CloseHandle, called by
 * RegOperation.RegistryInterop (006). NativeHelpers.csproj builds it into out/libkernel32.so.
 * Mono's /etc/mono/config maps every kernel32.dll import to its own executable, so
 * RegOperation.dll.config (copied beside RegOperation.dll) sends RegOperation's kernel32.dll here.
 * It exports nothing else: the activation client (002) imports other kernel32.dll functions and
 * takes a missing entry point as "not there". */
#include <stdint.h>

/* The pseudo handle that stands for the current process, (HANDLE)-1. */
intptr_t GetCurrentProcess(void)
{
    return -1;
}

/* The token handle of advapi32's stand-in holds nothing to release. */
int CloseHandle(void *handle)
{
    return handle != 0;
}
