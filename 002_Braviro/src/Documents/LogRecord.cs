using DorriNix;
using System;

namespace Documents
{
    abstract class LogRecord : ChildLogEntry
    {
        /// <summary>
        /// The label is a fresh id; the message text itself goes in SELF.
        /// </summary>
        internal LogRecord(DocumentLog document, string self, DateLogDefinition definition) : base(document, LogEntry.GenerateUniqueId(), definition)
        {
            this.SetSelf(self);
            // "hh" is the 12-hour clock with no AM/PM marker.
            this.SetAttribute("LOG_DATE", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
        }
    }
}
