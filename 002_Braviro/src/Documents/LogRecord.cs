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
            // "HH" is the 24-hour clock, so no AM/PM marker is needed.
            this.SetAttribute("LOG_DATE", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }
}
