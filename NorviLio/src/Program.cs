using System;
using System.Windows.Forms;

namespace NorviLio
{
    static class Program
    {
        /// <summary>
        /// NorviLio.exe [SN PK]: step 1 shows the app download, step 2 the offline code entry.
        /// "Previous step" ends step 2 with Cancel and goes back to step 1; Exit ends the process.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            DialogResult result;
            do
            {
                new Form_AppDownloadIOS().ShowDialog();
                Form_SignInput form = new Form_SignInput();
                if (args.Length == 2)
                    form.SetSnPk(args[0], args[1]);
                result = form.ShowDialog();
            } while (result == DialogResult.Cancel);
        }
    }
}
