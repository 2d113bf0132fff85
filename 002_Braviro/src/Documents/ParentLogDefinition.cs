/*
 * Log definition for child entries, listing SELF, the given attributes, then PARENT.
 */
using DorriNix;

namespace Documents
{
    class ParentLogDefinition : LogDefinition
    {
        internal const string ParentTag = "PARENT";


        internal ParentLogDefinition(string identifier, params string[] _attributes): base (identifier,_attributes)
        {
            Attributes.Add(ParentTag);
        }
    }
}
