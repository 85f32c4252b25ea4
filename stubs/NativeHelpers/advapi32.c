/* Stand-in for the advapi32.dll functions that RegOperation.RegistryInterop (006) calls.
 * NativeHelpers.csproj builds it into out/libadvapi32.so. As on Windows, the token handle is
 * pointer-sized, TOKEN_PRIVILEGES is read in its native layout (count, then LUID and attributes
 * per entry), and RegLoadKey and RegUnLoadKey refuse with ERROR_PRIVILEGE_NOT_HELD until the
 * restore and backup privileges are enabled. RegLoadKey mounts a hive, which here is a folder in
 * Mono's registry layout (lower-case key folders, values.xml), as HKEY_USERS\<name> by a link in
 * the Users folder of Mono's store ($MONO_REGISTRY_PATH, else /etc/mono/registry); RegUnLoadKey
 * removes the link. */
#define _GNU_SOURCE
#include <ctype.h>
#include <errno.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define ERROR_PRIVILEGE_NOT_HELD 1314

/* The process token: its two privileges, by their LUID's low part, and whether each is enabled. */
static const char *names[] = { "SeBackupPrivilege", "SeRestorePrivilege" };
static int enabled[2];

int LookupPrivilegeValue(const char *lpsystemname, const char *lpname, int32_t *lpLuid)
{
    int i;
    for (i = 0; i < 2; i++)
        if (strcmp(lpname, names[i]) == 0) {
            lpLuid[0] = 17 + i;
            lpLuid[1] = 0;
            return 1;
        }
    return 0;
}

/* GetCurrentProcess's pseudo handle opens the token, whose handle is its address. */
int OpenProcessToken(intptr_t ProcessHandle, int DesiredAccess, void **tokenhandle)
{
    if (ProcessHandle != -1)
        return 0;
    *tokenhandle = enabled;
    return 1;
}

/* Newstate: a count, then per entry a LUID (low, high) and its attributes. An entry naming a
 * privilege the token has not ends the walk, as "not all assigned". */
int AdjustTokenPrivileges(void *tokenhandle, int disableprivs, uint32_t *Newstate, int bufferlength, int PreviousState, int Returnlength)
{
    uint32_t i, *e;
    if (tokenhandle != enabled)
        return 0;
    for (i = 0, e = Newstate + 1; i < Newstate[0]; i++, e += 3) {
        if (e[1] != 0 || e[0] < 17 || e[0] > 18)
            break;
        enabled[e[0] - 17] = !disableprivs && (e[2] & 2 /* SE_PRIVILEGE_ENABLED */);
    }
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
    if (!enabled[0] || !enabled[1])
        return ERROR_PRIVILEGE_NOT_HELD;
    if (!realpath(lpFile, file))
        return errno;
    usersKey(path, sizeof path, lpSubKey);
    return symlink(file, path) == 0 ? 0 : errno;
}

int RegUnLoadKey(unsigned int hKey, const char *lpSubKey)
{
    char path[PATH_MAX];
    if (!enabled[0] || !enabled[1])
        return ERROR_PRIVILEGE_NOT_HELD;
    usersKey(path, sizeof path, lpSubKey);
    return unlink(path) == 0 ? 0 : errno;
}
