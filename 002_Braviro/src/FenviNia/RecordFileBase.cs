/*
 * Stores a flat list of InfoRecord entries in a text file under Info next to the executable and
 * lets subclasses query and edit it by key, owner, category and scope. Each record is written as
 * its five fields joined by DataDivider and closed by MainDivider, and ReadFile splits them back
 * apart. Edits change only the in-memory list until Save writes it to the path last given to
 * LoadFile. The overloads without a key use ClassName as the key, so each subclass works on its
 * own entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Evsalio;
using Norletia;

namespace FenviNia
{
	internal abstract class RecordFileBase
	{
		/// <summary>
		/// No field value may contain either divider, or reading would split it into extra entries
		/// or fields.
		/// </summary>
		internal const string MainDivider = "**[JALTEREL]_MAINDIV///***";
		internal const string DataDivider = "**[JALTEREL]_DATADIV///***";
		internal const int PartIndex0 = 0;
		internal const int PartIndex1 = 1;
		internal const int PartIndex2 = 2;
		internal const int PartIndex3 = 3;
		internal const int PartIndex4 = 4;
		internal string ClassName;
		protected string FilePath;
		private string[] mainDividers = new string[]
		{
			MainDivider
		};
		
		private string[] dataDividers = new string[]
		{
			DataDivider
		};
		
		private List<InfoRecord> records = new List<InfoRecord>();
		
		public RecordFileBase(string CLASS_STR)
		{
			this.ClassName = CLASS_STR;
		}
		
		public RecordFileBase(string CLASS_STR, string fileName)
		{
			this.ClassName = CLASS_STR;
			// A missing or empty file leaves the list empty rather than failing.
			this.LoadFile(fileName);
		}
		
		internal void LoadFile(string fileName)
		{
			this.FilePath = fileName;
			this.ReadFile(this.FilePath);
		}
		
		internal void Save()
		{
			this.WriteFile(this.FilePath);
		}
		
		/// <summary>
		/// The list is cleared first, so a failed read still discards earlier records. An entry
		/// with fewer than five fields throws at parts[4], and extra fields are ignored.
		/// RemoveEmptyEntries drops the empty piece after the final MainDivider.
		/// </summary>
		private bool ReadFile(string fileName)
		{
			this.records.Clear();
			fileName = RecordFileBase.GetFilePath(fileName);
			if (!File.Exists(fileName))
			{
				return false;
			}
			string content = File.ReadAllText(fileName);
			if (content == "")
			{
				return false;
			}
			string[] entries = content.Split(this.mainDividers, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < entries.Length; i++)
			{
				string text = entries[i];
				string[] parts = text.Split(this.dataDividers, StringSplitOptions.None);
				this.records.Add(new InfoRecord(parts[0], parts[1], parts[2], parts[3], parts[4]));
			}
			return true;
		}
		
		internal static string GetFilePath(string fileName)
		{
			// Example: "caja" becomes the executable directory followed by \Info\caja.info.
			// Callers pass the name without the extension.
			return AppHelpers.GetExecutableDirectory() + "\\Info\\" + fileName + ".info";
		}
		
		/// <summary>
		/// Rewrites the whole file. With no records, the file is left empty.
		/// </summary>
		private void WriteFile(string fileName)
		{
			string text = "";
			foreach (InfoRecord current in this.records)
			{
				string text2 = text;
				text = string.Concat(new string[]
				{
					text2,
					current.Key,
					DataDivider,
					current.Owner,
					DataDivider,
					current.Category,
					DataDivider,
					current.Scope,
					DataDivider,
					current.Value,
					MainDivider
				});
			}
			File.WriteAllText(RecordFileBase.GetFilePath(fileName), text);
		}
		
		/// <summary>
		/// Moves record to the position just before anchor. If anchor is not in the list, IndexOf
		/// gives -1 and Insert throws.
		/// </summary>
		internal void ReplaceAt(InfoRecord record, InfoRecord anchor)
		{
			this.records.Remove(record);
			int index = this.records.IndexOf(anchor);
			this.records.Insert(index, record);
		}
		
		internal void Clear()
		{
			this.records.Clear();
		}
		
		internal void AddRange(List<InfoRecord> items)
		{
			foreach (InfoRecord current in items)
			{
				this.records.Add(current);
			}
		}
		
		/// <summary>
		/// An empty argument matches any value, so four empty strings return every record. The
		/// returned objects are the stored ones, so changing them changes the file contents on the
		/// next Save.
		/// </summary>
		internal List<InfoRecord> Find(string key, string owner, string category, string scope)
		{
			List<InfoRecord> list = new List<InfoRecord>();
			foreach (InfoRecord current in this.records)
			{
				if (!(scope == "") && current.Scope != scope)
				{
					continue;
				}
				if (owner != "" && current.Owner != owner)
				{
					continue;
				}
				if (key != "" && current.Key != key)
				{
					continue;
				}
				if (category != "" && current.Category != category)
				{
					continue;
				}
				list.Add(current);
			}
			return list;
		}
		
		internal List<InfoRecord> ExceptKeys(List<string> keys)
		{
			List<InfoRecord> list = new List<InfoRecord>();
			foreach (InfoRecord current in this.records)
			{
				if (keys.IndexOf(current.Key) < 0)
				{
					list.Add(current);
				}
			}
			return list;
		}
		
		/// <summary>
		/// Keeps only records keyed by ClassName or one of the given keys and removes all others.
		/// </summary>
		internal void RemoveOthers(params string[] keys)
		{
			List<string> list = new List<string>();
			list.Add(this.ClassName);
			list.AddRange(keys);
			this.RemoveRecords(this.ExceptKeys(list));
		}
		
		internal List<InfoRecord> Find(string key, string owner, string category)
		{
			return this.Find(key, owner, category, "");
		}
		
		/// <summary>
		/// A missing entry is added with empty scope and value, so the next Save writes it to the
		/// file.
		/// </summary>
		internal string GetValue(string key, string owner, string category)
		{
			List<InfoRecord> list = this.Find(key, owner, category, "");
			if (list.Count == 0)
			{
				this.Add(key, owner, category, "");
				return "";
			}
			return list[0].Value;
		}
		
		internal void RemoveMatching(string key, string owner, string category, string scope)
		{
			this.RemoveRecords(this.Find(key, owner, category, scope));
		}
		
		private void RemoveRecords(List<InfoRecord> items)
		{
			foreach (InfoRecord current in items)
			{
				this.records.Remove(current);
			}
		}
		
		internal void RemoveMatching(string key, string owner, string category)
		{
			this.RemoveMatching(key, owner, category, "");
		}
		
		internal InfoRecord Add(string key, string owner, string category, string scope, string value)
		{
			InfoRecord record = new InfoRecord(key, owner, category, scope, value);
			this.records.Add(record);
			return record;
		}
		
		internal InfoRecord Add(string key, string owner, string category, string value)
		{
			return this.Add(key, owner, category, "", value);
		}
		
		/// <summary>
		/// Find("", oldLabel) selects this class's records with category oldLabel. Each match gets
		/// the new category while a copy with the old one is appended, so both labels end up
		/// present. Example: (ClassName, "u", "A", "", "5") with Relabel("A", "B") becomes category
		/// B, plus an appended copy in A. The second pass does the same for any key whose scope is
		/// oldLabel.
		/// </summary>
		internal void Relabel(string oldLabel, string newLabel)
		{
			List<InfoRecord> list = this.Find("", oldLabel);
			foreach (InfoRecord current in list)
			{
				InfoRecord item = new InfoRecord(current);
				current.Category = newLabel;
				this.records.Add(item);
			}
			list = this.Find("", "", "", oldLabel);
			foreach (InfoRecord current2 in list)
			{
				InfoRecord item2 = new InfoRecord(current2);
				current2.Scope = newLabel;
				this.records.Add(item2);
			}
		}
		
		internal List<InfoRecord> Find(string owner, string category)
		{
			return this.Find(this.ClassName, owner, category, "");
		}
		
		internal InfoRecord Add(string owner, string category, string value)
		{
			return this.Add(this.ClassName, owner, category, "", value);
		}
		
		/// <summary>
		/// Removes every record of this class in that category, whatever its owner or scope.
		/// </summary>
		internal void RemoveByGroup(string category)
		{
			this.RemoveMatching(this.ClassName, "", category);
		}
		
		/// <summary>
		/// Returns the first match, or adds and returns a new record whose value is "".
		/// </summary>
		internal InfoRecord FindOrAdd(string owner, string category)
		{
			List<InfoRecord> list = this.Find(owner, category);
			if (list.Count == 0)
			{
				return this.Add(owner, category, "");
			}
			return list[0];
		}
		
		internal string GetValue(string owner, string category)
		{
			return this.GetValue(this.ClassName, owner, category);
		}
	}
}
