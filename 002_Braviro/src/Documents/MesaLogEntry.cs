/*
 * Dated child entry under a DocumentLog, scoped LOG_MESA, whose SELF holds the message and whose
 * LOG_DATE holds the time.
 */
using DorriNix;

namespace Documents
{
    class MesaLogEntry : LogRecord
    {
        private const string MesaTag = "LOG_MESA";
        
        internal MesaLogEntry(DocumentLog document,string message) : base(document, message, definition)
        {
        }
        private static DateLogDefinition definition = new DateLogDefinition(MesaTag);
    }
}
