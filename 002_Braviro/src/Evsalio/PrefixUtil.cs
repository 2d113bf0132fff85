/*
 * Splits a five-character "XXX::" prefix, such as DLV:: or IND::, from a string. A prefix counts
 * only when "::" is first found at index 3.
 */
using System;

namespace Evsalio
{
	class PrefixUtil
	{
		internal const string DeliveryPrefix = "DLV::";
		internal const string IndirectPrefix = "IND::";

		internal static string StripPrefix(string input)
		{
			if (input.IndexOf("::") == 3)
			{
				// For example, "DLV::Mesa 4" yields "Mesa 4". The index check guarantees at least
				// five characters.
				string rest = input.Substring(0, 5);
				return input.Replace(rest, "");
			}

			return input;
		}

		internal static string GetPrefix(string input)
		{
			if (input.IndexOf("::") == 3)
			{
				string rest = input.Substring(0, 5);
				return rest;
			}

			return "";
		}
	}
}
