/*
 * Shows an order's lines in a read-only grid inside a modal form that works in one of two modes.
 * In bill mode the colon-separated seat string is split, and the 1-based position of each entry
 * equal to the marker is listed. Choosing a seat loads that seat's order into the grid and reveals
 * the pre-bill button, which marks the order closed and prints it through InvoiceRecorder. In move
 * mode the whole table's order is loaded at once, and SelectItems hands back the selected grid row
 * indexes through the static rowsPrev list after the form closes. In both modes a child line's row
 * always follows the selection of its parent line's row.
 */
using System;
using System.Windows.Forms;
using Polimnia;
using FenviNia;
using Documents;
using System.Collections.Generic;
using PolimniaRounded;
using System.Drawing;
using Evsalio;

namespace BraviroUtils {
	internal class BillItemsForm: Form {

		internal int TableNumber;
		ReferenceData eden;
		AliasEntry alias;
		internal bool MoveMode;
		string[] seats;
		OrderDocument eventOrd;
		private System.ComponentModel.IContainer components;
		protected RoundedButton BtnClose;
		private ListBox listSeats;
		private RoundedButton btnPreCuenta;
		internal DataGridView BillGrid;
		private DataGridViewTextBoxColumn prodCodProd;
		private DataGridViewTextBoxColumn prodDescrip;
		private DataGridViewTextBoxColumn prodCantidad;
		private DataGridViewTextBoxColumn prodPrecio;
		private DataGridViewTextBoxColumn prodDescuento;
		private DataGridViewTextBoxColumn prodTotal;
		private DataGridViewTextBoxColumn Padder;
		private RoundedButton btnMoveItem;
		private TranslatedCheckBox chkMultiSelect;

		/// <summary>
		/// Static so that SelectItems can still read the indexes after the modal form is gone; it
		/// is cleared at the start of each SelectItems call.
		/// </summary>
		private static List<int> rowsPrev = new List<int>();
		/// <summary>
		/// Rows switched on in multi-select mode, kept because a plain click would otherwise
		/// replace the whole grid selection.
		/// </summary>
		private List<DataGridViewRow> rowsSelected = new List<DataGridViewRow>();

		internal static void ShowBill(ReferenceData ede, AliasEntry _alias, int _mesa, string _seats) {
			AppHelpers.ShowFormModal(new BillItemsForm(ede, _alias, _mesa, _seats, false));
		}

		/// <summary>
		/// Returns the same static list each time; it stays empty if the form is closed with CERRAR
		/// instead of the move button.
		/// </summary>
		internal static List<int> SelectItems(ReferenceData ede, AliasEntry _alias, int _mesa) {
			rowsPrev.Clear();
			AppHelpers.ShowFormModal(new BillItemsForm(ede, _alias, _mesa, "", true));
			return rowsPrev;
		}

		internal BillItemsForm(ReferenceData ede, AliasEntry _alias, int _mesa, string _seats, bool _moveItem) {
			InitializeComponent();
			CenterToScreen();
			eden = ede;
			alias = _alias;
			TableNumber = _mesa;
			MoveMode = _moveItem;
			seats = null;
			if (!_moveItem) {
				chkMultiSelect.Visible = false;
				seats = AppHelpers.SplitNonEmpty(_seats, ":");
				// For a seat string "SSO:A:SSO" the list gets "1" and "3", the 1-based positions
				// of the matching entries.
				for (int cq = 0; cq < seats.Length; cq++) {
					if (seats[cq] == "SSO") {
						listSeats.Items.Add((cq + 1).ToString());
					}
				}
				// Setting the index raises SelectedIndexChanged, which runs buildBillExisting, so
				// a table with a single seat loads its bill at once.
				if (listSeats.Items.Count == 1) {
					listSeats.SelectedIndex = 0;
					return;
				}
				// The seat list and the grid share one location, so the list is raised to cover
				// the grid until a seat is chosen.
				listSeats.BringToFront();
			}
			else {
				btnMoveItem.Visible = true;
				rowsSelected.Clear();
				buildBillExisting(null, null);
			}
		}

