/*
 * Collects DocumentLine entries under one alias item string, which the constructor sets. Entries
 * starts empty.
 */
using System.Collections.Generic;
using System.Data.Common;
using Norletia;
using FenviNia;

namespace Documents
{
    class AliasGroup
    {
        internal List<DocumentLine> Entries = new List<DocumentLine>();
        internal string AliasItem = "";

        public AliasGroup(string _aliasItem)
        {
            this.AliasItem = _aliasItem;
        }
    }
}
