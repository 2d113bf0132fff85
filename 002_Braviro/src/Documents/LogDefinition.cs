/*
 * Names a log scope and the attribute keys its entries receive. SELF always comes first, followed
 * by the given attributes; subclasses append more keys after those.
 */
using DorriNix;
using System.Collections.Generic;

namespace Documents
{
    class LogDefinition
    {
        internal const string SelfTag = "SELF";


        internal string Identifier;
        internal List<string> Attributes = new List<string>();


        internal LogDefinition(string identifier, params string[] _attributes)
        {
            Identifier = identifier;
            Attributes.Add(SelfTag);
            Attributes.AddRange(_attributes);
        }
    }
}