		void btnCancel(object sender, EventArgs e) {
			Close();
		}

		private void ShowPrint_Load(object sender, EventArgs e) {
			
		}

		/// <summary>
		/// Seat -1 loads the whole table in move mode. Rows are added in the order of
		/// eventOrd.Lines, so each row index equals its line index, which partialSelection relies
		/// on. An empty order leaves the seat list showing.
		/// </summary>
		private void buildBillExisting(object sender, EventArgs e) {
			if (!MoveMode && listSeats.SelectedIndex < 0) {
				return;
			}
			eventOrd = Braviro.DocumentFactory.LoadOrder(null, eden, alias, TableNumber, MoveMode ? -1 : int.Parse(listSeats.Text), null);
			if (eventOrd.Lines.Count == 0) {
				AppHelpers.ShowOrDeferMessage("", true);
				return;
			}
			BillGrid.Rows.Clear();
			foreach (DocumentLine or in eventOrd.Lines) {
				Braviro.OrderGridRows.AddRow(BillGrid, -1, or, true);
			}
			listSeats.Visible = false;
			if (!MoveMode && BillGrid.Rows.Count > 0) {
				btnPreCuenta.Visible = true;
			}
		}

		/// <summary>
		/// Needs a seat to have been loaded, because eventOrd and the numeric seat text come from
		/// buildBillExisting; afterwards the form returns to the seat list.
		/// </summary>
		private void btnPreCuenta_Click(object sender, EventArgs e) {
			if (InvoicePrinter.isPrinting) {
				return;
			}
			eventOrd.TableId = TableNumber;
			eventOrd.SeatIndex = Int32.Parse(listSeats.Text);
			eventOrd.IsClosed = true;
			printExisting(); 
			listSeats.Visible = true;
			btnPreCuenta.Visible = false;
		}

		private void printExisting() {
			InvoiceRecorder g = new InvoiceRecorder(eventOrd);
			// Table ids of 10000 and above print SpecialTableName instead of the number.
			g.SaveAndShow(true, "Zona: " + TableMapForm.TableZones[eventOrd.TableId], "Mesa " + (eventOrd.TableId >= 10000 ? eventOrd.SpecialTableName : eventOrd.TableId.ToString()));
		}

		private void btMoveItem_Click(object sender, EventArgs e) {
			if (BillGrid.SelectedRows.Count == 0) {
				AppHelpers.ShowOrDeferMessage("", true);
			}
			btnMoveItem.Visible = false;
			// Indexes are added in SelectedRows order, which need not match top-to-bottom grid
			// order.
			foreach (DataGridViewRow dat in BillGrid.SelectedRows) {
				rowsPrev.Add(dat.Index);
			}
			Close();
		}

		private void gridBill_KeyUp(object sender, KeyEventArgs e) {
			this.gridBill_MouseUp(null, null);
		}

		private void gridBill_MouseUp(object sender, MouseEventArgs e) {
			partialSelection();
		}

		/// <summary>
		/// With multi-select on, each single-row click toggles that row in rowsSelected, and all
		/// remembered rows still in the grid (index not -1) are selected again. Then every child
		/// line's row copies its parent row's selection, so a child can never be picked apart from
		/// its parent.
		/// </summary>
		private void partialSelection() {
			if (BillGrid.SelectedRows.Count == 1 && chkMultiSelect.Checked) {
				DataGridViewRow row = BillGrid.SelectedRows[0];
				if (rowsSelected.IndexOf(row) >= 0) {
					rowsSelected.Remove(row);
					row.Selected = false;
				}
				else {
					rowsSelected.Add(row);
				}
				foreach (DataGridViewRow row2 in rowsSelected) {
					if (row2.Index != -1) {
						row2.Selected = true;
					}
				}
			}
			foreach (DocumentLine o in eventOrd.Lines) {
				if (o.ParentLine != null) {
					BillGrid.Rows[eventOrd.Lines.IndexOf(o)].Selected = BillGrid.SelectedRows.Contains(BillGrid.Rows[eventOrd.Lines.IndexOf(o.ParentLine)]);
				}
			}
		}

