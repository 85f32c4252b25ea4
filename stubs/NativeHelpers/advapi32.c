/* Stand-in for the advapi32.dll functions that RegOperation.RegistryInterop (006) calls.
 * NativeHelpers.csproj builds it into out/libadvapi32.so. The privilege calls succeed. RegLoadKey
 * mounts a hive, which here is a folder in Mono's registry layout (lower-case key folders,
 * values.xml), as HKEY_USERS\<name> by a link in the Users folder of Mono's store
 * ($MONO_REGISTRY_PATH, else /etc/mono/registry); RegUnLoadKey removes the link. */
#define _GNU_SOURCE
#include <ctype.h>
#include <errno.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

int LookupPrivilegeValue(const char *lpsystemname, const char *lpname, void *lpLuid)
{
    return 1;
}

int OpenProcessToken(int ProcessHandle, int DesiredAccess, int *tokenhandle)
{
    *tokenhandle = ProcessHandle;
    return 1;
}

int AdjustTokenPrivileges(int tokenhandle, int disableprivs, void *Newstate, int bufferlength, int PreviousState, int Returnlength)
{
    return 1;
}

/* The folder of HKEY_USERS\subKey in Mono's store; the Users folder is made when missing. */
static void usersKey(char *path, size_t size, const char *subKey)
{
    const char *store = getenv("MONO_REGISTRY_PATH");
    char *p;
    snprintf(path, size, "%s/Users", store ? store : "/etc/mono/registry");
    mkdir(path, 0755);
    p = path + strlen(path);
    snprintf(p, size - (p - path), "/%s", subKey);
    for (; *p; p++)
        *p = tolower((unsigned char)*p);
}

/* hKey is HKEY_USERS, the only root the callers pass. */
int RegLoadKey(unsigned int hKey, const char *lpSubKey, const char *lpFile)
{
    char path[PATH_MAX], file[PATH_MAX];
    if (!realpath(lpFile, file))
        return errno;
    usersKey(path, sizeof path, lpSubKey);
    return symlink(file, path) == 0 ? 0 : errno;
}

int RegUnLoadKey(unsigned int hKey, const char *lpSubKey)
{
    char path[PATH_MAX];
    usersKey(path, sizeof path, lpSubKey);
    return unlink(path) == 0 ? 0 : errno;
}
