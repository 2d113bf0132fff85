// Stand-in for ADODB (ActiveX Data Objects), only its Fields collection as CDO's configuration uses it: a field is
// found (or made) by name; values set on it are pending until Fields.Update makes them the ones in force.
using System.Collections.Generic;

namespace ADODB
{
	public class Field
	{
		internal object Pending;
		internal object Current;

		public object Value
		{
			get { return Pending; }
			set { Pending = value; }
		}
	}

	public class Fields
	{
		private readonly Dictionary<string, Field> fields = new Dictionary<string, Field>();

		public Field this[object name]
		{
			get
			{
				Field field;
				if (!fields.TryGetValue(name.ToString(), out field))
				{
					fields[name.ToString()] = field = new Field();
				}
				return field;
			}
		}

		public void Update()
		{
			foreach (Field field in fields.Values)
			{
				field.Current = field.Pending;
			}
		}

		/// <summary>The value in force (set and updated) of a field, or null.</summary>
		internal object InForce(string name)
		{
			Field field;
			return fields.TryGetValue(name, out field) ? field.Current : null;
		}
	}
}
