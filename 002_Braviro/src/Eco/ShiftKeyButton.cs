/*
 * A rounded button that holds the text for its base key and its shifted key, plus two shift flags.
 * The constructor sets AccessibleDescription to "ellipse".
 */
using System.Windows.Forms;

namespace Eco
{
	class ShiftKeyButton : PolimniaRounded.RoundedButton
	{
		private string keyBase;
		private string keyShift;
		private bool canShift;
		private bool changesOnShift;

		public string KeyBase { get => keyBase; set => keyBase = value; }
		public string KeyShift { get => keyShift; set => keyShift = value; }
		public bool CanShift { get => canShift; set => canShift = value; }
		public bool ChangesOnShift { get => changesOnShift; set => changesOnShift = value; }

		public ShiftKeyButton()
		{
			base.AccessibleDescription = "ellipse";
		}
	}
}
