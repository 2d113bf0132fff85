/*
 * Holds one alias paired with a target string, both fixed by the constructor.
 */
using Evsalio;
using FenviNia;

namespace Braviro
{
    class AliasEntry
    {
        internal string Alias;
        internal string Target;
        internal AliasEntry(string _alias, string item)
        {
            Alias = _alias;
            Target = item;
        }
    }
}
