/*
 * Dated child entry under a DocumentLog, scoped LOG_ERROR, whose SELF holds the error text and
 * whose LOG_DATE holds the creation time.
 */
using DorriNix;

namespace Documents
{
    class ErrorLogEntry : LogRecord
    {
        private const string ErrorTag = "LOG_ERROR";


        internal ErrorLogEntry(DocumentLog document, string error) : base(document, error, definition)
        {
        }


        private static DateLogDefinition definition = new DateLogDefinition(ErrorTag);
    }
}
