/*
 * Pairs a key with its alias, which is either given directly or looked up in the translations of a
 * ReferenceData.
 */
namespace Documents
{
    class AliasEntry
    {
        internal string Alias;
        internal string Key;
        private ReferenceData referenceData;

        internal AliasEntry(string key, string _alias)
        {
            Key = key;
            Alias = _alias;
        }

        internal AliasEntry(ReferenceData _myEnv, string key)
        {
            referenceData = _myEnv;
            Key = key;
            LoadAlias();
        }

        /// <summary>
        /// This needs the ReferenceData constructor; when Translations is null the alias is left
        /// unchanged.
        /// </summary>
        internal void LoadAlias()
        {
            if (referenceData.Translations != null)
            {
                Alias = referenceData.Translations[Key];
            }
        }
    }
}