		/// <summary>
		/// Toggling forgets the remembered rows, and switching it off also clears the grid
		/// selection.
		/// </summary>
		private void chkMultiSelect_CheckedChanged(object sender, EventArgs e) {
			rowsSelected.Clear();
			if (!chkMultiSelect.Checked) {
				BillGrid.ClearSelection();
			}
			partialSelection();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle codeStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle descripStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle quantityStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle priceStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle discountStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle totalStyle = new DataGridViewCellStyle();
			this.listSeats = new ListBox();
			this.BillGrid = new DataGridView();
			this.prodCodProd = new DataGridViewTextBoxColumn();
			this.prodDescrip = new DataGridViewTextBoxColumn();
			this.prodCantidad = new DataGridViewTextBoxColumn();
			this.prodPrecio = new DataGridViewTextBoxColumn();
			this.prodDescuento = new DataGridViewTextBoxColumn();
			this.prodTotal = new DataGridViewTextBoxColumn();
			this.Padder = new DataGridViewTextBoxColumn();
			this.btnMoveItem = new RoundedButton();
			this.chkMultiSelect = new TranslatedCheckBox();
			this.BtnClose = new RoundedButton();
			this.btnPreCuenta = new RoundedButton();
			((System.ComponentModel.ISupportInitialize)(this.BillGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// listSeats
			// 
			this.listSeats.BorderStyle = BorderStyle.None;
			this.listSeats.Font = new Font("Homizio", 24F, FontStyle.Bold);
			this.listSeats.ForeColor = Color.Black;
			this.listSeats.ItemHeight = 37;
			this.listSeats.Location = new Point(12, 12);
			this.listSeats.Name = "listSeats";
			this.listSeats.Size = new Size(425, 407);
			this.listSeats.TabIndex = 120;
			this.listSeats.SelectedIndexChanged += new EventHandler(this.buildBillExisting);
			// 
			// gridBill
			// 
			this.BillGrid.AllowUserToAddRows = false;
			this.BillGrid.AllowUserToDeleteRows = false;
			this.BillGrid.AllowUserToResizeColumns = false;
			this.BillGrid.AllowUserToResizeRows = false;
			this.BillGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
			this.BillGrid.BackgroundColor = Color.White;
			this.BillGrid.BorderStyle = BorderStyle.None;
			this.BillGrid.CellBorderStyle = DataGridViewCellBorderStyle.SunkenHorizontal;
			this.BillGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			headerStyle.BackColor = Color.White;
			headerStyle.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			headerStyle.ForeColor = Color.FromArgb(103, 103, 103);
			headerStyle.Padding = new Padding(0, 5, 0, 5);
			headerStyle.SelectionBackColor = Color.FromArgb(103, 103, 103);
			headerStyle.SelectionForeColor = SystemColors.HighlightText;
			headerStyle.WrapMode = DataGridViewTriState.True;
			this.BillGrid.ColumnHeadersDefaultCellStyle = headerStyle;
			this.BillGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.BillGrid.Columns.AddRange(new DataGridViewColumn[] {
				this.prodCodProd,
				this.prodDescrip,
				this.prodCantidad,
				this.prodPrecio,
				this.prodDescuento,
				this.prodTotal,
				this.Padder});
			cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			cellStyle.BackColor = SystemColors.Window;
			cellStyle.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			cellStyle.ForeColor = Color.FromArgb(79, 79, 79);
			cellStyle.Padding = new Padding(0, 5, 0, 5);
			cellStyle.SelectionBackColor = Color.FromArgb(79, 79, 79);
			cellStyle.SelectionForeColor = SystemColors.HighlightText;
			cellStyle.WrapMode = DataGridViewTriState.False;
			this.BillGrid.DefaultCellStyle = cellStyle;
			this.BillGrid.GridColor = Color.FromArgb(79, 79, 79);
			this.BillGrid.Location = new Point(12, 12);
			this.BillGrid.Name = "gridBill";
			this.BillGrid.ReadOnly = true;
			this.BillGrid.RowHeadersVisible = false;
			this.BillGrid.RowTemplate.Height = 45;
			this.BillGrid.ScrollBars = ScrollBars.Vertical;
			this.BillGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.BillGrid.Size = new Size(426, 407);
			this.BillGrid.TabIndex = 122;
			this.BillGrid.MouseUp += new MouseEventHandler(this.gridBill_MouseUp);
			this.BillGrid.KeyUp += new KeyEventHandler(this.gridBill_KeyUp);
			// 
			// prodCodProd
			// 
			codeStyle.Alignment = DataGridViewContentAlignment.TopLeft;
			this.prodCodProd.DefaultCellStyle = codeStyle;
			this.prodCodProd.HeaderText = "DESC.";
			this.prodCodProd.Name = "prodCodProd";
			this.prodCodProd.ReadOnly = true;
			this.prodCodProd.Visible = false;
			// 
			// prodDescrip
			// 
			descripStyle.Alignment = DataGridViewContentAlignment.TopLeft;
			descripStyle.WrapMode = DataGridViewTriState.True;
			this.prodDescrip.DefaultCellStyle = descripStyle;
			this.prodDescrip.HeaderText = "PRODUCTO";
			this.prodDescrip.Name = "prodDescrip";
			this.prodDescrip.ReadOnly = true;
			this.prodDescrip.Width = 150;
			// 
			// prodCantidad
			// 
			quantityStyle.Alignment = DataGridViewContentAlignment.TopRight;
			quantityStyle.Format = "N2";
			quantityStyle.NullValue = null;
			this.prodCantidad.DefaultCellStyle = quantityStyle;
			this.prodCantidad.HeaderText = "CANT.";
			this.prodCantidad.Name = "prodCantidad";
			this.prodCantidad.ReadOnly = true;
			this.prodCantidad.Width = 60;
			// 
			// prodPrecio
			// 
			priceStyle.Alignment = DataGridViewContentAlignment.TopRight;
			priceStyle.Format = "N2";
			priceStyle.NullValue = null;
			this.prodPrecio.DefaultCellStyle = priceStyle;
			this.prodPrecio.HeaderText = "PRECIO";
			this.prodPrecio.Name = "prodPrecio";
			this.prodPrecio.ReadOnly = true;
			this.prodPrecio.Width = 70;
			// 
			// prodDescuento
			// 
			discountStyle.Alignment = DataGridViewContentAlignment.TopRight;
			discountStyle.Format = "N1";
			this.prodDescuento.DefaultCellStyle = discountStyle;
			this.prodDescuento.FillWeight = 60F;
			this.prodDescuento.HeaderText = "DESC.";
			this.prodDescuento.Name = "prodDescuento";
			this.prodDescuento.ReadOnly = true;
			this.prodDescuento.Width = 60;
			// 
			// prodTotal
			// 
			totalStyle.Alignment = DataGridViewContentAlignment.TopRight;
			totalStyle.Format = "N2";
			totalStyle.NullValue = null;
			this.prodTotal.DefaultCellStyle = totalStyle;
			this.prodTotal.FillWeight = 70F;
			this.prodTotal.HeaderText = "TOTAL";
			this.prodTotal.Name = "prodTotal";
			this.prodTotal.ReadOnly = true;
			this.prodTotal.Width = 70;
			// 
			// Padder
			// 
			this.Padder.FillWeight = 1000F;
			this.Padder.HeaderText = "";
			this.Padder.Name = "Padder";
			this.Padder.ReadOnly = true;
			this.Padder.Width = 1000;
			// 
			// btnMoveItem
			// 
			this.btnMoveItem.BackColor = Color.FromArgb(0, 212, 187);
			this.btnMoveItem.FlatStyle = FlatStyle.Flat;
			this.btnMoveItem.Font = new Font("Homizio", 10F, FontStyle.Bold);
			this.btnMoveItem.ForeColor = Color.White;
			this.btnMoveItem.Location = new Point(12, 470);
			this.btnMoveItem.Name = "btnMoveItem";
			this.btnMoveItem.RectBottom = false;
			this.btnMoveItem.RectLeft = false;
			this.btnMoveItem.RectRight = false;
			this.btnMoveItem.RectTop = false;
			this.btnMoveItem.Size = new Size(186, 46);
			this.btnMoveItem.TabIndex = 123;
			this.btnMoveItem.Text = "MOVER ITEM";
			this.btnMoveItem.UseVisualStyleBackColor = false;
			this.btnMoveItem.Visible = false;
			this.btnMoveItem.Click += new EventHandler(this.btMoveItem_Click);
			// 
			// chkMultiSelect
			// 
			this.chkMultiSelect.AutoSize = true;
			this.chkMultiSelect.FlatStyle = FlatStyle.Flat;
			this.chkMultiSelect.Font = new Font("Homizio", 16F);
			this.chkMultiSelect.ForeColor = Color.White;
			this.chkMultiSelect.Location = new Point(145, 425);
			this.chkMultiSelect.Name = "chkMultiSelect";
			this.chkMultiSelect.Size = new Size(179, 30);
			this.chkMultiSelect.TabIndex = 125;
			this.chkMultiSelect.Text = "Selección Múltiple";
			this.chkMultiSelect.TextTranslated.AddRange(new string[] {
				"Return"});
			this.chkMultiSelect.UseVisualStyleBackColor = true;
			this.chkMultiSelect.CheckedChanged += new EventHandler(this.chkMultiSelect_CheckedChanged);
			// 
			// btnOK
			// 
			this.BtnClose.BackColor = Color.FromArgb(79, 79, 79);
			this.BtnClose.FlatStyle = FlatStyle.Flat;
			this.BtnClose.Font = new Font("Homizio", 10F, FontStyle.Bold);
			this.BtnClose.ForeColor = Color.White;
			this.BtnClose.Location = new Point(250, 470);
			this.BtnClose.Name = "btnOK";
			this.BtnClose.RectBottom = false;
			this.BtnClose.RectLeft = false;
			this.BtnClose.RectRight = false;
			this.BtnClose.RectTop = false;
			this.BtnClose.Size = new Size(187, 46);
			this.BtnClose.TabIndex = 91;
			this.BtnClose.TabStop = false;
			this.BtnClose.Text = "CERRAR";
			this.BtnClose.UseVisualStyleBackColor = false;
			this.BtnClose.Click += new EventHandler(this.btnCancel);
			// 
			// btnPreCuenta
			// 
			this.btnPreCuenta.BackColor = Color.FromArgb(0, 212, 187);
			this.btnPreCuenta.FlatStyle = FlatStyle.Flat;
			this.btnPreCuenta.Font = new Font("Homizio", 10F, FontStyle.Bold);
			this.btnPreCuenta.ForeColor = Color.White;
			this.btnPreCuenta.Location = new Point(12, 470);
			this.btnPreCuenta.Name = "btnPreCuenta";
			this.btnPreCuenta.RectBottom = false;
			this.btnPreCuenta.RectLeft = false;
			this.btnPreCuenta.RectRight = false;
			this.btnPreCuenta.RectTop = false;
			this.btnPreCuenta.Size = new Size(186, 46);
			this.btnPreCuenta.TabIndex = 121;
			this.btnPreCuenta.Text = "IMPRIMIR PRE-CUENTA";
			this.btnPreCuenta.UseVisualStyleBackColor = false;
			this.btnPreCuenta.Visible = false;
			this.btnPreCuenta.Click += new EventHandler(this.btnPreCuenta_Click);
			// 
			// ShowPrint
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(79, 79, 79);
			this.ClientSize = new Size(449, 528);
			this.ControlBox = false;
			this.Controls.Add(this.btnMoveItem);
			this.Controls.Add(this.chkMultiSelect);
			this.Controls.Add(this.BtnClose);
			this.Controls.Add(this.btnPreCuenta);
			this.Controls.Add(this.listSeats);
			this.Controls.Add(this.BillGrid);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Icon = DorriNix.ResourcesBraviro.nmsicon;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ShowPrint";
			this.ShowInTaskbar = false;
			this.Text = " ";
			this.TopMost = true;
			this.Load += new EventHandler(this.ShowPrint_Load);
			((System.ComponentModel.ISupportInitialize)(this.BillGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
