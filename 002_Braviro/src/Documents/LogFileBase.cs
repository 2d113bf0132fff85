/*
 * Base class for a log file. LogEntry constructors append to Logs, and Serialize concatenates each
 * entry's record in creation order.
 */
using DorriNix;
using System.Collections.Generic;
using System.IO;

namespace Documents
{
    abstract class LogFileBase
    {
        private static string logDirectory = FenviNia.AppHelpers.ApplicationDirectory + "\\Logs";


        internal List<LogEntry> Logs = new List<LogEntry>();


        protected LogFileBase()
        {
        }

        protected LogFileBase(string path)
        {
            File.ReadAllText(path);
        }

        protected void WriteFile(string path)
        {

        }


        internal string Serialize()
        {
            string enLogText = "";
            // An empty Logs list yields an empty string.
            foreach (LogEntry enLog in this.Logs)
                enLogText += enLog.Serialize();
            return enLogText;
        }
    }
}
