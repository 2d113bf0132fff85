/*
 * Abstract log entry owned by a LogWriter and labelled with a generated id; SetPrefixedSelf stores
 * prefix plus name in SELF.
 */
using DorriNix;

namespace Documents
{
    abstract class LogSection : LogEntry
    {
        internal LogWriter Writer;


        internal LogSection(LogWriter writer, LogDefinition definition) : base(writer, GenerateUniqueId(), definition)
        {
            Writer = writer;
        }


        internal void SetPrefixedSelf(string prefix, string name)
        {
            name = prefix + name;
            this.SetSelf(name);
        }
    }
}
