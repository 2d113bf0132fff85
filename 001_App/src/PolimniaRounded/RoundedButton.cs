/*
 * Flat Button that RoundedRegionPainter.PaintRoundedRegion draws on every Paint, with four flags
 * named for the top, left, right and bottom edges. Each instance also keeps a map of CornerKind
 * values for other buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PolimniaRounded
{
    class RoundedButton : Button
    {
        public bool RectTop { get { return rectTop; } set { rectTop = value; } }
        public bool RectLeft { get { return rectLeft; } set { rectLeft = value; } }
        public bool RectRight { get { return rectRight; } set { rectRight = value; } }
        public bool RectBottom { get { return rectBottom; } set { rectBottom = value; } }

        private bool rectTop, rectLeft, rectRight, rectBottom;

        private Dictionary<RoundedButton, CornerKind> styles = new Dictionary<RoundedButton, CornerKind>();

        public RoundedButton():base()
        {
            Paint += RoundedRegionPainter.PaintRoundedRegion;
            FlatStyle = FlatStyle.Flat;
            VisibleChanged += OnVisibleChanged;
        }

        private void OnVisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Keeps the first CornerKind given for a button; later calls for the same button change
        /// nothing.
        /// </summary>
        internal void AddStyle(RoundedButton button, CornerKind kind)
        {
            if (!styles.ContainsKey(button))
            {
                styles.Add(button, kind);
            }
        }
    }
}
