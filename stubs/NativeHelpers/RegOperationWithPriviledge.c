/* Stand-in for RegOperationWithPriviledge.dll, the native helper that RegOperation (006) and the
 * registry rule checks of Customization (005) call to change and list registry keys with raised
 * privileges. NativeHelpers.csproj builds it into out/libRegOperationWithPriviledge.so. It acts
 * on Mono's own registry, the one the C# code reads: every entry point calls
 * Microsoft.Win32.RegistryKey through Mono's embedding API (the mono executable exports mono_*).
 * Roots are named as the callers pass them: hklm, HKLM or HKEY_LOCAL_MACHINE, and likewise HKCU,
 * HKCR and HKU. */
#include <string.h>
#include <strings.h>
#include <mono/metadata/appdomain.h>
#include <mono/metadata/debug-helpers.h>
#include <mono/metadata/object.h>

/* Calls a corlib method such as "Microsoft.Win32.RegistryKey:Close()"; its result goes into
 * *ret when ret is given. Returns 0 when the method throws. */
static int call(const char *method, void *obj, void **args, MonoObject **ret)
{
    MonoMethodDesc *desc = mono_method_desc_new(method, 1);
    MonoMethod *m = mono_method_desc_search_in_image(desc, mono_get_corlib());
    MonoObject *exc = NULL, *r;
    mono_method_desc_free(desc);
    r = mono_runtime_invoke(m, obj, args, &exc);
    if (ret)
        *ret = exc ? NULL : r;
    return exc == NULL;
}

static MonoString *str(const char *s)
{
    return mono_string_new(mono_domain_get(), s);
}

/* Opens root\subkey, or creates it when create is set; NULL when it is not there. */
static MonoObject *openKey(const char *hkey, const char *subkey, int create)
{
    static const char *roots[][2] = {
        { "HKCR", "HKEY_CLASSES_ROOT" }, { "HKCU", "HKEY_CURRENT_USER" },
        { "HKLM", "HKEY_LOCAL_MACHINE" }, { "HKU", "HKEY_USERS" } };
    int hive = 0, view = 0, writable = 1;
    void *args[2] = { &hive, &view };
    MonoObject *base, *key;
    while (hive < 4 && strcasecmp(hkey, roots[hive][0]) && strcasecmp(hkey, roots[hive][1]))
        hive++;
    if (hive == 4)
        return NULL;
    hive += (int)0x80000000; /* RegistryHive.ClassesRoot, CurrentUser, LocalMachine, Users */
    call("Microsoft.Win32.RegistryKey:OpenBaseKey(Microsoft.Win32.RegistryHive,Microsoft.Win32.RegistryView)", NULL, args, &base);
    args[0] = str(subkey);
    args[1] = &writable;
    call(create ? "Microsoft.Win32.RegistryKey:CreateSubKey(string)" : "Microsoft.Win32.RegistryKey:OpenSubKey(string,bool)", base, args, &key);
    return key;
}

/* Sets one value of root\subkey, making the key when missing, and closes the key. */
static int setValue(const char *hkey, const char *subkey, const char *item, MonoObject *value, int kind)
{
    MonoObject *key = openKey(hkey, subkey, 1);
    void *args[3] = { str(item), value, &kind };
    int ok = key && call("Microsoft.Win32.RegistryKey:SetValue(string,object,Microsoft.Win32.RegistryValueKind)", key, args, NULL);
    if (key)
        call("Microsoft.Win32.RegistryKey:Close()", key, NULL, NULL);
    return ok;
}

int UpdateStringValueWithPriviledge(const char *hkey, const char *subkey, const char *item, const char *value, int size)
{
    return setValue(hkey, subkey, item, (MonoObject *)str(value), 1 /* RegistryValueKind.String */);
}

int UpdateIntegerValueWithPriviledge(const char *hkey, const char *subkey, const char *item, unsigned int value)
{
    return setValue(hkey, subkey, item, mono_value_box(mono_domain_get(), mono_get_int32_class(), &value), 4 /* DWord */);
}

/* Runs method (a RegistryKey method taking a name and a bool) with name on root\subkey. */
static int onKey(const char *hkey, const char *subkey, const char *method, const char *name)
{
    MonoObject *key = openKey(hkey, subkey, 0);
    int no = 0;
    void *args[2] = { str(name), &no };
    int ok = key && call(method, key, args, NULL);
    if (key)
        call("Microsoft.Win32.RegistryKey:Close()", key, NULL, NULL);
    return ok;
}

/* Removes the value item under subkey. */
int DeleteKeyWithPriviledge(const char *hkey, const char *subkey, const char *item)
{
    return onKey(hkey, subkey, "Microsoft.Win32.RegistryKey:DeleteValue(string,bool)", item);
}

/* Removes key under subkeypar with its whole tree. */
int DeleteKeyTreeWithPriviledge(const char *hkey, const char *subkeypar, const char *key)
{
    return onKey(hkey, subkeypar, "Microsoft.Win32.RegistryKey:DeleteSubKeyTree(string,bool)", key);
}

/* Writes the names that method lists for root\subkey into buf as one comma-separated list, a
 * comma inside a name doubled, within size bytes; returns the number of names. */
static int list(const char *hkey, const char *subkey, const char *method, char *buf, int size)
{
    MonoObject *key = openKey(hkey, subkey, 0);
    MonoObject *names = NULL;
    int n = 0, i, count;
    if (key)
        call(method, key, NULL, &names);
    count = names ? mono_array_length((MonoArray *)names) : 0;
    for (i = 0; i < count; i++) {
        char *s = mono_string_to_utf8(mono_array_get((MonoArray *)names, MonoString *, i)), *c;
        if (i > 0 && n < size - 1)
            buf[n++] = ',';
        for (c = s; *c && n < size - 1; c++) {
            buf[n++] = *c;
            if (*c == ',' && n < size - 1)
                buf[n++] = ',';
        }
        mono_free(s);
    }
    buf[n] = 0;
    if (key)
        call("Microsoft.Win32.RegistryKey:Close()", key, NULL, NULL);
    return count;
}

int QuerySubkey(const char *hkey, const char *subkey, char *keys, int size)
{
    return list(hkey, subkey, "Microsoft.Win32.RegistryKey:GetSubKeyNames()", keys, size);
}

int QueryValue(const char *hkey, const char *subkey, char *value, int size)
{
    return list(hkey, subkey, "Microsoft.Win32.RegistryKey:GetValueNames()", value, size);
}
