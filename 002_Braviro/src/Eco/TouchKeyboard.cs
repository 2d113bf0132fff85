/*
 * An on-screen keyboard control that types into the TextBox assigned to TargetText. The
 * constructor collects every child button into ButtonsTouches. On the first Paint,
 * ActionButtonMaker wires the click handlers and records each shift-aware key's normal and shifted
 * text, so TargetText must be set before any key is pressed. Caps Lock flips a shared flag and
 * swaps those texts on every such key. Back and OK clicks are passed on to whoever subscribes to
 * BackClicked and OkClicked.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Eco
{
    internal partial class TouchKeyboard : UserControl
    {
        /// <summary>
        /// True while keys show their KeyShift text, false while they show KeyBase.
        /// </summary>
        private bool UpperOrNormal = false;
        private EventHandler VarBackButton;
        private EventHandler VarExitButton;
        private bool Initialized = false;
        private List<ShiftKeyButton> ButtonsTouches = new List<ShiftKeyButton>();

        public TouchKeyboard()
        {
            InitializeComponent();
            foreach (Control control in this.Controls)
            {
                // Every child is expected to be a ShiftKeyButton; the loops below dereference each
                // entry, so another control type would put a null here.
                ButtonsTouches.Add(control as ShiftKeyButton);
            }
        }

        public TextBox TargetText { get; set; }

        /// <summary>
        /// Disables every key and hides Caps Lock, then re-enables only digits, OK, Delete and
        /// Back; VisualEnable also enables the dot key, while letters stay disabled.
        /// </summary>
        internal void EnableInput(bool VisualEnable)// Enable and Disable Objects if you want whit a request
        {
            VisualOff();
            VisualOnContainers();
            VisualOnButtons();
            if (VisualEnable)
            {
                DotKey.Enabled = true;
                return;
            }
        }

        private void VisualOff()
        {
            CapsLockKey.Visible = false;
            foreach (ShiftKeyButton item in ButtonsTouches)
            {
                item.Enabled = false;
            }
        }

        private void VisualOnContainers()
        {
            Key0.Enabled = Key1.Enabled = Key2.Enabled = Key3.Enabled = Key4.Enabled = Key4.Enabled = Key5.Enabled = Key6.Enabled = Key7.Enabled = Key8.Enabled = Key9.Enabled = true;
        }

        private void VisualOnButtons()
        {
            OkKey.Enabled = true;
            DeleteKey.Enabled = true;
            BackKey.Enabled = true;
        }

        internal void ShowEnterKey()
        {
            EnterKey.Visible = true;
        }

        /// <summary>
        /// Deletes the character at the caret, or the last one when the caret is at the end. For
        /// example, "abc" with the caret at 3 becomes "ab" with the caret at 2, while the caret at
        /// 1 turns it into "ac". Any selection is ignored.
        /// </summary>
        private void ActionBackSpace(object sender, EventArgs e)
        {
            if(TargetText.Text == "")
            {
                return;
            }
            int indexOfText = TargetText.SelectionStart;
            if (indexOfText > (TargetText.Text.Length -1))
            {
                indexOfText--;
            }
            TargetText.Text = TargetText.Text.Remove(indexOfText, 1);
            TargetText.SelectionStart = indexOfText;
            TargetText.Focus();
        }

        /// <summary>
        /// A selection is replaced outright; otherwise the key's text is inserted at the caret only
        /// if the result fits MaxLength.
        /// </summary>
        private void ActionButtonKeySender(object sender, EventArgs e)
        {
            Button buttonSender = sender as Button;
            if(TargetText.SelectedText != "")
            {
                TargetText.SelectedText = buttonSender.Text;
            }
            else
            {
                int indexOfText = TargetText.SelectionStart;
                string newString = TargetText.Text.Insert(indexOfText, buttonSender.Text);
                if(newString.Length <= TargetText.MaxLength)
                {
                    TargetText.Text = newString;
                }
                else
                {
                    FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                    // Offsets the +1 below so the caret stays put, e.g. MaxLength 3, "abc", caret
                    // 1 stays at 1.
                    indexOfText--;
                }
                TargetText.SelectionStart = indexOfText + 1;
            }
            TargetText.Focus();
        }

        /// <summary>
        /// The lambdas read the delegate fields at click time, so handlers subscribed later still
        /// fire. KeyBase is captured from the current Text, so this must run while keys show normal
        /// text.
        /// </summary>
        private void ActionButtonMaker()
        {
            BackKey.Click += (sender, e) => VarBackButton?.Invoke(sender, e);
            OkKey.Click += (sender, e) => VarExitButton?.Invoke(sender, e);
            DeleteKey.Click += new EventHandler(ActionBackSpace);
            foreach (ShiftKeyButton item in ButtonsTouches)
            {
                if (item.ChangesOnShift == true )
                {
                    if(item != CapsLockKey)
                    {
                        item.Click += new EventHandler(ActionButtonKeySender);
                    }
                    if (item.CanShift)
                    {
                        // Only letter keys derive their shifted text here; other keys keep the
                        // KeyShift the designer assigned, such as "!" on 1.
                        item.KeyShift = item.Text.ToUpper();
                    }
                    item.KeyBase = item.Text;
                }
            }
        }

        private void touchCapsLock_Click(object sender, EventArgs e)
        {
            UpperOrNormal = !UpperOrNormal;
            foreach (ShiftKeyButton item in ButtonsTouches)
            {
                if(item.ChangesOnShift)
                {
                    item.Text = UpperOrNormal ? item.KeyShift : item.KeyBase;
                }
            }
            if (UpperOrNormal)
            {
                CapsLockKey.BackgroundImage = DorriNix.ResourcesEco.UI_ButtonKeyDown;
                return;
            }
            CapsLockKey.BackgroundImage = DorriNix.ResourcesEco.UI_ButtonKeyUpper;
        }

        private void UIC_Touch_Paint(object sender, PaintEventArgs e)
        {
            // Paint fires repeatedly; without this guard every repaint would attach another
            // handler and each press would insert the character several times.
            if (!Initialized)
            {
                ActionButtonMaker();
                Initialized = true;
            }
        }

        public event EventHandler BackClicked
        {
            add
            {
                VarBackButton += value;
            }
            remove
            {
                VarBackButton -= value;
            }
        }

        public event EventHandler OkClicked
        {
            add
            {
                VarExitButton += value;
            }
            remove
            {
                VarExitButton -= value;
            }
        }
    }
}
