/*
 * Turns TouchKeyboard into a numeric touch pad. InitializeKeys moves the inherited digit, back and
 * OK keys into a three-column, four-row grid of 100×100 buttons, and places the delete key and
 * most letter and symbol keys outside the 529×502 area. The constructor then calls
 * EnableInput(false). The decimal-dot key starts hidden; AllowDecimalDot decides whether it is
 * used. While enabled, TextChanged shows the dot only when the bound text box holds a non-empty
 * value without a dot. The dot sits exactly over the back key, so showing it covers that key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using DorriNix;

namespace Eco
{
    /// <summary>
    /// Reuses the inherited key buttons instead of creating new ones; only their placement, fonts,
    /// strings and the dot rule are set here.
    /// </summary>
    class TouchNumericPad : TouchKeyboard
    {
        private System.ComponentModel.IContainer components = null;
        private List<ShiftKeyButton> listTouchNumericKeys = new List<ShiftKeyButton>();

        public TouchNumericPad()
        {
            InitializeKeys();
            // Layout runs first, then EnableInput(false) is applied to the finished pad.
            EnableInput(false);
        }

        /// <summary>
        /// Example: "" hides the dot, "12" shows it and "12.5" hides it again, so the dot key can
        /// add at most one dot to a value.
        /// </summary>
        private void TextChanged(object sender, EventArgs e)
        {
            // An empty box hides the dot, so a value cannot start with it.
            if (TargetText.Text == "")
            {
                DotKey.Visible = false;
                return;
            }

            DotKey.Visible = TargetText.Text.IndexOf(".") == -1;
        }

        /// <summary>
        /// The getter reports current visibility, not the last value set: after setting true on a
        /// box holding "1.5", it returns false.
        /// </summary>
        public bool AllowDecimalDot
        {
            get { return DotKey.Visible; }
            set
            {
                DotKey.Visible = value;
                // Detaching first stops repeated true assignments from attaching the handler
                // twice; removing a handler that is not attached does nothing.
                if (TargetText != null)
                    TargetText.TextChanged -= new System.EventHandler(this.TextChanged);
                // Only the TargetText present at this moment is watched; a box assigned later gets
                // no handler until the property is set again.
                if (value == true && TargetText != null)
                {
                    TargetText.TextChanged += new System.EventHandler(this.TextChanged);
                    // Runs the rule at once so the dot matches the current text instead of waiting
                    // for the next edit.
                    TextChanged(TargetText, null);
                }
                // The dot shares BackKey's position and size, so bringing it to the front lets it
                // cover the back key while visible.
                DotKey.BringToFront();
            }
        }

        /// <summary>
        /// Disposes the container when one exists, then runs the base keyboard's disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected void InitializeKeys()
        {
            // Layout is suspended while the inherited keys are moved, so the pad lays out once at
            // ResumeLayout.
            this.SuspendLayout();
            // 
            // BackKey
            // 
            this.BackKey.FlatAppearance.BorderSize = 0;
            // The back key takes the middle cell of the bottom row, between 0 and OK.
            this.BackKey.Location = new System.Drawing.Point(213, 379);
            this.BackKey.Size = new System.Drawing.Size(100, 100);
            // 
            // Key1
            // 
            this.Key1.FlatAppearance.BorderSize = 0;
            // Digit and OK keys get an 18-point bold font; the remaining keys keep their existing
            // font.
            this.Key1.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.Key1.KeyBase = "1";
            // Digit grid: columns at x 42, 213 and 384 are 171 apart, leaving 71 pixels between
            // 100-wide keys; rows sit at y 17, 139, 260 and 379.
            this.Key1.Location = new System.Drawing.Point(42, 17);
            this.Key1.Size = new System.Drawing.Size(100, 100);
            // 
            // Key2
            // 
            this.Key2.FlatAppearance.BorderSize = 0;
            this.Key2.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.Key2.KeyBase = "2";
            this.Key2.Location = new System.Drawing.Point(213, 17);
            this.Key2.Size = new System.Drawing.Size(100, 100);
            // 
            // Key3
            // 
            this.Key3.FlatAppearance.BorderSize = 0;
            this.Key3.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.Key3.KeyBase = "3";
            this.Key3.Location = new System.Drawing.Point(384, 17);
            this.Key3.Size = new System.Drawing.Size(100, 100);
            // 
            // Key4
            // 
            this.Key4.FlatAppearance.BorderSize = 0;
            this.Key4.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.Key4.KeyBase = "4";
            // The second row starts 122 pixels below the first, leaving 22 pixels between the
            // 100-high keys.
            this.Key4.Location = new System.Drawing.Point(42, 139);
            this.Key4.Size = new System.Drawing.Size(100, 100);
            // 
            // Key5
            // 
            this.Key5.FlatAppearance.BorderSize = 0;
            this.Key5.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.Key5.KeyBase = "5";
            this.Key5.Location = new System.Drawing.Point(213, 139);
            this.Key5.Size = new System.Drawing.Size(100, 100);
            // 
            // Key6
            // 
            this.Key6.FlatAppearance.BorderSize = 0;
            this.Key6.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.Key6.KeyBase = "6";
            this.Key6.Location = new System.Drawing.Point(384, 139);
            this.Key6.Size = new System.Drawing.Size(100, 100);
            // 
            // Key7
            // 
            this.Key7.FlatAppearance.BorderSize = 0;
            this.Key7.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.Key7.KeyBase = "7";
            // The third row starts at y 260; its bottom edge at 360 leaves 19 pixels above the
            // last row.
            this.Key7.Location = new System.Drawing.Point(42, 260);
            this.Key7.Size = new System.Drawing.Size(100, 100);
            // 
            // Key8
            // 
            this.Key8.FlatAppearance.BorderSize = 0;
            this.Key8.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.Key8.KeyBase = "8";
            this.Key8.Location = new System.Drawing.Point(213, 260);
            this.Key8.Size = new System.Drawing.Size(100, 100);
            // 
            // Key9
            // 
            this.Key9.FlatAppearance.BorderSize = 0;
            this.Key9.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.Key9.KeyBase = "9";
            this.Key9.Location = new System.Drawing.Point(384, 260);
            this.Key9.Size = new System.Drawing.Size(100, 100);
            // 
            // Key0
            // 
            this.Key0.FlatAppearance.BorderSize = 0;
            this.Key0.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.Key0.KeyBase = "0";
            // Zero opens the bottom row in the left column, under 7.
            this.Key0.Location = new System.Drawing.Point(42, 379);
            this.Key0.Size = new System.Drawing.Size(100, 100);
            // 
            // MinusKey
            // 
            this.MinusKey.FlatAppearance.BorderSize = 0;
            // The minus key gets only its character here; this method sets no position for it, nor
            // for the comma key.
            this.MinusKey.KeyBase = "-";
            // 
            // DeleteKey
            // 
            this.DeleteKey.FlatAppearance.BorderSize = 0;
            // Placed at y 513, below the 502-pixel height set at the end, so the delete key lies
            // outside the pad's area.
            this.DeleteKey.Location = new System.Drawing.Point(188, 513);
            this.DeleteKey.Size = new System.Drawing.Size(150, 100);
            // 
            // KeyQ
            // 
            this.KeyQ.FlatAppearance.BorderSize = 0;
            // Each letter key given a position here keeps its lower- and upper-case strings but
            // lands outside the 529×502 area, mostly with a y of 607 or more.
            this.KeyQ.KeyBase = "q";
            this.KeyQ.KeyShift = "Q";
            this.KeyQ.Location = new System.Drawing.Point(34, 648);
            // 
            // KeyW
            // 
            this.KeyW.FlatAppearance.BorderSize = 0;
            this.KeyW.KeyBase = "w";
            this.KeyW.KeyShift = "W";
            this.KeyW.Location = new System.Drawing.Point(106, 648);
            // 
            // KeyE
            // 
            this.KeyE.FlatAppearance.BorderSize = 0;
            this.KeyE.KeyBase = "e";
            this.KeyE.KeyShift = "E";
            this.KeyE.Location = new System.Drawing.Point(178, 648);
            // 
            // KeyR
            // 
            this.KeyR.FlatAppearance.BorderSize = 0;
            this.KeyR.KeyBase = "r";
            this.KeyR.KeyShift = "R";
            this.KeyR.Location = new System.Drawing.Point(210, 643);
            // 
            // KeyT
            // 
            this.KeyT.FlatAppearance.BorderSize = 0;
            this.KeyT.KeyBase = "t";
            this.KeyT.KeyShift = "T";
            this.KeyT.Location = new System.Drawing.Point(282, 627);
            // 
            // KeyY
            // 
            this.KeyY.FlatAppearance.BorderSize = 0;
            this.KeyY.KeyBase = "y";
            this.KeyY.KeyShift = "Y";
            this.KeyY.Location = new System.Drawing.Point(354, 607);
            // 
            // KeyU
            // 
            this.KeyU.FlatAppearance.BorderSize = 0;
            this.KeyU.KeyBase = "u";
            this.KeyU.KeyShift = "U";
            this.KeyU.Location = new System.Drawing.Point(426, 809);
            // 
            // KeyI
            // 
            this.KeyI.FlatAppearance.BorderSize = 0;
            this.KeyI.KeyBase = "i";
            this.KeyI.KeyShift = "I";
            this.KeyI.Location = new System.Drawing.Point(498, 675);
            // 
            // KeyO
            // 
            this.KeyO.FlatAppearance.BorderSize = 0;
            this.KeyO.KeyBase = "o";
            this.KeyO.KeyShift = "O";
            this.KeyO.Location = new System.Drawing.Point(570, 675);
            // 
            // KeyP
            // 
            this.KeyP.FlatAppearance.BorderSize = 0;
            this.KeyP.KeyBase = "p";
            this.KeyP.KeyShift = "P";
            // 
            // KeyA
            // 
            this.KeyA.FlatAppearance.BorderSize = 0;
            this.KeyA.KeyBase = "a";
            this.KeyA.KeyShift = "A";
            this.KeyA.Location = new System.Drawing.Point(74, 672);
            // 
            // KeyS
            // 
            this.KeyS.FlatAppearance.BorderSize = 0;
            this.KeyS.KeyBase = "s";
            this.KeyS.KeyShift = "S";
            this.KeyS.Location = new System.Drawing.Point(146, 672);
            // 
            // KeyD
            // 
            this.KeyD.FlatAppearance.BorderSize = 0;
            this.KeyD.KeyBase = "d";
            this.KeyD.KeyShift = "D";
            this.KeyD.Location = new System.Drawing.Point(178, 677);
            // 
            // KeyF
            // 
            this.KeyF.FlatAppearance.BorderSize = 0;
            this.KeyF.KeyBase = "f";
            this.KeyF.KeyShift = "F";
            this.KeyF.Location = new System.Drawing.Point(250, 677);
            // 
            // KeyG
            // 
            this.KeyG.FlatAppearance.BorderSize = 0;
            this.KeyG.KeyBase = "g";
            this.KeyG.KeyShift = "G";
            this.KeyG.Location = new System.Drawing.Point(322, 677);
            // 
            // KeyH
            // 
            this.KeyH.FlatAppearance.BorderSize = 0;
            this.KeyH.KeyBase = "h";
            this.KeyH.KeyShift = "H";
            this.KeyH.Location = new System.Drawing.Point(394, 677);
            // 
            // KeyJ
            // 
            this.KeyJ.FlatAppearance.BorderSize = 0;
            this.KeyJ.KeyBase = "j";
            this.KeyJ.KeyShift = "J";
            this.KeyJ.Location = new System.Drawing.Point(466, 745);
            // 
            // KeyK
            // 
            this.KeyK.FlatAppearance.BorderSize = 0;
            this.KeyK.KeyBase = "k";
            this.KeyK.KeyShift = "K";
            this.KeyK.Location = new System.Drawing.Point(538, 745);
            // 
            // KeyL
            // 
            this.KeyL.FlatAppearance.BorderSize = 0;
            this.KeyL.KeyBase = "l";
            this.KeyL.KeyShift = "L";
            // KeyL is outside the area because of its x of 697, past the 529-pixel width, rather
            // than its y.
            this.KeyL.Location = new System.Drawing.Point(697, 153);
            // 
            // TildeKey
            // 
            this.TildeKey.FlatAppearance.BorderSize = 0;
            // The tilde, @, º, < and + keys are likewise placed below the 502-pixel height.
            this.TildeKey.KeyBase = "´";
            this.TildeKey.Location = new System.Drawing.Point(146, 678);
            // 
            // OkKey
            // 
            this.OkKey.FlatAppearance.BorderSize = 0;
            this.OkKey.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            // OK closes the bottom row in the right column, under 9.
            this.OkKey.Location = new System.Drawing.Point(384, 379);
            this.OkKey.Size = new System.Drawing.Size(100, 100);
            // 
            // CapsLockKey
            // 
            this.CapsLockKey.FlatAppearance.BorderSize = 0;
            this.CapsLockKey.KeyBase = "";
            this.CapsLockKey.Location = new System.Drawing.Point(2, 648);
            // 
            // KeyZ
            // 
            this.KeyZ.FlatAppearance.BorderSize = 0;
            this.KeyZ.KeyBase = "z";
            this.KeyZ.KeyShift = "Z";
            // KeyZ and KeyX reuse the positions given to KeyW and KeyE.
            this.KeyZ.Location = new System.Drawing.Point(106, 648);
            // 
            // KeyX
            // 
            this.KeyX.FlatAppearance.BorderSize = 0;
            this.KeyX.KeyBase = "x";
            this.KeyX.KeyShift = "X";
            this.KeyX.Location = new System.Drawing.Point(178, 648);
            // 
            // KeyC
            // 
            this.KeyC.FlatAppearance.BorderSize = 0;
            this.KeyC.KeyBase = "c";
            this.KeyC.KeyShift = "C";
            this.KeyC.Location = new System.Drawing.Point(210, 653);
            // 
            // KeyV
            // 
            this.KeyV.FlatAppearance.BorderSize = 0;
            this.KeyV.KeyBase = "v";
            this.KeyV.KeyShift = "V";
            this.KeyV.Location = new System.Drawing.Point(282, 653);
            // 
            // KeyB
            // 
            this.KeyB.FlatAppearance.BorderSize = 0;
            this.KeyB.KeyBase = "b";
            this.KeyB.KeyShift = "B";
            this.KeyB.Location = new System.Drawing.Point(354, 653);
            // 
            // KeyN
            // 
            this.KeyN.FlatAppearance.BorderSize = 0;
            this.KeyN.KeyBase = "n";
            this.KeyN.KeyShift = "N";
            this.KeyN.Location = new System.Drawing.Point(426, 653);
            // 
            // KeyM
            // 
            this.KeyM.FlatAppearance.BorderSize = 0;
            this.KeyM.KeyBase = "m";
            this.KeyM.KeyShift = "M";
            this.KeyM.Location = new System.Drawing.Point(498, 815);
            // 
            // AtKey
            // 
            this.AtKey.FlatAppearance.BorderSize = 0;
            this.AtKey.KeyBase = "@";
            this.AtKey.Location = new System.Drawing.Point(2, 678);
            // 
            // GradeKey
            // 
            this.GradeKey.FlatAppearance.BorderSize = 0;
            this.GradeKey.KeyBase = "º";
            this.GradeKey.Location = new System.Drawing.Point(2, 672);
            // 
            // CommaKey
            // 
            this.CommaKey.FlatAppearance.BorderSize = 0;
            this.CommaKey.KeyBase = ",";
            // 
            // SpaceKey
            // 
            this.SpaceKey.FlatAppearance.BorderSize = 0;
            this.SpaceKey.KeyBase = " ";
            // The space bar also sits below the pad's height, at y 848.
            this.SpaceKey.Location = new System.Drawing.Point(229, 848);
            // 
            // touchÑ
            // 
            this.touchÑ.FlatAppearance.BorderSize = 0;
            this.touchÑ.KeyBase = "ñ";
            // The ñ key gets both case strings but no position in this method.
            this.touchÑ.KeyShift = "Ñ";
            // 
            // DotKey
            // 
            this.DotKey.FlatAppearance.BorderSize = 0;
            this.DotKey.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.DotKey.KeyBase = ".";
            // Same point and size as BackKey, so the dot covers the back key whenever it is
            // visible and in front.
            this.DotKey.Location = new System.Drawing.Point(213, 379);
            this.DotKey.Size = new System.Drawing.Size(100, 100);
            // Starts hidden; AllowDecimalDot and the TextChanged rule decide when it appears.
            this.DotKey.Visible = false;
            // 
            // CompareKey
            // 
            this.CompareKey.FlatAppearance.BorderSize = 0;
            this.CompareKey.KeyBase = "<";
            this.CompareKey.Location = new System.Drawing.Point(74, 678);
            // 
            // PlusKey
            // 
            this.PlusKey.FlatAppearance.BorderSize = 0;
            this.PlusKey.KeyBase = "+";
            this.PlusKey.Location = new System.Drawing.Point(538, 885);
            // 
            // EnterKey
            // 
            this.EnterKey.FlatAppearance.BorderSize = 0;
            // KeyBase is set to a two-character string, a newline followed by a carriage return,
            // and no position is set.
            this.EnterKey.KeyBase = "\n\r";
            // 
            // TouchNumericPad
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.Name = "TouchNumeric";
            // This size keeps the relocated letter and symbol keys outside the pad, while the grid
            // fits inside it: the grid's right edge is at x 484 and its bottom edge at y 479.
            this.Size = new System.Drawing.Size(529, 502);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
