/*
 * Rearranges the inherited touch keyboard into a numeric keypad and controls when its decimal
 * point key is offered. The constructor sets each key's characters, font, position and size, then
 * leaves shift mode off. Digits 1 to 9 sit in a three-by-three grid of 100-pixel keys, with 0, the
 * shared spare/dot slot and delete in a fourth row; every letter key given a location here lands
 * beyond the form's 529 by 502 size. AllowDecimalDot ties the dot key to the target text box, so
 * it shows only while the text is non-empty and has no point yet.
 */
using FenviNia;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Cynero;
using Norletia;

namespace Eco {
 	class TouchNumericForm : TouchKeyboard {
		
		IContainer components; 
		
		private List<ShiftKeyButton> buttons=new List<ShiftKeyButton>();
		
		/// <summary>
		/// InitializeKeys runs before SetShiftMode(false), so shift mode is set after every key's
		/// KeyBase and KeyShift are in place.
		/// </summary>
		public TouchNumericForm():base()
		{
			InitializeKeys();
			SetShiftMode(false);
		}

		/// <summary>
		/// TextChanged handler for the target box: empty text hides the dot; otherwise it shows
		/// only while no '.' is present, so "12" shows it and "12.5" hides it.
		/// </summary>
		private void ActualizarVisibilidad(object sender, EventArgs e){
			if (TargetText.Text=="") {
				KeyDot.Visible=false;
				return;
			}
			KeyDot.Visible=(TargetText.Text.IndexOf(".")==-1);
		}

		/// <summary>
		/// Reading returns the key's current visibility, which the handler may already have
		/// changed: assigning true while the text is "1.5" reads back false.
		/// </summary>
		public bool AllowDecimalDot{
			get{ return KeyDot.Visible;}
			set{
				KeyDot.Visible=value;
				// With no TargetText, the value only sets visibility and nothing is tracked. Each
				// assignment removes any earlier TextChanged handler before adding one.
				if (TargetText!=null) TargetText.TextChanged-=ActualizarVisibilidad;
				// Running the handler once applies the rule to text already present, since
				// TextChanged only fires on later edits.
				if (value && TargetText!=null) {
					TargetText.TextChanged+=ActualizarVisibilidad;
					ActualizarVisibilidad(TargetText,null);
				}
				// KeyDot shares KeySpare's position and size, so bringing it to the front puts it
				// above the spare key.
				KeyDot.BringToFront();
			}
				
		}

		/// <summary>
		/// Releases the components container when disposing and it exists, then hands over to the
		/// base keyboard.
		/// </summary>
		protected override void Dispose(bool disposing)
		{if(disposing && components!=null){components.Dispose();}base.Dispose(disposing);}
		
