/*
 * One named value of a log entry, rendered as key, opening tag, escaped value and closing tag,
 * which LogEntry.Serialize concatenates.
 */
using DorriNix;
using System;

namespace Documents
{
    class LogField
    {
        internal const string Delimiter = "¶";
        internal const string EndTag = "¶!#";
        internal const string ClosingTag = "¶#%";
        internal const string OpeningTag = "¶%'";
        internal const string PrivateDataMarker = "%%PRIVATE-DATA-CHAR%%";
        private LogEntryBase owner;
        protected string Key = "";


        internal string Value = "";


        internal LogField(LogEntryBase entry, string key)
        {
            owner = entry;
            this.Key = key;
        }


        internal string GetEscapedValue()
        {
            // Each ¶ in the value becomes the marker, so a rendered value cannot contain the
            // character that starts every tag.
            return this.Value.Replace(Delimiter, PrivateDataMarker);
        }


        internal string Render()
        {
            return this.Key + "¶%'" + this.GetEscapedValue() + "¶#%";
        }
    }
}
