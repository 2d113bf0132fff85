/*
 * Dated child entry under a DocumentLog, scoped LOG_QUERY, whose SELF holds the query text and
 * whose LOG_DATE holds the time.
 */
using DorriNix;

namespace Documents
{
    class QueryLogEntry : LogRecord
    {
        private const string QueryTag = "LOG_QUERY";


        internal QueryLogEntry(DocumentLog document, string query) : base(document, query, definition)
        {
        }


        private static DateLogDefinition definition = new DateLogDefinition(QueryTag);
    }
}
