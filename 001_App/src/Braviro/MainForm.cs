/*
 * Runs the main point-of-sale window, with a bill grid on the left and a stack of interchangeable
 * item panels (tables, seats, states, numeric keypad, stop cover) on the right. The constructor
 * clears shared static button registries, builds the controls and calls Start, which loads
 * configuration, license warnings, catalog, users, sellers and buttons, then hands the form to
 * AppHelpers.ShowFormModal. On Load the status timer starts and OpenNextDocument loops over
 * SelectDocument until an order document is chosen. Saving, discarding or changing item states
 * closes the current document (leaving the field null) and immediately reopens the next one.
 * Button positions and hidden codes persist between runs in a text file split by divider markers.
 */
using DorriNix;
using FenviNia;
using Evsalio;
using Eco;
using Iris;
using Polimnia;
using Norletia;
using Documents;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

namespace Braviro
{
    /// <summary>
    /// Builds on TableMapForm, whose static collections (buttonPool, buttonsByKey, savedPositions,
    /// allButtons) outlive any one form instance, so this class clears them in the constructor and
    /// in LoadButtonLayout before refilling them.
    /// </summary>
    class MainForm : TableMapForm
    {
        internal static bool IsOfflineAllowed = true;
        /// <summary>
        /// Key prefix for table buttons; BuildTableButtons, TableButton_Click and
        /// UpdateTableButtons write the same text literally, so a change here must also be made in
        /// those places.
        /// </summary>
        const string TableKeyPrefix = "MESA::";
        /// <summary>
        /// Key prefix for status buttons; BuildStateButtons and StateButton_Click write the same
        /// text literally, so both must stay in step with it.
        /// </summary>
        const string StateKeyPrefix = "CESTADO::";
        static string tableKey = "REST_TABLE";

        /// <summary>
        /// Shared session created in the constructor; LoadSession and LoadData fill its Terminal,
        /// Company, ActiveWorkflow and Translations, which the rest of the form reads.
        /// </summary>
        protected ReferenceData Session;
        private System.Windows.Forms.Control overlayControl;
        /// <summary>
        /// Filled as a side effect of HasSelectedEditableRow; it describes the last row checked
        /// there, not necessarily the current selection.
        /// </summary>
        private SelectedRowInfo selectedRow;

        List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
        private bool exitRequested;
        private bool isDirty;
        List<int> rowIndexes = new List<int>();
        /// <summary>
        /// Width and height differences from the 1024x768 design size, set by AdjustToScreen and
        /// negative on smaller screens.
        /// </summary>
        int widthDelta;
        int heightDelta;
        string currentCode;
        AliasEntry currentEnvironment;
        /// <summary>
        /// The order being edited; CloseDocument sets it to null, and SelectDocument or OpenTable
        /// sets a new one. Handlers such as UpdateBuyerLabel, SetItemsStatus and FillBillGrid read
        /// it directly, so they expect a document to be open.
        /// </summary>
        OrderDocument document;
        /// <summary>
        /// Paired with highlightedBackColor: the button currently painted yellow and the color it
        /// had before, which ClearHighlight puts back.
        /// </summary>
        ProductTile highlightedButton;
        private Color highlightedBackColor;
        private bool isEditing;
        DbConnection connection;
        /// <summary>
        /// Set true while a document is being chosen and false only by ShowDocument; SaveDocument
        /// does nothing while it is true.
        /// </summary>
        private bool isLoading;
        private int selectedIndex;
        private PromoObject promoConfig;
        private DiscountObject discountConfig;
        Dictionary<string, int> buttonCounters = new Dictionary<string, int>();
        /// <summary>
        /// Created in LoadSession; its item names become OrderGridRows.FilterTags, which decide
        /// which lines SetItemsStatus changes.
        /// </summary>
        private CatalogLoader sharedMenu;
        private AdicGroupObject addonConfig;
        private ComboMembers comboMembers;
        private ComboDetails comboDetails;

        private bool isInitialized;
        internal bool IsBusy;
        private bool isClosing;
        /// <summary>
        /// Panel last shown by ShowPanel; it is hidden when another panel replaces it, and
        /// FindButtonAt only matches buttons belonging to it.
        /// </summary>
        ItemPanel currentPanel;
        string lastCode = "";
        Dictionary<string, string> buttonValues = new Dictionary<string, string>();
        /// <summary>
        /// The four dividers below define the layout file. For hidden code X1 and saved key P at
        /// (1,2,0), SaveButtonLayout writes
        /// "X1***DATAHIDDENBUTTONDIV******DATABUTTONDIV***P***DATAXYZDIV***1***DATAXYZDIV***2***DATAXYZDIV***0***DATAFIXEDBUTTONDIV***".
        /// </summary>
        private string buttonDivider = "***DATABUTTONDIV***";
        private string hiddenButtonDivider = "***DATAHIDDENBUTTONDIV***";
        private string fixedButtonDivider = "***DATAFIXEDBUTTONDIV***";
        private string axisDivider = "***DATAXYZDIV***";
        private List<DateTime> timestamps;
        /// <summary>
        /// sellerEnvironment comes from the useVend setting, and defaultEnvironment is assigned in
        /// LoadSession. TableButton_Click prefers the seller one, and OpenNextDocument shows a
        /// document only when its Series differs from defaultEnvironment.
        /// </summary>
        private AliasEntry defaultEnvironment;
        private AliasEntry localEnvironment;
        private AliasEntry sellerEnvironment;

        /// <summary>
        /// The first three colors are chosen by UpdateTableButtons from an order's state; the next
        /// three color the status buttons in BuildStateButtons.
        /// </summary>
        internal static Color RecycledOrderColor = Color.FromArgb(182, 182, 248);
        internal static Color OpenOrderColor = Color.FromArgb(182, 248, 182);
        internal static Color DefaultOrderColor = Color.FromArgb(248, 182, 182);
        internal static Color UnreadStateColor = Color.FromArgb(91, 192, 222);
        internal static Color PreparingStateColor = Color.FromArgb(240, 173, 78);
        internal static Color DispatchStateColor = Color.FromArgb(182, 248, 173);
        internal static Color ExtraStateColor = Color.FromArgb(222, 173, 222);

        Dictionary<DateTime, string> messages = new Dictionary<DateTime, string>();

        private IContainer components;
        /// <summary>
        /// Rows are added from document.Lines by FillBillGrid and cleared by CloseDocument;
        /// SelectedRowInfo treats a row's index as the index of its line in document.Lines.
        /// </summary>
        internal DataGridView BillGrid;
        private TranslatedRoundedControl exitButton;
        private TranslatedRoundedControl minimizeButton;
        private Panel salePanel;
        private System.Windows.Forms.Timer queueTimer;
        private ItemPanel tablesPanel;
        private ItemPanel stopPanel;
        private ItemPanel numericPanel;
        internal TextBox CardPaymentBox;
        internal TextBox GlobalDiscountBox;
        internal TextBox PendingPaymentBox;
        internal TextBox ChequePaymentBox;
        internal TextBox PaymentTotalBox;
        private ItemPanel seatsPanel;
        private ItemPanel statesPanel;
        protected TranslatedPanel ControlsFrame;
        protected TranslatedLabel BuyerLabel;
        protected TranslatedLabel HeaderLabel;
        protected TranslatedLabel ChequeLabel;
        protected TranslatedLabel CardLabel;
        protected TranslatedLabel DiscountPercentLabel;
        private TranslatedLabel statusLabel;
        protected TranslatedPanel BillFrame;
        private TranslatedPanel buttonSettingsFrame;
        private DataGridViewTextBoxColumn quantityColumn;
        private DataGridViewTextBoxColumn descriptionColumn;
        private DataGridViewTextBoxColumn codeColumn;
        private DataGridViewTextBoxColumn priceColumn;
        private DataGridViewTextBoxColumn discountColumn;
        private DataGridViewTextBoxColumn totalColumn;
        private DataGridViewTextBoxColumn padderColumn;
        private TranslatedLabel defaultStrongLabel;
        private TranslatedLabel defaultLabel;
        protected TranslatedRoundedControl DefaultButton;

