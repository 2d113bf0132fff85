/*
 * Holds one five-field entry of the .info record files: key, owner, category, scope and a string
 * value.
 */
namespace FenviNia
{
	internal class InfoRecord
	{
		internal string Key;
		internal string Owner;
		internal string Category;
		internal string Scope;
		internal string Value;
		
		/// <summary>
		/// Copies the five string references. Relabel uses this to keep a record under its old
		/// label.
		/// </summary>
		internal InfoRecord(InfoRecord clonableObj)
		{
			this.Key = clonableObj.Key;
			this.Owner = clonableObj.Owner;
			this.Category = clonableObj.Category;
			this.Scope = clonableObj.Scope;
			this.Value = clonableObj.Value;
		}
		
		internal InfoRecord(string key, string owner, string category, string scope, string value)
		{
			this.Key = key;
			this.Owner = owner;
			this.Category = category;
			this.Scope = scope;
			this.Value = value;
		}
		
		/// <summary>
		/// int.Parse throws on an empty or non-numeric Value, such as the "" that GetValue stores
		/// for a new entry.
		/// </summary>
		internal int ValueAsInt()
		{
			return int.Parse(this.Value);
		}
	}
}
