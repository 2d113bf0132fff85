namespace DorriNix
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ResourcesBraviro
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ResourcesBraviro()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("DorriNix.ResourcesBraviro", typeof(ResourcesBraviro).Assembly);
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static object hostVideoOcxState
        {
            get { return ResourceManager.GetObject("hostVideoOcxState", resourceCulture); }
        }

        internal static global::System.Drawing.Icon nmsicon
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("nmsicon", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonArrow
        {
            get { return GetBitmap("UI_ButtonArrow"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonArrowDown
        {
            get { return GetBitmap("UI_ButtonArrowDown"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonBigArrow
        {
            get { return GetBitmap("UI_ButtonBigArrow"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonCierre
        {
            get { return GetBitmap("UI_ButtonCierre"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonConfig
        {
            get { return GetBitmap("UI_ButtonConfig"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonExit
        {
            get { return GetBitmap("UI_ButtonExit"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonFact
        {
            get { return GetBitmap("UI_ButtonFact"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonKeyBack
        {
            get { return GetBitmap("UI_ButtonKeyBack"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonKeyCancel
        {
            get { return GetBitmap("UI_ButtonKeyCancel"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonKeyDown
        {
            get { return GetBitmap("UI_ButtonKeyDown"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonKeyEnter
        {
            get { return GetBitmap("UI_ButtonKeyEnter"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonKeyOK
        {
            get { return GetBitmap("UI_ButtonKeyOK"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonKeyUpper
        {
            get { return GetBitmap("UI_ButtonKeyUpper"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonMin
        {
            get { return GetBitmap("UI_ButtonMin"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonSeller
        {
            get { return GetBitmap("UI_ButtonSeller"); }
        }

        internal static global::System.Drawing.Bitmap UI_ButtonSharp
        {
            get { return GetBitmap("UI_ButtonSharp"); }
        }

        internal static global::System.Drawing.Bitmap UI_Logo
        {
            get { return GetBitmap("UI_Logo"); }
        }

        private static global::System.Drawing.Bitmap GetBitmap(string name)
        {
            return (global::System.Drawing.Bitmap)ResourceManager.GetObject(name, resourceCulture);
        }
    }
}
