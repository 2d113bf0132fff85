/*
 * Keeps a process-wide registry of named instances per type: a TypedLookupItem<T> subclass calls
 * CreateNamed, which registers the new instance under typeof(T) and its key, and Get or Find later
 * return that same instance. QueryParameterBase holds one value per RowReader for a column, and
 * StringEnumField reads that value as a key into the registry under its enum type.
 */
using System;
using System.Collections.Generic;
using Norletia;
using System.Data.Common;

namespace FenviNia {
	class LookupItem {
		string name;
		internal string GetName() {
			return name;
		}
		protected LookupItem() { }
		/// <summary>
		/// Registering a key that already exists for the same type throws, because Dictionary.Add
		/// rejects duplicates; name is set before the Add, so the instance that throws still keeps
		/// the key.
		/// </summary>
		protected void Register(Type type, string key) {
			Dictionary<string, LookupItem> items;
			if (registry.ContainsKey(type))
				items = registry[type];
			else {
				items = new Dictionary<string, LookupItem>();
				registry.Add(type, items);
			}
			name = key;
			items.Add(key, this);
		}
		internal static LookupItem Find(Type type, string key) {
			// Throws KeyNotFoundException if the type or the key was never registered.
			return registry[type][key];
		}
		static Dictionary<Type, Dictionary<string, LookupItem>> registry = new Dictionary<Type, Dictionary<string, LookupItem>>();
	}

	class TypedLookupItem<T> : LookupItem where T : TypedLookupItem<T>, new() {
		protected static T CreateNamed(string key) {
			T item = new T();
			item.Register(typeof(T), key);
			return item;
		}

		protected TypedLookupItem() {
		}
		internal static T Get(string key) {
			object item = LookupItem.Find(typeof(T), key);
			return (T)item;
		}
	}

	abstract class QueryParameterBase {
		internal string columnName;
		internal Phase source;
		internal int startIndex, endIndex;
		/// <summary>
		/// Values are kept per reader: calling Set twice for one reader without an Unset in between
		/// throws, and calling Get for a reader that has no value also throws.
		/// </summary>
		public void Set(RowReader reader, object value) {
			values.Add(reader, value);
		}
		public void Unset(RowReader reader) {
			values.Remove(reader);
		}

		public object Get(RowReader reader) {
			return Get(reader, false);
		}

		public object Get(RowReader reader, bool commit) {
			object value = values[reader];
			if (reader.deleteAfterRead) {
				if (commit) reader.Commit();
			}
			return value;
		}

		Dictionary<RowReader, object> values = new Dictionary<RowReader, object>();
		public QueryParameterBase Attach(TableBuilder table, string name, Phase phase, int start, int end) {
			table.columns.Add(this);
			columnName = name;
			source = phase;
			startIndex = start;
			endIndex = end;
			return this;
		}
	}

	class StringEnumField : QueryParameterBase {
		protected Type enumType;
		internal StringEnumField(TableBuilder table, string name, int length, Type  _strenum_type) {
			table.AddColumn(this, name, default(Phase), length);
			enumType = _strenum_type;
		}

		internal LookupItem GetItem(RowReader reader) {
			return LookupItem.Find(enumType, (string)Get(reader));
		}
	}

	class EnumField<T> : StringEnumField where T : TypedLookupItem<T>, new() {
		internal EnumField(TableBuilder table, string name, int length) : base(table, name, length, typeof(T)) { }
		internal T GetEnum(RowReader reader) {
			return (T)(object)GetItem(reader);
		}
	}
}
