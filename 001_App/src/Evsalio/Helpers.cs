/*
 * Parses three-letter "XXX::" prefixes off item codes, clips WinForms controls to rounded or
 * elliptic regions from a Paint handler, frames a control with a two-ring halo, returns Spanish or
 * English titles, and keeps one table's local data file in step with the server. The halo and
 * CaptionLabel both use RoundedRegionPainter, so every paint recomputes their region.
 * DownloadInfoSync is used in two steps: the constructor downloads the file if needed and loads it
 * into the DataStore, then CompleteSync saves it and records the server's current file info.
 */
using FenviNia;
using Polimnia;
using PolimniaRounded;
using App.Invoicing;
using System;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Braviro;
using Norletia;

namespace Evsalio
{
    internal class CodePrefixes
    {
        internal const string DlvPrefix = "DLV::";
        internal const string IndPrefix = "IND::";

        /// <summary>
        /// A prefix is recognised only when "::" starts at index 3, so the string has at least five
        /// characters and Substring(0, 5) cannot fail. Replace removes every occurrence of those
        /// five characters, not just the leading one: "DLV::A12" gives "A12", and "DLV::DLV::X"
        /// gives "X". A null code throws.
        /// </summary>
        internal static string StripPrefix(string full_code)
        {
            if (full_code.IndexOf("::") == 3)
            {
                string sreplaced = full_code.Substring(0, 5);
                return full_code.Replace(sreplaced, "");
            }
            return full_code;
        }

        /// <summary>
        /// Returns the five-character prefix including "::", e.g. "IND::" for "IND::77", or an
        /// empty string when there is no three-character tag.
        /// </summary>
        internal static string GetPrefix(string full_code)
        {
            if (full_code.IndexOf("::") == 3)
            {
                string sreplaced = full_code.Substring(0, 5);
                return sreplaced;
            }
            return "";
        }
    }
}

namespace PolimniaRounded
{
    /// <summary>
    /// Each paint resets the label's Region through RoundedRegionPainter, so the corners follow the
    /// current size.
    /// </summary>
    internal class CaptionLabel : Label
    {
        public CaptionLabel() : base()
        {
            Paint += RoundedRegionPainter.PaintRoundedRegion;
        }
    }

    /// <summary>
    /// Draws a two-ring frame around ZControl: the halo sits 4 px outside it and the inner label
    /// row1 sits 2 px outside it, painted in ZControl's back colour.
    /// </summary>
    internal class HaloLabel : CaptionLabel
    {
        CaptionLabel row1;
        Control _Z;
        /// <summary>
        /// Setting this subscribes to ZControl's size, location and visibility events and lays out
        /// at once. The value must be non-null. row1 appears only once this halo has a Parent, so
        /// if that happens later it waits for the next layout event.
        /// </summary>
        public Control ZControl
        {
            get { return _Z; }
            set
            {
                _Z = value;
                _Z.Resize += changeSize;
                _Z.LocationChanged += changeSize;
                LocationChanged += changeSize;
                _Z.VisibleChanged += changeVis;
                changeSize(null, null);
            }
        }

        private void changeVis(object sender, EventArgs e)
        {
            // Halo and inner ring both mirror ZControl's visibility, so hiding the control hides
            // its frame.
            Visible = (row1.Visible = _Z.Visible);
        }

        /// <summary>
        /// Ensures row1 is added to the parent only once, although changeSize runs on every move
        /// and resize.
        /// </summary>
        bool added = false;

        /// <summary>
        /// Example: ZControl at (20,30) sized 100x40 puts the halo at (16,26) sized 108x48 and row1
        /// at (18,28) sized 104x44. The BringToFront calls run from back to front, so the control
        /// ends on top, row1 in the middle and the halo behind both.
        /// </summary>
        private void changeSize(object sender, EventArgs e)
        {
            AutoSize = false;
            Text = "";
            Top = _Z.Top - 4;
            Left = _Z.Left - 4;
            Width = _Z.Width + 8;
            Height = _Z.Height + 8;

            row1.BackColor = _Z.BackColor;
            row1.Top = _Z.Top - 2;
            row1.Left = _Z.Left - 2;
            row1.Width = _Z.Width + 4;
            row1.Height = _Z.Height + 4;
            if (!added && Parent != null)
            {
                // row1 goes into the halo's parent, not into the halo, so its coordinates share
                // ZControl's coordinate space.
                Parent.Controls.Add(row1);
                added = true;
            }

            this.BringToFront();
            row1.BringToFront();
            _Z.BringToFront();
        }

        public HaloLabel() : base()
        {
            this.Text = "";
            this.AutoSize = false;
            row1 = new CaptionLabel();
            row1.AutoSize = false;
            row1.Text = "";
        }
    }

