using System;
using System.Diagnostics;

namespace Galdelio.Activation.Client
{
    /// <summary>
    /// Writes the library's messages to the Application event log under its own source. The
    /// callers write from inside their catch blocks, so a failed write is swallowed here.
    /// </summary>
    public static class Log
    {
        public static void WriteEventLog(string message, EventLogEntryType type)
        {
            try
            {
                // WriteEntry creates the source on first use, which needs administrative rights.
                EventLog.WriteEntry("GaldelioActivationClient", message, type);
            }
            catch (Exception)
            {
            }
        }
    }
}
