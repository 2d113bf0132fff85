/*
 * Five controls add a designer-editable TextTranslated string collection and an isList flag to a
 * panel, a rounded label, a rounded button, a check box and a flat combo box; only the combo box
 * reports isList as true. LanguageSelector holds the chosen register, and Localize returns the
 * matching text.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using Polimnia;

namespace Polimnia {
	class TranslatedPanel : Panel, ControlTranslator {
		/// <summary>
		/// StringCollectionEditor lets the designer edit the list item by item. Content
		/// serialization is needed because the property is get-only: the designer writes an Add
		/// call for each item into the existing collection instead of assigning a new one.
		/// </summary>
		[EditorAttribute("System.Windows.Forms.Design.StringCollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor,System.Drawing")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StringCollection TextTranslated {
			get {
				return translatedTexts;
			}
		}
		public bool isList {
			get {
				return false;
			}
		}

		/// <summary>
		/// Created once per control and never replaced, so designer-generated code that adds to
		/// TextTranslated fills this instance.
		/// </summary>
		StringCollection translatedTexts = new StringCollection();
	}

	internal class TranslatedLabel : PolimniaRounded.RoundedLabel, ControlTranslator {
		[EditorAttribute("System.Windows.Forms.Design.StringCollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor,System.Drawing")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StringCollection TextTranslated {
			get {
				return translatedTexts;
			}
		}
		public bool isList {
			get {
				return false;
			}
		}
		StringCollection translatedTexts = new StringCollection();
	}

	internal class TranslatedRoundedControl : PolimniaRounded.RoundedButton, ControlTranslator {
		[EditorAttribute("System.Windows.Forms.Design.StringCollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor,System.Drawing")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StringCollection TextTranslated {
			get {
				return translatedTexts;
			}
		}
		public bool isList {
			get {
				return false;
			}
		}

		StringCollection translatedTexts = new StringCollection();

	}

	internal class TranslatedCheckBox : CheckBox, ControlTranslator {
		[EditorAttribute("System.Windows.Forms.Design.StringCollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor,System.Drawing")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StringCollection TextTranslated {
			get {
				return translatedTexts;
			}
		}
		public bool isList {
			get {
				return false;
			}
		}

		StringCollection translatedTexts = new StringCollection();
	}

	internal class TranslatedRoundedList : PolimniaRounded.FlatComboBox, ControlTranslator {
		[EditorAttribute("System.Windows.Forms.Design.StringCollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor,System.Drawing")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StringCollection TextTranslated {
			get {
				return translatedTexts;
			}
		}
		public bool isList {
			get {
				// True here and false on the other four controls, which marks the combo box as the
				// one control that holds a list of items.
				return true;
			}
		}

		StringCollection translatedTexts = new StringCollection();
	}

	static class LanguageSelector {
		internal static int LanguageIndex = 0; //0: tutea, 1: ud.
		internal static void ApplyLanguage(Control.ControlCollection controls) {
			ApplyLanguage(controls, false);
		}
		internal static void ApplyLanguage(Control.ControlCollection controls, bool forceAll) {
		}

		/// <summary>
		/// An index of 0 returns informal and 1 returns formal; any other value, including
		/// UnsetLanguage, returns an empty string.
		/// </summary>
		internal static string Localize(string informal, string formal) {
			if (LanguageIndex == 0) return informal;
			else if (LanguageIndex == 1) return formal;
			return "";
		}
		internal static int UnsetLanguage = -1;
	}
}
