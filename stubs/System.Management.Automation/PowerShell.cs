// Stand-in for Windows PowerShell's System.Management.Automation (PowerShell, PSObject), which no
// package serves for .NET Framework 4.8. The script is handed to pwsh, the PowerShell tool that
// the README's setup installs in .tools/ beside out/ (or the pwsh on PATH); each line it writes
// to standard output comes back as one PSObject. Its errors go to this process's error stream.
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace System.Management.Automation
{
    public class PSObject
    {
        private readonly object baseObject;

        public PSObject(object obj)
        {
            baseObject = obj;
        }

        public override string ToString()
        {
            return baseObject.ToString();
        }
    }

    public class PowerShell : IDisposable
    {
        private readonly StringBuilder script = new StringBuilder();

        public static PowerShell Create()
        {
            return new PowerShell();
        }

        public PowerShell AddScript(string text)
        {
            script.AppendLine(text);
            return this;
        }

        public Collection<PSObject> Invoke()
        {
            string tool = Path.Combine(Path.GetDirectoryName(typeof(PowerShell).Assembly.Location), "..", ".tools", "pwsh");
            ProcessStartInfo start = new ProcessStartInfo(File.Exists(tool) ? tool : "pwsh",
                "-NoLogo -NoProfile -NonInteractive -EncodedCommand " + Convert.ToBase64String(Encoding.Unicode.GetBytes(script.ToString())));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            Collection<PSObject> output = new Collection<PSObject>();
            using (Process pwsh = Process.Start(start))
            {
                string line;
                while ((line = pwsh.StandardOutput.ReadLine()) != null)
                    output.Add(new PSObject(line));
                pwsh.WaitForExit();
            }
            return output;
        }

        public IAsyncResult BeginInvoke()
        {
            return Task.Run(() => Invoke());
        }

        public Collection<PSObject> EndInvoke(IAsyncResult asyncResult)
        {
            return ((Task<Collection<PSObject>>)asyncResult).Result;
        }

        public void Dispose()
        {
        }
    }
}
