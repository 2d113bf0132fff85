/*
 * Extends SerialRecord with an integer Number set at construction. The other three arguments pass
 * to the base unchanged.
 */
using FenviNia;

namespace Documents
{
	internal class NumberedItem : SerialRecord
	{
		internal int Number;
		
		internal NumberedItem(string code, string _serial, string _ubic, int number) : base(code, _serial, _ubic)
		{
			this.Number = number;
		}
	}
}
