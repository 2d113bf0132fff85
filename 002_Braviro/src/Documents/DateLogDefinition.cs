/*
 * A log definition whose attributes run SELF, the given ones, PARENT, then LOG_DATE, for dated
 * child entries.
 */
using DorriNix;

namespace Documents
{
    class DateLogDefinition : ParentLogDefinition
    {
        internal const string DateTag = "LOG_DATE";


        internal DateLogDefinition(string identifier,params string[] _attributes) : base(identifier,_attributes)
        {
            Attributes.Add(DateTag);
        }
    }
}
