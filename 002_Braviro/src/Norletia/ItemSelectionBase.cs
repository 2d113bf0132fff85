/*
 * Base for a record file that holds, per key, lists of allowed and refused item codes stored as
 * text with ";CODE;;" after each code. ResolveItem decides whether a code is allowed by looking in
 * both lists and, given ancestor keys, resolving the nearest ancestor recursively and recording
 * the result under the code. LoadCodes builds ValidCodes from the distinct categories of
 * VALID_ITEMS records and gathers the first halves of "x**,**y" categories into InvalidCodes.
 * Suffix switches lookups to a second set of record keys.
 */
using FenviNia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Norletia
{
    abstract class ItemSelectionBase : RecordFileBase
    {
        internal const string ValueKey = "VALUE";
        internal const string ValidItemsKey = "VALID_ITEMS";
        internal const string InvalidItemsKey = "INVALID_ITEMS";
        internal const string CodeSeparator = ";CODE;;";
        internal const string PairSeparator = "**,**";

        internal const string InstancePrefix = "INSTA::";
        internal const string ItemPrefix = "ITEM::";

        protected List<string> ValidCodes;
        protected List<string> InvalidCodes;
        private List<string> ddList = new List<string>();

        internal List<string> GetItemCodes(string cn)
        {
            List<string> r = new List<string>();

            InfoRecord dKeys = FindValidItem(cn);
            // Returns the entries that start with "ITEM::"; other entries in the same list are
            // dropped.
            string[] items = AppHelpers.SplitNonEmpty(dKeys.Value, ItemSelectionBase.CodeSeparator);
            foreach (string item in items)
            {
                if (item.IndexOf(ItemPrefix) == 0)
                    r.Add(item);
            }

            return r;
        }

        internal List<string> GetValidItems(List<string> _parentKeys)
        {
            List<InfoRecord> itemCheck = Find(ClassName, ItemSelectionBase.ValidItemsKey, "");
            List<string> l = new List<string>();
            foreach (InfoRecord item in itemCheck)
            {
                // Duplicate categories are kept once; _parentKeys receives each non-empty first
                // half once.
                if (l.IndexOf(item.Category) >= 0)
                    continue;

                l.Add(item.Category);

                if (_parentKeys == null)
                    continue;

                string check = FirstPart(item.Category);
                if (check != "" && _parentKeys.IndexOf(check) < 0)
                    _parentKeys.Add(check);
            }
            return l;
        }

        internal static string FirstPart(string value)
        {
            string[] items = AppHelpers.SplitNonEmpty(value, "**,**");
            // Exactly two pieces are needed: "A**,**B" gives "A" here and "B" from SecondPart,
            // while "A" alone gives "".
            if (items.Length == 2)
            {
                return items[0];
            }
            return "";
        }

        internal static string SecondPart(string value)
        {
            string[] items = AppHelpers.SplitNonEmpty(value, "**,**");
            if (items.Length == 2)
            {
                return items[1];
            }
            return "";
        }

        internal string Suffix = "";
        internal string InvalidCodesText = "";

        /// <summary>
        /// This constructor loads no codes; ValidCodes and InvalidCodes stay null until LoadCodes
        /// runs.
        /// </summary>
        internal ItemSelectionBase(string CLASS_STR) : base(CLASS_STR)
        { }

        internal void SaveSelection(string cn)
        {
            // The valid list is written empty and the invalid one from InvalidCodesText; with a
            // Suffix the same pair is also written under the suffixed keys.
            Add(ItemSelectionBase.ValidItemsKey, cn, "");

            Add(ItemSelectionBase.InvalidItemsKey, cn, InvalidCodesText);
            if (Suffix != "")
            {
                Add(ItemSelectionBase.ValidItemsKey + Suffix, cn, "");
                Add(ItemSelectionBase.InvalidItemsKey + Suffix, cn, InvalidCodesText);
            }
        }

        internal ItemSelectionBase(string CLASS_STR, string cn) : base(CLASS_STR, cn)
        {
            LoadCodes();
        }

        internal void LoadCodes()
        {
            InvalidCodes = new List<string>();
            ValidCodes = GetValidItems(InvalidCodes);
        }

        internal void ExportCodes(IList _cH, IList _cI, List<string> _invalidItems)
        {
            if (_cH != null)
            {
                foreach (string validItems in ValidCodes)
                    _cH.Add(validItems);
            }

            if (_cI != null)
            {
                foreach (string pKey in InvalidCodes)
                    _cI.Add(pKey);
            }

            if (_invalidItems != null)
                InvalidCodesText = string.Join(ItemSelectionBase.CodeSeparator, _invalidItems.ToArray()) + ItemSelectionBase.CodeSeparator;
        }

        internal InfoRecord FindValidItem(string cn)
        {
            return FindOrAdd(ValidItemsKey + Suffix, cn);
        }

        internal InfoRecord FindInvalidItem(string cn)
        {
            return FindOrAdd("INVALID_ITEMS" + Suffix, cn);
        }

        internal ResolveResult ResolveItem(string cn, string _keyStoreNoBack, List<string> parentKeyStore)
        {
            InfoRecord validDataKeys = FindValidItem(cn);
            // Membership is a text search for the code followed by the separator.
            bool isValid = validDataKeys.Value.IndexOf(_keyStoreNoBack + CodeSeparator) >= 0;
            if (isValid)
                return ResolveResult.EXIST_VALID;

            InfoRecord invalidDataKeys = FindInvalidItem(cn);
            bool isInvalid = invalidDataKeys.Value.IndexOf(_keyStoreNoBack + CodeSeparator) >= 0;
            if (isInvalid)
                return ResolveResult.EXIST_INVALID;

            // With no ancestor list the answer is NOTEXIST; an empty list ends the recursion as
            // EXIST_INVALID.
            if (parentKeyStore == null)
                return ResolveResult.NOTEXIST;

            if (parentKeyStore.Count == 0)
                return ResolveResult.EXIST_INVALID;

            List<string> parentKeyStoreRemoved = new List<string>();
            parentKeyStoreRemoved.AddRange(parentKeyStore);
            parentKeyStoreRemoved.RemoveAt(0);//The first key is gonna be checked recharging the method again


            // The nearest ancestor is resolved with the rest of the chain. For ITEM::7 with
            // ancestors [INSTA::3, INSTA::1], where only INSTA::1 is listed as valid, INSTA::3 and
            // then ITEM::7 are appended to the valid list and EXIST_VALID is returned.
            ResolveResult tagExist = ResolveItem(cn, parentKeyStore[0], parentKeyStoreRemoved);

            // Appending caches the outcome on the records, so the next lookup of this code stops
            // at the direct search.
            if (tagExist == ResolveResult.EXIST_VALID)
                validDataKeys.Value = validDataKeys.Value + _keyStoreNoBack + CodeSeparator;
            else
                invalidDataKeys.Value = invalidDataKeys.Value + _keyStoreNoBack + CodeSeparator;

            return tagExist;

        }

        internal bool IsItemAllowed(string cn, string pn)
        {
            // A product missing from the ItemTreeNode registry is never allowed.
            if (!ItemTreeNode.Nodes.ContainsKey(ItemSelectionBase.ItemPrefix + pn))
            {
                return false;
            }
            return ItemTreeNode.Nodes[ItemSelectionBase.ItemPrefix + pn].IsAllowed(this, cn);
        }
    }
}
