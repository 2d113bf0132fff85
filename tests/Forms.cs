using System.Reflection;

namespace Tests
{
	// Reads a window's designer fields (private, as designers declare them).
	internal static class Forms
	{
		internal static T Field<T>(object form, string name)
		{
			for (System.Type type = form.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (field != null)
					return (T)field.GetValue(form);
			}
			throw new System.MissingFieldException(form.GetType().Name, name);
		}
	}
}
