/*
 * Describes one menu button as plain data. The constructor, or the static Create wrapper around
 * it, sets the group, title, description, click handler and kind, and the Set methods fill the
 * optional fields later. Each setter returns the same instance, so calls can be chained onto
 * Create in one expression.
 */
namespace Braviro
{
    class ButtonSpec
    {
        internal MenuItem Group;
        internal string Title;
        internal string Description;
        internal System.EventHandler ClickHandler;
        internal ButtonKind Kind;
        internal FenviNia.ServiceHandle Validator;
        internal System.Windows.Forms.PaintEventHandler PaintHandler;
        internal string Caption;
        internal string Hint;
        internal System.Drawing.Image Icon;

        internal ButtonSpec(MenuItem _group, string _title, string _description, System.EventHandler _clickEvent, ButtonKind _kind)
        {
            Group = _group;
            Title = _title;
            Description = _description;
            ClickHandler = _clickEvent;
            Kind = _kind;
        }

        internal static ButtonSpec Create(MenuItem _group, string _title, string _description, System.EventHandler _clickEvent, ButtonKind _kind)
        {
            return new ButtonSpec(_group, _title, _description, _clickEvent, _kind);
        }

        /// <summary>
        /// A field whose setter is never called stays null. A setter only assigns, so calling it
        /// twice keeps the last value.
        /// </summary>
        internal ButtonSpec SetValidator(FenviNia.ServiceHandle _validator)
        {
            Validator = _validator;
            return this;
        }

        internal ButtonSpec SetPaintHandler(System.Windows.Forms.PaintEventHandler _paint)
        {
            PaintHandler = _paint;
            return this;
        }

        internal ButtonSpec SetCaption(string _caption)
        {
            Caption = _caption;
            return this;
        }

        internal ButtonSpec SetHint(string _hint)
        {
            Hint = _hint;
            return this;
        }

        /// <summary>
        /// The image is fetched by name through the resource manager at the time of the call.
        /// </summary>
        internal ButtonSpec SetBigArrowIcon()
        {
            Icon = DorriNix.ResourcesBraviro.UI_ButtonBigArrow;
            return this;
        }
    }
}
