/* Stand-in for FileOperationWithPriviledge.dll, the native helper that FileOperation (008) calls
 * to copy, delete, find and take over files with raised privileges. NativeHelpers.csproj builds
 * it into out/libFileOperationWithPriviledge.so. Paths are used as the C# side passes them; a
 * folder and a file name are joined with a backslash as on Windows, which here is an ordinary
 * character in a name, just as Mono treats the same strings on the C# side. A file found by
 * listing a folder is reported under the path it was listed at, so that it opens. */
#define _GNU_SOURCE
#include <dirent.h>
#include <fcntl.h>
#include <ftw.h>
#include <regex.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

int DeleteFileWithPrivilege(const char *filename)
{
    return unlink(filename) == 0;
}

/* Copies src\name to dst\name with the source's permissions. */
static int copy(const char *src, const char *dst, const char *name)
{
    char from[4096], to[4096], b[65536];
    struct stat st;
    int in, out, n = 0;
    snprintf(from, sizeof from, "%s\\%s", src, name);
    snprintf(to, sizeof to, "%s\\%s", dst, name);
    if ((in = open(from, O_RDONLY)) < 0)
        return 0;
    fstat(in, &st);
    if ((out = open(to, O_WRONLY | O_CREAT | O_TRUNC, st.st_mode & 0777)) >= 0)
        while ((n = read(in, b, sizeof b)) > 0 && write(out, b, n) == n)
            ;
    close(in);
    return out >= 0 && close(out) == 0 && n == 0;
}

int CopyFileWithPrivilege(const char *srcPath, const char *dstPath, const char *fileName)
{
    return copy(srcPath, dstPath, fileName);
}

int copyFileWithoutPrivilege(const char *srcPath, const char *dstPath, const char *fileName)
{
    return copy(srcPath, dstPath, fileName);
}

static int removeEntry(const char *path, const struct stat *st, int flag, struct FTW *ftw)
{
    return remove(path);
}

/* Removes the folder with its whole tree. */
int DeleteDirectoryWithPrivilege(const char *directory)
{
    return nftw(directory, removeEntry, 16, FTW_DEPTH | FTW_PHYS) == 0;
}

/* Looks through dir and its subfolders in name order for the first file whose whole name
 * matches re; its path goes into buf, the caller's 255-character StringBuilder. */
static int find(const char *dir, regex_t *re, char *buf)
{
    struct dirent **e;
    struct stat st;
    char path[4096];
    int n = scandir(dir, &e, NULL, alphasort), i, found = 0;
    for (i = 0; i < n; i++) {
        snprintf(path, sizeof path, "%s/%s", dir, e[i]->d_name);
        if (!found && stat(path, &st) == 0) {
            if (S_ISDIR(st.st_mode))
                found = strcmp(e[i]->d_name, ".") && strcmp(e[i]->d_name, "..") && find(path, re, buf);
            else if (regexec(re, e[i]->d_name, 0, NULL, 0) == 0)
                found = snprintf(buf, 255, "%s", path) > 0;
        }
        free(e[i]);
    }
    if (n >= 0)
        free(e);
    return found;
}

int FindSpecifiedFileUnderDirectory(const char *directory, const char *regexp, char *buf)
{
    char whole[4096];
    regex_t re;
    int found;
    snprintf(whole, sizeof whole, "^(%s)$", regexp);
    if (regcomp(&re, whole, REG_EXTENDED | REG_NOSUB) != 0)
        return 0;
    found = find(directory, &re, buf);
    regfree(&re);
    return found;
}

/* The file becomes the caller's. */
int TakeFileOwnership(const char *dstPath)
{
    return chown(dstPath, geteuid(), getegid()) == 0;
}
