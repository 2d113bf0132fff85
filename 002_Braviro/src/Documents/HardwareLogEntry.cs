/*
 * Dated child entry under a DocumentLog, scoped LOG_HARDWARE, whose SELF holds the given message
 * and whose LOG_DATE holds the time.
 */
using DorriNix;

namespace Documents
{
    class HardwareLogEntry : LogRecord
    {
        private const string HardwareTag = "LOG_HARDWARE";

        internal HardwareLogEntry(DocumentLog document,string message) : base(document, message, definition)
        {
        }
        private static DateLogDefinition definition = new DateLogDefinition(HardwareTag);
    }
}
