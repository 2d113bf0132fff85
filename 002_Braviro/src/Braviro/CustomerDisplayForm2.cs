/*
 * Shows a full-screen customer display that mirrors the sales screen, normally on a second
 * monitor. It plays a looping video or an image slideshow, and slides in a bill panel with the
 * order lines and totals once the grid has rows. A caller opens it on its own STA thread. The
 * sales thread then calls SetSaleData, which copies the sales screen's texts into fields, raises
 * refreshPending and waits until this form's timer has written them to the controls. Setting
 * closeRequested makes the same timer close the form; static flags and copied strings are how the
 * two threads hand data across.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Services;
using System.Xml.Serialization;
using AxWMPLib;
using Polimnia;

using Norletia;
using Documents;


namespace Braviro
{
internal class CustomerDisplayForm2 : Form
{
/// <summary>
/// Shared with the display thread; it must be set before that thread starts, because
/// RunDialogThread reads it.
/// </summary>
private static SalesScreen salesScreen;
static internal void OpenOnStaThread(SalesScreen k)
{
	Thread tt = new Thread(new ThreadStart(RunDialogThread));
	tt.SetApartmentState(ApartmentState.STA);
	salesScreen = k;
	tt.Start();
	// Only yields briefly and does not wait for the form, so salesScreen.summaryView may still be
	// null when this returns.
	Thread.Sleep(1);
}

static internal void RunDialogThread()
{
	(salesScreen.summaryView = new CustomerDisplayForm2()).ShowDialog();
	NorletiaCur.ReleaseThreadPointer();
}
/// <summary>
/// Index of the next slideshow image; it wraps modulo images.Count.
/// </summary>
int imageIndex;
List<Image> images = new List<Image>();
bool showPayment;
OrderDocument currentDocument;
internal static bool closeRequested = false;
/// <summary>
/// Handshake flag: SetSaleData sets it and timer1_Tick clears it once the controls are updated.
/// </summary>
internal static bool refreshPending = false;
/// <summary>
/// If this or resetRowsOnRefresh is true, the next refresh clears the grid before refilling it.
/// </summary>
internal static bool clearRowsOnRefresh = false;
internal static bool resetRowsOnRefresh = false;
internal static bool reservedFlag = false;
bool showCurrency;
string changeText, globalDiscountText, baseAmountText, linesTotalText, auxText,
taxText, adjustmentText, surchargeText, inputText, roundingText,
paidText, subtotalText, totalText, grossText, pendingText,
grossTotalText, payableText, amountDueText, totalExtrasText, titleText, currencyLabelText, currencyAmountText;

private System.ComponentModel.IContainer components;
private System.Windows.Forms.Timer timer1;
private PictureBox picAnimated;
private System.Windows.Forms.Timer picSwitch;
private AxWindowsMediaPlayer hostVideo;
private TranslatedPanel frameVideo;
protected TranslatedPanel billFrame;
internal TextBox paymentTotalBox;
private PictureBox pictSharp;
private PictureBox pictSharp2;
private Panel controlSale;
private TranslatedPanel frameSubtotals;
private GroupBox groupBox2;
private GroupBox lineTitle;
private GroupBox groupBox4;
internal TextBox taxBox;
protected TranslatedLabel subtotalLabel;
private GroupBox groupBox3;
protected TranslatedLabel taxLabel;
protected TranslatedLabel totalLabel;
protected TranslatedLabel tipLabel;
internal TextBox totalBox;
internal TextBox subtotalBox;
internal TextBox tipBox2;
internal DataGridView billGrid;
internal TextBox cardBox;
internal TextBox globalDiscountBox;
protected TranslatedLabel chequeLabel;
protected TranslatedLabel globalDiscountLabel;
protected TranslatedLabel cardLabel;
internal TextBox pendingBox;
internal TextBox chequeBox;
private Panel controlPago;
private GroupBox groupBox11;
private GroupBox groupBox10;
private GroupBox groupBox9;
private GroupBox groupBox8;
private GroupBox groupBox12;
private GroupBox groupBox7;
internal TranslatedLabel itemsBox;
private GroupBox groupBox6;
private GroupBox groupBox5;
protected TranslatedLabel itemsLabel;
internal TextBox totalBox2;
protected TranslatedLabel linesLabel;
protected TranslatedLabel globalDiscountTitle;
internal TextBox globalDiscountValueBox;
protected TranslatedLabel taxCaption;
protected TranslatedLabel tipCaption;
protected TranslatedLabel shortfallLabel;
protected TranslatedLabel subtotalCaption;
protected TranslatedLabel otherPaymentsLabel;
internal TextBox taxBox2;
internal TextBox tipPaymentBox;
internal TextBox shortfallBox;
internal TextBox cashBox;
internal TextBox subtotalBox2;
internal TextBox combinedBox;
protected TranslatedLabel changeLabel;
protected TranslatedLabel cashLabel;
protected TranslatedLabel totalCaptionLabel;
internal TextBox changeBox;
private PictureBox pictureBox1;
private DataGridViewTextBoxColumn colprodCodProd;
private DataGridViewTextBoxColumn colprodDescrip;
private DataGridViewTextBoxColumn colprodCantidad;
private DataGridViewTextBoxColumn colprodPrecio;
private DataGridViewTextBoxColumn colprodDescuento;
private DataGridViewTextBoxColumn colprodTotal;
private DataGridViewTextBoxColumn colPadder;
protected TranslatedLabel currencyTotalLabel;
internal TextBox currencyTotalBox;
private GroupBox lineTotalMoneda;

internal CustomerDisplayForm2()
{
	InitializeComponent();

	tipLabel.Text = tipCaption.Text = MainForm.GetTipLabel();
	// For this country, the price and total columns use "N0", so they show no decimal places.
	if (Country.GetCurrentCountry() == Country.DominicanRepublic)
	{
		colprodPrecio.DefaultCellStyle.Format = "N0";
		colprodTotal.DefaultCellStyle.Format = "N0";
	}

	int per = 0;
	// Uses the second entry of Screen.AllScreens when there is one, and otherwise the only screen.
	if (Screen.AllScreens.Length >= 2) per = 1;
	int tx = Screen.AllScreens[per].Bounds.Width;
	int ty = Screen.AllScreens[per].Bounds.Height;
	this.SetBounds(Screen.AllScreens[per].Bounds.X, Screen.AllScreens[per].Bounds.Y, tx, ty);

	string sDelay = MainForm.ReadConfigValue("delayImage");
	// Delay is in seconds and defaults to 15 when the setting is empty; for example "20" gives
	// 20000 ms. A non-numeric value makes int.Parse throw.
	int lsDelay = sDelay != "" ? int.Parse(sDelay) : 15;
	picSwitch.Interval = 1000 * lsDelay;
	// images is still empty here, so this returns without setting a picture; the first image
	// appears on the first picSwitch tick.
	picSwitch_Tick(null, null);
	billFrame.Visible = false;
	string strDirImages = MainForm.ReadConfigValue("dirImages");
	bool useVideo = MainForm.IsSettingEnabled("useVideo");

	if (useVideo)
		try
		{
			// In video mode, dirImages is used as the player URL and looped; any failure is
			// swallowed so the form still opens.
			hostVideo.URL = strDirImages;
			hostVideo.Visible = true;
			hostVideo.settings.setMode("loop", true);
		}
		catch (Exception)
		{
		}
	else
	{
		string[] fileNames;
		try
		{
			fileNames = Directory.GetFiles(strDirImages);
		}
		catch (Exception)
		{
			// If the folder cannot be listed, the constructor stops here and the slideshow stays
			// empty.
			return;
		}
		foreach (string fileName in fileNames)
			try
			{
				// Files that cannot be loaded as images are skipped.
				images.Add(Image.FromFile(fileName));
			}
			catch
			{
			}
	}
}

/// <summary>
/// Runs on the caller's thread. It takes a text snapshot so the display thread never reads the
/// sales screen's controls.
/// </summary>
internal void SetSaleData(OrderDocument adx, bool mod, bool order, bool onlyItems)
{
	currentDocument = adx;
	showPayment = onlyItems;
	changeText = salesScreen.ChangeBox.Text;
	globalDiscountText = salesScreen.GlobalDiscountBox.Text;
	baseAmountText = salesScreen.BaseAmountBox.Text;
	linesTotalText = salesScreen.LinesTotalBox.Text;
	auxText = salesScreen.DiscountedBox.Text;
	taxText = salesScreen.TaxBox.Text;
	adjustmentText = salesScreen.AdjustmentBox.Text;
	surchargeText = salesScreen.SurchargeBox.Text;
	inputText = salesScreen.InputBox.Text;
	roundingText = salesScreen.RoundingBox.Text;
	paidText = salesScreen.PaidBox.Text;
	subtotalText = salesScreen.SubtotalBox.Text;
	totalText = salesScreen.TotalBox.Text;
	grossText = salesScreen.GrossBox.Text;
	pendingText = salesScreen.PendingBox.Text;
	grossTotalText = salesScreen.GrossTotalBox.Text;
	payableText = salesScreen.PayableBox.Text;
	amountDueText = salesScreen.AmountDueBox.Text;
	totalExtrasText = salesScreen.TotalExtrasBox.Text;
	titleText = salesScreen.TitleLabel.Text;
	currencyLabelText = salesScreen.AmountLabel.Text + " (" + salesScreen.CurrencyLabel.Text + ")";
	currencyAmountText = salesScreen.AmountBox.Text;
	// The currency row is shown only when the currency label has text.
	showCurrency = salesScreen.CurrencyLabel.Text != "";

	clearRowsOnRefresh = mod;
	resetRowsOnRefresh = order;
	refreshPending = true;

	// There is no timeout, so this returns only after the display's timer has processed the
	// refresh.
	while (refreshPending)
	{
		Thread.Sleep(30);
	}
}
private void ShowItemsSmall_Load(object sender, EventArgs e)
{

}

/// <summary>
/// Runs on the form's own thread from timer1, which is enabled with its default interval. This
/// keeps all control updates on that thread.
/// </summary>
private void timer1_Tick(object sender, EventArgs e)
{
	if (refreshPending)
	{
		bool mod = clearRowsOnRefresh;
		bool order = resetRowsOnRefresh;

        changeBox.Text = changeText;
        globalDiscountBox.Text = globalDiscountText;
        // Targets do not follow the field names (baseAmountText goes to taxBox, taxText to
        // cardBox); keep this mapping when adding values.
        taxBox.Text = baseAmountText;
        itemsBox.Text = linesTotalText;
        cardBox.Text = taxText;
        cashBox.Text = adjustmentText;
        chequeBox.Text = surchargeText;
        shortfallBox.Text = inputText;
        pendingBox.Text = roundingText;
        paymentTotalBox.Text = paidText;
        subtotalBox.Text = subtotalText;
        totalBox.Text = totalText;
        subtotalBox2.Text = grossText;
        globalDiscountValueBox.Text = pendingText;
        taxBox2.Text = grossTotalText;
        tipPaymentBox.Text = payableText;
        totalBox2.Text = amountDueText;
        combinedBox.Text = totalExtrasText;
        totalCaptionLabel.Text = titleText;
        currencyTotalLabel.Text = currencyLabelText;
        currencyTotalBox.Text = currencyAmountText;


        currencyTotalLabel.Visible = currencyTotalBox.Visible = showCurrency;

		// controlPago and controlSale overlap at the same spot, so z-order decides which one the
		// customer sees.
		if (showPayment)
			controlPago.BringToFront();
		else
			controlPago.SendToBack();
		pictSharp2.BringToFront();
		pictSharp.BringToFront();
		// Without clearing, existing rows are overwritten in place. For example, 5 rows and 3
		// lines leave rows 3 and 4 as they were.
		if (order || mod)
		{
			billGrid.Rows.Clear();
		}
		int cr = billGrid.Rows.Count;
		int ib;
		if (currentDocument != null) for(ib = 0; ib < currentDocument.Lines.Count; ib++)
		{
			// Adds rows only past the current count: with 3 rows and 5 lines, rows 0–2 are
			// refilled and rows 3 and 4 are added.
			if (ib >= cr) billGrid.Rows.Add(1);
			DataGridViewRow dgr = billGrid.Rows[ib];
			if (currentDocument.Lines.Count > ib) OrderGridRows.FillRow(dgr, currentDocument.Lines[ib]);
		}
		// Selects and scrolls to the last row so the newest line stays visible with scrollbars
		// off.
		if (billGrid.Rows.Count != 0) {
			billGrid.Rows[billGrid.Rows.Count - 1].Selected = true;
			billGrid.FirstDisplayedScrollingRowIndex = billGrid.Rows.Count - 1;
		}
		if (billGrid.Rows.Count != 0)
		{
			// The Visible check makes the shift happen once per toggle. For example, with a width
			// of 791, frameVideo moves from Left 4 to 795, beside the bill.
			if (! billFrame.Visible) {
				frameVideo.Left += billFrame.Width;
				billFrame.Visible = true;
			}
		}
		else
		{
			if (billFrame.Visible) {
				frameVideo.Left -= billFrame.Width;
				billFrame.Visible = false;
			}
		}

		// Cleared last so SetSaleData returns only after the grid and layout are updated.
		refreshPending = false;
	}

	if(closeRequested)
	{
	closeRequested = false;
	// Cleared before closing so the sales screen stops using this instance.
	salesScreen.summaryView = null;
	this.Close();
	}
}
private void picSwitch_Tick(object sender, EventArgs e)
{
	if (images.Count == 0) return;
	picAnimated.Image = images[imageIndex];
	// Cycles in order; with 3 images it shows 0, 1, 2, 0.
	imageIndex = ((imageIndex + 1) % images.Count);
}



void ShowItemsSmall_FormClosed(object sender, FormClosedEventArgs e)
{
	try
	{
		// Replaces the player's URL on close so the looping media is dropped; any exception is
		// ignored.
		hostVideo.URL = @"c:\error.xxx";
	}
	catch (Exception)
	{
	}
}

protected override void Dispose(bool disposing)
{
	if (disposing && components != null)
	{
		components.Dispose();
	}
	base.Dispose(disposing);
}

/// <summary>
/// Builds the layout. billFrame and frameVideo both start at (4,0), so the timer's shift of
/// frameVideo places them side by side. The 15000 ms picSwitch interval set here is replaced by the
/// configured delay.
/// </summary>
private void InitializeComponent()
{
	this.components = new System.ComponentModel.Container();
	DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
	DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
	DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
	DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
	DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
	DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
	DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
	DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
	this.timer1 = new System.Windows.Forms.Timer(this.components);
	this.picSwitch = new System.Windows.Forms.Timer(this.components);
	this.frameVideo = new TranslatedPanel();
	this.hostVideo = new AxWindowsMediaPlayer();
	this.picAnimated = new PictureBox();
	this.billFrame = new TranslatedPanel();
	this.paymentTotalBox = new TextBox();
	this.pictSharp = new PictureBox();
	this.pictSharp2 = new PictureBox();
	this.shortfallLabel = new TranslatedLabel();
	this.shortfallBox = new TextBox();
	this.controlPago = new Panel();
	this.currencyTotalLabel = new TranslatedLabel();
	this.currencyTotalBox = new TextBox();
	this.lineTotalMoneda = new GroupBox();
	this.pictureBox1 = new PictureBox();
	this.groupBox11 = new GroupBox();
	this.groupBox10 = new GroupBox();
	this.groupBox9 = new GroupBox();
	this.groupBox8 = new GroupBox();
	this.groupBox12 = new GroupBox();
	this.groupBox7 = new GroupBox();
	this.itemsBox = new TranslatedLabel();
	this.groupBox6 = new GroupBox();
	this.groupBox5 = new GroupBox();
	this.itemsLabel = new TranslatedLabel();
	this.totalBox2 = new TextBox();
	this.linesLabel = new TranslatedLabel();
	this.globalDiscountTitle = new TranslatedLabel();
	this.globalDiscountValueBox = new TextBox();
	this.taxCaption = new TranslatedLabel();
	this.tipCaption = new TranslatedLabel();
	this.subtotalCaption = new TranslatedLabel();
	this.otherPaymentsLabel = new TranslatedLabel();
	this.taxBox2 = new TextBox();
	this.tipPaymentBox = new TextBox();
	this.cashBox = new TextBox();
	this.subtotalBox2 = new TextBox();
	this.combinedBox = new TextBox();
	this.changeLabel = new TranslatedLabel();
	this.cashLabel = new TranslatedLabel();
	this.totalCaptionLabel = new TranslatedLabel();
	this.changeBox = new TextBox();
	this.controlSale = new Panel();
	this.billGrid = new DataGridView();
	this.colprodCodProd = new DataGridViewTextBoxColumn();
	this.colprodDescrip = new DataGridViewTextBoxColumn();
	this.colprodCantidad = new DataGridViewTextBoxColumn();
	this.colprodPrecio = new DataGridViewTextBoxColumn();
	this.colprodDescuento = new DataGridViewTextBoxColumn();
	this.colprodTotal = new DataGridViewTextBoxColumn();
	this.colPadder = new DataGridViewTextBoxColumn();
	this.cardBox = new TextBox();
	this.globalDiscountBox = new TextBox();
	this.chequeLabel = new TranslatedLabel();
	this.globalDiscountLabel = new TranslatedLabel();
	this.cardLabel = new TranslatedLabel();
	this.pendingBox = new TextBox();
	this.chequeBox = new TextBox();
	this.frameSubtotals = new TranslatedPanel();
	this.groupBox2 = new GroupBox();
	this.lineTitle = new GroupBox();
	this.groupBox4 = new GroupBox();
	this.taxBox = new TextBox();
	this.subtotalLabel = new TranslatedLabel();
	this.groupBox3 = new GroupBox();
	this.taxLabel = new TranslatedLabel();
	this.totalLabel = new TranslatedLabel();
	this.tipLabel = new TranslatedLabel();
	this.totalBox = new TextBox();
	this.subtotalBox = new TextBox();
	this.tipBox2 = new TextBox();
	this.frameVideo.SuspendLayout();
	((System.ComponentModel.ISupportInitialize)(this.hostVideo)).BeginInit();
	((System.ComponentModel.ISupportInitialize)(this.picAnimated)).BeginInit();
	this.billFrame.SuspendLayout();
	((System.ComponentModel.ISupportInitialize)(this.pictSharp)).BeginInit();
	((System.ComponentModel.ISupportInitialize)(this.pictSharp2)).BeginInit();
	this.controlPago.SuspendLayout();
	((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
	this.controlSale.SuspendLayout();
	((System.ComponentModel.ISupportInitialize)(this.billGrid)).BeginInit();
	this.frameSubtotals.SuspendLayout();
	this.SuspendLayout();
	// 
	// timer1
	// 
	this.timer1.Enabled = true;
	this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
	// 
	// picSwitch
	// 
	this.picSwitch.Enabled = true;
	this.picSwitch.Interval = 15000;
	this.picSwitch.Tick += new System.EventHandler(this.picSwitch_Tick);
	// 
	// frameVideo
	// 
	this.frameVideo.Controls.Add(this.hostVideo);
	this.frameVideo.Controls.Add(this.picAnimated);
	this.frameVideo.Location = new Point(4, 0);
	this.frameVideo.Name = "frameVideo";
	this.frameVideo.Size = new Size(791, 588);
	this.frameVideo.TabIndex = 76;
	// 
	// hostVideo
	// 
	this.hostVideo.Enabled = true;
	this.hostVideo.Location = new Point(12, 10);
	this.hostVideo.Name = "hostVideo";
	this.hostVideo.OcxState = ((AxHost.State)(DorriNix.ResourcesBraviro.hostVideoOcxState));
	this.hostVideo.Size = new Size(772, 572);
	this.hostVideo.TabIndex = 2;
	this.hostVideo.Visible = false;
	// 
	// picAnimated
	// 
	this.picAnimated.BorderStyle = BorderStyle.Fixed3D;
	this.picAnimated.Location = new Point(12, 10);
	this.picAnimated.Name = "picAnimated";
	this.picAnimated.Size = new Size(772, 572);
	this.picAnimated.SizeMode = PictureBoxSizeMode.StretchImage;
	this.picAnimated.TabIndex = 1;
	this.picAnimated.TabStop = false;
	// 
	// billFrame
	// 
	this.billFrame.AutoSizeMode = AutoSizeMode.GrowAndShrink;
	this.billFrame.Controls.Add(this.paymentTotalBox);
	this.billFrame.Controls.Add(this.pictSharp);
	this.billFrame.Controls.Add(this.pictSharp2);
	this.billFrame.Controls.Add(this.shortfallLabel);
	this.billFrame.Controls.Add(this.shortfallBox);
	this.billFrame.Controls.Add(this.controlSale);
	this.billFrame.Controls.Add(this.controlPago);
	this.billFrame.Font = new Font("Homizio", 12F, FontStyle.Bold);
	this.billFrame.ForeColor = Color.Yellow;
	this.billFrame.Location = new Point(4, 0);
	this.billFrame.Name = "frameBill";
	this.billFrame.Size = new Size(791, 585);
	this.billFrame.TabIndex = 77;
	this.billFrame.Text = "Factura";
	// 
	// paymentTotalBox
	// 
	this.paymentTotalBox.BackColor = Color.White;
	this.paymentTotalBox.BorderStyle = BorderStyle.None;
	this.paymentTotalBox.Font = new Font("Homizio", 24F, FontStyle.Bold);
	this.paymentTotalBox.Location = new Point(255, -45);
	this.paymentTotalBox.Name = "txtPaymentTotal";
	this.paymentTotalBox.ReadOnly = true;
	this.paymentTotalBox.Size = new Size(158, 38);
	this.paymentTotalBox.TabIndex = 124;
	this.paymentTotalBox.TabStop = false;
	this.paymentTotalBox.Text = "0.00";
	this.paymentTotalBox.TextAlign = HorizontalAlignment.Right;
	// 
	// pictSharp
	// 
	this.pictSharp.Image = DorriNix.ResourcesBraviro.UI_ButtonSharp;
	this.pictSharp.Location = new Point(8, 558);
	this.pictSharp.Name = "pictSharp";
	this.pictSharp.Size = new Size(290, 21);
	this.pictSharp.TabIndex = 132;
	this.pictSharp.TabStop = false;
	// 
	// pictSharp2
	// 
	this.pictSharp2.Image = DorriNix.ResourcesBraviro.UI_ButtonSharp;
	this.pictSharp2.Location = new Point(298, 558);
	this.pictSharp2.Name = "pictSharp2";
	this.pictSharp2.Size = new Size(294, 21);
	this.pictSharp2.TabIndex = 132;
	this.pictSharp2.TabStop = false;
	// 
	// shortfallLabel
	// 
	this.shortfallLabel.AutoSize = true;
	this.shortfallLabel.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.shortfallLabel.ForeColor = Color.FromArgb(26, 26, 26);
	this.shortfallLabel.Location = new Point(19, 696);
	this.shortfallLabel.Name = "kLabel1";
	this.shortfallLabel.Size = new Size(63, 23);
	this.shortfallLabel.TabIndex = 109;
	this.shortfallLabel.Text = "Faltante";
	// 
	// shortfallBox
	// 
	this.shortfallBox.BackColor = Color.White;
	this.shortfallBox.BorderStyle = BorderStyle.None;
	this.shortfallBox.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.shortfallBox.ForeColor = Color.FromArgb(26, 26, 26);
	this.shortfallBox.Location = new Point(358, 696);
	this.shortfallBox.Name = "txtPaymentFaltante";
	this.shortfallBox.ReadOnly = true;
	this.shortfallBox.Size = new Size(79, 23);
	this.shortfallBox.TabIndex = 116;
	this.shortfallBox.TabStop = false;
	this.shortfallBox.Text = "0.00";
	this.shortfallBox.TextAlign = HorizontalAlignment.Right;
	// 
	// controlPago
	// 
	this.controlPago.BackColor = Color.White;
	this.controlPago.Controls.Add(this.currencyTotalLabel);
	this.controlPago.Controls.Add(this.currencyTotalBox);
	this.controlPago.Controls.Add(this.lineTotalMoneda);
	this.controlPago.Controls.Add(this.pictureBox1);
	this.controlPago.Controls.Add(this.groupBox11);
	this.controlPago.Controls.Add(this.groupBox10);
	this.controlPago.Controls.Add(this.groupBox9);
	this.controlPago.Controls.Add(this.groupBox8);
	this.controlPago.Controls.Add(this.groupBox12);
	this.controlPago.Controls.Add(this.groupBox7);
	this.controlPago.Controls.Add(this.itemsBox);
	this.controlPago.Controls.Add(this.groupBox6);
	this.controlPago.Controls.Add(this.groupBox5);
	this.controlPago.Controls.Add(this.itemsLabel);
	this.controlPago.Controls.Add(this.totalBox2);
	this.controlPago.Controls.Add(this.linesLabel);
	this.controlPago.Controls.Add(this.globalDiscountTitle);
	this.controlPago.Controls.Add(this.globalDiscountValueBox);
	this.controlPago.Controls.Add(this.taxCaption);
	this.controlPago.Controls.Add(this.tipCaption);
	this.controlPago.Controls.Add(this.subtotalCaption);
	this.controlPago.Controls.Add(this.otherPaymentsLabel);
	this.controlPago.Controls.Add(this.taxBox2);
	this.controlPago.Controls.Add(this.tipPaymentBox);
	this.controlPago.Controls.Add(this.cashBox);
	this.controlPago.Controls.Add(this.subtotalBox2);
	this.controlPago.Controls.Add(this.combinedBox);
	this.controlPago.Controls.Add(this.changeLabel);
	this.controlPago.Controls.Add(this.cashLabel);
	this.controlPago.Controls.Add(this.totalCaptionLabel);
	this.controlPago.Controls.Add(this.changeBox);
	this.controlPago.Location = new Point(8, 10);
	this.controlPago.Name = "controlPago";
	this.controlPago.Size = new Size(762, 569);
	this.controlPago.TabIndex = 121;
	// 
	// currencyTotalLabel
	// 
	this.currencyTotalLabel.AutoSize = true;
	this.currencyTotalLabel.Font = new Font("Homizio", 13F, FontStyle.Bold);
	this.currencyTotalLabel.ForeColor = Color.FromArgb(26, 26, 26);
	this.currencyTotalLabel.Location = new Point(11, 330);
	this.currencyTotalLabel.Name = "lblTotalMoneda";
	this.currencyTotalLabel.Size = new Size(59, 21);
	this.currencyTotalLabel.TabIndex = 137;
	this.currencyTotalLabel.Text = "TOTAL ";
	// 
	// currencyTotalBox
	// 
	this.currencyTotalBox.BackColor = Color.White;
	this.currencyTotalBox.BorderStyle = BorderStyle.None;
	this.currencyTotalBox.Font = new Font("Homizio", 12F, FontStyle.Bold);
	this.currencyTotalBox.ForeColor = Color.FromArgb(26, 26, 26);
	this.currencyTotalBox.Location = new Point(522, 331);
	this.currencyTotalBox.Name = "txtTotalMoneda";
	this.currencyTotalBox.ReadOnly = true;
	this.currencyTotalBox.Size = new Size(179, 19);
	this.currencyTotalBox.TabIndex = 138;
	this.currencyTotalBox.TabStop = false;
	this.currencyTotalBox.Text = "0.00";
	this.currencyTotalBox.TextAlign = HorizontalAlignment.Right;
	// 
	// lineTotalMoneda
	// 
	this.lineTotalMoneda.Font = new Font("Homizio", 14.5F, FontStyle.Bold);
	this.lineTotalMoneda.Location = new Point(15, 314);
	this.lineTotalMoneda.Name = "lineTotalMoneda";
	this.lineTotalMoneda.Size = new Size(730, 11);
	this.lineTotalMoneda.TabIndex = 140;
	this.lineTotalMoneda.TabStop = false;
	// 
	// pictureBox1
	// 
	this.pictureBox1.Image = DorriNix.ResourcesBraviro.UI_ButtonSharp;
	this.pictureBox1.Location = new Point(469, 548);
	this.pictureBox1.Name = "pictureBox1";
	this.pictureBox1.Size = new Size(293, 21);
	this.pictureBox1.TabIndex = 133;
	this.pictureBox1.TabStop = false;
	// 
	// groupBox11
	// 
	this.groupBox11.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.groupBox11.Location = new Point(15, 18);
	this.groupBox11.Name = "groupBox11";
	this.groupBox11.Size = new Size(730, 11);
	this.groupBox11.TabIndex = 132;
	this.groupBox11.TabStop = false;
	// 
	// groupBox10
	// 
	this.groupBox10.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.groupBox10.Location = new Point(15, 78);
	this.groupBox10.Name = "groupBox10";
	this.groupBox10.Size = new Size(730, 11);
	this.groupBox10.TabIndex = 132;
	this.groupBox10.TabStop = false;
	// 
	// groupBox9
	// 
	this.groupBox9.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.groupBox9.Location = new Point(15, 138);
	this.groupBox9.Name = "groupBox9";
	this.groupBox9.Size = new Size(730, 11);
	this.groupBox9.TabIndex = 132;
	this.groupBox9.TabStop = false;
	// 
	// groupBox8
	// 
	this.groupBox8.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.groupBox8.Location = new Point(15, 198);
	this.groupBox8.Name = "groupBox8";
	this.groupBox8.Size = new Size(730, 11);
	this.groupBox8.TabIndex = 132;
	this.groupBox8.TabStop = false;
	// 
	// groupBox12
	// 
	this.groupBox12.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.groupBox12.Location = new Point(15, 258);
	this.groupBox12.Name = "groupBox12";
	this.groupBox12.Size = new Size(730, 11);
	this.groupBox12.TabIndex = 132;
	this.groupBox12.TabStop = false;
	// 
	// groupBox7
	// 
	this.groupBox7.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.groupBox7.Location = new Point(15, 371);
	this.groupBox7.Name = "groupBox7";
	this.groupBox7.Size = new Size(730, 11);
	this.groupBox7.TabIndex = 132;
	this.groupBox7.TabStop = false;
	// 
	// itemsBox
	// 
	this.itemsBox.BackColor = Color.White;
	this.itemsBox.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	this.itemsBox.ForeColor = Color.White;
	this.itemsBox.Location = new Point(288, 223);
	this.itemsBox.Name = "txtItems";
	this.itemsBox.Size = new Size(49, 22);
	this.itemsBox.TabIndex = 104;
	this.itemsBox.Text = "0.0";
	this.itemsBox.TextAlign = ContentAlignment.MiddleRight;
	// 
	// groupBox6
	// 
	this.groupBox6.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.groupBox6.Location = new Point(15, 431);
	this.groupBox6.Name = "groupBox6";
	this.groupBox6.Size = new Size(730, 11);
	this.groupBox6.TabIndex = 132;
	this.groupBox6.TabStop = false;
	// 
	// groupBox5
	// 
	this.groupBox5.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.groupBox5.Location = new Point(15, 491);
	this.groupBox5.Name = "groupBox5";
	this.groupBox5.Size = new Size(730, 11);
	this.groupBox5.TabIndex = 132;
	this.groupBox5.TabStop = false;
	// 
	// itemsLabel
	// 
	this.itemsLabel.AutoSize = true;
	this.itemsLabel.Font = new Font("Homizio", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	this.itemsLabel.ForeColor = Color.White;
	this.itemsLabel.Location = new Point(245, 226);
	this.itemsLabel.Name = "label14";
	this.itemsLabel.Size = new Size(40, 19);
	this.itemsLabel.TabIndex = 98;
	this.itemsLabel.Text = "Items";
	// 
	// totalBox2
	// 
	this.totalBox2.BackColor = Color.White;
	this.totalBox2.BorderStyle = BorderStyle.None;
	this.totalBox2.Font = new Font("Homizio", 24F, FontStyle.Bold);
	this.totalBox2.ForeColor = Color.FromArgb(26, 26, 26);
	this.totalBox2.Location = new Point(522, 283);
	this.totalBox2.Name = "txtTotal2";
	this.totalBox2.ReadOnly = true;
	this.totalBox2.Size = new Size(179, 38);
	this.totalBox2.TabIndex = 126;
	this.totalBox2.TabStop = false;
	this.totalBox2.Text = "0.00";
	this.totalBox2.TextAlign = HorizontalAlignment.Right;
	// 
	// linesLabel
	// 
	this.linesLabel.AutoSize = true;
	this.linesLabel.Font = new Font("Homizio", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	this.linesLabel.ForeColor = Color.White;
	this.linesLabel.Location = new Point(139, 226);
	this.linesLabel.Name = "label13";
	this.linesLabel.Size = new Size(45, 19);
	this.linesLabel.TabIndex = 98;
	this.linesLabel.Text = "Líneas";
	this.linesLabel.TextTranslated.AddRange(new string[] {
	"Lines"});
	// 
	// globalDiscountTitle
	// 
	this.globalDiscountTitle.AutoSize = true;
	this.globalDiscountTitle.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.globalDiscountTitle.ForeColor = Color.FromArgb(26, 26, 26);
	this.globalDiscountTitle.Location = new Point(11, 106);
	this.globalDiscountTitle.Name = "label11";
	this.globalDiscountTitle.Size = new Size(91, 23);
	this.globalDiscountTitle.TabIndex = 99;
	this.globalDiscountTitle.Text = "Dsc. Glob. ";
	this.globalDiscountTitle.TextTranslated.AddRange(new string[] {
	"Glob. Dsc. "});
	// 
	// globalDiscountValueBox
	// 
	this.globalDiscountValueBox.BackColor = Color.White;
	this.globalDiscountValueBox.BorderStyle = BorderStyle.None;
	this.globalDiscountValueBox.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.globalDiscountValueBox.ForeColor = Color.FromArgb(26, 26, 26);
	this.globalDiscountValueBox.Location = new Point(622, 106);
	this.globalDiscountValueBox.Name = "txtDescuentoGlobalValue";
	this.globalDiscountValueBox.ReadOnly = true;
	this.globalDiscountValueBox.Size = new Size(79, 23);
	this.globalDiscountValueBox.TabIndex = 103;
	this.globalDiscountValueBox.TabStop = false;
	this.globalDiscountValueBox.Text = "0.00";
	this.globalDiscountValueBox.TextAlign = HorizontalAlignment.Right;
	// 
	// taxCaption
	// 
	this.taxCaption.AutoSize = true;
	this.taxCaption.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.taxCaption.ForeColor = Color.FromArgb(26, 26, 26);
	this.taxCaption.Location = new Point(11, 166);
	this.taxCaption.Name = "kLabel5";
	this.taxCaption.Size = new Size(78, 23);
	this.taxCaption.TabIndex = 109;
	this.taxCaption.Text = "Impuesto";
	// 
	// tipCaption
	// 
	this.tipCaption.AutoSize = true;
	this.tipCaption.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.tipCaption.ForeColor = Color.FromArgb(26, 26, 26);
	this.tipCaption.Location = new Point(11, 226);
	this.tipCaption.Name = "labelPropina3";
	this.tipCaption.Size = new Size(63, 23);
	this.tipCaption.TabIndex = 109;
	this.tipCaption.Text = "Propina";
	// 
	// subtotalCaption
	// 
	this.subtotalCaption.AutoSize = true;
	this.subtotalCaption.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.subtotalCaption.ForeColor = Color.FromArgb(26, 26, 26);
	this.subtotalCaption.Location = new Point(11, 46);
	this.subtotalCaption.Name = "kLabel3";
	this.subtotalCaption.Size = new Size(73, 23);
	this.subtotalCaption.TabIndex = 109;
	this.subtotalCaption.Text = "Subtotal:";
	// 
	// otherPaymentsLabel
	// 
	this.otherPaymentsLabel.AutoSize = true;
	this.otherPaymentsLabel.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.otherPaymentsLabel.ForeColor = Color.FromArgb(26, 26, 26);
	this.otherPaymentsLabel.Location = new Point(11, 456);
	this.otherPaymentsLabel.Name = "kLabel4";
	this.otherPaymentsLabel.Size = new Size(104, 23);
	this.otherPaymentsLabel.TabIndex = 109;
	this.otherPaymentsLabel.Text = "Otros Pagos";
	// 
	// taxBox2
	// 
	this.taxBox2.BackColor = Color.White;
	this.taxBox2.BorderStyle = BorderStyle.None;
	this.taxBox2.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.taxBox2.ForeColor = Color.FromArgb(26, 26, 26);
	this.taxBox2.Location = new Point(622, 167);
	this.taxBox2.Name = "txtITBM2";
	this.taxBox2.ReadOnly = true;
	this.taxBox2.Size = new Size(79, 23);
	this.taxBox2.TabIndex = 116;
	this.taxBox2.TabStop = false;
	this.taxBox2.Text = "0.00";
	this.taxBox2.TextAlign = HorizontalAlignment.Right;
	// 
	// tipPaymentBox
	// 
	this.tipPaymentBox.BackColor = Color.White;
	this.tipPaymentBox.BorderStyle = BorderStyle.None;
	this.tipPaymentBox.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.tipPaymentBox.ForeColor = Color.FromArgb(26, 26, 26);
	this.tipPaymentBox.Location = new Point(622, 226);
	this.tipPaymentBox.Name = "txtPaymentPropina";
	this.tipPaymentBox.ReadOnly = true;
	this.tipPaymentBox.Size = new Size(79, 23);
	this.tipPaymentBox.TabIndex = 116;
	this.tipPaymentBox.TabStop = false;
	this.tipPaymentBox.Text = "0.00";
	this.tipPaymentBox.TextAlign = HorizontalAlignment.Right;
	// 
	// cashBox
	// 
	this.cashBox.BackColor = Color.White;
	this.cashBox.BorderStyle = BorderStyle.None;
	this.cashBox.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.cashBox.ForeColor = Color.FromArgb(26, 26, 26);
	this.cashBox.Location = new Point(622, 399);
	this.cashBox.Name = "txtPaymentCash";
	this.cashBox.ReadOnly = true;
	this.cashBox.Size = new Size(79, 23);
	this.cashBox.TabIndex = 117;
	this.cashBox.TabStop = false;
	this.cashBox.Text = "0.00";
	this.cashBox.TextAlign = HorizontalAlignment.Right;
	// 
	// subtotalBox2
	// 
	this.subtotalBox2.BackColor = Color.White;
	this.subtotalBox2.BorderStyle = BorderStyle.None;
	this.subtotalBox2.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.subtotalBox2.ForeColor = Color.FromArgb(26, 26, 26);
	this.subtotalBox2.Location = new Point(622, 46);
	this.subtotalBox2.Name = "txtSubTotal2";
	this.subtotalBox2.ReadOnly = true;
	this.subtotalBox2.Size = new Size(79, 23);
	this.subtotalBox2.TabIndex = 116;
	this.subtotalBox2.TabStop = false;
	this.subtotalBox2.Text = "0.00";
	this.subtotalBox2.TextAlign = HorizontalAlignment.Right;
	// 
	// combinedBox
	// 
	this.combinedBox.BackColor = Color.White;
	this.combinedBox.BorderStyle = BorderStyle.None;
	this.combinedBox.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.combinedBox.ForeColor = Color.FromArgb(26, 26, 26);
	this.combinedBox.Location = new Point(622, 459);
	this.combinedBox.Name = "txtPaymentCombined";
	this.combinedBox.ReadOnly = true;
	this.combinedBox.Size = new Size(79, 23);
	this.combinedBox.TabIndex = 116;
	this.combinedBox.TabStop = false;
	this.combinedBox.Text = "0.00";
	this.combinedBox.TextAlign = HorizontalAlignment.Right;
	// 
	// changeLabel
	// 
	this.changeLabel.AutoSize = true;
	this.changeLabel.Font = new Font("Homizio", 24F, FontStyle.Bold);
	this.changeLabel.ForeColor = Color.FromArgb(26, 26, 26);
	this.changeLabel.Location = new Point(8, 510);
	this.changeLabel.Name = "kLabel7";
	this.changeLabel.Size = new Size(120, 37);
	this.changeLabel.TabIndex = 125;
	this.changeLabel.Text = "CAMBIO";
	// 
	// cashLabel
	// 
	this.cashLabel.AutoSize = true;
	this.cashLabel.Font = new Font("Homizio", 14.25F, FontStyle.Bold);
	this.cashLabel.ForeColor = Color.FromArgb(26, 26, 26);
	this.cashLabel.Location = new Point(11, 399);
	this.cashLabel.Name = "label6";
	this.cashLabel.Size = new Size(66, 23);
	this.cashLabel.TabIndex = 111;
	this.cashLabel.Text = "Efectivo";
	this.cashLabel.TextTranslated.AddRange(new string[] {
	"Cash:"});
	// 
	// totalCaptionLabel
	// 
	this.totalCaptionLabel.AutoSize = true;
	this.totalCaptionLabel.Font = new Font("Homizio", 24F, FontStyle.Bold);
	this.totalCaptionLabel.ForeColor = Color.FromArgb(26, 26, 26);
	this.totalCaptionLabel.Location = new Point(8, 283);
	this.totalCaptionLabel.Name = "lblTotal";
	this.totalCaptionLabel.Size = new Size(93, 37);
	this.totalCaptionLabel.TabIndex = 125;
	this.totalCaptionLabel.Text = "TOTAL";
	// 
	// changeBox
	// 
	this.changeBox.BackColor = Color.White;
	this.changeBox.BorderStyle = BorderStyle.None;
	this.changeBox.Font = new Font("Homizio", 24F, FontStyle.Bold);
	this.changeBox.ForeColor = Color.FromArgb(26, 26, 26);
	this.changeBox.Location = new Point(522, 510);
	this.changeBox.Name = "txtChange";
	this.changeBox.ReadOnly = true;
	this.changeBox.Size = new Size(179, 38);
	this.changeBox.TabIndex = 126;
	this.changeBox.TabStop = false;
	this.changeBox.Text = "0.00";
	this.changeBox.TextAlign = HorizontalAlignment.Right;
	// 
	// controlSale
	// 
	this.controlSale.BackColor = Color.White;
	this.controlSale.Controls.Add(this.billGrid);
	this.controlSale.Controls.Add(this.cardBox);
	this.controlSale.Controls.Add(this.globalDiscountBox);
	this.controlSale.Controls.Add(this.chequeLabel);
	this.controlSale.Controls.Add(this.globalDiscountLabel);
	this.controlSale.Controls.Add(this.cardLabel);
	this.controlSale.Controls.Add(this.pendingBox);
	this.controlSale.Controls.Add(this.chequeBox);
	this.controlSale.Controls.Add(this.frameSubtotals);
	this.controlSale.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	this.controlSale.ForeColor = Color.FromArgb(79, 79, 79);
	this.controlSale.Location = new Point(8, 10);
	this.controlSale.Name = "controlSale";
	this.controlSale.Size = new Size(762, 548);
	this.controlSale.TabIndex = 125;
	// 
	// billGrid
	// 
	this.billGrid.AllowUserToAddRows = false;
	this.billGrid.AllowUserToDeleteRows = false;
	this.billGrid.AllowUserToResizeColumns = false;
	this.billGrid.AllowUserToResizeRows = false;
	this.billGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
	this.billGrid.BackgroundColor = Color.White;
	this.billGrid.BorderStyle = BorderStyle.None;
	this.billGrid.CellBorderStyle = DataGridViewCellBorderStyle.SunkenHorizontal;
	this.billGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
	dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
	dataGridViewCellStyle1.BackColor = Color.White;
	dataGridViewCellStyle1.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	dataGridViewCellStyle1.ForeColor = Color.FromArgb(103, 103, 103);
	dataGridViewCellStyle1.Padding = new Padding(0, 5, 0, 5);
	dataGridViewCellStyle1.SelectionBackColor = Color.FromArgb(103, 103, 103);
	dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
	dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
	this.billGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
	this.billGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
	this.billGrid.Columns.AddRange(new DataGridViewColumn[] {
	this.colprodCodProd,
	this.colprodDescrip,
	this.colprodCantidad,
	this.colprodPrecio,
	this.colprodDescuento,
	this.colprodTotal,
	this.colPadder});
	dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
	dataGridViewCellStyle2.BackColor = SystemColors.Window;
	dataGridViewCellStyle2.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	dataGridViewCellStyle2.ForeColor = Color.FromArgb(79, 79, 79);
	dataGridViewCellStyle2.Padding = new Padding(0, 5, 0, 5);
	dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(79, 79, 79);
	dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
	dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
	this.billGrid.DefaultCellStyle = dataGridViewCellStyle2;
	this.billGrid.GridColor = Color.FromArgb(79, 79, 79);
	this.billGrid.Location = new Point(15, 18);
	this.billGrid.MultiSelect = false;
	this.billGrid.Name = "gridBill";
	this.billGrid.ReadOnly = true;
	this.billGrid.RowHeadersVisible = false;
	this.billGrid.RowTemplate.Height = 45;
	this.billGrid.ScrollBars = ScrollBars.None;
	this.billGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
	this.billGrid.Size = new Size(730, 274);
	this.billGrid.TabIndex = 0;
	// 
	// colprodCodProd
	// 
	dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.TopLeft;
	this.colprodCodProd.DefaultCellStyle = dataGridViewCellStyle3;
	this.colprodCodProd.HeaderText = "DESC.";
	this.colprodCodProd.Name = "prodCodProd";
	this.colprodCodProd.ReadOnly = true;
	this.colprodCodProd.Visible = false;
	// 
	// colprodDescrip
	// 
	dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.TopLeft;
	dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
	this.colprodDescrip.DefaultCellStyle = dataGridViewCellStyle4;
	this.colprodDescrip.HeaderText = "PRODUCTO";
	this.colprodDescrip.Name = "prodDescrip";
	this.colprodDescrip.ReadOnly = true;
	this.colprodDescrip.Width = 450;
	// 
	// colprodCantidad
	// 
	dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.TopRight;
	dataGridViewCellStyle5.Format = "N2";
	dataGridViewCellStyle5.NullValue = null;
	this.colprodCantidad.DefaultCellStyle = dataGridViewCellStyle5;
	this.colprodCantidad.HeaderText = "CANT.";
	this.colprodCantidad.Name = "prodCantidad";
	this.colprodCantidad.ReadOnly = true;
	this.colprodCantidad.Width = 60;
	// 
	// colprodPrecio
	// 
	dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.TopRight;
	dataGridViewCellStyle6.Format = "N2";
	dataGridViewCellStyle6.NullValue = null;
	this.colprodPrecio.DefaultCellStyle = dataGridViewCellStyle6;
	this.colprodPrecio.HeaderText = "PRECIO";
	this.colprodPrecio.Name = "prodPrecio";
	this.colprodPrecio.ReadOnly = true;
	this.colprodPrecio.Width = 70;
	// 
	// colprodDescuento
	// 
	dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.TopRight;
	dataGridViewCellStyle7.Format = "N1";
	this.colprodDescuento.DefaultCellStyle = dataGridViewCellStyle7;
	this.colprodDescuento.FillWeight = 60F;
	this.colprodDescuento.HeaderText = "DESC.";
	this.colprodDescuento.Name = "prodDescuento";
	this.colprodDescuento.ReadOnly = true;
	this.colprodDescuento.Width = 60;
	// 
	// colprodTotal
	// 
	dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.TopRight;
	dataGridViewCellStyle8.Format = "N2";
	dataGridViewCellStyle8.NullValue = null;
	this.colprodTotal.DefaultCellStyle = dataGridViewCellStyle8;
	this.colprodTotal.FillWeight = 70F;
	this.colprodTotal.HeaderText = "TOTAL";
	this.colprodTotal.Name = "prodTotal";
	this.colprodTotal.ReadOnly = true;
	this.colprodTotal.Width = 70;
	// 
	// colPadder
	// 
	this.colPadder.FillWeight = 1000F;
	this.colPadder.HeaderText = "";
	this.colPadder.Name = "Padder";
	this.colPadder.ReadOnly = true;
	this.colPadder.Width = 1000;
	// 
	// cardBox
	// 
	this.cardBox.BackColor = Color.PowderBlue;
	this.cardBox.BorderStyle = BorderStyle.None;
	this.cardBox.Font = new Font("Homizio", 10F, FontStyle.Bold);
	this.cardBox.Location = new Point(244, 222);
	this.cardBox.Name = "txtPaymentCard";
	this.cardBox.ReadOnly = true;
	this.cardBox.Size = new Size(79, 16);
	this.cardBox.TabIndex = 115;
	this.cardBox.TabStop = false;
	this.cardBox.Text = "0.00";
	this.cardBox.TextAlign = HorizontalAlignment.Right;
	// 
	// globalDiscountBox
	// 
	this.globalDiscountBox.BackColor = Color.LightSalmon;
	this.globalDiscountBox.Font = new Font("Homizio", 10F, FontStyle.Bold);
	this.globalDiscountBox.Location = new Point(275, 203);
	this.globalDiscountBox.Name = "txtDescuentoGlobal";
	this.globalDiscountBox.ReadOnly = true;
	this.globalDiscountBox.Size = new Size(57, 23);
	this.globalDiscountBox.TabIndex = 102;
	this.globalDiscountBox.TabStop = false;
	this.globalDiscountBox.Text = "0.00";
	this.globalDiscountBox.TextAlign = HorizontalAlignment.Right;
	// 
	// chequeLabel
	// 
	this.chequeLabel.AutoSize = true;
	this.chequeLabel.Font = new Font("Homizio", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	this.chequeLabel.ForeColor = Color.White;
	this.chequeLabel.Location = new Point(140, 241);
	this.chequeLabel.Name = "label9";
	this.chequeLabel.Size = new Size(48, 15);
	this.chequeLabel.TabIndex = 109;
	this.chequeLabel.Text = "Cheque:";
	// 
	// globalDiscountLabel
	// 
	this.globalDiscountLabel.AutoSize = true;
	this.globalDiscountLabel.Font = new Font("Homizio", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	this.globalDiscountLabel.ForeColor = Color.White;
	this.globalDiscountLabel.Location = new Point(149, 206);
	this.globalDiscountLabel.Name = "label10";
	this.globalDiscountLabel.Size = new Size(80, 15);
	this.globalDiscountLabel.TabIndex = 97;
	this.globalDiscountLabel.Text = "Des. Global %";
	// 
	// cardLabel
	// 
	this.cardLabel.AutoSize = true;
	this.cardLabel.Font = new Font("Homizio", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	this.cardLabel.ForeColor = Color.White;
	this.cardLabel.Location = new Point(140, 223);
	this.cardLabel.Name = "label12";
	this.cardLabel.Size = new Size(43, 15);
	this.cardLabel.TabIndex = 113;
	this.cardLabel.Text = "Tarjeta:";
	this.cardLabel.TextTranslated.AddRange(new string[] {
	"Credit Card:"});
	// 
	// pendingBox
	// 
	this.pendingBox.BackColor = Color.PowderBlue;
	this.pendingBox.Font = new Font("Homizio", 10F, FontStyle.Bold);
	this.pendingBox.Location = new Point(160, 235);
	this.pendingBox.Name = "txtPaymentPending";
	this.pendingBox.ReadOnly = true;
	this.pendingBox.Size = new Size(10, 23);
	this.pendingBox.TabIndex = 114;
	this.pendingBox.TabStop = false;
	this.pendingBox.Text = "0.00";
	this.pendingBox.TextAlign = HorizontalAlignment.Right;
	// 
	// chequeBox
	// 
	this.chequeBox.BackColor = Color.PowderBlue;
	this.chequeBox.BorderStyle = BorderStyle.None;
	this.chequeBox.Font = new Font("Homizio", 10F, FontStyle.Bold);
	this.chequeBox.Location = new Point(244, 241);
	this.chequeBox.Name = "txtPaymentCheque";
	this.chequeBox.ReadOnly = true;
	this.chequeBox.Size = new Size(79, 16);
	this.chequeBox.TabIndex = 116;
	this.chequeBox.TabStop = false;
	this.chequeBox.Text = "0.00";
	this.chequeBox.TextAlign = HorizontalAlignment.Right;
	// 
	// frameSubtotals
	// 
	this.frameSubtotals.Controls.Add(this.groupBox2);
	this.frameSubtotals.Controls.Add(this.lineTitle);
	this.frameSubtotals.Controls.Add(this.groupBox4);
	this.frameSubtotals.Controls.Add(this.taxBox);
	this.frameSubtotals.Controls.Add(this.subtotalLabel);
	this.frameSubtotals.Controls.Add(this.groupBox3);
	this.frameSubtotals.Controls.Add(this.taxLabel);
	this.frameSubtotals.Controls.Add(this.totalLabel);
	this.frameSubtotals.Controls.Add(this.tipLabel);
	this.frameSubtotals.Controls.Add(this.totalBox);
	this.frameSubtotals.Controls.Add(this.subtotalBox);
	this.frameSubtotals.Controls.Add(this.tipBox2);
	this.frameSubtotals.Location = new Point(0, 294);
	this.frameSubtotals.Name = "frameSubtotals";
	this.frameSubtotals.Size = new Size(748, 266);
	this.frameSubtotals.TabIndex = 126;
	// 
	// groupBox2
	// 
	this.groupBox2.ForeColor = Color.FromArgb(26, 26, 26);
	this.groupBox2.Location = new Point(15, -9);
	this.groupBox2.Name = "groupBox2";
	this.groupBox2.Size = new Size(730, 11);
	this.groupBox2.TabIndex = 130;
	this.groupBox2.TabStop = false;
	// 
	// lineTitle
	// 
	this.lineTitle.Location = new Point(15, 51);
	this.lineTitle.Name = "lineTitle";
	this.lineTitle.Size = new Size(730, 11);
	this.lineTitle.TabIndex = 128;
	this.lineTitle.TabStop = false;
	// 
	// groupBox4
	// 
	this.groupBox4.Location = new Point(15, 171);
	this.groupBox4.Name = "groupBox4";
	this.groupBox4.Size = new Size(730, 11);
	this.groupBox4.TabIndex = 131;
	this.groupBox4.TabStop = false;
	// 
	// taxBox
	// 
	this.taxBox.BackColor = Color.White;
	this.taxBox.BorderStyle = BorderStyle.None;
	this.taxBox.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	this.taxBox.ForeColor = Color.FromArgb(26, 26, 26);
	this.taxBox.Location = new Point(622, 79);
	this.taxBox.Name = "txtITBMS";
	this.taxBox.ReadOnly = true;
	this.taxBox.Size = new Size(79, 23);
	this.taxBox.TabIndex = 101;
	this.taxBox.TabStop = false;
	this.taxBox.Text = "0.00";
	this.taxBox.TextAlign = HorizontalAlignment.Right;
	// 
	// subtotalLabel
	// 
	this.subtotalLabel.AutoSize = true;
	this.subtotalLabel.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	this.subtotalLabel.ForeColor = Color.FromArgb(26, 26, 26);
	this.subtotalLabel.Location = new Point(11, 19);
	this.subtotalLabel.Name = "label3";
	this.subtotalLabel.Size = new Size(70, 23);
	this.subtotalLabel.TabIndex = 96;
	this.subtotalLabel.Text = "Subtotal";
	// 
	// groupBox3
	// 
	this.groupBox3.Location = new Point(15, 111);
	this.groupBox3.Name = "groupBox3";
	this.groupBox3.Size = new Size(730, 11);
	this.groupBox3.TabIndex = 131;
	this.groupBox3.TabStop = false;
	// 
	// taxLabel
	// 
	this.taxLabel.AutoSize = true;
	this.taxLabel.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	this.taxLabel.ForeColor = Color.FromArgb(26, 26, 26);
	this.taxLabel.Location = new Point(11, 79);
	this.taxLabel.Name = "label5";
	this.taxLabel.Size = new Size(78, 23);
	this.taxLabel.TabIndex = 100;
	this.taxLabel.Text = "Impuesto";
	// 
	// totalLabel
	// 
	this.totalLabel.AutoSize = true;
	this.totalLabel.Font = new Font("Homizio", 24F, FontStyle.Bold);
	this.totalLabel.ForeColor = Color.FromArgb(26, 26, 26);
	this.totalLabel.Location = new Point(8, 190);
	this.totalLabel.Name = "label33";
	this.totalLabel.Size = new Size(93, 37);
	this.totalLabel.TabIndex = 98;
	this.totalLabel.Text = "TOTAL";
	// 
	// tipLabel
	// 
	this.tipLabel.AutoSize = true;
	this.tipLabel.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	this.tipLabel.ForeColor = Color.FromArgb(26, 26, 26);
	this.tipLabel.Location = new Point(11, 139);
	this.tipLabel.Name = "labelPropina4";
	this.tipLabel.Size = new Size(63, 23);
	this.tipLabel.TabIndex = 117;
	this.tipLabel.Text = "Propina";
	// 
	// totalBox
	// 
	this.totalBox.BackColor = Color.White;
	this.totalBox.BorderStyle = BorderStyle.None;
	this.totalBox.Font = new Font("Homizio", 24F, FontStyle.Bold);
	this.totalBox.ForeColor = Color.FromArgb(26, 26, 26);
	this.totalBox.Location = new Point(522, 190);
	this.totalBox.Name = "txtTotal";
	this.totalBox.ReadOnly = true;
	this.totalBox.Size = new Size(179, 38);
	this.totalBox.TabIndex = 104;
	this.totalBox.TabStop = false;
	this.totalBox.Text = "0.00";
	this.totalBox.TextAlign = HorizontalAlignment.Right;
	// 
	// subtotalBox
	// 
	this.subtotalBox.BackColor = Color.White;
	this.subtotalBox.BorderStyle = BorderStyle.None;
	this.subtotalBox.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	this.subtotalBox.ForeColor = Color.FromArgb(26, 26, 26);
	this.subtotalBox.Location = new Point(622, 19);
	this.subtotalBox.Name = "txtSubTotal";
	this.subtotalBox.ReadOnly = true;
	this.subtotalBox.Size = new Size(79, 23);
	this.subtotalBox.TabIndex = 105;
	this.subtotalBox.TabStop = false;
	this.subtotalBox.Text = "0.00";
	this.subtotalBox.TextAlign = HorizontalAlignment.Right;
	// 
	// tipBox2
	// 
	this.tipBox2.BackColor = Color.White;
	this.tipBox2.BorderStyle = BorderStyle.None;
	this.tipBox2.Font = new Font("Homizio", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	this.tipBox2.ForeColor = Color.FromArgb(26, 26, 26);
	this.tipBox2.Location = new Point(622, 139);
	this.tipBox2.Name = "txtPaymentPropina2";
	this.tipBox2.ReadOnly = true;
	this.tipBox2.Size = new Size(79, 23);
	this.tipBox2.TabIndex = 118;
	this.tipBox2.TabStop = false;
	this.tipBox2.Text = "0.00";
	this.tipBox2.TextAlign = HorizontalAlignment.Right;
	// 
	// ShowItemsSmall
	// 
	this.AutoScaleDimensions = new SizeF(6F, 13F);
	this.AutoScaleMode = AutoScaleMode.None;
	this.BackColor = Color.FromArgb(79, 79, 79);
	this.ClientSize = new Size(800, 600);
	this.Controls.Add(this.billFrame);
	this.Controls.Add(this.frameVideo);
	this.FormBorderStyle = FormBorderStyle.None;
	this.Icon = DorriNix.ResourcesBraviro.nmsicon;
	this.KeyPreview = true;
	this.MaximizeBox = false;
	this.MinimizeBox = false;
	this.Name = "ShowItemsSmall";
	this.StartPosition = FormStartPosition.Manual;
	this.Text = "Aplicaciones de Terceros: SyteLin Braviro";
	this.WindowState = FormWindowState.Maximized;
	this.Load += new System.EventHandler(this.ShowItemsSmall_Load);
	this.FormClosed += new FormClosedEventHandler(this.ShowItemsSmall_FormClosed);
	this.frameVideo.ResumeLayout(false);
	((System.ComponentModel.ISupportInitialize)(this.hostVideo)).EndInit();
	((System.ComponentModel.ISupportInitialize)(this.picAnimated)).EndInit();
	this.billFrame.ResumeLayout(false);
	this.billFrame.PerformLayout();
	((System.ComponentModel.ISupportInitialize)(this.pictSharp)).EndInit();
	((System.ComponentModel.ISupportInitialize)(this.pictSharp2)).EndInit();
	this.controlPago.ResumeLayout(false);
	this.controlPago.PerformLayout();
	((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
	this.controlSale.ResumeLayout(false);
	this.controlSale.PerformLayout();
	((System.ComponentModel.ISupportInitialize)(this.billGrid)).EndInit();
	this.frameSubtotals.ResumeLayout(false);
	this.frameSubtotals.PerformLayout();
	this.ResumeLayout(false);
}


}
}
