/*
 * Rounded button for an on-screen key that stores a base key text, a shifted key text and two
 * shift-related flags. The constructor only sets AccessibleDescription to "ellipse".
 */
using System.Windows.Forms;
using PolimniaRounded;
using System.Drawing.Drawing2D;

namespace Eco
{
    class ShiftKeyButton : RoundedButton
    {
        public string KeyBase { get { return keyBase; } set { keyBase = value; } }
        public string KeyShift { get { return keyShift; } set { keyShift = value; } }
        public bool CanShift { get { return canShift; } set { canShift = value; } }
        public bool ChangesOnShift { get { return changesOnShift; } set { changesOnShift = value; } }

        private string keyBase, keyShift;
        private bool canShift, changesOnShift;

        public ShiftKeyButton():base()
        {
            AccessibleDescription = "ellipse";
        }
    }
}
