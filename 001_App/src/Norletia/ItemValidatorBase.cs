/*
 * Keeps, per id, code strings in the data store where each code is followed by CodeSeparator, in a
 * valid and an invalid record whose keys gain the suffix when one is set. ValidateItem looks a
 * path up in both records and, when it is in neither, resolves it through the remaining paths and
 * caches the outcome in one of them. The two-argument constructor fills validItems and extraItems;
 * with the one-argument constructor both stay null until InitializeLists runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using FenviNia;

namespace Norletia {
	abstract class ItemValidatorBase: DataStore
	{
		internal const string ValueKey="VALUE";
		internal const string ValidItemsKey="VALID_ITEMS";
		internal const string InvalidItemsKey="INVALID_ITEMS";
		internal const string CodeSeparator=";CODE;;";
		internal const string PairSeparator="**,**";
		internal const string InstaPrefix="INSTA::";
		internal const string ItemPrefix="ITEM::";
		protected List<string> validItems;
		protected List<string> extraItems;
		internal string suffix ="";
		internal string invalidCodeList ="";
		private List<string> suffixItems= new List<string>();


		internal List<string> GetItemCodes(string id) {
			List<string> strs=new List<string>();
			DataRecord node =FindValidRecord(id);
			string[] arr = AppHelpers.SplitRemovingEmpty(node.Value, CodeSeparator);
			foreach (string codigo in arr) {
				if (codigo.IndexOf(ItemPrefix)==0) {
					strs.Add(codigo);
				}
			}
			return strs;
		}
		
		internal List<string> LoadValidItems(List<string> descList) {
			List<DataRecord> nodes = FindRecordsByGroup(ClassName, ValidItemsKey, "");
			List<string> strs=new List<string>();
			foreach(DataRecord node in nodes) {
				if(strs.IndexOf(node.Name)<0) {
					strs.Add(node.Name);
					if (descList!=null) {
						string desc=GetValuePart(node.Name);
						// descList gathers each distinct non-empty description part of the item
						// names.
						if (desc!="" && descList.IndexOf(desc)<0) {
							descList.Add(desc);
						}
					}
				}
			}
			return strs;
		}
		
		
		internal static string GetValuePart(string item) {
			string[] result=AppHelpers.SplitRemovingEmpty(item, PairSeparator);
			// "Desc**,**Code" gives "Desc" here and "Code" from GetCodePart; any other part count
			// gives "".
			if (result.Length==2) {
				return result[0];
			}
			return "";
		}
		
		internal static string GetCodePart(string item) {
			string[] result=AppHelpers.SplitRemovingEmpty(item, PairSeparator);
			if (result.Length==2) {
				return result[1];
			}
			return "";
		}
		
		internal void PersistItemRecord(string id) {
			AddRecordByName(ValidItemsKey, id, "");
			AddRecordByName(InvalidItemsKey, id, invalidCodeList);
			if (suffix!="") {
				AddRecordByName(ValidItemsKey+suffix, id, "");
				AddRecordByName(InvalidItemsKey+suffix, id, invalidCodeList);
			}
		}
		
		internal void CopyLists(IList values, IList invalues, List<string> codes)
		{
			if (values!=null) {
				foreach(string value in validItems){
					values.Add(value);
				}
			}
			if (invalues!=null) {
				foreach(string invalue in extraItems){
					invalues.Add(invalue);
				}
			}
			if (codes!=null) {
				// Every code gets a trailing separator, so ["a","b"] gives "a;CODE;;b;CODE;;" and
				// an empty list gives ";CODE;;" alone.
				invalidCodeList=String.Join(CodeSeparator, codes.ToArray())+CodeSeparator;
			}

		}
		
		
		
		internal ItemValidatorBase(string CLASS_STR) : base(CLASS_STR) {
			
		}
		
		internal ItemValidatorBase(string CLASS_STR, string str) : base(CLASS_STR, str) {
			InitializeLists();
		}
		
		internal void InitializeLists() {
			extraItems = new List<string>();
			validItems = LoadValidItems(extraItems);
		}
		
		
		internal DataRecord FindValidRecord(string id) {
			return GetOrAddRecord(ValidItemsKey+suffix, id);
		}
		
		internal DataRecord FindInvalidRecord(string id) {
			return GetOrAddRecord(InvalidItemsKey+suffix, id);
		}

		
		internal Ordering ValidateItem(string id, string path, List<string> suffixRest) {

			DataRecord valuePath=FindValidRecord(id);
			bool inValue=valuePath.Value.IndexOf(path+CodeSeparator)>=0;
			if (inValue) return Ordering.VALID;

			DataRecord invalPath=FindInvalidRecord(id);
			bool inInvalue=invalPath.Value.IndexOf(path+CodeSeparator)>=0;
			if (inInvalue) return Ordering.INVALID;
			
			// A null rest list means no fallback (NOFOUND); an empty one ends the chain as
			// INVALID, and that last path is not cached.
			if(suffixRest==null) return Ordering.NOFOUND;
			if(suffixRest.Count==0) return Ordering.INVALID;

			List<string> restPath = new List<string>();
			restPath.AddRange(suffixRest);
			restPath.RemoveAt(0);

			// Recursive calls always pass a list, so NOFOUND comes only from the top call. For
			// path p with rest [q], q meets an empty list and returns INVALID uncached, then p is
			// cached invalid.
			Ordering result=ValidateItem(id, suffixRest[0], restPath);
			
			if(result==Ordering.VALID) {
				valuePath.Value+=path+CodeSeparator;
			}
			else {
				invalPath.Value+=path+CodeSeparator;
			}

			return result;
		}


		internal bool RunItemRule(string item_code, string jump) {

			// A missing rule for "ITEM::"+jump means the item is not allowed.
			if (!ItemNode.Nodes.ContainsKey(ItemPrefix+jump)) return false;

			return ItemNode.Nodes[ItemPrefix+jump].IsAllowedFor(this, item_code);
		}
	}
}
