// Stand-in for the setup host (the part of Windows Installer / installutil that runs an assembly's
// installers), because Mono's installutil does not run them and its Installer.Install is empty.
// InstallHost.exe [/u] [/key=value ...] assembly.dll: gives each [RunInstaller(true)] installer in
// the assembly a Context made from the arguments and raises BeforeInstall and AfterInstall, or
// with /u BeforeUninstall and AfterUninstall.
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Linq;
using System.Reflection;

namespace InstallHost
{
    static class Program
    {
        static void Main(string[] args)
        {
            string[] options = args.Take(args.Length - 1).ToArray();
            string[] events = options.Contains("/u") ? new[] { "OnBeforeUninstall", "OnAfterUninstall" } : new[] { "OnBeforeInstall", "OnAfterInstall" };
            foreach (Type type in Assembly.LoadFrom(args[args.Length - 1]).GetExportedTypes())
            {
                RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
                if (run == null || !run.RunInstaller || !typeof(Installer).IsAssignableFrom(type))
                    continue;
                Installer installer = (Installer)Activator.CreateInstance(type);
                // Mono's InstallContext keeps each argument whole, so the host splits /key=value itself.
                installer.Context = new InstallContext();
                foreach (string[] pair in options.Select(o => o.TrimStart('/').Split(new[] { '=' }, 2)).Where(p => p.Length == 2))
                    installer.Context.Parameters[pair[0]] = pair[1];
                foreach (string name in events)
                {
                    Console.WriteLine("{0}: {1}", type.Name, name.Substring(2));
                    typeof(Installer).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(installer, new object[] { new Hashtable() });
                }
            }
        }
    }
}