		/// <summary>
		/// SuspendLayout defers layout while dozens of key properties change; ResumeLayout(false)
		/// at the end resumes it without forcing an immediate layout pass.
		/// </summary>
		protected void InitializeKeys()
		{
			this.SuspendLayout();
			// KeySpare
			this.KeySpare.FlatAppearance.BorderSize = 0;
			// KeySpare takes the middle of the bottom row, between 0 and delete.
			this.KeySpare.Location = new System.Drawing.Point(213, 379);
			this.KeySpare.Size = new System.Drawing.Size(100, 100);
			// Key1
			this.Key1.FlatAppearance.BorderSize = 0;
			// Digit keys get the bold 18-point font; letter keys keep whatever font they already
			// have, since none is set for them here.
			this.Key1.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
			this.Key1.KeyBase = "1";
			// Columns start at x 42, 213 and 384 and rows at y 17, 139 and 260; with 100-pixel
			// keys the right edge reaches 484 and the bottom row ends at 479, inside 529 by 502.
			this.Key1.Location = new System.Drawing.Point(42, 17);
			this.Key1.Size = new System.Drawing.Size(100, 100);
			// Key2
			this.Key2.FlatAppearance.BorderSize = 0;
			this.Key2.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
			this.Key2.KeyBase = "2";
			this.Key2.Location = new System.Drawing.Point(213, 17);
			this.Key2.Size = new System.Drawing.Size(100, 100);
			// Key3
			this.Key3.FlatAppearance.BorderSize = 0;
			this.Key3.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
			this.Key3.KeyBase = "3";
			this.Key3.Location = new System.Drawing.Point(384, 17);
			this.Key3.Size = new System.Drawing.Size(100, 100);
			// Key4
			this.Key4.FlatAppearance.BorderSize = 0;
			this.Key4.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
			this.Key4.KeyBase = "4";
			// The second row starts 122 pixels below the first, leaving a 22-pixel gap between
			// 100-pixel keys.
			this.Key4.Location = new System.Drawing.Point(42, 139);
			this.Key4.Size = new System.Drawing.Size(100, 100);
			// Key5
			this.Key5.FlatAppearance.BorderSize = 0;
			this.Key5.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
			this.Key5.KeyBase = "5";
			this.Key5.Location = new System.Drawing.Point(213, 139);
			this.Key5.Size = new System.Drawing.Size(100, 100);
			// Key6
			this.Key6.FlatAppearance.BorderSize = 0;
			this.Key6.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
			this.Key6.KeyBase = "6";
			this.Key6.Location = new System.Drawing.Point(384, 139);
			this.Key6.Size = new System.Drawing.Size(100, 100);
			// Key7
			this.Key7.FlatAppearance.BorderSize = 0;
			this.Key7.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
			this.Key7.KeyBase = "7";
			this.Key7.Location = new System.Drawing.Point(42, 260);
			this.Key7.Size = new System.Drawing.Size(100, 100);
			// Key8
			this.Key8.FlatAppearance.BorderSize = 0;
			this.Key8.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
			this.Key8.KeyBase = "8";
			this.Key8.Location = new System.Drawing.Point(213, 260);
			this.Key8.Size = new System.Drawing.Size(100, 100);
			// Key9
			this.Key9.FlatAppearance.BorderSize = 0;
			this.Key9.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
			this.Key9.KeyBase = "9";
			this.Key9.Location = new System.Drawing.Point(384, 260);
			this.Key9.Size = new System.Drawing.Size(100, 100);
			// Key0
			this.Key0.FlatAppearance.BorderSize = 0;
			this.Key0.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
			this.Key0.KeyBase = "0";
			// 0 opens the fourth row at y 379, under 7.
			this.Key0.Location = new System.Drawing.Point(42, 379);
			this.Key0.Size = new System.Drawing.Size(100, 100);
			// KeyMinus
			this.KeyMinus.FlatAppearance.BorderSize = 0;
			// KeyMinus gets only its character; its position and size are not changed here.
			this.KeyMinus.KeyBase = "-";
			// KeyWide
			this.KeyWide.FlatAppearance.BorderSize = 0;
			// KeyWide is 150 wide, half again a digit key, and placed at y 513, below the
			// 502-pixel form height.
			this.KeyWide.Location = new System.Drawing.Point(188, 513);
			this.KeyWide.Size = new System.Drawing.Size(150, 100);
			// KeyQ
			this.KeyQ.FlatAppearance.BorderSize = 0;
			// Letter keys carry lower-case KeyBase and upper-case KeyShift values, keeping both
			// characters even though shift mode starts off.
			this.KeyQ.KeyBase = "q";
			this.KeyQ.KeyShift = "Q";
			this.KeyQ.Location = new System.Drawing.Point(34, 648);
			// KeyW
			this.KeyW.FlatAppearance.BorderSize = 0;
			this.KeyW.KeyBase = "w";
			this.KeyW.KeyShift = "W";
			this.KeyW.Location = new System.Drawing.Point(106, 648);
			// KeyE
			this.KeyE.FlatAppearance.BorderSize = 0;
			this.KeyE.KeyBase = "e";
			this.KeyE.KeyShift = "E";
			this.KeyE.Location = new System.Drawing.Point(178, 648);
			// KeyR
			this.KeyR.FlatAppearance.BorderSize = 0;
			this.KeyR.KeyBase = "r";
			this.KeyR.KeyShift = "R";
			this.KeyR.Location = new System.Drawing.Point(210, 643);
			// KeyT
			this.KeyT.FlatAppearance.BorderSize = 0;
			this.KeyT.KeyBase = "t";
			this.KeyT.KeyShift = "T";
			this.KeyT.Location = new System.Drawing.Point(282, 627);
			// KeyY
			this.KeyY.FlatAppearance.BorderSize = 0;
			this.KeyY.KeyBase = "y";
			this.KeyY.KeyShift = "Y";
			this.KeyY.Location = new System.Drawing.Point(354, 607);
			// KeyU
			this.KeyU.FlatAppearance.BorderSize = 0;
			this.KeyU.KeyBase = "u";
			this.KeyU.KeyShift = "U";
			this.KeyU.Location = new System.Drawing.Point(426, 809);
			// KeyI
			this.KeyI.FlatAppearance.BorderSize = 0;
			this.KeyI.KeyBase = "i";
			this.KeyI.KeyShift = "I";
			this.KeyI.Location = new System.Drawing.Point(498, 675);
			// KeyO
			this.KeyO.FlatAppearance.BorderSize = 0;
			this.KeyO.KeyBase = "o";
			this.KeyO.KeyShift = "O";
			this.KeyO.Location = new System.Drawing.Point(570, 675);
			// KeyP
			this.KeyP.FlatAppearance.BorderSize = 0;
			this.KeyP.KeyBase = "p";
			// KeyP, like KeyComma, touchÑ and KeyEnterNewline, gets characters but no new
			// location.
			this.KeyP.KeyShift = "P";
			// KeyA
			this.KeyA.FlatAppearance.BorderSize = 0;
			this.KeyA.KeyBase = "a";
			this.KeyA.KeyShift = "A";
			this.KeyA.Location = new System.Drawing.Point(74, 672);
			// KeyS
			this.KeyS.FlatAppearance.BorderSize = 0;
			this.KeyS.KeyBase = "s";
			this.KeyS.KeyShift = "S";
			this.KeyS.Location = new System.Drawing.Point(146, 672);
			// KeyD
			this.KeyD.FlatAppearance.BorderSize = 0;
			this.KeyD.KeyBase = "d";
			this.KeyD.KeyShift = "D";
			this.KeyD.Location = new System.Drawing.Point(178, 677);
			// KeyF
			this.KeyF.FlatAppearance.BorderSize = 0;
			this.KeyF.KeyBase = "f";
			this.KeyF.KeyShift = "F";
			this.KeyF.Location = new System.Drawing.Point(250, 677);
			// KeyG
			this.KeyG.FlatAppearance.BorderSize = 0;
			this.KeyG.KeyBase = "g";
			this.KeyG.KeyShift = "G";
			this.KeyG.Location = new System.Drawing.Point(322, 677);
			// KeyH
			this.KeyH.FlatAppearance.BorderSize = 0;
			this.KeyH.KeyBase = "h";
			this.KeyH.KeyShift = "H";
			this.KeyH.Location = new System.Drawing.Point(394, 677);
			// KeyJ
			this.KeyJ.FlatAppearance.BorderSize = 0;
			this.KeyJ.KeyBase = "j";
			this.KeyJ.KeyShift = "J";
			this.KeyJ.Location = new System.Drawing.Point(466, 745);
			// KeyK
			this.KeyK.FlatAppearance.BorderSize = 0;
			this.KeyK.KeyBase = "k";
			this.KeyK.KeyShift = "K";
			this.KeyK.Location = new System.Drawing.Point(538, 745);
			// KeyL
			this.KeyL.FlatAppearance.BorderSize = 0;
			this.KeyL.KeyBase = "l";
			this.KeyL.KeyShift = "L";
			this.KeyL.Location = new System.Drawing.Point(697, 153);
			// KeyAcute
			this.KeyAcute.FlatAppearance.BorderSize = 0;
			// KeyAcute and the other symbol keys get a KeyBase but no KeyShift value.
			this.KeyAcute.KeyBase = "´";
			this.KeyAcute.Location = new System.Drawing.Point(146, 678);
			// KeyDelete
			this.KeyDelete.FlatAppearance.BorderSize = 0;
			// Delete closes the fourth row at (384, 379) in the same 100-pixel size and font as
			// the digits.
			this.KeyDelete.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
			this.KeyDelete.Location = new System.Drawing.Point(384, 379);
			this.KeyDelete.Size = new System.Drawing.Size(100, 100);
			// KeyEmpty
			this.KeyEmpty.FlatAppearance.BorderSize = 0;
			this.KeyEmpty.KeyBase = "";
			this.KeyEmpty.Location = new System.Drawing.Point(2, 648);
			// KeyZ
			this.KeyZ.FlatAppearance.BorderSize = 0;
			this.KeyZ.KeyBase = "z";
			this.KeyZ.KeyShift = "Z";
			this.KeyZ.Location = new System.Drawing.Point(106, 648);
			// KeyX
			this.KeyX.FlatAppearance.BorderSize = 0;
			this.KeyX.KeyBase = "x";
			this.KeyX.KeyShift = "X";
			this.KeyX.Location = new System.Drawing.Point(178, 648);
			// KeyC
			this.KeyC.FlatAppearance.BorderSize = 0;
			this.KeyC.KeyBase = "c";
			this.KeyC.KeyShift = "C";
			this.KeyC.Location = new System.Drawing.Point(210, 653);
			// KeyV
			this.KeyV.FlatAppearance.BorderSize = 0;
			this.KeyV.KeyBase = "v";
			this.KeyV.KeyShift = "V";
			this.KeyV.Location = new System.Drawing.Point(282, 653);
			// KeyB
			this.KeyB.FlatAppearance.BorderSize = 0;
			this.KeyB.KeyBase = "b";
			this.KeyB.KeyShift = "B";
			this.KeyB.Location = new System.Drawing.Point(354, 653);
			// KeyN
			this.KeyN.FlatAppearance.BorderSize = 0;
			this.KeyN.KeyBase = "n";
			this.KeyN.KeyShift = "N";
			this.KeyN.Location = new System.Drawing.Point(426, 653);
			// KeyM
			this.KeyM.FlatAppearance.BorderSize = 0;
			this.KeyM.KeyBase = "m";
			this.KeyM.KeyShift = "M";
			this.KeyM.Location = new System.Drawing.Point(498, 815);
			// KeyAt
			this.KeyAt.FlatAppearance.BorderSize = 0;
			this.KeyAt.KeyBase = "@";
			this.KeyAt.Location = new System.Drawing.Point(2, 678);
			// KeyOrdinal
			this.KeyOrdinal.FlatAppearance.BorderSize = 0;
			this.KeyOrdinal.KeyBase = "º";
			this.KeyOrdinal.Location = new System.Drawing.Point(2, 672);
			// KeyComma
			this.KeyComma.FlatAppearance.BorderSize = 0;
			this.KeyComma.KeyBase = ",";
			// KeySpace
			this.KeySpace.FlatAppearance.BorderSize = 0;
			this.KeySpace.KeyBase = " ";
			this.KeySpace.Location = new System.Drawing.Point(229, 848);
			// touchÑ
			this.touchÑ.FlatAppearance.BorderSize = 0;
			this.touchÑ.KeyBase = "ñ";
			this.touchÑ.KeyShift = "Ñ";
			// KeyDot
			this.KeyDot.FlatAppearance.BorderSize = 0;
			this.KeyDot.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
			this.KeyDot.KeyBase = ".";
			// Same point and size as KeySpare, so the two overlap and the one in front is the one
			// seen.
			this.KeyDot.Location = new System.Drawing.Point(213, 379);
			this.KeyDot.Size = new System.Drawing.Size(100, 100);
			// Starts hidden; only AllowDecimalDot and its TextChanged handler make it visible
			// again.
			this.KeyDot.Visible = false;
			// KeyLess
			this.KeyLess.FlatAppearance.BorderSize = 0;
			this.KeyLess.KeyBase = "<";
			this.KeyLess.Location = new System.Drawing.Point(74, 678);
			// KeyPlus
			this.KeyPlus.FlatAppearance.BorderSize = 0;
			this.KeyPlus.KeyBase = "+";
			this.KeyPlus.Location = new System.Drawing.Point(538, 885);
			// KeyEnterNewline
			this.KeyEnterNewline.FlatAppearance.BorderSize = 0;
			// Enter sends a newline followed by a carriage return as its base text.
			this.KeyEnterNewline.KeyBase = "\n\r";
			// TouchNumeric
			this.BackColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.Name = "TouchNumeric";
			// 529 by 502 leaves 45 pixels right of the last digit column and 23 below the bottom
			// row.
			this.Size = new System.Drawing.Size(529, 502);
			this.ResumeLayout(false);
		}
	}
}