    internal static class RoundedRegionPainter
    {
        /// <summary>
        /// Builds a closed path of four corners in order (origin, top right, bottom right, bottom
        /// left), makes it the control's Region, and for bordered buttons draws a grey outline.
        /// removeTopR and removeBottomR govern the two corners at x = 0, while removeTopL and
        /// removeBottomL govern those at x = Width. The RectTop, RectBottom, RectLeft and RectRight
        /// settings square off the matching pair of corners.
        /// </summary>
        public static void PaintRoundedRegion(object sender, PaintEventArgs e)
        {
            bool removeTopR = false;
            bool removeBottomR = false;

            bool removeTopL = false;
            bool removeBottomL = false;

            Control ctrl = (Control)sender;
            if (ctrl is RoundedButton)
            {
                RoundedButton temp = (RoundedButton)ctrl;
                if (temp.RectTop)
                { removeTopR = removeTopL = true; }

                if (temp.RectBottom)
                { removeBottomR = removeBottomL = true; }

                if (temp.RectLeft)
                { removeTopR = removeBottomR = true; }

                if (temp.RectRight)
                { removeTopL = removeBottomL = true; }
            }
            // curvePoint is the side of each arc's bounding square, so the corner radius is half
            // of it: 5 px by default, or 20 px when AccessibleDescription is "round".
            float curvePoint = 10;
            if (ctrl.AccessibleDescription == "round")
            { curvePoint = 40; }



            SizeF c45 = new SizeF(curvePoint, curvePoint);
            RectangleF rR = new RectangleF(new PointF(0, 0), c45);

            System.Drawing.Drawing2D.GraphicsPath gP = new System.Drawing.Drawing2D.GraphicsPath();
            gP.StartFigure();

            // An ellipse is used only at exactly 100x100 or 60x60. An "ellipse" control of any
            // other size falls through to the rounded rectangle.
            if (ctrl.AccessibleDescription == "ellipse" && ctrl.Width == 100 && ctrl.Height == 100)
            {
                gP.AddEllipse(0, 0, 100, 100);
            }
            else if (ctrl.AccessibleDescription == "ellipse" && ctrl.Width == 60 && ctrl.Height == 60)
            {
                gP.AddEllipse(0, 0, 60, 60);
            }
            else
            {
                // A zero-length line at the corner point keeps that corner square. GraphicsPath
                // joins consecutive segments with straight lines, so the edges between corners
                // need no explicit lines.
                if (removeTopR)
                {
                    Point point1 = new Point((int)rR.X, (int)rR.Y);
                    gP.AddLine(point1, point1);
                }
                else
                {
                    gP.AddArc(rR, 180, 90);
                }





                // Moves the arc box to the right edge. For width 120 and curvePoint 10, rR.X is
                // 110 and the 270–360° arc forms the top-right corner.
                rR.X = ctrl.Width - curvePoint;

                if (removeTopL)
                {
                    Point point1 = new Point((int)(rR.X + curvePoint), (int)rR.Y);
                    gP.AddLine(point1, point1);
                }
                else
                {
                    gP.AddArc(rR, 270, 90);
                }

                // The arc box moves down to the bottom edge. The next arc (0–90°) forms the
                // bottom-right corner, and after rR.X returns to 0 the 90–180° arc forms the
                // bottom-left corner.
                rR.Y = ctrl.Height - curvePoint;

                if (removeBottomL)
                {
                    Point point1 = new Point((int)(rR.X + curvePoint), (int)(rR.Y + curvePoint));
                    gP.AddLine(point1, point1);
                }
                else
                {
                    gP.AddArc(rR, 0, 90);
                }

                rR.X = 0;

                if (removeBottomR)
                {
                    Point point1 = new Point((int)rR.X, (int)(rR.Y + curvePoint));
                    gP.AddLine(point1, point1);
                }
                else
                {
                    gP.AddArc(rR, 90, 90);
                }

            }

            // Closing the figure joins the last corner back to the first, completing the left
            // edge.
            gP.CloseFigure();

            ctrl.Region = new Region(gP);

            // The exact-type test excludes other subclasses. The cast succeeds for a
            // TranslatedRoundedFrame only if it is a RoundedButton.
            if (ctrl.GetType() == typeof(RoundedButton) || ctrl.GetType() == typeof(TranslatedRoundedFrame))
            {
                RoundedButton fl = (RoundedButton)(object)ctrl;
                // The border uses fixed 10 px arcs whatever curvePoint is, with a pen two pixels
                // wider than BorderSize in light grey. Arcs are skipped for squared corners.
                if (fl.FlatAppearance.BorderSize >= 1)
                {
                    int cPoint = 10;
                    Size szr1 = new Size(cPoint, cPoint);
                    Rectangle rr = new Rectangle(new Point(0, 0), szr1);
                    System.Drawing.Color cc = System.Drawing.Color.FromArgb(198, 198, 198);

                    if (!removeTopR)
                    {
                        e.Graphics.DrawArc(new Pen(cc, fl.FlatAppearance.BorderSize + 2), rr, 180, 90);
                    }

                    rr.X = ctrl.Width - cPoint;

                    if (!removeTopL)
                    {
                        e.Graphics.DrawArc(new Pen(cc, fl.FlatAppearance.BorderSize + 2), rr, 270, 90);
                    }

                    rr.Y = ctrl.Height - cPoint;

                    if (!removeBottomL)
                    {
                        e.Graphics.DrawArc(new Pen(cc, fl.FlatAppearance.BorderSize + 2), rr, 0, 90);
                    }

                    rr.X = 0;

                    if (!removeBottomR)
                    {
                        e.Graphics.DrawArc(new Pen(cc, fl.FlatAppearance.BorderSize + 2), rr, 90, 90);
                    }

                    // The outline runs along the control's outer bounds, so the part of the pen
                    // outside the region is clipped.
                    e.Graphics.DrawRectangle(new Pen(cc, fl.FlatAppearance.BorderSize + 2), 0, 0, ctrl.Width, ctrl.Height);
                }
            }
        }
    }
}

