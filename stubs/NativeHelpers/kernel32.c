/* Stand-in for kernel32.dll's GetCurrentProcess, called by RegOperation.RegistryInterop (006).
 * NativeHelpers.csproj builds it into out/libkernel32.so. Mono's /etc/mono/config maps every
 * kernel32.dll import to its own executable, so RegOperation.dll.config (copied beside
 * RegOperation.dll) sends RegOperation's kernel32.dll here. It exports nothing else: the
 * activation client (002) imports other kernel32.dll functions and takes a missing entry point as
 * "not there". */

/* The pseudo handle that stands for the current process, (HANDLE)-1. */
int GetCurrentProcess(void)
{
    return -1;
}
