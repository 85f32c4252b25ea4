using System;
using System.IO;

namespace Generals
{
    /// <summary>
    /// Decodes a file holding Base64 text; GetOutContent gives the decoded bytes after
    /// Base64Decode.
    /// </summary>
    public class BaseDecode
    {
        private string file;
        private byte[] outContent;

        public BaseDecode(string file)
        {
            this.file = file;
        }

        public void Base64Decode()
        {
            outContent = Convert.FromBase64String(File.ReadAllText(file));
        }

        public byte[] GetOutContent()
        {
            return outContent;
        }
    }
}