namespace Norletia
{
    /// <summary>
    /// Each method hands a Spanish and an English text to PickByLanguage and returns its choice at
    /// every call, so a language change shows in titles fetched afterwards.
    /// </summary>
    internal static class LocalizedTexts
    {
        internal static string ConnectionSuccessMessage() { return Polimnia.Localization.PickByLanguage("Conexión Exitosa", "Successful Connection"); }
        internal static string DiscountsTitle() { return Polimnia.Localization.PickByLanguage("Descuentos", "Discounts"); }
        internal static string OrdersTitle() { return Polimnia.Localization.PickByLanguage("Comandas", "Orders"); }
        internal static string DishesTitle() { return Polimnia.Localization.PickByLanguage("Platos", "Dishes"); }
        internal static string CombosTitle() { return Polimnia.Localization.PickByLanguage("Combos", "Combos"); }
        internal static string ComboDetailsTitle() { return Polimnia.Localization.PickByLanguage("Detalles del Combo", "Combo Details"); }
        internal static string PromoTitle() { return Polimnia.Localization.PickByLanguage("Promo", "Promo"); }
        internal static string SpecialTitle() { return Polimnia.Localization.PickByLanguage("Especiales", "Special"); }
        internal static string AdditionsTitle() { return Polimnia.Localization.PickByLanguage("Adicionales", "Additions"); }
    }
}

namespace FenviNia
{
    internal class DownloadInfoSync
    {
        /// <summary>
        /// Combined with the table name to form a per-table key in the local config.
        /// </summary>
        internal const string LastDownloadInfoKey = "lastDownloadInfo";

        private string _table = "";
        private string _file;
        private DataStore _mysql;

        internal DownloadInfoSync(DataStore _me, string _table)
        {
            this._table = _table;
            this._file = "Braviro" + this._table;
            this._mysql = _me;

            string cInfo = Norletia.ConfigForm.GetLocalConfig(LastDownloadInfoKey + this._table);
            AppHelpers.SuppressConnectionErrorDialog = true;
            var cn = AppHelpers.OpenConfiguredConnection();
            if (cn != null)
            {
                string cInfoUpdated = Norletia.InfoStore.sfx_GetFileInfo(cn, _file);
                if (cInfoUpdated != cInfo || !File.Exists("Info\\" + _file + ".info"))
                {
                    Norletia.InfoStore.CheckFileExists(cn, _file);
                    Norletia.ConfigForm.SetLocalConfig(LastDownloadInfoKey + this._table, cInfoUpdated);
                    Norletia.ConfigForm.WriteLocalConfigFile(AppHelpers.PrimaryLookupResult);
                }
                cn.Close();
            }
            this._mysql.LoadPath(this._file);
        }

        /// <summary>
        /// Saving comes before reading the server's current file info, so the stored value matches
        /// what the next constructor will compare against and the download is skipped. Without a
        /// connection, the info stays unchanged and a message is shown instead.
        /// </summary>
        internal void CompleteSync()
        {
            this._mysql.Save();
            var cn = AppHelpers.OpenConfiguredConnection();
            if (cn != null)
            {
                Norletia.ConfigForm.SetLocalConfig(LastDownloadInfoKey + this._table, Norletia.InfoStore.sfx_GetCurrentFileInfo(cn, this._file));
                Norletia.ConfigForm.WriteLocalConfigFile(AppHelpers.PrimaryLookupResult);
                cn.Close();
            }
            else
                AppHelpers.ShowOrDeferMessage("", true);

            // The "ZoneRest" table skips this final message.
            if (this._table != "ZoneRest")
                AppHelpers.ShowOrDeferMessage("", false);
        }
    }
}