        /// <summary>
        /// Lays out every control for a fixed 1024x768 client area; AdjustToScreen later stretches
        /// the frames by the screen difference. Only the quantity and description columns are
        /// visible. Price and total use N2, which LoadSession switches to N0 for some countries.
        /// All right-hand panels share the same location and size and are shown one at a time
        /// through ShowPanel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            this.BillFrame = new TranslatedPanel();
            this.PaymentTotalBox = new TextBox();
            this.BuyerLabel = new TranslatedLabel();
            this.HeaderLabel = new TranslatedLabel();
            this.salePanel = new Panel();
            this.BillGrid = new DataGridView();
            this.quantityColumn = new DataGridViewTextBoxColumn();
            this.descriptionColumn = new DataGridViewTextBoxColumn();
            this.codeColumn = new DataGridViewTextBoxColumn();
            this.priceColumn = new DataGridViewTextBoxColumn();
            this.discountColumn = new DataGridViewTextBoxColumn();
            this.totalColumn = new DataGridViewTextBoxColumn();
            this.padderColumn = new DataGridViewTextBoxColumn();
            this.CardPaymentBox = new TextBox();
            this.GlobalDiscountBox = new TextBox();
            this.ChequeLabel = new TranslatedLabel();
            this.DiscountPercentLabel = new TranslatedLabel();
            this.CardLabel = new TranslatedLabel();
            this.PendingPaymentBox = new TextBox();
            this.ChequePaymentBox = new TextBox();
            this.ControlsFrame = new TranslatedPanel();
            this.statesPanel = new ItemPanel();
            this.minimizeButton = new TranslatedRoundedControl();
            this.exitButton = new TranslatedRoundedControl();
            this.tablesPanel = new ItemPanel();
            this.seatsPanel = new ItemPanel();
            this.stopPanel = new ItemPanel();
            this.numericPanel = new ItemPanel();
            this.defaultStrongLabel = new TranslatedLabel();
            this.defaultLabel = new TranslatedLabel();
            this.DefaultButton = new TranslatedRoundedControl();
            this.statusLabel = new TranslatedLabel();
            this.queueTimer = new System.Windows.Forms.Timer(this.components);
            this.buttonSettingsFrame = new TranslatedPanel();
            this.BillFrame.SuspendLayout();
            this.salePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BillGrid)).BeginInit();
            this.ControlsFrame.SuspendLayout();
            this.numericPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // frameBill
            //
            this.BillFrame.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BillFrame.Controls.Add(this.PaymentTotalBox);
            this.BillFrame.Controls.Add(this.BuyerLabel);
            this.BillFrame.Controls.Add(this.HeaderLabel);
            this.BillFrame.Controls.Add(this.salePanel);
            this.BillFrame.Font = new Font("Homizio", 12F, System.Drawing.FontStyle.Bold);
            this.BillFrame.ForeColor = System.Drawing.Color.Yellow;
            this.BillFrame.Location = new System.Drawing.Point(4, -3);
            this.BillFrame.Name = "frameBill";
            this.BillFrame.Size = new System.Drawing.Size(801, 759);
            this.BillFrame.TabIndex = 74;
            this.BillFrame.Text = "Factura";
            //
            // txtPaymentTotal
            //
            this.PaymentTotalBox.BackColor = System.Drawing.Color.White;
            this.PaymentTotalBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.PaymentTotalBox.Font = new Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
            this.PaymentTotalBox.Location = new System.Drawing.Point(255, -45);
            this.PaymentTotalBox.Name = "txtPaymentTotal";
            this.PaymentTotalBox.ReadOnly = true;
            this.PaymentTotalBox.Size = new System.Drawing.Size(158, 38);
            this.PaymentTotalBox.TabIndex = 124;
            this.PaymentTotalBox.TabStop = false;
            this.PaymentTotalBox.Text = "0.00";
            this.PaymentTotalBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // labelBuyer
            //
            this.BuyerLabel.BackColor = System.Drawing.Color.FromArgb(198, 198, 198);
            this.BuyerLabel.Font = new Font("Homizio", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.BuyerLabel.ForeColor = System.Drawing.Color.White;
            this.BuyerLabel.Location = new System.Drawing.Point(16, 8);
            this.BuyerLabel.Name = "labelBuyer";
            this.BuyerLabel.Size = new System.Drawing.Size(277, 32);
            this.BuyerLabel.TabIndex = 66;
            this.BuyerLabel.Text = "Consumidor";
            this.BuyerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // kLabel9
            //
            this.HeaderLabel.BackColor = System.Drawing.Color.FromArgb(198, 198, 198);
            this.HeaderLabel.Font = new Font("Homizio", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.HeaderLabel.ForeColor = System.Drawing.Color.White;
            this.HeaderLabel.Location = new System.Drawing.Point(8, 8);
            this.HeaderLabel.Name = "kLabel9";
            this.HeaderLabel.Size = new System.Drawing.Size(285, 32);
            this.HeaderLabel.TabIndex = 66;
            this.HeaderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // controlSale
            //
            this.salePanel.BackColor = System.Drawing.Color.White;
            this.salePanel.Controls.Add(this.BillGrid);
            this.salePanel.Controls.Add(this.CardPaymentBox);
            this.salePanel.Controls.Add(this.GlobalDiscountBox);
            this.salePanel.Controls.Add(this.ChequeLabel);
            this.salePanel.Controls.Add(this.DiscountPercentLabel);
            this.salePanel.Controls.Add(this.CardLabel);
            this.salePanel.Controls.Add(this.PendingPaymentBox);
            this.salePanel.Controls.Add(this.ChequePaymentBox);
            this.salePanel.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.salePanel.ForeColor = System.Drawing.Color.FromArgb(79, 79, 79);
            this.salePanel.Location = new System.Drawing.Point(8, 47);
            this.salePanel.Name = "controlSale";
            this.salePanel.Size = new System.Drawing.Size(775, 686);
            this.salePanel.TabIndex = 125;
            //
            // gridBill
            //
            this.BillGrid.AllowUserToAddRows = false;
            this.BillGrid.AllowUserToDeleteRows = false;
            this.BillGrid.AllowUserToResizeColumns = false;
            this.BillGrid.AllowUserToResizeRows = false;
            this.BillGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.BillGrid.BackgroundColor = System.Drawing.Color.White;
            this.BillGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BillGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SunkenHorizontal;
            this.BillGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle.ForeColor = System.Drawing.Color.FromArgb(103, 103, 103);
            dataGridViewCellStyle.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            dataGridViewCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(103, 103, 103);
            dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.BillGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
            this.BillGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.BillGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.quantityColumn,
            this.descriptionColumn,
            this.codeColumn,
            this.priceColumn,
            this.discountColumn,
            this.totalColumn,
            this.padderColumn});
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(79, 79, 79);
            dataGridViewCellStyle2.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(79, 79, 79);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.BillGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.BillGrid.GridColor = System.Drawing.Color.FromArgb(79, 79, 79);
            this.BillGrid.Location = new System.Drawing.Point(15, 18);
            this.BillGrid.MultiSelect = false;
            this.BillGrid.Name = "gridBill";
            this.BillGrid.ReadOnly = true;
            this.BillGrid.RowHeadersVisible = false;
            this.BillGrid.RowTemplate.Height = 45;
            this.BillGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.BillGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.BillGrid.Size = new System.Drawing.Size(747, 654);
            this.BillGrid.TabIndex = 0;
            //
            // prodCantidad
            //
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.TopRight;
            dataGridViewCellStyle3.Format = "N2";
            dataGridViewCellStyle3.NullValue = null;
            this.quantityColumn.DefaultCellStyle = dataGridViewCellStyle3;
            this.quantityColumn.HeaderText = "CANT.";
            this.quantityColumn.Name = "prodCantidad";
            this.quantityColumn.ReadOnly = true;
            this.quantityColumn.Width = 60;
            //
            // prodDescrip
            //
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.descriptionColumn.DefaultCellStyle = dataGridViewCellStyle4;
            this.descriptionColumn.HeaderText = "PRODUCTO";
            this.descriptionColumn.Name = "prodDescrip";
            this.descriptionColumn.ReadOnly = true;
            this.descriptionColumn.Width = 1000;
            //
            // prodCodProd
            //
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.TopLeft;
            this.codeColumn.DefaultCellStyle = dataGridViewCellStyle5;
            this.codeColumn.HeaderText = "DESC.";
            this.codeColumn.Name = "prodCodProd";
            this.codeColumn.ReadOnly = true;
            this.codeColumn.Visible = false;
            //
            // prodPrecio
            //
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.TopRight;
            dataGridViewCellStyle6.Format = "N2";
            dataGridViewCellStyle6.NullValue = null;
            this.priceColumn.DefaultCellStyle = dataGridViewCellStyle6;
            this.priceColumn.HeaderText = "PRECIO";
            this.priceColumn.Name = "prodPrecio";
            this.priceColumn.ReadOnly = true;
            this.priceColumn.Visible = false;
            this.priceColumn.Width = 70;
            //
            // prodDescuento
            //
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.TopRight;
            dataGridViewCellStyle7.Format = "N1";
            this.discountColumn.DefaultCellStyle = dataGridViewCellStyle7;
            this.discountColumn.FillWeight = 60F;
            this.discountColumn.HeaderText = "DESC.";
            this.discountColumn.Name = "prodDescuento";
            this.discountColumn.ReadOnly = true;
            this.discountColumn.Visible = false;
            this.discountColumn.Width = 60;
            //
            // prodTotal
            //
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.TopRight;
            dataGridViewCellStyle8.Format = "N2";
            dataGridViewCellStyle8.NullValue = null;
            this.totalColumn.DefaultCellStyle = dataGridViewCellStyle8;
            this.totalColumn.FillWeight = 70F;
            this.totalColumn.HeaderText = "TOTAL";
            this.totalColumn.Name = "prodTotal";
            this.totalColumn.ReadOnly = true;
            this.totalColumn.Visible = false;
            this.totalColumn.Width = 70;
            //
            // Padder
            //
            this.padderColumn.FillWeight = 1000F;
            this.padderColumn.HeaderText = "";
            this.padderColumn.Name = "Padder";
            this.padderColumn.ReadOnly = true;
            this.padderColumn.Visible = false;
            this.padderColumn.Width = 1000;
            //
            // txtPaymentCard
            //
            this.CardPaymentBox.BackColor = System.Drawing.Color.PowderBlue;
            this.CardPaymentBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CardPaymentBox.Font = new Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.CardPaymentBox.Location = new System.Drawing.Point(244, 222);
            this.CardPaymentBox.Name = "txtPaymentCard";
            this.CardPaymentBox.ReadOnly = true;
            this.CardPaymentBox.Size = new System.Drawing.Size(79, 16);
            this.CardPaymentBox.TabIndex = 115;
            this.CardPaymentBox.TabStop = false;
            this.CardPaymentBox.Text = "0.00";
            this.CardPaymentBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtDescuentoGlobal
            //
            this.GlobalDiscountBox.BackColor = System.Drawing.Color.LightSalmon;
            this.GlobalDiscountBox.Font = new Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.GlobalDiscountBox.Location = new System.Drawing.Point(275, 281);
            this.GlobalDiscountBox.Name = "txtDescuentoGlobal";
            this.GlobalDiscountBox.ReadOnly = true;
            this.GlobalDiscountBox.Size = new System.Drawing.Size(57, 23);
            this.GlobalDiscountBox.TabIndex = 102;
            this.GlobalDiscountBox.TabStop = false;
            this.GlobalDiscountBox.Text = "0.00";
            this.GlobalDiscountBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // label9
            //
            this.ChequeLabel.AutoSize = true;
            this.ChequeLabel.Font = new Font("Homizio", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ChequeLabel.ForeColor = System.Drawing.Color.White;
            this.ChequeLabel.Location = new System.Drawing.Point(140, 241);
            this.ChequeLabel.Name = "label9";
            this.ChequeLabel.Size = new System.Drawing.Size(48, 15);
            this.ChequeLabel.TabIndex = 109;
            this.ChequeLabel.Text = "Cheque:";
            //
            // label10
            //
            this.DiscountPercentLabel.AutoSize = true;
            this.DiscountPercentLabel.Font = new Font("Homizio", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DiscountPercentLabel.ForeColor = System.Drawing.Color.White;
            this.DiscountPercentLabel.Location = new System.Drawing.Point(149, 284);
            this.DiscountPercentLabel.Name = "label10";
            this.DiscountPercentLabel.Size = new System.Drawing.Size(80, 15);
            this.DiscountPercentLabel.TabIndex = 97;
            this.DiscountPercentLabel.Text = "Des. Global %";
            //
            // label12
            //
            this.CardLabel.AutoSize = true;
            this.CardLabel.Font = new Font("Homizio", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CardLabel.ForeColor = System.Drawing.Color.White;
            this.CardLabel.Location = new System.Drawing.Point(140, 223);
            this.CardLabel.Name = "label12";
            this.CardLabel.Size = new System.Drawing.Size(43, 15);
            this.CardLabel.TabIndex = 113;
            this.CardLabel.Text = "Tarjeta:";
            this.CardLabel.TextTranslated.AddRange(new string[] {
            "Credit Card:"});
            //
            // txtPaymentPending
            //
            this.PendingPaymentBox.BackColor = System.Drawing.Color.PowderBlue;
            this.PendingPaymentBox.Font = new Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.PendingPaymentBox.Location = new System.Drawing.Point(160, 313);
            this.PendingPaymentBox.Name = "txtPaymentPending";
            this.PendingPaymentBox.ReadOnly = true;
            this.PendingPaymentBox.Size = new System.Drawing.Size(10, 23);
            this.PendingPaymentBox.TabIndex = 114;
            this.PendingPaymentBox.TabStop = false;
            this.PendingPaymentBox.Text = "0.00";
            this.PendingPaymentBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // txtPaymentCheque
            //
            this.ChequePaymentBox.BackColor = System.Drawing.Color.PowderBlue;
            this.ChequePaymentBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ChequePaymentBox.Font = new Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.ChequePaymentBox.Location = new System.Drawing.Point(244, 241);
            this.ChequePaymentBox.Name = "txtPaymentCheque";
            this.ChequePaymentBox.ReadOnly = true;
            this.ChequePaymentBox.Size = new System.Drawing.Size(79, 16);
            this.ChequePaymentBox.TabIndex = 116;
            this.ChequePaymentBox.TabStop = false;
            this.ChequePaymentBox.Text = "0.00";
            this.ChequePaymentBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // frameControles
            //
            this.ControlsFrame.BackColor = System.Drawing.Color.White;
            this.ControlsFrame.Controls.Add(this.statesPanel);
            this.ControlsFrame.Controls.Add(this.minimizeButton);
            this.ControlsFrame.Controls.Add(this.exitButton);
            this.ControlsFrame.Controls.Add(this.tablesPanel);
            this.ControlsFrame.Controls.Add(this.seatsPanel);
            this.ControlsFrame.Controls.Add(this.stopPanel);
            this.ControlsFrame.Controls.Add(this.numericPanel);
            this.ControlsFrame.Controls.Add(this.statusLabel);
            this.ControlsFrame.Font = new Font("Homizio", 8.25F);
            this.ControlsFrame.ForeColor = System.Drawing.Color.Yellow;
            this.ControlsFrame.Location = new System.Drawing.Point(793, 0);
            this.ControlsFrame.Name = "frameControles";
            this.ControlsFrame.Size = new System.Drawing.Size(231, 730);
            this.ControlsFrame.TabIndex = 75;
            this.ControlsFrame.Text = "Código Producto";
            //
            // panelCmdEstados
            //
            this.statesPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.statesPanel.BackColor = System.Drawing.Color.White;
            this.statesPanel.Code = "***CMDESTADOS***";
            this.statesPanel.Description = "Seleccione ";
            this.statesPanel.Entrada = null;
            this.statesPanel.Location = new System.Drawing.Point(18, 47);
            this.statesPanel.Name = "panelCmdEstados";
            this.statesPanel.ShowCode = false;
            this.statesPanel.ShowMonto = false;
            this.statesPanel.Size = new System.Drawing.Size(203, 669);
            this.statesPanel.TabIndex = 129;
            //
            // btnMinimize
            //
            this.minimizeButton.BackColor = System.Drawing.Color.FromArgb(152, 152, 182);
            this.minimizeButton.FlatAppearance.BorderSize = 0;
            this.minimizeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.minimizeButton.Image = DorriNix.ResourcesBraviro.UI_ButtonMin;
            this.minimizeButton.Location = new System.Drawing.Point(151, 12);
            this.minimizeButton.Name = "btnMinimize";
            this.minimizeButton.RectBottom = false;
            this.minimizeButton.RectLeft = false;
            this.minimizeButton.RectRight = false;
            this.minimizeButton.RectTop = false;
            this.minimizeButton.Size = new System.Drawing.Size(32, 32);
            this.minimizeButton.TabIndex = 106;
            this.minimizeButton.UseVisualStyleBackColor = false;
            this.minimizeButton.Click += this.MinimizeButton_Click;
            //
            // btnExit
            //
            this.exitButton.BackColor = System.Drawing.Color.FromArgb(152, 152, 182);
            this.exitButton.FlatAppearance.BorderSize = 0;
            this.exitButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.exitButton.ForeColor = System.Drawing.Color.Khaki;
            this.exitButton.Image = DorriNix.ResourcesBraviro.UI_ButtonExit;
            this.exitButton.Location = new System.Drawing.Point(189, 12);
            this.exitButton.Name = "btnExit";
            this.exitButton.RectBottom = false;
            this.exitButton.RectLeft = false;
            this.exitButton.RectRight = false;
            this.exitButton.RectTop = false;
            this.exitButton.Size = new System.Drawing.Size(32, 32);
            this.exitButton.TabIndex = 106;
            this.exitButton.UseVisualStyleBackColor = false;
            this.exitButton.Click += this.ExitButton_Click;
            //
            // panelMesa
            //
            this.tablesPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.tablesPanel.BackColor = System.Drawing.Color.White;
            this.tablesPanel.Code = "***MESAS***";
            this.tablesPanel.Description = "# Mesa";
            this.tablesPanel.Entrada = null;
            this.tablesPanel.Location = new System.Drawing.Point(18, 47);
            this.tablesPanel.Name = "panelMesa";
            this.tablesPanel.ShowCode = true;
            this.tablesPanel.ShowMonto = false;
            this.tablesPanel.Size = new System.Drawing.Size(203, 669);
            this.tablesPanel.TabIndex = 116;
            this.tablesPanel.Visible = false;
            //
            // panelSeats
            //
            this.seatsPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.seatsPanel.BackColor = System.Drawing.Color.White;
            this.seatsPanel.Code = "***SEATS***";
            this.seatsPanel.Description = "Seleccione ";
            this.seatsPanel.Entrada = null;
            this.seatsPanel.Location = new System.Drawing.Point(18, 47);
            this.seatsPanel.Name = "panelSeats";
            this.seatsPanel.ShowCode = false;
            this.seatsPanel.ShowMonto = false;
            this.seatsPanel.Size = new System.Drawing.Size(203, 669);
            this.seatsPanel.TabIndex = 128;
            //
            // braviroPanelStop
            //
            this.stopPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.stopPanel.BackColor = System.Drawing.Color.White;
            this.stopPanel.Code = "***STOP***";
            this.stopPanel.Description = "Seleccione ";
            this.stopPanel.Entrada = null;
            this.stopPanel.Location = new System.Drawing.Point(18, 47);
            this.stopPanel.Name = "braviroPanelStop";
            this.stopPanel.ShowCode = false;
            this.stopPanel.ShowMonto = false;
            this.stopPanel.Size = new System.Drawing.Size(203, 669);
            this.stopPanel.TabIndex = 116;
            //
            // panelNumeric
            //
            this.numericPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.numericPanel.BackColor = System.Drawing.Color.White;
            this.numericPanel.Code = "***NUMERIC***";
            this.numericPanel.Controls.Add(this.defaultStrongLabel);
            this.numericPanel.Controls.Add(this.defaultLabel);
            this.numericPanel.Controls.Add(this.DefaultButton);
            this.numericPanel.Description = "";
            this.numericPanel.Entrada = null;
            this.numericPanel.Location = new System.Drawing.Point(18, 47);
            this.numericPanel.Name = "panelNumeric";
            this.numericPanel.ShowCode = false;
            this.numericPanel.ShowMonto = true;
            this.numericPanel.Size = new System.Drawing.Size(203, 669);
            this.numericPanel.TabIndex = 65;
            this.numericPanel.Visible = false;
            //
            // lblDefaultStrong
            //
            this.defaultStrongLabel.Font = new Font("Homizio", 9.75F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.defaultStrongLabel.ForeColor = System.Drawing.Color.Blue;
            this.defaultStrongLabel.Location = new System.Drawing.Point(205, 315);
            this.defaultStrongLabel.Name = "lblDefaultStrong";
            this.defaultStrongLabel.Size = new System.Drawing.Size(153, 19);
            this.defaultStrongLabel.TabIndex = 66;
            this.defaultStrongLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.defaultStrongLabel.Visible = false;
            //
            // lblDefault
            //
            this.defaultLabel.Font = new Font("Homizio", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.defaultLabel.ForeColor = System.Drawing.Color.DimGray;
            this.defaultLabel.Location = new System.Drawing.Point(13, 90);
            this.defaultLabel.Name = "lblDefault";
            this.defaultLabel.Size = new System.Drawing.Size(153, 19);
            this.defaultLabel.TabIndex = 65;
            this.defaultLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // btnDefault
            //
            this.DefaultButton.BackColor = System.Drawing.Color.FromArgb(182, 207, 248);
            this.DefaultButton.BackgroundImageLayout = ImageLayout.Stretch;
            this.DefaultButton.FlatAppearance.BorderSize = 0;
            this.DefaultButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DefaultButton.Font = new Font("Homizio", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.DefaultButton.ForeColor = System.Drawing.Color.Black;
            this.DefaultButton.Location = new System.Drawing.Point(6, 6);
            this.DefaultButton.Name = "btnDefault";
            this.DefaultButton.RectBottom = false;
            this.DefaultButton.RectLeft = false;
            this.DefaultButton.RectRight = false;
            this.DefaultButton.RectTop = false;
            this.DefaultButton.Size = new System.Drawing.Size(147, 120);
            this.DefaultButton.TabIndex = 64;
            this.DefaultButton.Text = "1";
            this.DefaultButton.UseVisualStyleBackColor = false;
            this.DefaultButton.Visible = false;
            //
            // lblEstado
            //
            this.statusLabel.BackColor = System.Drawing.Color.FromArgb(198, 198, 198);
            this.statusLabel.Font = new Font("Homizio", 12F);
            this.statusLabel.ForeColor = System.Drawing.Color.FromArgb(156, 221, 255);
            this.statusLabel.Location = new System.Drawing.Point(-152, 15);
            this.statusLabel.Name = "lblEstado";
            this.statusLabel.Size = new System.Drawing.Size(132, 19);
            this.statusLabel.TabIndex = 127;
            this.statusLabel.Text = "En línea";
            //
            // queueTimer
            //
            this.queueTimer.Tick += this.QueueTimer_Tick;
            //
            // frameButtonsSettings
            //
            this.buttonSettingsFrame.Location = new System.Drawing.Point(482, 719);
            this.buttonSettingsFrame.Name = "frameButtonsSettings";
            this.buttonSettingsFrame.Size = new System.Drawing.Size(542, 60);
            this.buttonSettingsFrame.TabIndex = 128;
            //
            // Main
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(79, 79, 79);
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Controls.Add(this.BillFrame);
            this.Controls.Add(this.ControlsFrame);
            this.Controls.Add(this.buttonSettingsFrame);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = DorriNix.ResourcesBraviro.nmsicon;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Main";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += this.MainForm_Load;
            this.FormClosed += this.MainForm_FormClosed;
            this.KeyUp += this.MainForm_KeyUp;
            this.FormClosing += this.MainForm_FormClosing;
            this.KeyDown += this.MainForm_KeyDown;
            this.BillFrame.ResumeLayout(false);
            this.BillFrame.PerformLayout();
            this.salePanel.ResumeLayout(false);
            this.salePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BillGrid)).EndInit();
            this.ControlsFrame.ResumeLayout(false);
            this.numericPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Gets its connection from AppHelpers.OpenDatabaseConnection; when that yields null, the
        /// other constructor closes the form without building it.
        /// </summary>
        public MainForm() : this(AppHelpers.OpenDatabaseConnection(""))
        {
        }
        internal MainForm(DbConnection connection)
        {
            this.connection = connection;
            // With no connection the form is closed straight away and none of the controls,
            // session or static registries are touched.
            if (connection == null)
            {
                Close();
            }
            else
            {
                Session = new ReferenceData(true);
                // These registries are static, so entries from an earlier form would remain; they
                // are emptied before the controls are created and Start fills them again.
                TableMapForm.buttonPool.Clear();
                TableMapForm.buttonsByKey.Clear();
                ItemPanel.Instances.Clear();
                InitializeComponent();
                // Session loading therefore runs during construction; if LoadSession fails, Start
                // returns without passing the form to ShowFormModal.
                Start();
            }
        }
        private void MainForm_Load(object sender, EventArgs e)
        {
            // The timer is started first so the status label keeps updating while OpenNextDocument
            // blocks on table selection; the arguments mean no series, no table to reopen and no
            // previous table.
            queueTimer.Start();
            OpenNextDocument(null, -1, -1);
        }
        private void MinimizeButton_Click(object sender, EventArgs e)
        {
            FenviNia.AppHelpers.MinimizeAllWindows(this);
        }

        private void AskCustomerName(bool required)
        {
        }

        private void ShowSeats()
        {
        }
        private void ApplyCredit(MemberState credit)
        {
        }

        /// <summary>
        /// Builds the heading over the bill. Code type B is labelled as a credit note. In seated
        /// mode the table number is shown, unless TableId is 10000 or more, in which case
        /// SpecialTableName is used: table 12 gives "MESA 12". Fast-food mode joins the number
        /// without a space, giving "PEDIDO7". Any other case reads "FACTURA". A customer name is
        /// then appended after ": ", and the whole text goes through NativeConfig.FitText with a
        /// limit of 35.
        /// </summary>
        private void UpdateBuyerLabel(bool refresh)
        {
            if (document.CodeType != "B")
            {
                if (document.IsSeatedMode())
                {
                    BuyerLabel.Text = "MESA " + (document.TableId >= 10000 ? document.SpecialTableName : (document.TableId).ToString());
                }
                else if (Norletia.MainForm.IsFastFoodMode())
                {
                    BuyerLabel.Text = "PEDIDO" + document.TableId;
                }
                else
                {
                    BuyerLabel.Text = "FACTURA";
                }
            }
            else
            {
                BuyerLabel.Text = "NOTA DE CRÉDITO";
            }
            if (document.CurrentCustomer == null)
            {
                FenviNia.AppHelpers.ShowOrDeferMessage("", true);
            }
            else
            {
                BuyerLabel.Text += ": " + document.CurrentCustomer.Name;
            }
            BuyerLabel.Text = Iris.NativeConfig.FitText(BuyerLabel.Text, 35);
        }
        /// <summary>
        /// Records the current document and moves on to the next one. It is skipped while loading
        /// or printing. For code type A with customer terms, the purchase is submitted first and an
        /// empty reply stops the save. For code type B with a ComoId, the purchase is partially
        /// resubmitted or cancelled, and a failure stops it too. The invoice is then built,
        /// committed and viewed, the document is closed, and OpenNextDocument reopens a table
        /// chosen by the rules below.
        /// </summary>
        private void SaveDocument(int tableId)
        {
            if (isLoading)
            {
                return;
            }
            if (InvoicePrinter.isPrinting)
            {
                return;
            }
            if (document.CodeType == "A" && document.CurrentCustomer.CustomerTerms != null)
            {
                document.CurrentCustomer.CustomerTerms.Notes = BenefitsService.SubmitPurchase(document.BuildSnapshot(true));
                if (document.CurrentCustomer.CustomerTerms.Notes == "")
                {
                    FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                    return;
                }
            }
            if (document.CodeType == "B" && document.ComoId != "")
            {
                if (document.ComoId == "COMOCANCEL_PARTIAL")
                {
                    if (BenefitsService.SubmitPurchase(document.CreateSnapshot(true)) == "")
                    {
                        return;
                    }
                }
                else if (!BenefitsService.CancelPurchase(document.ComoId))
                {
                    return;
                }
            }
            InvoiceRecorder saver = new InvoiceRecorder(document);
            // The second argument carries detail text. For code type Ö it is "TableId;seat count",
            // so table 5 with two seat names gives "5;2". For a seated document with known zone
            // names it is "Zona: " plus the table's entry. Otherwise it is empty. The third
            // argument is the Counter for Ö, or else "Mesa" plus the number, or the special name
            // when the number is 10000 or more.
            saver.BuildRecord(!IsCurrentTableOpen(), document.CodeType == "Ö" ? document.TableId + ";" + document.SeatNames.Count : document.IsSeatedMode() && RestaurantMapForm.tableNames.Count != 0 ? "Zona: " + RestaurantMapForm.tableNames[document.TableId] : "", document.CodeType == "Ö" ? (document.Counter).ToString() : ("Mesa " + (document.TableId >= 10000 ? document.SpecialTableName : (document.TableId).ToString())));
            saver.CommitInvoice();
            document.SaveOrders(IsCurrentTableOpen());
            saver.OpenViewer(document.HasTable(), true);
            // When called with -1, the next document reopens the same table only if the document
            // is not a whole table, has a TableId, and one of its seat names is "SSO". For any
            // other argument, the current TableId is reopened.
            int nextTable = -1;
            if (tableId == -1)
            {
                nextTable = -1;
                if (!document.IsWholeTable())
                {
                    if (document.TableId != -1)
                    {
                        for (int index = 0; index < document.SeatNames.Count; index++)
                        {
                            string seat = document.SeatNames[index];
                            if (seat == "SSO")
                            {
                                nextTable = document.TableId;
                            }
                        }
                    }
                }
            }
            else
            {
                nextTable = document.TableId;
            }
            // Series is read before CloseDocument, because that call sets document to null.
            AliasEntry saleInfo = document.Series;
            CloseDocument(false, false);
            // Polls every 250 ms on the UI thread until the printer clears waitForSubmit, so the
            // window does not repaint during that wait.
            while (InvoicePrinter.waitForSubmit)
            {
                Thread.Sleep(250);
            }
            OpenNextDocument(saleInfo, nextTable, tableId);
        }

        /// <summary>
        /// A null sender marks a call from code, which skips the printing guard. When a seat is
        /// selected and the format is cvu, the same table is opened again after discarding;
        /// otherwise the next document starts with no table.
        /// </summary>
        private void DiscardButton_Click(object sender, EventArgs e)
        {
            if (sender != null)
            {
                if (InvoicePrinter.isPrinting)
                {
                    return;
                }
            }
            int nextTable = -1;
            bool keepTable = document.SeatIndex != -1 && document.Format == ZoneKind.cvu;
            if (keepTable)
            {
                nextTable = document.TableId;
            }
            DiscardDocument(nextTable);
        }

        /// <summary>
        /// Closes with table restore and serial reset, then opens the next document in the same
        /// series. The series is captured first because the document is gone after CloseDocument.
        /// </summary>
        private void DiscardDocument(int tableId)
        {
            AliasEntry saleInfo = document.Series;
            CloseDocument(true, true);
            OpenNextDocument(saleInfo, tableId, -1);
        }
        /// <summary>
        /// Returns false when no row is selected or when the selected line's BlockIfGift is true.
        /// Along the way it replaces selectedRow.
        /// </summary>
        private bool HasSelectedEditableRow()
        {
            if (BillGrid.SelectedRows.Count == 0)
            {
                return false;
            }
            selectedRow = new SelectedRowInfo(BillGrid, document);
            if (selectedRow.Item.BlockIfGift())
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Closes any open document with a table restore but without a serial reset; the later
        /// Close can still be cancelled by MainForm_FormClosing while printing.
        /// </summary>
        private void ExitButton_Click(object sender, EventArgs e)
        {
            if (document != null)
            {
                CloseDocument(true, false);
            }
            Close();
        }
        /// <summary>
        /// Runs at the WinForms Timer default interval, since none is set. Printing shows a grey
        /// busy label. Otherwise the pending count decides the text: 0 pending shows "En línea"
        /// once the catalog has finished loading and "Cargando Productos..." before that, and 3
        /// pending shows "3 pendientes...".
        /// </summary>
        private void QueueTimer_Tick(object sender, EventArgs e)
        {
            if (InvoicePrinter.isPrinting)
            {
                statusLabel.Text = "Ocupado...";
                statusLabel.ForeColor = Color.FromArgb(155, 155, 155);
            }
            else
            {
                int pending = PendingQueryCache.CountEnds();
                if (pending == 0)
                {
                    if (Session.Company.Items.LoadComplete)
                    {
                        statusLabel.Text = "En línea";
                        statusLabel.ForeColor = Color.FromArgb(156, 221, 255);
                    }
                    else
                    {
                        statusLabel.Text = "Cargando Productos...";
                        statusLabel.ForeColor = Color.FromArgb(255, 255, 56);
                    }
                }
                else
                {
                    statusLabel.Text = pending + " pendientes...";
                    statusLabel.ForeColor = Color.FromArgb(246, 155, 122);
                }
            }
        }
        /// <summary>
        /// Keeps the window open while an invoice is printing.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (InvoicePrinter.isPrinting)
            {
                FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Writes the button layout file on every close, after which the session flag is set.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            SaveButtonLayout();
            Session.IsLoaded = true;
        }
        private void PaintStatePanel(object sender, PaintEventArgs e)
        {
        }
        private void PaintTableButton(object sender, PaintEventArgs e)
        {
        }
        private void PaintFrame(object sender, PaintEventArgs e)
        {
        }
        private void ShowSeatSelection()
        {
        }
        /// <summary>
        /// With KeyPreview on, the form sees keys first. Enter marks lines NotRead, A marks them
        /// Preparing and B marks them ReadyToDispatch. Each of these goes through SetItemsStatus,
        /// so one key press also saves the document and opens the next.
        /// </summary>
        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            string key = e.KeyCode.ToString();
            ItemStatus status = null;
            if (key == "Return")
            {
                status = ItemStatus.NotRead;
            }
            if (key.ToUpper() == "A")
            {
                status = ItemStatus.Preparing;
            }
            if (key.ToUpper() == "B")
            {
                status = ItemStatus.ReadyToDispatch;
            }
            if (status != null)
            {
                SetItemsStatus(status);
                e.Handled = true;
            }
        }
        /// <summary>
        /// When nothing is selected, the first key press only selects row 0 and is not marked
        /// handled. Left and Right move the selection one row up or down and stop at either end:
        /// with 3 rows and the last one selected, Right stays put. MultiSelect is off, so selecting
        /// a new row drops the old one.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (BillGrid.SelectedRows.Count == 0)
            {
                if (BillGrid.Rows.Count != 0)
                {
                    BillGrid.Rows[0].Selected = true;
                }
                return;
            }
            string key = e.KeyCode.ToString();
            if (key == "Left")
            {
                int previous = BillGrid.SelectedRows[0].Index;
                if (previous != 0)
                {
                    previous--;
                    BillGrid.Rows[previous].Selected = true;
                }
                e.Handled = true;
            }
            if (key == "Right")
            {
                int next = BillGrid.SelectedRows[0].Index;
                if (next != (BillGrid.Rows.Count - 1))
                {
                    next++;
                    BillGrid.Rows[next].Selected = true;
                }
                e.Handled = true;
            }
        }
        /// <summary>
        /// Opens the shared connection; any exception is reported through
        /// AppHelpers.ReportConnectionError with the given context and turned into false.
        /// </summary>
        private bool TryOpenConnection(string context)
        {
            try
            {
                connection.Open();
                return true;
            }
            catch
            {
                AppHelpers.ReportConnectionError(connection, context);
                return false;
            }
        }
        /// <summary>
        /// True when RestaurantMapForm counts the document's TableId as a delivery table;
        /// SaveDocument passes the opposite of this to BuildRecord and the value itself to
        /// SaveOrders.
        /// </summary>
        private bool IsCurrentTableOpen()
        {
            return RestaurantMapForm.IsDeliveryTable(document.TableId);
        }
        /// <summary>
        /// Totals the five payment kinds. Prepayment is the amount still owed and Overpayment the
        /// change due, each floored at zero. The return value is zero or the negative excess. With
        /// 100 due and 120 paid: Prepayment -20, then Overpayment 20, then the method returns -20
        /// and Prepayment becomes 0. With 60 paid: Prepayment 40, Overpayment 0, and it returns 0.
        /// </summary>
        private decimal RecalculateTaxBases()
        {
            document.PaymentsTotal = document.CardPayments + document.CashPayments + document.VoucherPayments + document.CreditPayments + document.OtherPayments;
            document.Prepayment = document.AmountToPay - document.PaymentsTotal;
            document.Overpayment = -document.Prepayment;
            if (document.Overpayment < 0)
            {
                document.Overpayment = 0;
            }
            decimal balance = document.Prepayment;
            if (balance > 0)
            {
                balance = 0;
            }
            if (document.Prepayment < 0)
            {
                document.Prepayment = 0;
            }
            return balance;
        }
        /// <summary>
        /// Removes every payment entry with this tax code and style. After each removal the index
        /// is reset to -1, so the loop's ++ restarts it at 0 and entries that shift down are not
        /// skipped. For [a, b] both matching: a is removed, the loop restarts, then b is removed.
        /// </summary>
        private void RemoveTariffs(ItemStyle style, string code)
        {
            for (int index = 0; index < document.Payments.Count; ++index)
            {
                ItemTax tariff = document.Payments[index];
                if (tariff.TaxCode == code)
                {
                    if (tariff.Style == style)
                    {
                        document.Payments.Remove(tariff);
                        index = -1;
                    }
                }
            }
        }
        /// <summary>
        /// The stop panel is raised first so the right-hand column is covered until HideStopPanel
        /// runs in OpenNextDocument. The restore and serial steps read the document, so they come
        /// before it is set to null. Callers must copy anything they still need, such as Series,
        /// beforehand.
        /// </summary>
        private void CloseDocument(bool restoreTables, bool closeInventory)
        {
            ShowStopPanel();
            if (restoreTables)
            {
                RestoreTables();
            }
            if (closeInventory)
            {
                document.ResetSerialTracking();
            }
            else
            {
                document.ClearSerialQueue();
            }
            BillGrid.Rows.Clear();
            document = null;
        }
        /// <summary>
        /// Clearing isLoading here is what lets SaveDocument run again; the states panel becomes
        /// the visible command panel.
        /// </summary>
        private void ShowDocument()
        {
            isLoading = false;
            FillBillGrid();
            ShowPanel(statesPanel.Code);
        }
        /// <summary>
        /// Adds rows without clearing the grid, which only CloseDocument empties. Lines that are
        /// not selected go in at their InsertIndex with the flag true. Selected lines that are not
        /// yet printed go in at their position in the loop. Selected lines that are printed are
        /// left out. In standard mode the exit and minimize buttons show only while the document
        /// has no lines.
        /// </summary>
        private void FillBillGrid()
        {
            if (!document.IsReturned)
            {
                document.IsReturned = true;
            }
            int index = 0;
            foreach (DocumentLine line in document.Lines)
            {
                if (!line.IsSelected)
                {
                    OrderGridRows.AddRow(BillGrid, line.InsertIndex, line, true);
                }
                else if (!line.IsPrinted)
                {
                    OrderGridRows.AddRow(BillGrid, index, line, false);
                }
                index++;
            }
            if (Norletia.MainForm.IsStandardMode())
            {
                exitButton.Visible = minimizeButton.Visible = document.Lines.Count == 0;
            }
        }
        /// <summary>
        /// Asks SelectDocument again while it returns Retry, hiding the stop panel between tries.
        /// Exit returns at once. Stop hides the panel and returns, leaving the table buttons to
        /// open an order. Proceed shows the document, unless its series is defaultEnvironment or
        /// its seat list exists but is empty; in that case isLoading stays true.
        /// </summary>
        private void OpenNextDocument(AliasEntry environment, int tableId, int previousTable)
        {
            isLoading = true;
            while (true)
            {
                Direction result = SelectDocument(environment, tableId, previousTable);
                if (result == Direction.Exit)
                {
                    return;
                }
                if (result == Direction.Stop)
                {
                    HideStopPanel();
                    return;
                }
                if (result != Direction.Retry)
                {
                    break;
                }
                HideStopPanel();
            }
            if (document.Series != defaultEnvironment)
            {
                if (document.SeatNames == null)
                {
                    ShowDocument();
                }
                else if (document.SeatNames.Count != 0)
                {
                    ShowDocument();
                }
            }
            HideStopPanel();
        }
        /// <summary>
        /// BringToFront places the stop panel above the other panels, which all share the same
        /// bounds in ControlsFrame.
        /// </summary>
        private void ShowStopPanel()
        {
            stopPanel.Visible = true;
            stopPanel.BringToFront();
        }
        private void HideStopPanel()
        {
            stopPanel.Visible = false;
        }
        /// <summary>
        /// Finds the panel by code; an unknown code shows a message and leaves the current panel in
        /// place. The panel is added to ControlsFrame the first time it is selected, filled by
        /// LoadGroup with the filter and extra values, then shown. The previous panel is hidden,
        /// and Keys is reset on the new current panel before ArrangeVisible runs.
        /// </summary>
        private void ShowPanel(string code, string filter, string extra)
        {
            ItemPanel panel = FindGroupByCode(code);
            if (panel == null)
            {
                FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            ClearHighlight();
            ResetSelection();
            ResetInput();
            if (!panel.IsSelected)
            {
                panel.IsSelected = true;
                if (ControlsFrame.Controls.IndexOf(panel) < 0)
                {
                    ControlsFrame.Controls.Add(panel);
                }
            }
            this.LoadGroup(panel, filter, false, extra);
            panel.UpdateCaption();
            panel.Visible = true;
            panel.Enabled = true;
            if (panel != currentPanel)
            {
                if (currentPanel != null)
                {
                    currentPanel.Visible = false;
                }
            }
            string title = panel.Description;
            int newline = title.IndexOf("\n");
            if (newline > -1)
            {
                title = title.Substring(0, newline);
            }
            currentPanel = panel;
            currentPanel.Keys = null;
            ArrangeVisible(currentPanel);
            currentPanel.BringToFront();
        }
        internal void ShowPanel(string code)
        {
            ShowPanel(code, "", "");
        }
        private void ResetInput()
        {
        }
        private void ResetSelection()
        {
        }
        /// <summary>
        /// Puts back the color saved by HighlightButton and forgets the button.
        /// </summary>
        private void ClearHighlight()
        {
            if (highlightedButton != null)
            {
                highlightedButton.BackColor = highlightedBackColor;
                highlightedButton = null;
            }
        }
        /// <summary>
        /// Looks the key up in the static buttonsByKey map; returns null when it is absent.
        /// </summary>
        private ProductTile FindButton(string key)
        {
            if (TableMapForm.buttonsByKey.ContainsKey(key))
            {
                return TableMapForm.buttonsByKey[key];
            }
            return null;
        }
        /// <summary>
        /// Returns the first button from TakeAllButtons whose ExisValue equals the argument, or
        /// null.
        /// </summary>
        private ProductTile FindButtonByExtra(string extra)
        {
            ProductTile[] buttons = TableMapForm.TakeAllButtons();
            for (int index = 0; index < buttons.Length; ++index)
            {
                ProductTile button = buttons[index];
                if (button.ExisValue == extra)
                {
                    return button;
                }
            }
            return null;
        }
        /// <summary>
        /// Clearing first restores the old button's color; without it, the old button would stay
        /// yellow and its saved color would be lost.
        /// </summary>
        private void HighlightButton(ProductTile button)
        {
            ClearHighlight();
            highlightedButton = button;
            highlightedBackColor = highlightedButton.BackColor;
            highlightedButton.BackColor = Color.LightGoldenrodYellow;
        }
        /// <summary>
        /// Reads the layout from Info\BraviroButton.info, relative to the working directory.
        /// savedPositions and allButtons are emptied even when the file is missing or empty. A
        /// non-empty file must contain buttonDivider, because the second section is read by index.
        /// Hidden codes are appended to filterCodes without clearing it first.
        /// </summary>
        private void LoadButtonLayout()
        {
            string path = "Info\\BraviroButton.info";
            TableMapForm.savedPositions.Clear();
            TableMapForm.allButtons.Clear();

            if (File.Exists(path))
            {
                string content = File.ReadAllText(path);
                if (content == "")
                {
                    return;
                }
                string[] separators = new string[]
                {
                    buttonDivider
                };
                string[] sections = content.Split(separators, StringSplitOptions.None);
                string hiddenSection = sections[0];
                string fixedSection = sections[1];
                separators[0] = hiddenButtonDivider;
                filterCodes.AddRange(hiddenSection.Split(separators, StringSplitOptions.RemoveEmptyEntries));
                separators[0] = fixedButtonDivider;
                List<string> entries = new List<string>();
                entries.AddRange(fixedSection.Split(separators, StringSplitOptions.RemoveEmptyEntries));
                foreach (string entry in entries)
                {
                    // The whole position entry, coordinates included, is compared against the
                    // hidden codes before it is split.
                    if (filterCodes.IndexOf(entry) < 0)
                    {
                        separators[0] = axisDivider;
                        // Each entry splits into key, X, Y and Z; TryParse leaves 0 for any
                        // coordinate that is not a number. When a key appears twice, the first
                        // entry is kept.
                        string[] parts = entry.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                        buttonAxis axis = default(buttonAxis);
                        int.TryParse(parts[1], out axis.AxisX);
                        int.TryParse(parts[2], out axis.AxisY);
                        int.TryParse(parts[3], out axis.AxisZ);
                        if (!TableMapForm.savedPositions.ContainsKey(parts[0]))
                        {
                            TableMapForm.savedPositions.Add(parts[0], axis);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the file from filterCodes and savedPositions only, in the format
        /// LoadButtonLayout reads, and overwrites any earlier file.
        /// </summary>
        private void SaveButtonLayout()
        {
            string content = "";
            foreach (string code in filterCodes)
            {
                content = content + code + hiddenButtonDivider;
            }
            content += buttonDivider;
            foreach (KeyValuePair<string, buttonAxis> entry in TableMapForm.savedPositions)
            {
                object previous = content;
                content = string.Concat(new object[]
                {
                    previous,
                    entry.Key,
                    axisDivider,
                    entry.Value.AxisX,
                    axisDivider,
                    entry.Value.AxisY,
                    axisDivider,
                    entry.Value.AxisZ,
                    fixedButtonDivider
                });
            }
            File.WriteAllText("Info\\BraviroButton.info", content);
        }
        /// <summary>
        /// Gives a button a single position across pages: page × cells per page + row × columns +
        /// column. With 3 columns and 4 rows, Level 1, PosY 2 and PosX 1 give 12 + 6 + 1 = 19.
        /// </summary>
        private int GetButtonOrder(ProductTile button)
        {
            return button.Level * (columnCount * rowCount) + button.PosY * columnCount + button.PosX;
        }
        /// <summary>
        /// Moves target into source's slot. If source is highlighted, it looks for the next button
        /// in the direction of highlightedButton and recurses to push source into that neighbour's
        /// slot. The chain ends at an empty spot, the target or the highlighted button, and source
        /// then takes that slot. When source is highlighted, highlightedButton must not be null,
        /// because its order is read.
        /// </summary>
        private void SwapButtons(ProductTile target, ProductTile source)
        {
            TableMapForm.SaveAxis(target, source.PosX, source.PosY, source.Level, true);
            if (source.IsHighlighted)
            {
                ProductTile next = FindAdjacentButton(source.PosX, source.PosY, source.Level, GetButtonOrder(highlightedButton) > GetButtonOrder(source));
                if (next != null && next != target && next != highlightedButton)
                {
                    SwapButtons(source, next);
                    return;
                }
                if (next == highlightedButton)
                {
                    target = highlightedButton;
                }
                TableMapForm.SaveAxis(source, target.PosX, target.PosY, target.Level, true);
            }
        }
        /// <summary>
        /// The arguments are a button's PosX, PosY and Level. Forward tries the next X, then X 0 on
        /// the next Y, then the first slot of the next page. Backward tries the previous X, then
        /// columnCount-1 on the previous Y, then slot (columnCount-1, rowCount-1) on the previous
        /// page. It returns null when none of these holds a button.
        /// </summary>
        private ProductTile FindAdjacentButton(int row, int column, int page, bool forward)
        {
            ProductTile found;
            if (forward)
            {
                found = FindButtonAt(row + 1, column, page);
                if (found == null)
                {
                    found = FindButtonAt(0, column + 1, page);
                }
                if (found == null)
                {
                    found = FindButtonAt(0, 0, page + 1);
                }
            }
            else
            {
                found = FindButtonAt(row - 1, column, page);
                if (found == null)
                {
                    found = FindButtonAt(columnCount - 1, column - 1, page);
                }
                if (found == null)
                {
                    found = FindButtonAt(columnCount - 1, rowCount - 1, page - 1);
                }
            }
            return found;
        }
        /// <summary>
        /// Scans the whole pool for a button on the current panel (PriceValue equal to its Code) at
        /// these coordinates and page; currentPanel must already be set.
        /// </summary>
        private ProductTile FindButtonAt(int row, int column, int page)
        {
            foreach (ProductTile button in TableMapForm.buttonPool)
            {
                if (button.PriceValue == currentPanel.Code && button.PosX == row && button.PosY == column)
                {
                    if (button.Level == page)
                    {
                        return button;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Resets the printing flag and applies the language to every control before loading. The
        /// connection is closed whether or not LoadSession succeeds, and the form is shown only on
        /// success.
        /// </summary>
        internal void Start()
        {
            AppHelpers.SetInvariantCulture();
            InvoicePrinter.isPrinting = false;
            LanguageSelector.ApplyLanguage(Controls, true);
            if (!LoadSession())
            {
                connection.Close();
                return;
            }
            connection.Close();
            AppHelpers.ShowFormModal(this);
        }
        private bool LoadSession()
        {
            TableOrder.IsLoaded = true;
            RestaurantMapForm.tableNames.Clear();
            Norletia.MainForm.WriteConfigValue(AppHelpers.PrimaryCode);
            Norletia.MainForm.ReadConfigValue(Norletia.MainForm.PrinterNameKey);
            // For these two countries, price and total columns drop decimals by switching from N2
            // to N0.
            if (Country.GetCurrentCountry() == Country.Venezuela || Country.GetCurrentCountry() == Country.DominicanRepublic)
            {
                priceColumn.DefaultCellStyle.Format = "N0";
                totalColumn.DefaultCellStyle.Format = "N0";
            }
            // A 36-letter code is generated once and stored in settings, so later runs reuse it;
            // if ScratchText still ends up empty, loading stops further down.
            if (Norletia.MainForm.ReadConfigValue("specialCode") == "")
            {
                Norletia.MainForm.WriteConfigPair("specialCode", AppHelpers.RandomLetters(36));
            }
            AppHelpers.ScratchText = Norletia.MainForm.ReadConfigValue("specialCode");
            string expiry = Norletia.MainForm.GetConfigPath();
            // The settings value must be in yyyy-MM-dd form, or ParseExact throws. Days truncates:
            // an expiry ten calendar days away checked at 14:00 gives 9 days 10 hours, so daysLeft
            // is 9.
            DateTime expiryDate = DateTime.ParseExact(expiry, "yyyy-MM-dd", null);
            int daysLeft = System.Convert.ToInt32(expiryDate.Subtract(DateTime.Now).Days);
            // Each warning is shown once and then flagged in settings. The 15-day check comes
            // first in an if/else, so a first run with fewer than 5 days left sets only the 15-day
            // flag, and the 5-day warning waits for a later run.
            if (daysLeft < 15 && Norletia.MainForm.ReadConfigValue("15EXP") != "15EXP")
            {
                AppHelpers.ShowOrDeferMessage("", false);
                Norletia.MainForm.WriteConfigPair("15EXP", "15EXP");
            }
            else if (daysLeft < 5 && Norletia.MainForm.ReadConfigValue("5EXP") != "5EXP")
            {
                AppHelpers.ShowOrDeferMessage("", false);
                Norletia.MainForm.WriteConfigPair("5EXP", "5EXP");
            }
            Norletia.MainForm.ActivateLicense(AppHelpers.PrimaryCode);
            sharedMenu = new CatalogLoader();
            OrderGridRows.FilterTags = sharedMenu.GetItemNames();
            discountConfig = new DiscountObject();
            promoConfig = new PromoObject();
            addonConfig = new AdicGroupObject();
            // Sets the printer shared by all OrderDocument instances, not just this form's.
            OrderDocument.SharedPrinter = new PlatoObject();
            comboMembers = new ComboMembers();
            comboDetails = new ComboDetails();
            if (AppHelpers.ScratchText == "")
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return false;
            }
            BraviroUser.LoadUsers(connection);
            // Deletes header and item rows of types Ö and Ä whose fechae date is earlier than
            // today; the Convert(date, ...) calls compare dates only, so rows from today remain.
            AppHelpers.TryExecute(connection, "DELETE FROM SAFACT WHERE Convert(date, fechae) < Convert(date, getdate()) AND TipoFac = " + AppHelpers.QuoteSql("Ö"));
            AppHelpers.TryExecute(connection, "DELETE FROM SAITEMFAC WHERE Convert(date, fechae) < Convert(date, getdate()) AND TipoFac = " + AppHelpers.QuoteSql("Ö"));
            AppHelpers.TryExecute(connection, "DELETE FROM SAFACT WHERE Convert(date, fechae) < Convert(date, getdate()) AND TipoFac = " + AppHelpers.QuoteSql("Ä"));
            AppHelpers.TryExecute(connection, "DELETE FROM SAITEMFAC WHERE Convert(date, fechae) < Convert(date, getdate()) AND TipoFac = " + AppHelpers.QuoteSql("Ä"));
            // A seller code in the useVend setting is required; it becomes both the session
            // terminal and sellerEnvironment, and a blank value stops loading.
            string seller = Norletia.MainForm.ReadConfigValue("useVend");
            if (seller.Trim() != "")
            {
                Session.Terminal = sellerEnvironment = new AliasEntry(Session, seller);
            }
            else
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return false;
            }
            Norletia.MainForm.ReadConfigValue("useEsta");
            // The form and frames are resized to the screen before each panel is adjusted and the
            // numeric panel is initialized.
            AdjustToScreen();
            foreach (ItemPanel panel in ItemPanel.Instances)
            {
                AdjustPanel(panel);
            }
            Initialize(numericPanel, DefaultButton, null, null);
            LoadData();
            Norletia.MainForm.ReadConfigValue("useVend");
            defaultEnvironment = localEnvironment;
            PendingQueryCache.LoadCache();
            // Sorting is turned off so header clicks cannot reorder rows, which keeps grid row
            // indexes equal to document.Lines indexes as SelectedRowInfo assumes.
            foreach (DataGridViewColumn column in BillGrid.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            return true;
        }
        /// <summary>
        /// Loads reference tables first, then the saved button layout, then builds the table
        /// buttons, catalog, status buttons and seller names in that order.
        /// </summary>
        private void LoadData()
        {
            Session.LoadReferenceTables(connection);
            LoadButtonLayout();
            BuildTableButtons();
            LoadCatalog();
            BuildStateButtons();
            LoadSellers();
        }
        /// <summary>
        /// Maps each active seller code to its name; Dictionary.Add throws if the query returns the
        /// same code twice.
        /// </summary>
        private void LoadSellers()
        {
            DataTable sellers = AppHelpers.GetDataTable(connection, "SELECT s.CodVend as Code, s.Descrip as Name FROM SAVEND s WITH (NOLOCK) WHERE Activo = 1");
            Session.Translations = new Dictionary<string, string>();
            string code, name;
            foreach (DataRow row in sellers.Rows)
            {
                code = row["Code"].ToString();
                name = row["Name"].ToString();
                Session.Translations.Add(code, name);
            }
        }
        /// <summary>
        /// Builds the product processor for the configured useUbic value and price level, then
        /// loads customers at the same price level.
        /// </summary>
        private void LoadCatalog()
        {
            Session.Company = new DocumentProcessor(Session, connection, false, Norletia.MainForm.ReadConfigValue("useUbic"), Norletia.MainForm.GetPriceLevel());
            Session.ActiveWorkflow = new CustomerCache(Session);
            Session.ActiveWorkflow.LoadCustomers(connection, false, Norletia.MainForm.GetPriceLevel());
        }
        /// <summary>
        /// Grows the layout from the 1024x768 design. At 1920x1080 the deltas are 896 and 312, so
        /// the right-hand frame moves 896 pixels right while the bill frame, grid and sale panel
        /// widen by the same amount.
        /// </summary>
        private void AdjustToScreen()
        {
            Width = Screen.PrimaryScreen.Bounds.Width;
            Height = Screen.PrimaryScreen.Bounds.Height;
            widthDelta = Width - 1024;
            heightDelta = Height - 768;
            ControlsFrame.Left += widthDelta;
            ControlsFrame.Height += heightDelta;
            BillFrame.Width += widthDelta;
            BillGrid.Width += widthDelta;
            BillFrame.Height += heightDelta;
            BillGrid.Height += heightDelta;
            buttonSettingsFrame.Top += heightDelta;
            salePanel.Width += widthDelta;
            salePanel.Height += heightDelta;
        }
        private void AdjustPanel(ItemPanel panel)
        {
        }
        /// <summary>
        /// Creates one button for each order number from 1 to GetMaxOrders, keyed "MESA::n". The
        /// caption is "PEDIDO n" in fast-food mode and the configured table name followed by n
        /// otherwise.
        /// </summary>
        private void BuildTableButtons()
        {
            string label = Norletia.MainForm.IsFastFoodMode() ? "PEDIDO" : Norletia.MainForm.ReadConfigValue("nameMesas");
            MenuItem node = new MenuItem();
            for (int index = 1; index <= Norletia.MainForm.GetMaxOrders(); index++)
            {
                AddSpec(node, "MESA::" + index, label + " " + index, TableButton_Click, ButtonKind.Table);
            }
            AddButtons(tablesPanel.Code, node);
        }
        /// <summary>
        /// Takes the order number from the button's Unit text after the prefix; int.Parse throws if
        /// what remains is not a number. The table opens with the seller environment when one is
        /// set, and otherwise the default.
        /// </summary>
        private void TableButton_Click(object sender, EventArgs e)
        {
            ProductTile button = (ProductTile)sender;
            int number = int.Parse(button.Unit.Replace("MESA::", ""));
            OpenTable(TableOrder.GetOrCreate(Session, number), sellerEnvironment == null ? defaultEnvironment : sellerEnvironment, null, -1, false, ZoneKind.cvu);
        }
        /// <summary>
        /// A pending order becomes a new Ö document built from the order's discount number,
        /// creation time, seat states and id; any other order is opened through DocumentFactory.
        /// Null from either path returns false. The loaded document becomes current before the
        /// credit and display steps. It returns true after the buyer label is refreshed.
        /// </summary>
        private bool OpenTable(TableOrder order, AliasEntry environment, MemberState credit, int tableId, bool fromMap, ZoneKind state)
        {
            OrderDocument loaded = null;
            if (order.IsPending)
            {
                loaded = OrderDocument.CreateDocument(null, Session, environment, order.DiscountNumber, "Ö");
                if (loaded == null)
                {
                    return false;
                }
                loaded.Counter = order.CreationTime;
                // For pending orders this shares the order's list, so seats added to
                // order.SeatStates later also appear in loaded.SeatNames.
                loaded.SeatNames = order.SeatStates;
                loaded.TableId = order.OrderId;
            }
            else
            {
                loaded = DocumentFactory.OpenOrder(Session, order, environment, tableId, true);
            }
            if (loaded == null)
            {
                return false;
            }
            if (loaded.SpecialTableName == "")
            {
                loaded.SpecialTableName = order.Name;
            }
            document = loaded;
            if (credit != null)
            {
                if (loaded.HasSeatTable)
                {
                    if (!RestaurantMapForm.tableNames.ContainsKey(document.TableId))
                    {
                        RestaurantMapForm.tableNames.Add(document.TableId, RestaurantMapForm.lastOrderState);
                    }
                    if (credit.Code == "CredCliente")
                    {
                        loaded.Station = credit.Code;
                    }
                    ApplyCredit(credit);
                    // Giving a credited order at least the "SSO" seat is what lets SaveDocument
                    // reopen the same table after saving.
                    if (order.SeatStates == null)
                    {
                        order.SeatStates = new List<string>();
                    }
                    if (order.SeatStates.Count == 0)
                    {
                        order.SeatStates.Add("SSO");
                    }
                }
            }
            if (loaded.SeatNames == null)
            {
                loaded.SeatNames = new List<string>();
            }
            // A non-pending order with no seats in a mode other than fast food goes to the seats
            // panel. In table mode or single-user mode, a cvu state shows the document and the
            // format is stored. Any other case goes to seat selection.
            if (!order.IsPending && !Norletia.MainForm.IsFastFoodMode() && loaded.SeatNames.Count == 0)
            {
                ShowPanel(seatsPanel.Code);
            }
            else if (Norletia.MainForm.IsTableMode() || !Norletia.MainForm.IsMultiUser())
            {
                if (state == ZoneKind.cvu)
                {
                    ShowDocument();
                }
                document.Format = state;
            }
            else
            {
                ShowSeatSelection();
            }
            if (loaded.SeatNames.Count != 0)
            {
                ShowSeats();
            }
            UpdateBuyerLabel(false);
            return true;
        }
        /// <summary>
        /// Standard mode always builds a new document and proceeds. Fast-food mode shows the table
        /// buttons and returns Stop. Table mode either shows the restaurant map or, when a table is
        /// given, uses that table directly. The returned rowIndex means: -1 exit, -2 a new counter
        /// document, -3 a return document, and anything else a table number.
        /// </summary>
        private Direction SelectDocument(AliasEntry environment, int tableId, int previousTable)
        {
            isLoading = true;
            if (Norletia.MainForm.IsStandardMode())
            {
                environment = localEnvironment;
                if (Norletia.MainForm.IsMultiUser())
                {
                    environment = defaultEnvironment;
                }
                document = DocumentFactory.CreateDocument(Session, environment, -1, null);
                if (Norletia.MainForm.IsSettingEnabled("askName"))
                {
                    AskCustomerName(true);
                }
                return Direction.Proceed;
            }
            ShowPanel(tablesPanel.Code);
            if (Norletia.MainForm.IsFastFoodMode())
            {
                RefreshTables();
                return Direction.Stop;
            }
            if (Norletia.MainForm.IsTableMode())
            {
                ItemState selection;
                if (tableId == -1)
                {
                    selection = RestaurantMapForm.Show(Session, sharedMenu, false);
                }
                else
                {
                    selection = new ItemState();
                    selection.rowIndex = tableId;
                    selection.document = environment;
                    RefreshTables();
                }
                if (selection.rowIndex == -1)
                {
                    // Exit is returned so OpenNextDocument ends without reading document, which
                    // ExitButton_Click has just closed.
                    exitRequested = true;
                    ExitButton_Click(null, null);
                    return Direction.Exit;
                }
                RefreshTables();
                if (selection.rowIndex == -2)
                {
                    document = DocumentFactory.CreateDocument(Session, selection.document, -1, null);
                    // Tips are turned off on counter documents unless askPOSPropina is enabled.
                    if (!Norletia.MainForm.IsSettingEnabled("askPOSPropina"))
                    {
                        document.AddsTip = false;
                    }
                }
                else
                {
                    if (selection.rowIndex == -3)
                    {
                        if (overlayControl != null)
                        {
                            overlayControl.Visible = false;
                        }
                        if (selection.text == "")
                        {
                            // Asks for the return's sequence number when the map supplied none; a
                            // null blank document sends SelectDocument round again.
                            selection.text = InputBoxForm.ShowTextInput("Ingrese el Correlativo para esta Devolución");
                        }
                        document = OrderDocument.CreateBlankDocument(Session, selection.document, NativeConfig.ResizeText(selection.text, OrderDocument.DefaultKey));
                        if (document == null)
                        {
                            return Direction.Retry;
                        }
                        if (selection.columnIndex != -1)
                        {
                            document.TableId = selection.columnIndex;
                        }
                    }
                    else
                    {
                        // A table missing from the order list gets a placeholder order in the
                        // ORD_RECYCLE state, owned by the terminal or, failing that, the default
                        // environment. A failed OpenTable returns Retry.
                        if (!TableOrder.Orders.ContainsKey(selection.rowIndex))
                        {
                            AliasEntry owner = Session.Terminal;
                            if (owner == null)
                            {
                                owner = defaultEnvironment;
                            }
                            TableOrder.Orders.Add(selection.rowIndex, new TableOrder(selection.rowIndex, "", "ORD_RECYCLE", selection.rowIndex, "", 0m, "", 0, 0, -1, owner.Key, owner.Alias, Session.CurrentCustomer.CustomerCode, "", null, 0, 0, -1, RestaurantMapForm.lastOrderState, null, ""));
                        }
                        if (!OpenTable(TableOrder.Orders[selection.rowIndex], selection.document, selection.menuNode, previousTable, tableId == -1, selection.group))
                        {
                            return Direction.Retry;
                        }
                    }
                }
            }
            return Direction.Proceed;
        }
        /// <summary>
        /// Uses separate connections from GetSqlConnection, each closed after use; a null
        /// connection skips that step. A delivery table with code type B has its own state
        /// restored. Any document with a table and seat indexes restores each seat index.
        /// </summary>
        private void RestoreTables()
        {
            if (RestaurantMapForm.IsDeliveryTable(document.TableId))
            {
                if (document.CodeType == "B")
                {
                    DbConnection restoreConnection = FenviNia.AppHelpers.GetSqlConnection();
                    if (restoreConnection != null)
                    {
                        OrderStore.RestorePreviousState(restoreConnection, document.TableId);
                        restoreConnection.Close();
                    }
                }
            }
            if (document.TableId != -1)
            {
                if (document.SeatIndexes != null)
                {
                    DbConnection restoreConnection = FenviNia.AppHelpers.GetSqlConnection();
                    if (restoreConnection != null)
                    {
                        foreach (int seat in document.SeatIndexes)
                        {
                            OrderStore.RestorePreviousState(restoreConnection, seat);
                        }
                        restoreConnection.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Reloads the orders and then recolors their buttons, so the colors follow the latest
        /// states.
        /// </summary>
        private void RefreshTables()
        {
            TableOrder.RefreshOrders(Session, false);
            UpdateTableButtons();
        }
        /// <summary>
        /// Orders with no matching "MESA::" button are skipped. ORD_RECYCLE buttons take the
        /// recycled color. The openable, roading and confirmable states take the open color and
        /// show the total on a second line. ORD_SLAVE takes the open color without a total, and any
        /// other state takes the default color.
        /// </summary>
        private void UpdateTableButtons()
        {
            foreach (TableOrder order in TableOrder.Orders.Values)
            {
                ProductTile button = FindButton("MESA::" + order.OrderId);
                if (button != null)
                {
                    button.Code = order.WaiterCode;
                    button.NameText = "PEDIDO " + order.OrderId;
                    button.CurrentItem = order.Group;
                    button.Description = order.State;
                    if (button.Description == "ORD_RECYCLE")
                    {
                        button.BackColor = RecycledOrderColor;
                    }
                    else if (button.Description == "ORD_OPENABLE" || button.Description == "ORD_ROADING" || button.Description == "ORD_CONFIRMABLE")
                    {
                        button.BackColor = OpenOrderColor;
                        button.NameText += "\n" + NativeConfig.CursorToTextAlt(order.Total);
                    }
                    else if (button.Description == "ORD_SLAVE")
                    {
                        button.BackColor = OpenOrderColor;
                    }
                    else
                    {
                        button.BackColor = DefaultOrderColor;
                    }
                }
            }
        }
        /// <summary>
        /// Creates three status buttons keyed by the status name after the prefix, each with its
        /// own color.
        /// </summary>
        private void BuildStateButtons()
        {
            MenuItem node = new MenuItem();
            AddSpec(node, "CESTADO::" + ItemStatus.NotRead.GetName(), "No Leído", new EventHandler(StateButton_Click), ButtonKind.Status).Color = UnreadStateColor;
            AddSpec(node, "CESTADO::" + ItemStatus.Preparing.GetName(), "Preparación", new EventHandler(StateButton_Click), ButtonKind.Status).Color = PreparingStateColor;
            AddSpec(node, "CESTADO::" + ItemStatus.ReadyToDispatch.GetName(), "Por Despachar", new EventHandler(StateButton_Click), ButtonKind.Status).Color = DispatchStateColor;
            AddButtons(statesPanel.Code, node);
        }
        /// <summary>
        /// Turns the key back into a status by removing the prefix and looking up the name.
        /// </summary>
        private void StateButton_Click(object sender, EventArgs e)
        {
            ProductTile button = (ProductTile)sender;
            ItemStatus status = TypedLookupItem<ItemStatus>.Get(button.Unit.Replace("CESTADO::", ""));
            SetItemsStatus(status);
        }
        /// <summary>
        /// Changes only printer lines whose Hint contains one of the catalog filter tags, so with
        /// no tags nothing changes. ReadyToDispatch also resets Counter to 0. The document is then
        /// forced to code type Ö and saved, which closes it and opens the next. If SaveDocument
        /// returns early while loading or printing, these changes stay in memory only.
        /// </summary>
        private void SetItemsStatus(ItemStatus status)
        {
            foreach (DocumentLine line in document.GetPrinterLines())
            {
                if (OrderGridRows.FilterTags.Count != 0)
                {
                    foreach (string tag in OrderGridRows.FilterTags)
                    {
                        if (line.Hint.IndexOf(tag) >= 0)
                        {
                            line.Status = status;
                        }
                    }
                }
            }
            if (status == ItemStatus.ReadyToDispatch)
            {
                document.Counter = 0;
            }
            document.CodeType = "Ö";
            SaveDocument(-1);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Snapshot of the selected grid row and the document line at the same index; it needs at
        /// least one selected row, and grid rows must match document.Lines one to one.
        /// </summary>
        private class SelectedRowInfo
        {
            internal DataGridViewRow Row;
            internal DocumentLine Item;
            internal int Index;
            internal SelectedRowInfo(DataGridView grid, OrderDocument document)
            {
                Row = grid.SelectedRows[0];
                Item = document.Lines[Row.Index];
                Index = grid.SelectedRows[0].Index;
            }
        }
    }
}
