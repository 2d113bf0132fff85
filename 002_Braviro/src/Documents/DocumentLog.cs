/*
 * Root log entry for one document, labelled with a generated unique id. Its definition lists only
 * SELF, which SetDocumentPrefix sets to prefix plus name.
 */
using DorriNix;

namespace Documents
{
    class DocumentLog : LogEntry
    {
        private const string DocumentTag = "LOG_DOCUMENT";


        internal LogWriter Writer;
        private static LogDefinition definition = new LogDefinition("LOG_DOCUMENT");


        internal DocumentLog(LogWriter writer) : base(writer, GenerateUniqueId(), definition)
        {
            Writer = writer;
        }


        internal void SetDocumentPrefix(string prefix, string name)
        {
            name = prefix + name;
            this.SetSelf(name);
        }
    }
}
