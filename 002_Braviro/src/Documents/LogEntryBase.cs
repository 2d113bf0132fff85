/*
 * Scope and label of a log entry, joined either as Scope::Label or as the serialized record
 * header.
 */
using DorriNix;

namespace Documents
{
    class LogEntryBase
    {
        internal const string Separator = "::";


        internal string GetKey() => this.Scope + "::" + this.Label;

        internal string GetEscapedKey() => this.Scope + "¶%'" + Label + "¶#%";


        protected string Scope = "";
        protected string Label = "";
    }
}
