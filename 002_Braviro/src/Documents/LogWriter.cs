/*
 * Collects one session's log entries in memory under a file name fixed at creation time. Error and
 * query entries hang off per-document roots obtained from GetOrCreateDocument.
 */
using DorriNix;
using System;
using System.Collections.Generic;
using System.IO;

namespace Documents
{
    class LogWriter : LogFileBase
    {
        static string logDirectory = FenviNia.AppHelpers.ApplicationDirectory + "\\Logs";
        /// <summary>
        /// Built once, when the writer is created, with an .lg extension.
        /// </summary>
        string fileName = "\\" + DateTime.Now.ToString("yyMMddhhmmss") + ".lg";
        internal Dictionary<string, DocumentLog> DocumentsByKey = new Dictionary<string, DocumentLog>();


        internal LogWriter()
        {
        }


        internal DocumentLog GetOrCreateDocument(string prefix, string name, bool create)
        {
            string key = prefix + name;
            // A document already stored under the same prefix-plus-name key is returned first.
            if (this.DocumentsByKey.ContainsKey(key))
                return this.DocumentsByKey[key];
            
            // An empty name with create false returns null. With create true, an unnamed document
            // is made and its SELF stays empty.
            if ((name != "" || create))
            {
                DocumentLog enDocument = new DocumentLog(this);
                if (name != "")
                    enDocument.SetDocumentPrefix(prefix, name);
                return enDocument;
            }
            return null;
        }

        internal void Flush()
        {
            // The Logs directory is created on demand before the file is written.
            if (!Directory.Exists(logDirectory))
                Directory.CreateDirectory(logDirectory);
            WriteFile(logDirectory + fileName);
        }

        internal void WriteErrorLog(string prefix, string name, string error)
        {
            // The entry survives because its constructor adds it to this writer's Logs. The name
            // must be non-empty or already stored, because a null document fails inside the entry
            // constructor.
            new ErrorLogEntry(this.GetOrCreateDocument(prefix, name, false), error);
        }

        internal void WriteQueryLog(string prefix, string name, string query)
        {
            new QueryLogEntry(this.GetOrCreateDocument(prefix, name, false), query);
        }

        internal static List<string> ListLogFiles()
        {
            // Returns bare file names; Directory.GetFiles throws if the Logs directory does not
            // exist yet.
            string[] files = Directory.GetFiles(logDirectory);
            List<string> fileNames = new List<string>();
            foreach (string filePath in files)
            {
                string fileName = Path.GetFileName(filePath);
                fileNames.Add(fileName);
            }
            return fileNames;
        }
    }
}
