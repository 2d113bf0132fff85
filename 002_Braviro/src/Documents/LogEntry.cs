/*
 * A log entry with one field per attribute of its definition. It adds itself to its file's Logs
 * when constructed and serializes to a delimited text record.
 */
using DorriNix;
using System;
using System.Collections.Generic;

namespace Documents
{
    class LogEntry : LogEntryBase
    {
        private static int idCounter = 100000;
        protected internal LogFileBase File;

        private Dictionary<string, LogField> fields = new Dictionary<string, LogField>();

        internal static string GenerateUniqueId(params string[] parts)
        {
            // The counter starts at 100000, so the first id ends in 100001. The id is that counter
            // appended to a timestamp and six random letters.
            idCounter++;
            return FenviNia.AppHelpers.JoinWith(parts, ".") + DateTime.Now.ToString("yyMMddhhmmss") + FenviNia.AppHelpers.RandomLetters(6) + idCounter;
        }

        internal LogEntry(LogFileBase _file, string label, LogDefinition attributeBuilder)
        {
            Scope = attributeBuilder.Identifier;
            Label = label;
            File = _file;
            // This registration keeps entries alive even when they are created with a discarded
            // new expression, as LogWriter does.
            File.Logs.Add(this);
            foreach (string enAttribute in attributeBuilder.Attributes)
                fields.Add(enAttribute, new LogField(this, enAttribute));
        }

        internal void SetSelf(string value)=>SetAttribute("SELF", value);
        

        protected void SetAttribute(string key, string value)
        {
            // Throws KeyNotFoundException for a key that the definition did not list.
            fields[key].Value = value;
        }

        internal string Serialize()
        {
            string enLog = GetEscapedKey();
            foreach (LogField enAttribute in fields.Values)
                enLog += enAttribute.Render();
            return enLog + "¶!#" ;
        }
    }
}
