using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Base of every test class, so that its static constructor runs before any test. Every test
    /// runs in a temporary folder: Mono's registry store (MONO_REGISTRY_PATH), the event log and
    /// the C:\yyyyMM log files land there, never in the machine's own store.
    /// </summary>
    public abstract class Sandbox
    {
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));

        static Sandbox()
        {
            Directory.CreateDirectory(Dir);
            if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Dir, "registry"));
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Dir, "eventlog"));
            Environment.CurrentDirectory = Dir;
        }

        /// <summary>Runs action with the console's output captured and returns that output.</summary>
        public static string Output(Action action)
        {
            TextWriter old = Console.Out;
            StringWriter sw = new StringWriter();
            Console.SetOut(sw);
            try { action(); }
            finally { Console.SetOut(old); }
            return sw.ToString();
        }

        /// <summary>Calls a program's private static Main(string[]).</summary>
        public static string RunMain(Type program, params string[] args)
        {
            return Output(() => program.GetMethod("Main", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { args }));
        }
    }
}
