using System;
using System.Drawing;
using System.Windows.Forms;
using Polimnia;

namespace Braviro
{
    internal partial class SalesScreen : ClientGridForm
    {
        private Polimnia.TranslatedLabel buyerLabel;
        private Polimnia.TranslatedLabel buyerBackLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn codeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn quantityColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn discountColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn padderColumn;
        private Polimnia.TranslatedLabel chequeLabel;
        private Polimnia.TranslatedLabel globalDiscountLabel;
        private Polimnia.TranslatedLabel cardLabel;
        private Polimnia.TranslatedLabel comoCreditsLabel;
        private System.Windows.Forms.TextBox comoCreditsBox;
        private System.Windows.Forms.TextBox comoPointsBox;
        private Polimnia.TranslatedLabel comoPointsLabel;
        private System.Windows.Forms.GroupBox topSeparator;
        private System.Windows.Forms.GroupBox titleSeparator;
        private System.Windows.Forms.GroupBox currencyTotalSeparator;
        private System.Windows.Forms.GroupBox linesSeparator;
        private System.Windows.Forms.TextBox linesBox;
        private System.Windows.Forms.TextBox piecesBox;
        private Polimnia.TranslatedLabel subtotalLabel;
        private System.Windows.Forms.GroupBox taxSeparator;
        private Polimnia.TranslatedLabel piecesLabel;
        private Polimnia.TranslatedLabel taxLabel;
        private System.Windows.Forms.Label paymentSeparatorLabel;
        private System.Windows.Forms.GroupBox paymentSeparator1;
        private System.Windows.Forms.GroupBox paymentSeparator2;
        private System.Windows.Forms.GroupBox paymentSeparator3;
        private System.Windows.Forms.GroupBox paymentSeparator4;
        private System.Windows.Forms.GroupBox paymentSeparator5;
        private System.Windows.Forms.GroupBox paymentSeparator6;
        private System.Windows.Forms.GroupBox paymentSeparator7;
        private System.Windows.Forms.GroupBox paymentSeparator8;
        private Polimnia.TranslatedLabel globalDiscountValueLabel;
        private Polimnia.TranslatedLabel missingLabel;
        private Polimnia.TranslatedLabel paymentSubtotalLabel;
        private Polimnia.TranslatedLabel otherPaymentsLabel;
        private Polimnia.TranslatedLabel changeLabel;
        private Polimnia.TranslatedLabel cashLabel;
        private System.Windows.Forms.GroupBox totalSeparator;
        private Polimnia.TranslatedRoundedControl saveInvoiceButton;
        private Polimnia.TranslatedRoundedControl openArchiveButton;
        private Polimnia.TranslatedRoundedControl creditNoteButton;
        private Polimnia.TranslatedRoundedControl getOrderButton;
        private Polimnia.TranslatedRoundedControl backToOrdersButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn baseCellColumn;
        private Polimnia.TranslatedRoundedControl minimizeButton;
        private Polimnia.TranslatedRoundedControl scrollUpButton;
        private Polimnia.TranslatedRoundedControl exitButton;
        private Polimnia.TranslatedRoundedControl scrollDownButton;
        private Polimnia.TranslatedLabel defaultStrongLabel;
        private Polimnia.TranslatedLabel defaultLabel;
        private Polimnia.TranslatedLabel sellerLabel;
        private Braviro.ItemPanel cardButtons;
        private Polimnia.TranslatedLabel sellerIconLabel;
        private Polimnia.TranslatedRoundedControl scanTextButton;
        private Braviro.ItemPanel productsPanel;
        private Polimnia.TranslatedLabel panelBackLabel;
        private Polimnia.TranslatedRoundedControl hiddenScanButton;
        private Polimnia.TranslatedRoundedControl assignSeatsButton;
        private Polimnia.TranslatedRoundedControl removeItemButton;
        private System.Windows.Forms.GroupBox showAllGroup;
        private System.Windows.Forms.GroupBox moveButtonGroup;
        private System.Windows.Forms.GroupBox hideButtonGroup;
        private Polimnia.TranslatedRoundedControl backFromSeatsButton;
        private Polimnia.TranslatedLabel seatsBackLabel;
        private Polimnia.TranslatedRoundedControl openDrawerButton;
        private Polimnia.TranslatedRoundedControl rechargeQueryButton;
        private Polimnia.TranslatedRoundedControl priceViewerButton;
        private Polimnia.TranslatedRoundedControl topUpButton;
        private Polimnia.TranslatedRoundedControl egressButton;
        private Polimnia.TranslatedRoundedControl balanceQueryButton;
        private Polimnia.TranslatedRoundedControl assignClientButton;
        private Polimnia.TranslatedRoundedControl orderButton;
        private Polimnia.TranslatedRoundedControl tableButton;
        private Polimnia.TranslatedRoundedControl optionsButton;
        private Polimnia.TranslatedRoundedControl editOrderButton;
        private Polimnia.TranslatedRoundedControl itemOptionsButton;
        private Polimnia.TranslatedRoundedControl clientInfoButton;
        private System.Windows.Forms.PictureBox emptyOrderPicture;
        private Polimnia.TranslatedLabel emptyOrderLabel;

        private void InitializeComponent()
        {
            this.Components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle k =
                new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle n =
                new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle q =
                new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle @as =
                new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle by =
                new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle cf =
                new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle @do =
                new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle @if =
                new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle @in =
                new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle @is =
                new System.Windows.Forms.DataGridViewCellStyle();
            this.topPanel = new Polimnia.TranslatedPanel();
            this.MultiSelectBox = new Polimnia.TranslatedCheckBox();
            this.PaidBox = new System.Windows.Forms.TextBox();
            this.buyerLabel = new Polimnia.TranslatedLabel();
            this.buyerBackLabel = new Polimnia.TranslatedLabel();
            this.statusPicture = new System.Windows.Forms.PictureBox();
            this.logoPicture = new System.Windows.Forms.PictureBox();
            this.DiscountPanel = new System.Windows.Forms.Panel();
            this.ItemsGrid = new System.Windows.Forms.DataGridView();
            this.codeColumn =
                new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionColumn =
                new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.quantityColumn =
                new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.amountColumn =
                new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.discountColumn =
                new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.countColumn =
                new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.padderColumn =
                new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TaxBox = new System.Windows.Forms.TextBox();
            this.GlobalDiscountBox = new System.Windows.Forms.TextBox();
            this.chequeLabel = new Polimnia.TranslatedLabel();
            this.globalDiscountLabel = new Polimnia.TranslatedLabel();
            this.cardLabel = new Polimnia.TranslatedLabel();
            this.RoundingBox = new System.Windows.Forms.TextBox();
            this.SurchargeBox = new System.Windows.Forms.TextBox();
            this.footerPanel = new Polimnia.TranslatedPanel();
            this.AmountLabel = new Polimnia.TranslatedLabel();
            this.TitleLabel = new Polimnia.TranslatedLabel();
            this.AmountBox = new System.Windows.Forms.TextBox();
            this.TotalBox = new System.Windows.Forms.TextBox();
            this.comoCreditsLabel = new Polimnia.TranslatedLabel();
            this.comoCreditsBox = new System.Windows.Forms.TextBox();
            this.comoPointsBox = new System.Windows.Forms.TextBox();
            this.comoPointsLabel = new Polimnia.TranslatedLabel();
            this.topSeparator = new System.Windows.Forms.GroupBox();
            this.titleSeparator = new System.Windows.Forms.GroupBox();
            this.currencyTotalSeparator = new System.Windows.Forms.GroupBox();
            this.linesSeparator = new System.Windows.Forms.GroupBox();
            this.linesBox = new System.Windows.Forms.TextBox();
            this.piecesBox = new System.Windows.Forms.TextBox();
            this.BaseAmountBox = new System.Windows.Forms.TextBox();
            this.subtotalLabel = new Polimnia.TranslatedLabel();
            this.taxSeparator = new System.Windows.Forms.GroupBox();
            this.piecesLabel = new Polimnia.TranslatedLabel();
            this.taxLabel = new Polimnia.TranslatedLabel();
            this.CurrencyLabel = new Polimnia.TranslatedLabel();
            this.SummaryBox = new Polimnia.TranslatedLabel();
            this.StatusLabel = new Polimnia.TranslatedLabel();
            this.SubtotalBox = new System.Windows.Forms.TextBox();
            this.DiscountedBox = new System.Windows.Forms.TextBox();
            this.numericPadPanel = new System.Windows.Forms.Panel();
            this.paymentSeparatorLabel = new System.Windows.Forms.Label();
            this.AmountValueLabel = new Polimnia.TranslatedLabel();
            this.ConvertedTotalAltBox = new System.Windows.Forms.TextBox();
            this.paymentSeparator1 = new System.Windows.Forms.GroupBox();
            this.paymentSeparator2 = new System.Windows.Forms.GroupBox();
            this.paymentSeparator3 = new System.Windows.Forms.GroupBox();
            this.paymentSeparator4 = new System.Windows.Forms.GroupBox();
            this.paymentSeparator5 = new System.Windows.Forms.GroupBox();
            this.LinesTotalBox = new Polimnia.TranslatedLabel();
            this.paymentSeparator6 = new System.Windows.Forms.GroupBox();
            this.paymentSeparator7 = new System.Windows.Forms.GroupBox();
            this.paymentSeparator8 = new System.Windows.Forms.GroupBox();
            this.globalDiscountValueLabel = new Polimnia.TranslatedLabel();
            this.PendingBox = new System.Windows.Forms.TextBox();
            this.companyLabel = new Polimnia.TranslatedLabel();
            this.FooterLabel = new Polimnia.TranslatedLabel();
            this.missingLabel = new Polimnia.TranslatedLabel();
            this.paymentSubtotalLabel = new Polimnia.TranslatedLabel();
            this.otherPaymentsLabel = new Polimnia.TranslatedLabel();
            this.GrossTotalBox = new System.Windows.Forms.TextBox();
            this.PayableBox = new System.Windows.Forms.TextBox();
            this.InputBox = new System.Windows.Forms.TextBox();
            this.AdjustmentBox = new System.Windows.Forms.TextBox();
            this.GrossBox = new System.Windows.Forms.TextBox();
            this.TotalExtrasBox = new System.Windows.Forms.TextBox();
            this.changeLabel = new Polimnia.TranslatedLabel();
            this.cashLabel = new Polimnia.TranslatedLabel();
            this.SubtitleLabel = new Polimnia.TranslatedLabel();
            this.ChangeBox = new System.Windows.Forms.TextBox();
            this.totalSeparator = new System.Windows.Forms.GroupBox();
            this.AmountDueBox = new System.Windows.Forms.TextBox();
            this.saveInvoiceButton = new Polimnia.TranslatedRoundedControl();
            this.openArchiveButton = new Polimnia.TranslatedRoundedControl();
            this.creditNoteButton = new Polimnia.TranslatedRoundedControl();
            this.getOrderButton = new Polimnia.TranslatedRoundedControl();
            this.backToOrdersButton = new Polimnia.TranslatedRoundedControl();
            this.CellGrid = new System.Windows.Forms.DataGridView();
            this.baseCellColumn =
                new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PaymentPanel = new Polimnia.TranslatedRoundedControl();
            this.ReturnPanel = new Polimnia.TranslatedRoundedControl();
            this.CategoryPanel = new Polimnia.TranslatedPanel();
            this.OrdersButton = new global::Braviro.ItemPanel();
            this.ChangePaymentMenu = new global::Braviro.ItemPanel();
            this.ExtPriceButtons = new global::Braviro.ItemPanel();
            this.AbonoCardMenu = new global::Braviro.ItemPanel();
            this.AbonoMenu = new global::Braviro.ItemPanel();
            this.PackButtons = new global::Braviro.ItemPanel();
            this.comoPanel = new global::Braviro.ItemPanel();
            this.TaxComboBox = new global::Braviro.ItemPanel();
            this.minimizeButton = new Polimnia.TranslatedRoundedControl();
            this.scrollUpButton = new Polimnia.TranslatedRoundedControl();
            this.exitButton = new Polimnia.TranslatedRoundedControl();
            this.scrollDownButton = new Polimnia.TranslatedRoundedControl();
            this.ChangePriceButtons = new global::Braviro.ItemPanel();
            this.numericBaseCategory = new global::Braviro.ItemPanel();
            this.defaultStrongLabel = new Polimnia.TranslatedLabel();
            this.defaultLabel = new Polimnia.TranslatedLabel();
            this.toolbarPanel = new Polimnia.TranslatedRoundedControl();
            this.ProductButton = new global::Braviro.ItemPanel();
            this.PreviousPanel = new global::Braviro.ItemPanel();
            this.accountCategory = new global::Braviro.ItemPanel();
            this.ArchiveButtons = new global::Braviro.ItemPanel();
            this.InvoiceButtons = new global::Braviro.ItemPanel();
            this.TableButton = new global::Braviro.ItemPanel();
            this.sellerLabel = new Polimnia.TranslatedLabel();
            this.cardButtons = new global::Braviro.ItemPanel();
            this.PaymentMenu = new global::Braviro.ItemPanel();
            this.sellerIconLabel = new Polimnia.TranslatedLabel();
            this.scanTextButton = new Polimnia.TranslatedRoundedControl();
            this.promoPanel = new global::Braviro.ItemPanel();
            this.InputBox2 = new global::Braviro.LabelTextControl();
            this.AmountInput = new global::Braviro.LabelTextControl();
            this.ModeComboBox = new global::Braviro.ItemPanel();
            this.overlayPanel = new global::Braviro.ItemPanel();
            this.productsPanel = new global::Braviro.ItemPanel();
            this.SellerButton = new global::Braviro.ItemPanel();
            this.SerialButton = new global::Braviro.ItemPanel();
            this.RechargeCodeBox = new global::Braviro.ItemPanel();
            this.DescriptionLabel = new Polimnia.TranslatedLabel();
            this.panelBackLabel = new Polimnia.TranslatedLabel();
            this.hiddenScanButton = new Polimnia.TranslatedRoundedControl();
            this.itemModeToggle = new Polimnia.TranslatedCheckBox();
            this.editPriceToggle = new Polimnia.TranslatedCheckBox();
            this.multiSelectToggle = new Polimnia.TranslatedCheckBox();
            this.FrontPanel = new Polimnia.TranslatedPanel();
            this.ActionBar = new Polimnia.TranslatedRoundedControl();
            this.EditButton = new Polimnia.TranslatedRoundedControl();
            this.assignSeatsButton = new Polimnia.TranslatedRoundedControl();
            this.ConfirmButton = new Polimnia.TranslatedRoundedControl();
            this.removeItemButton = new Polimnia.TranslatedRoundedControl();
            this.TaxPanel = new Polimnia.TranslatedRoundedControl();
            this.DeleteButton = new Polimnia.TranslatedRoundedControl();
            this.ActionPanel = new Polimnia.TranslatedRoundedControl();
            this.CancelButton = new Polimnia.TranslatedRoundedControl();
            this.RefreshTimer = new System.Windows.Forms.Timer(this.Components);
            this.showAllGroup = new System.Windows.Forms.GroupBox();
            this.moveButtonGroup = new System.Windows.Forms.GroupBox();
            this.hideButtonGroup = new System.Windows.Forms.GroupBox();
            this.StatusLabel2 = new System.Windows.Forms.Label();
            this.OverlayPanel = new Polimnia.TranslatedPanel();
            this.backFromSeatsButton = new Polimnia.TranslatedRoundedControl();
            this.DetailPanel = new Polimnia.TranslatedRoundedControl();
            this.seatsBackLabel = new Polimnia.TranslatedLabel();
            this.OnlineIndicator = new Polimnia.TranslatedPanel();
            this.openDrawerButton = new Polimnia.TranslatedRoundedControl();
            this.rechargeQueryButton = new Polimnia.TranslatedRoundedControl();
            this.priceViewerButton = new Polimnia.TranslatedRoundedControl();
            this.topUpButton = new Polimnia.TranslatedRoundedControl();
            this.egressButton = new Polimnia.TranslatedRoundedControl();
            this.balanceQueryButton = new Polimnia.TranslatedRoundedControl();
            this.assignClientButton = new Polimnia.TranslatedRoundedControl();
            this.summaryPanel = new Polimnia.TranslatedPanel();
            this.totalsPanel = new Polimnia.TranslatedPanel();
            this.refreshTimer = new System.Windows.Forms.Timer(this.Components);
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusPicture))
            .BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).
            BeginInit();
            this.DiscountPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ItemsGrid))
            .BeginInit();
            this.footerPanel.SuspendLayout();
            this.numericPadPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CellGrid))
            .BeginInit();
            this.CategoryPanel.SuspendLayout();
            this.numericBaseCategory.SuspendLayout();
            this.FrontPanel.SuspendLayout();
            this.showAllGroup.SuspendLayout();
            this.moveButtonGroup.SuspendLayout();
            this.hideButtonGroup.SuspendLayout();
            this.OverlayPanel.SuspendLayout();
            this.OnlineIndicator.SuspendLayout();
            this.summaryPanel.SuspendLayout();
            this.totalsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // frameBill
            // 
            this.topPanel.AutoSizeMode =
                System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.topPanel.Controls.Add(this.MultiSelectBox);
            this.topPanel.Controls.Add(this.PaidBox);
            this.topPanel.Controls.Add(this.buyerLabel);
            this.topPanel.Controls.Add(this.buyerBackLabel);
            this.topPanel.Controls.Add(this.statusPicture);
            this.topPanel.Controls.Add(this.logoPicture);
            this.topPanel.Controls.Add(this.DiscountPanel);
            this.topPanel.Controls.Add(this.numericPadPanel);
            this.topPanel.Font = new Font("Homizio",
            12F,
            System.Drawing.FontStyle.Bold);
            this.topPanel.ForeColor = System.Drawing.Color.Yellow;
            this.topPanel.Location = new System.Drawing.Point(4, -3);
            this.topPanel.Name = "frameBill";
            this.topPanel.Size = new System.Drawing.Size(477, 649);
            this.topPanel.TabIndex = 74;
            this.topPanel.Text = "Factura";
            // 
            // chkMultiSelect
            // 
            this.MultiSelectBox.AutoSize = true;
            this.MultiSelectBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.MultiSelectBox.Font = new Font("Homizio",
            14F);
            this.MultiSelectBox.ForeColor = System.Drawing.Color.White;
            this.MultiSelectBox.Location = new System.Drawing.Point(300, 10);
            this.MultiSelectBox.Name = "chkMultiSelect";
            this.MultiSelectBox.Size = new System.Drawing.Size(159, 27);
            this.MultiSelectBox.TabIndex = 124;
            this.MultiSelectBox.Text = "Selección Múltiple";
            this.MultiSelectBox.TextTranslated.AddRange(new string[]
            {
                "Return"
            });
            this.MultiSelectBox.UseVisualStyleBackColor = true;
            this.MultiSelectBox.CheckedChanged += new System.EventHandler(this.HandleSelectAll);
            // 
            // txtPaymentTotal
            // 
            this.PaidBox.BackColor = System.Drawing.Color.White;
            this.PaidBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.PaidBox.Font = new Font("Homizio",
            24F,
            System.Drawing.FontStyle.Bold);
            this.PaidBox.Location = new System.Drawing.Point(255, -45);
            this.PaidBox.Name = "txtPaymentTotal";
            this.PaidBox.ReadOnly = true;
            this.PaidBox.Size = new System.Drawing.Size(158, 38);
            this.PaidBox.TabIndex = 124;
            this.PaidBox.TabStop = false;
            this.PaidBox.Text = "0.00";
            this.PaidBox.TextAlign = System.Windows.Forms.HorizontalAlignment.
            Right;
            // 
            // labelBuyer
            // 
            this.buyerLabel.BackColor = System.Drawing.Color.FromArgb(198, 198, 198);
            this.buyerLabel.Font = new Font("Homizio",
            12F,
            System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.buyerLabel.ForeColor = System.Drawing.Color.White;
            this.buyerLabel.Location = new System.Drawing.Point(16, 8);
            this.buyerLabel.Name = "labelBuyer";
            this.buyerLabel.Size = new System.Drawing.Size(277, 32);
            this.buyerLabel.TabIndex = 66;
            this.buyerLabel.Text = "Consumidor";
            this.buyerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // kLabel9
            // 
            this.buyerBackLabel.BackColor = System.Drawing.Color.FromArgb(198, 198, 198);
            this.buyerBackLabel.Font = new Font("Homizio",
            12F,
            System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.buyerBackLabel.ForeColor = System.Drawing.Color.White;
            this.buyerBackLabel.Location = new System.Drawing.Point(8, 8);
            this.buyerBackLabel.Name = "kLabel9";
            this.buyerBackLabel.Size = new System.Drawing.Size(285, 32);
            this.buyerBackLabel.TabIndex = 66;
            this.buyerBackLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictSharp
            // 
            this.statusPicture.Image =
                (((System.Drawing.Image)
                      (DorriNix.ResourcesBraviro.
                           UI_ButtonSharp)));
            this.statusPicture.Location = new System.Drawing.Point(8, 633);
            this.statusPicture.Name = "pictSharp";
            this.statusPicture.Size = new System.Drawing.Size(290, 21);
            this.statusPicture.TabIndex = 132;
            this.statusPicture.TabStop = false;
            // 
            // pictSharp2
            // 
            this.logoPicture.Image =
                (((System.Drawing.Image)
                      (DorriNix.ResourcesBraviro.
                           UI_ButtonSharp)));
            this.logoPicture.Location = new System.Drawing.Point(298, 633);
            this.logoPicture.Name = "pictSharp2";
            this.logoPicture.Size = new System.Drawing.Size(169, 21);
            this.logoPicture.TabIndex = 132;
            this.logoPicture.TabStop = false;
            // 
            // controlSale
            // 
            this.DiscountPanel.BackColor = System.Drawing.Color.White;
            this.DiscountPanel.Controls.Add(this.ItemsGrid);
            this.DiscountPanel.Controls.Add(this.TaxBox);
            this.DiscountPanel.Controls.Add(this.GlobalDiscountBox);
            this.DiscountPanel.Controls.Add(this.chequeLabel);
            this.DiscountPanel.Controls.Add(this.globalDiscountLabel);
            this.DiscountPanel.Controls.Add(this.cardLabel);
            this.DiscountPanel.Controls.Add(this.RoundingBox);
            this.DiscountPanel.Controls.Add(this.SurchargeBox);
            this.DiscountPanel.Controls.Add(this.footerPanel);
            this.DiscountPanel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.DiscountPanel.ForeColor = System.Drawing.Color.FromArgb(79, 79, 79);
            this.DiscountPanel.Location = new System.Drawing.Point(8, 47);
            this.DiscountPanel.Name = "controlSale";
            this.DiscountPanel.Size = new System.Drawing.Size(458, 606);
            this.DiscountPanel.TabIndex = 125;
            // 
            // gridBill
            // 
            this.ItemsGrid.AllowUserToAddRows = false;
            this.ItemsGrid.AllowUserToDeleteRows = false;
            this.ItemsGrid.AllowUserToResizeColumns = false;
            this.ItemsGrid.AllowUserToResizeRows = false;
            this.ItemsGrid.AutoSizeRowsMode =
                System.Windows.Forms.DataGridViewAutoSizeRowsMode.
                DisplayedCells;
            this.ItemsGrid.BackgroundColor = System.Drawing.Color.White;
            this.ItemsGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ItemsGrid.CellBorderStyle =
                System.Windows.Forms.DataGridViewCellBorderStyle.
                SunkenHorizontal;
            this.ItemsGrid.ColumnHeadersBorderStyle =
                System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            k.Alignment =
                System.Windows.Forms.DataGridViewContentAlignment.
                MiddleLeft;
            k.BackColor = System.Drawing.Color.White;
            k.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            k.ForeColor = System.Drawing.Color.FromArgb(103, 103, 103);
            k.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            k.SelectionBackColor = System.Drawing.Color.FromArgb(103, 103, 103);
            k.SelectionForeColor =
                System.Drawing.SystemColors.HighlightText;
            k.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ItemsGrid.ColumnHeadersDefaultCellStyle = k;
            this.ItemsGrid.ColumnHeadersHeightSizeMode =
                System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.
                AutoSize;
            this.ItemsGrid.Columns.AddRange(new System.Windows.Forms.
                                          DataGridViewColumn[]
            {
                this.codeColumn,
                this.descriptionColumn,
                this.quantityColumn,
                this.amountColumn,
                this.discountColumn,
                this.countColumn,
                this.padderColumn
            });
            n.Alignment =
                System.Windows.Forms.DataGridViewContentAlignment.
                MiddleLeft;
            n.BackColor = System.Drawing.SystemColors.Window;
            n.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            n.ForeColor = System.Drawing.Color.FromArgb(79, 79, 79);
            n.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            n.SelectionBackColor = System.Drawing.Color.FromArgb(79, 79, 79);
            n.SelectionForeColor =
                System.Drawing.SystemColors.HighlightText;
            n.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.ItemsGrid.DefaultCellStyle = n;
            this.ItemsGrid.GridColor = System.Drawing.Color.FromArgb(79, 79, 79);
            this.ItemsGrid.Location = new System.Drawing.Point(15, 18);
            this.ItemsGrid.Name = "gridBill";
            this.ItemsGrid.ReadOnly = true;
            this.ItemsGrid.RowHeadersVisible = false;
            this.ItemsGrid.RowTemplate.Height = 45;
            this.ItemsGrid.ScrollBars =
                System.Windows.Forms.ScrollBars.Vertical;
            this.ItemsGrid.SelectionMode =
                System.Windows.Forms.DataGridViewSelectionMode.
                FullRowSelect;
            this.ItemsGrid.Size = new System.Drawing.Size(426, 339);
            this.ItemsGrid.TabIndex = 0;
            this.ItemsGrid.Click += new System.EventHandler(this.OnRowSelectionChanged);
            // 
            // prodCodProd
            // 
            q.Alignment =
                System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.codeColumn.DefaultCellStyle = q;
            this.codeColumn.HeaderText = "DESC.";
            this.codeColumn.Name = "prodCodProd";
            this.codeColumn.ReadOnly = true;
            this.codeColumn.Visible = false;
            // 
            // prodDescrip
            // 
            @as.Alignment =
                System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            @as.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.descriptionColumn.DefaultCellStyle = @as;
            this.descriptionColumn.HeaderText = "PRODUCTO";
            this.descriptionColumn.Name = "prodDescrip";
            this.descriptionColumn.ReadOnly = true;
            this.descriptionColumn.Width = 150;
            // 
            // prodCantidad
            // 
            by.Alignment =
                System.Windows.Forms.DataGridViewContentAlignment.
                TopRight;
            by.Format = "N3";
            by.NullValue = null;
            this.quantityColumn.DefaultCellStyle = by;
            this.quantityColumn.HeaderText = "CANT.";
            this.quantityColumn.Name = "prodCantidad";
            this.quantityColumn.ReadOnly = true;
            this.quantityColumn.Width = 60;
            // 
            // prodPrecio
            // 
            cf.Alignment =
                System.Windows.Forms.DataGridViewContentAlignment.
                TopRight;
            cf.Format = "N2";
            cf.NullValue = null;
            this.amountColumn.DefaultCellStyle = cf;
            this.amountColumn.HeaderText = "PRECIO";
            this.amountColumn.Name = "prodPrecio";
            this.amountColumn.ReadOnly = true;
            this.amountColumn.Width = 70;
            // 
            // prodDescuento
            // 
            @do.Alignment =
                System.Windows.Forms.DataGridViewContentAlignment.
                TopRight;
            @do.Format = "N1";
            this.discountColumn.DefaultCellStyle = @do;
            this.discountColumn.FillWeight = 60F;
            this.discountColumn.HeaderText = "DESC.";
            this.discountColumn.Name = "prodDescuento";
            this.discountColumn.ReadOnly = true;
            this.discountColumn.Width = 60;
            // 
            // prodTotal
            // 
            @if.Alignment =
                System.Windows.Forms.DataGridViewContentAlignment.
                TopRight;
            @if.Format = "N2";
            @if.NullValue = null;
            this.countColumn.DefaultCellStyle = @if;
            this.countColumn.FillWeight = 70F;
            this.countColumn.HeaderText = "TOTAL";
            this.countColumn.Name = "prodTotal";
            this.countColumn.ReadOnly = true;
            this.countColumn.Width = 70;
            // 
            // Padder
            // 
            this.padderColumn.FillWeight = 1000F;
            this.padderColumn.HeaderText = "";
            this.padderColumn.Name = "Padder";
            this.padderColumn.ReadOnly = true;
            this.padderColumn.Width = 1000;
            // 
            // txtPaymentCard
            // 
            this.TaxBox.BackColor = System.Drawing.Color.PowderBlue;
            this.TaxBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TaxBox.Font = new Font("Homizio",
            10F,
            System.Drawing.FontStyle.Bold);
            this.TaxBox.Location = new System.Drawing.Point(244, 222);
            this.TaxBox.Name = "txtPaymentCard";
            this.TaxBox.ReadOnly = true;
            this.TaxBox.Size = new System.Drawing.Size(79, 16);
            this.TaxBox.TabIndex = 115;
            this.TaxBox.TabStop = false;
            this.TaxBox.Text = "0.00";
            this.TaxBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtDescuentoGlobal
            // 
            this.GlobalDiscountBox.BackColor = System.Drawing.Color.LightSalmon;
            this.GlobalDiscountBox.Font = new Font("Homizio",
            10F,
            System.Drawing.FontStyle.Bold);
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
            this.chequeLabel.AutoSize = true;
            this.chequeLabel.Font = new Font("Homizio",
            9.75F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.chequeLabel.ForeColor = System.Drawing.Color.White;
            this.chequeLabel.Location = new System.Drawing.Point(140, 241);
            this.chequeLabel.Name = "label9";
            this.chequeLabel.Size = new System.Drawing.Size(48, 15);
            this.chequeLabel.TabIndex = 109;
            this.chequeLabel.Text = "Cheque:";
            // 
            // label10
            // 
            this.globalDiscountLabel.AutoSize = true;
            this.globalDiscountLabel.Font = new Font("Homizio",
            9.75F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.globalDiscountLabel.ForeColor = System.Drawing.Color.White;
            this.globalDiscountLabel.Location = new System.Drawing.Point(149, 284);
            this.globalDiscountLabel.Name = "label10";
            this.globalDiscountLabel.Size = new System.Drawing.Size(80, 15);
            this.globalDiscountLabel.TabIndex = 97;
            this.globalDiscountLabel.Text = "Des. Global %";
            // 
            // label12
            // 
            this.cardLabel.AutoSize = true;
            this.cardLabel.Font = new Font("Homizio",
            9.75F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.cardLabel.ForeColor = System.Drawing.Color.White;
            this.cardLabel.Location = new System.Drawing.Point(140, 223);
            this.cardLabel.Name = "label12";
            this.cardLabel.Size = new System.Drawing.Size(43, 15);
            this.cardLabel.TabIndex = 113;
            this.cardLabel.Text = "Tarjeta:";
            this.cardLabel.TextTranslated.AddRange(new string[]
            {
                "Credit Card:"
            });
            // 
            // txtPaymentPending
            // 
            this.RoundingBox.BackColor = System.Drawing.Color.PowderBlue;
            this.RoundingBox.Font = new Font("Homizio",
            10F,
            System.Drawing.FontStyle.Bold);
            this.RoundingBox.Location = new System.Drawing.Point(160, 313);
            this.RoundingBox.Name = "txtPaymentPending";
            this.RoundingBox.ReadOnly = true;
            this.RoundingBox.Size = new System.Drawing.Size(10, 23);
            this.RoundingBox.TabIndex = 114;
            this.RoundingBox.TabStop = false;
            this.RoundingBox.Text = "0.00";
            this.RoundingBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPaymentCheque
            // 
            this.SurchargeBox.BackColor = System.Drawing.Color.PowderBlue;
            this.SurchargeBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.SurchargeBox.Font = new Font("Homizio",
            10F,
            System.Drawing.FontStyle.Bold);
            this.SurchargeBox.Location = new System.Drawing.Point(244, 241);
            this.SurchargeBox.Name = "txtPaymentCheque";
            this.SurchargeBox.ReadOnly = true;
            this.SurchargeBox.Size = new System.Drawing.Size(79, 16);
            this.SurchargeBox.TabIndex = 116;
            this.SurchargeBox.TabStop = false;
            this.SurchargeBox.Text = "0.00";
            this.SurchargeBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // frameSubtotals
            // 
            this.footerPanel.Controls.Add(this.AmountLabel);
            this.footerPanel.Controls.Add(this.TitleLabel);
            this.footerPanel.Controls.Add(this.AmountBox);
            this.footerPanel.Controls.Add(this.TotalBox);
            this.footerPanel.Controls.Add(this.comoCreditsLabel);
            this.footerPanel.Controls.Add(this.comoCreditsBox);
            this.footerPanel.Controls.Add(this.comoPointsBox);
            this.footerPanel.Controls.Add(this.comoPointsLabel);
            this.footerPanel.Controls.Add(this.topSeparator);
            this.footerPanel.Controls.Add(this.titleSeparator);
            this.footerPanel.Controls.Add(this.currencyTotalSeparator);
            this.footerPanel.Controls.Add(this.linesSeparator);
            this.footerPanel.Controls.Add(this.linesBox);
            this.footerPanel.Controls.Add(this.piecesBox);
            this.footerPanel.Controls.Add(this.BaseAmountBox);
            this.footerPanel.Controls.Add(this.subtotalLabel);
            this.footerPanel.Controls.Add(this.taxSeparator);
            this.footerPanel.Controls.Add(this.piecesLabel);
            this.footerPanel.Controls.Add(this.taxLabel);
            this.footerPanel.Controls.Add(this.CurrencyLabel);
            this.footerPanel.Controls.Add(this.SummaryBox);
            this.footerPanel.Controls.Add(this.StatusLabel);
            this.footerPanel.Controls.Add(this.SubtotalBox);
            this.footerPanel.Controls.Add(this.DiscountedBox);
            this.footerPanel.Location = new System.Drawing.Point(0, 354);
            this.footerPanel.Name = "frameSubtotals";
            this.footerPanel.Size = new System.Drawing.Size(458, 266);
            this.footerPanel.TabIndex = 126;
            // 
            // lblTotalMoneda
            // 
            this.AmountLabel.AutoSize = true;
            this.AmountLabel.Font = new Font("Homizio",
            13F,
            System.Drawing.FontStyle.Bold);
            this.AmountLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.AmountLabel.Location = new System.Drawing.Point(11, 182);
            this.AmountLabel.Name = "lblTotalMoneda";
            this.AmountLabel.Size = new System.Drawing.Size(59, 21);
            this.AmountLabel.TabIndex = 98;
            this.AmountLabel.Text = "TOTAL ";
            // 
            // lblTotal
            // 
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.Font = new Font("Homizio",
            24F,
            System.Drawing.FontStyle.Bold);
            this.TitleLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.TitleLabel.Location = new System.Drawing.Point(8, 130);
            this.TitleLabel.Name = "lblTotal";
            this.TitleLabel.Size = new System.Drawing.Size(93, 37);
            this.TitleLabel.TabIndex = 98;
            this.TitleLabel.Text = "TOTAL";
            // 
            // txtTotalMoneda
            // 
            this.AmountBox.BackColor = System.Drawing.Color.White;
            this.AmountBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.AmountBox.Font = new Font("Homizio",
            12F,
            System.Drawing.FontStyle.Bold);
            this.AmountBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.AmountBox.Location = new System.Drawing.Point(250, 183);
            this.AmountBox.Name = "txtTotalMoneda";
            this.AmountBox.ReadOnly = true;
            this.AmountBox.Size = new System.Drawing.Size(179, 19);
            this.AmountBox.TabIndex = 104;
            this.AmountBox.TabStop = false;
            this.AmountBox.Text = "0.00";
            this.AmountBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtTotal
            // 
            this.TotalBox.BackColor = System.Drawing.Color.White;
            this.TotalBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TotalBox.Font = new Font("Homizio",
            24F,
            System.Drawing.FontStyle.Bold);
            this.TotalBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.TotalBox.Location = new System.Drawing.Point(250, 130);
            this.TotalBox.Name = "txtTotal";
            this.TotalBox.ReadOnly = true;
            this.TotalBox.Size = new System.Drawing.Size(179, 38);
            this.TotalBox.TabIndex = 104;
            this.TotalBox.TabStop = false;
            this.TotalBox.Text = "0.00";
            this.TotalBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelComoCreditos
            // 
            this.comoCreditsLabel.AutoSize = true;
            this.comoCreditsLabel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.comoCreditsLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.comoCreditsLabel.Location = new System.Drawing.Point(11, 79);
            this.comoCreditsLabel.Name = "labelComoCreditos";
            this.comoCreditsLabel.Size = new System.Drawing.Size(100, 23);
            this.comoCreditsLabel.TabIndex = 136;
            this.comoCreditsLabel.Text = "Créd. Como";
            // 
            // txtComoCreditos
            // 
            this.comoCreditsBox.BackColor = System.Drawing.Color.White;
            this.comoCreditsBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.comoCreditsBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.comoCreditsBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.comoCreditsBox.Location = new System.Drawing.Point(122, 79);
            this.comoCreditsBox.Name = "txtComoCreditos";
            this.comoCreditsBox.ReadOnly = true;
            this.comoCreditsBox.Size = new System.Drawing.Size(84, 23);
            this.comoCreditsBox.TabIndex = 134;
            this.comoCreditsBox.TabStop = false;
            this.comoCreditsBox.Text = "0";
            this.comoCreditsBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtComoPuntos
            // 
            this.comoPointsBox.BackColor = System.Drawing.Color.White;
            this.comoPointsBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.comoPointsBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.comoPointsBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.comoPointsBox.Location = new System.Drawing.Point(122, 19);
            this.comoPointsBox.Name = "txtComoPuntos";
            this.comoPointsBox.ReadOnly = true;
            this.comoPointsBox.Size = new System.Drawing.Size(84, 23);
            this.comoPointsBox.TabIndex = 133;
            this.comoPointsBox.TabStop = false;
            this.comoPointsBox.Text = "0";
            this.comoPointsBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblComoPuntos
            // 
            this.comoPointsLabel.AutoSize = true;
            this.comoPointsLabel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.comoPointsLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.comoPointsLabel.Location = new System.Drawing.Point(11, 19);
            this.comoPointsLabel.Name = "lblComoPuntos";
            this.comoPointsLabel.Size = new System.Drawing.Size(99, 23);
            this.comoPointsLabel.TabIndex = 132;
            this.comoPointsLabel.Text = "Ptos Como:";
            // 
            // groupBox2
            // 
            this.topSeparator.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.topSeparator.Location = new System.Drawing.Point(15, -9);
            this.topSeparator.Name = "groupBox2";
            this.topSeparator.Size = new System.Drawing.Size(426, 11);
            this.topSeparator.TabIndex = 130;
            this.topSeparator.TabStop = false;
            // 
            // lineTitle
            // 
            this.titleSeparator.Location = new System.Drawing.Point(15, 51);
            this.titleSeparator.Name = "lineTitle";
            this.titleSeparator.Size = new System.Drawing.Size(426, 11);
            this.titleSeparator.TabIndex = 128;
            this.titleSeparator.TabStop = false;
            // 
            // lineTotalMoneda
            // 
            this.currencyTotalSeparator.Location = new System.Drawing.Point(15, 171);
            this.currencyTotalSeparator.Name = "lineTotalMoneda";
            this.currencyTotalSeparator.Size = new System.Drawing.Size(426, 11);
            this.currencyTotalSeparator.TabIndex = 131;
            this.currencyTotalSeparator.TabStop = false;
            // 
            // groupBox4
            // 
            this.linesSeparator.Location = new System.Drawing.Point(174, 194);
            this.linesSeparator.Name = "groupBox4";
            this.linesSeparator.Size = new System.Drawing.Size(267, 11);
            this.linesSeparator.TabIndex = 131;
            this.linesSeparator.TabStop = false;
            // 
            // txtLineas
            // 
            this.linesBox.BackColor = System.Drawing.Color.White;
            this.linesBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.linesBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.linesBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.linesBox.Location = new System.Drawing.Point(222, 206);
            this.linesBox.Name = "txtLineas";
            this.linesBox.ReadOnly = true;
            this.linesBox.Size = new System.Drawing.Size(48, 23);
            this.linesBox.TabIndex = 101;
            this.linesBox.TabStop = false;
            this.linesBox.Text = "0";
            this.linesBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPiezas
            // 
            this.piecesBox.BackColor = System.Drawing.Color.White;
            this.piecesBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.piecesBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.piecesBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.piecesBox.Location = new System.Drawing.Point(381, 206);
            this.piecesBox.Name = "txtPiezas";
            this.piecesBox.ReadOnly = true;
            this.piecesBox.Size = new System.Drawing.Size(48, 23);
            this.piecesBox.TabIndex = 101;
            this.piecesBox.TabStop = false;
            this.piecesBox.Text = "0";
            this.piecesBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtITBMS
            // 
            this.BaseAmountBox.BackColor = System.Drawing.Color.White;
            this.BaseAmountBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BaseAmountBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.BaseAmountBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.BaseAmountBox.Location = new System.Drawing.Point(350, 79);
            this.BaseAmountBox.Name = "txtITBMS";
            this.BaseAmountBox.ReadOnly = true;
            this.BaseAmountBox.Size = new System.Drawing.Size(79, 23);
            this.BaseAmountBox.TabIndex = 101;
            this.BaseAmountBox.TabStop = false;
            this.BaseAmountBox.Text = "0.00";
            this.BaseAmountBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.subtotalLabel.AutoSize = true;
            this.subtotalLabel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.subtotalLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.subtotalLabel.Location = new System.Drawing.Point(246, 19);
            this.subtotalLabel.Name = "label3";
            this.subtotalLabel.Size = new System.Drawing.Size(70, 23);
            this.subtotalLabel.TabIndex = 96;
            this.subtotalLabel.Text = "Subtotal";
            // 
            // groupBox3
            // 
            this.taxSeparator.Location = new System.Drawing.Point(15, 111);
            this.taxSeparator.Name = "groupBox3";
            this.taxSeparator.Size = new System.Drawing.Size(426, 11);
            this.taxSeparator.TabIndex = 131;
            this.taxSeparator.TabStop = false;
            // 
            // kLabel13
            // 
            this.piecesLabel.AutoSize = true;
            this.piecesLabel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.piecesLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.piecesLabel.Location = new System.Drawing.Point(330, 206);
            this.piecesLabel.Name = "kLabel13";
            this.piecesLabel.Size = new System.Drawing.Size(57, 23);
            this.piecesLabel.TabIndex = 100;
            this.piecesLabel.Text = "Piezas:";
            // 
            // label5
            // 
            this.taxLabel.AutoSize = true;
            this.taxLabel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.taxLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.taxLabel.Location = new System.Drawing.Point(246, 79);
            this.taxLabel.Name = "label5";
            this.taxLabel.Size = new System.Drawing.Size(78, 23);
            this.taxLabel.TabIndex = 100;
            this.taxLabel.Text = "Impuesto";
            // 
            // lblTasa
            // 
            this.CurrencyLabel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.CurrencyLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.CurrencyLabel.Location = new System.Drawing.Point(12, 206);
            this.CurrencyLabel.Name = "lblTasa";
            this.CurrencyLabel.Size = new System.Drawing.Size(152, 23);
            this.CurrencyLabel.TabIndex = 117;
            // 
            // kLabel12
            // 
            this.SummaryBox.AutoSize = true;
            this.SummaryBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.SummaryBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.SummaryBox.Location = new System.Drawing.Point(170, 206);
            this.SummaryBox.Name = "kLabel12";
            this.SummaryBox.Size = new System.Drawing.Size(56, 23);
            this.SummaryBox.TabIndex = 117;
            this.SummaryBox.Text = "Líneas:";
            // 
            // labelPropina
            // 
            this.StatusLabel.AutoSize = true;
            this.StatusLabel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.StatusLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.StatusLabel.Location = new System.Drawing.Point(11, 79);
            this.StatusLabel.Name = "labelPropina";
            this.StatusLabel.Size = new System.Drawing.Size(63, 23);
            this.StatusLabel.TabIndex = 117;
            this.StatusLabel.Text = "Propina";
            // 
            // txtSubTotal
            // 
            this.SubtotalBox.BackColor = System.Drawing.Color.White;
            this.SubtotalBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.SubtotalBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.SubtotalBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.SubtotalBox.Location = new System.Drawing.Point(350, 19);
            this.SubtotalBox.Name = "txtSubTotal";
            this.SubtotalBox.ReadOnly = true;
            this.SubtotalBox.Size = new System.Drawing.Size(79, 23);
            this.SubtotalBox.TabIndex = 105;
            this.SubtotalBox.TabStop = false;
            this.SubtotalBox.Text = "0.00";
            this.SubtotalBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPaymentPropina2
            // 
            this.DiscountedBox.BackColor = System.Drawing.Color.White;
            this.DiscountedBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DiscountedBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.DiscountedBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.DiscountedBox.Location = new System.Drawing.Point(127, 79);
            this.DiscountedBox.Name = "txtPaymentPropina2";
            this.DiscountedBox.ReadOnly = true;
            this.DiscountedBox.Size = new System.Drawing.Size(79, 23);
            this.DiscountedBox.TabIndex = 118;
            this.DiscountedBox.TabStop = false;
            this.DiscountedBox.Text = "0.00";
            this.DiscountedBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // controlPago
            // 
            this.numericPadPanel.BackColor = System.Drawing.Color.White;
            this.numericPadPanel.Controls.Add(this.paymentSeparatorLabel);
            this.numericPadPanel.Controls.Add(this.AmountValueLabel);
            this.numericPadPanel.Controls.Add(this.ConvertedTotalAltBox);
            this.numericPadPanel.Controls.Add(this.paymentSeparator1);
            this.numericPadPanel.Controls.Add(this.paymentSeparator2);
            this.numericPadPanel.Controls.Add(this.paymentSeparator3);
            this.numericPadPanel.Controls.Add(this.paymentSeparator4);
            this.numericPadPanel.Controls.Add(this.paymentSeparator5);
            this.numericPadPanel.Controls.Add(this.LinesTotalBox);
            this.numericPadPanel.Controls.Add(this.paymentSeparator6);
            this.numericPadPanel.Controls.Add(this.paymentSeparator7);
            this.numericPadPanel.Controls.Add(this.paymentSeparator8);
            this.numericPadPanel.Controls.Add(this.globalDiscountValueLabel);
            this.numericPadPanel.Controls.Add(this.PendingBox);
            this.numericPadPanel.Controls.Add(this.companyLabel);
            this.numericPadPanel.Controls.Add(this.FooterLabel);
            this.numericPadPanel.Controls.Add(this.missingLabel);
            this.numericPadPanel.Controls.Add(this.paymentSubtotalLabel);
            this.numericPadPanel.Controls.Add(this.otherPaymentsLabel);
            this.numericPadPanel.Controls.Add(this.GrossTotalBox);
            this.numericPadPanel.Controls.Add(this.PayableBox);
            this.numericPadPanel.Controls.Add(this.InputBox);
            this.numericPadPanel.Controls.Add(this.AdjustmentBox);
            this.numericPadPanel.Controls.Add(this.GrossBox);
            this.numericPadPanel.Controls.Add(this.TotalExtrasBox);
            this.numericPadPanel.Controls.Add(this.changeLabel);
            this.numericPadPanel.Controls.Add(this.cashLabel);
            this.numericPadPanel.Controls.Add(this.SubtitleLabel);
            this.numericPadPanel.Controls.Add(this.ChangeBox);
            this.numericPadPanel.Controls.Add(this.totalSeparator);
            this.numericPadPanel.Controls.Add(this.AmountDueBox);
            this.numericPadPanel.Location = new System.Drawing.Point(8, 47);
            this.numericPadPanel.Name = "controlPago";
            this.numericPadPanel.Size = new System.Drawing.Size(459, 606);
            this.numericPadPanel.TabIndex = 121;
            // 
            // kLabel2
            // 
            this.paymentSeparatorLabel.BackColor = System.Drawing.Color.Gray;
            this.paymentSeparatorLabel.Font = new Font("Homizio",
            12.75F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.paymentSeparatorLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.paymentSeparatorLabel.Location = new System.Drawing.Point(15, 354);
            this.paymentSeparatorLabel.Name = "kLabel2";
            this.paymentSeparatorLabel.Size = new System.Drawing.Size(426, 2);
            this.paymentSeparatorLabel.TabIndex = 133;
            // 
            // lblTotalMoneda2
            // 
            this.AmountValueLabel.AutoSize = true;
            this.AmountValueLabel.Font = new Font("Homizio",
            12.75F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.AmountValueLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.AmountValueLabel.Location = new System.Drawing.Point(11, 331);
            this.AmountValueLabel.Name = "lblTotalMoneda2";
            this.AmountValueLabel.Size = new System.Drawing.Size(54, 20);
            this.AmountValueLabel.TabIndex = 133;
            this.AmountValueLabel.Text = "TOTAL ";
            // 
            // txtTotalMoneda2
            // 
            this.ConvertedTotalAltBox.BackColor = System.Drawing.Color.White;
            this.ConvertedTotalAltBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ConvertedTotalAltBox.Font = new Font("Homizio",
            12F,
            System.Drawing.FontStyle.Bold);
            this.ConvertedTotalAltBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.ConvertedTotalAltBox.Location = new System.Drawing.Point(250, 332);
            this.ConvertedTotalAltBox.Name = "txtTotalMoneda2";
            this.ConvertedTotalAltBox.ReadOnly = true;
            this.ConvertedTotalAltBox.Size = new System.Drawing.Size(179, 19);
            this.ConvertedTotalAltBox.TabIndex = 134;
            this.ConvertedTotalAltBox.TabStop = false;
            this.ConvertedTotalAltBox.Text = "0.00";
            this.ConvertedTotalAltBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBox11
            // 
            this.paymentSeparator1.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.paymentSeparator1.Location = new System.Drawing.Point(15, 18);
            this.paymentSeparator1.Name = "groupBox11";
            this.paymentSeparator1.Size = new System.Drawing.Size(426, 11);
            this.paymentSeparator1.TabIndex = 132;
            this.paymentSeparator1.TabStop = false;
            // 
            // groupBox10
            // 
            this.paymentSeparator2.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.paymentSeparator2.Location = new System.Drawing.Point(15, 78);
            this.paymentSeparator2.Name = "groupBox10";
            this.paymentSeparator2.Size = new System.Drawing.Size(426, 11);
            this.paymentSeparator2.TabIndex = 132;
            this.paymentSeparator2.TabStop = false;
            // 
            // groupBox9
            // 
            this.paymentSeparator3.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.paymentSeparator3.Location = new System.Drawing.Point(15, 138);
            this.paymentSeparator3.Name = "groupBox9";
            this.paymentSeparator3.Size = new System.Drawing.Size(426, 11);
            this.paymentSeparator3.TabIndex = 132;
            this.paymentSeparator3.TabStop = false;
            // 
            // groupBox8
            // 
            this.paymentSeparator4.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.paymentSeparator4.Location = new System.Drawing.Point(15, 198);
            this.paymentSeparator4.Name = "groupBox8";
            this.paymentSeparator4.Size = new System.Drawing.Size(426, 11);
            this.paymentSeparator4.TabIndex = 132;
            this.paymentSeparator4.TabStop = false;
            // 
            // groupBox12
            // 
            this.paymentSeparator5.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.paymentSeparator5.Location = new System.Drawing.Point(15, 258);
            this.paymentSeparator5.Name = "groupBox12";
            this.paymentSeparator5.Size = new System.Drawing.Size(426, 11);
            this.paymentSeparator5.TabIndex = 132;
            this.paymentSeparator5.TabStop = false;
            // 
            // txtItems
            // 
            this.LinesTotalBox.BackColor = System.Drawing.Color.White;
            this.LinesTotalBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.LinesTotalBox.ForeColor = System.Drawing.Color.White;
            this.LinesTotalBox.Location = new System.Drawing.Point(288, 223);
            this.LinesTotalBox.Name = "txtItems";
            this.LinesTotalBox.Size = new System.Drawing.Size(49, 22);
            this.LinesTotalBox.TabIndex = 104;
            this.LinesTotalBox.Text = "0.0";
            this.LinesTotalBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox6
            // 
            this.paymentSeparator6.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.paymentSeparator6.Location = new System.Drawing.Point(15, 405);
            this.paymentSeparator6.Name = "groupBox6";
            this.paymentSeparator6.Size = new System.Drawing.Size(426, 11);
            this.paymentSeparator6.TabIndex = 132;
            this.paymentSeparator6.TabStop = false;
            // 
            // groupBox5
            // 
            this.paymentSeparator7.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.paymentSeparator7.Location = new System.Drawing.Point(15, 465);
            this.paymentSeparator7.Name = "groupBox5";
            this.paymentSeparator7.Size = new System.Drawing.Size(426, 11);
            this.paymentSeparator7.TabIndex = 132;
            this.paymentSeparator7.TabStop = false;
            // 
            // groupBox1
            // 
            this.paymentSeparator8.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.paymentSeparator8.Location = new System.Drawing.Point(15, 525);
            this.paymentSeparator8.Name = "groupBox1";
            this.paymentSeparator8.Size = new System.Drawing.Size(426, 11);
            this.paymentSeparator8.TabIndex = 132;
            this.paymentSeparator8.TabStop = false;
            // 
            // label11
            // 
            this.globalDiscountValueLabel.AutoSize = true;
            this.globalDiscountValueLabel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.globalDiscountValueLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.globalDiscountValueLabel.Location = new System.Drawing.Point(11, 106);
            this.globalDiscountValueLabel.Name = "label11";
            this.globalDiscountValueLabel.Size = new System.Drawing.Size(91, 23);
            this.globalDiscountValueLabel.TabIndex = 99;
            this.globalDiscountValueLabel.Text = "Dsc. Glob. ";
            this.globalDiscountValueLabel.TextTranslated.AddRange(new string[]
            {
                "Glob. Dsc. "
            });
            // 
            // txtDescuentoGlobalValue
            // 
            this.PendingBox.BackColor = System.Drawing.Color.White;
            this.PendingBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.PendingBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.PendingBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.PendingBox.Location = new System.Drawing.Point(350, 106);
            this.PendingBox.Name = "txtDescuentoGlobalValue";
            this.PendingBox.ReadOnly = true;
            this.PendingBox.Size = new System.Drawing.Size(79, 23);
            this.PendingBox.TabIndex = 103;
            this.PendingBox.TabStop = false;
            this.PendingBox.Text = "0.00";
            this.PendingBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // kLabel5
            // 
            this.companyLabel.AutoSize = true;
            this.companyLabel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.companyLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.companyLabel.Location = new System.Drawing.Point(11, 166);
            this.companyLabel.Name = "kLabel5";
            this.companyLabel.Size = new System.Drawing.Size(78, 23);
            this.companyLabel.TabIndex = 109;
            this.companyLabel.Text = "Impuesto";
            // 
            // labelPropina2
            // 
            this.FooterLabel.AutoSize = true;
            this.FooterLabel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.FooterLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.FooterLabel.Location = new System.Drawing.Point(11, 226);
            this.FooterLabel.Name = "labelPropina2";
            this.FooterLabel.Size = new System.Drawing.Size(63, 23);
            this.FooterLabel.TabIndex = 109;
            this.FooterLabel.Text = "Propina";
            // 
            // kLabel1
            // 
            this.missingLabel.AutoSize = true;
            this.missingLabel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.missingLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.missingLabel.Location = new System.Drawing.Point(11, 493);
            this.missingLabel.Name = "kLabel1";
            this.missingLabel.Size = new System.Drawing.Size(63, 23);
            this.missingLabel.TabIndex = 109;
            this.missingLabel.Text = "Faltante";
            // 
            // kLabel3
            // 
            this.paymentSubtotalLabel.AutoSize = true;
            this.paymentSubtotalLabel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.paymentSubtotalLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.paymentSubtotalLabel.Location = new System.Drawing.Point(11, 46);
            this.paymentSubtotalLabel.Name = "kLabel3";
            this.paymentSubtotalLabel.Size = new System.Drawing.Size(73, 23);
            this.paymentSubtotalLabel.TabIndex = 109;
            this.paymentSubtotalLabel.Text = "Subtotal:";
            // 
            // kLabel4
            // 
            this.otherPaymentsLabel.AutoSize = true;
            this.otherPaymentsLabel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.otherPaymentsLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.otherPaymentsLabel.Location = new System.Drawing.Point(11, 430);
            this.otherPaymentsLabel.Name = "kLabel4";
            this.otherPaymentsLabel.Size = new System.Drawing.Size(104, 23);
            this.otherPaymentsLabel.TabIndex = 109;
            this.otherPaymentsLabel.Text = "Otros Pagos";
            // 
            // txtITBM2
            // 
            this.GrossTotalBox.BackColor = System.Drawing.Color.White;
            this.GrossTotalBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.GrossTotalBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.GrossTotalBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.GrossTotalBox.Location = new System.Drawing.Point(350, 167);
            this.GrossTotalBox.Name = "txtITBM2";
            this.GrossTotalBox.ReadOnly = true;
            this.GrossTotalBox.Size = new System.Drawing.Size(79, 23);
            this.GrossTotalBox.TabIndex = 116;
            this.GrossTotalBox.TabStop = false;
            this.GrossTotalBox.Text = "0.00";
            this.GrossTotalBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPaymentPropina
            // 
            this.PayableBox.BackColor = System.Drawing.Color.White;
            this.PayableBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.PayableBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.PayableBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.PayableBox.Location = new System.Drawing.Point(350, 226);
            this.PayableBox.Name = "txtPaymentPropina";
            this.PayableBox.ReadOnly = true;
            this.PayableBox.Size = new System.Drawing.Size(79, 23);
            this.PayableBox.TabIndex = 116;
            this.PayableBox.TabStop = false;
            this.PayableBox.Text = "0.00";
            this.PayableBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPaymentFaltante
            // 
            this.InputBox.BackColor = System.Drawing.Color.White;
            this.InputBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.InputBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.InputBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.InputBox.Location = new System.Drawing.Point(350, 493);
            this.InputBox.Name = "txtPaymentFaltante";
            this.InputBox.ReadOnly = true;
            this.InputBox.Size = new System.Drawing.Size(79, 23);
            this.InputBox.TabIndex = 116;
            this.InputBox.TabStop = false;
            this.InputBox.Text = "0.00";
            this.InputBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPaymentCash
            // 
            this.AdjustmentBox.BackColor = System.Drawing.Color.White;
            this.AdjustmentBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.AdjustmentBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.AdjustmentBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.AdjustmentBox.Location = new System.Drawing.Point(350, 373);
            this.AdjustmentBox.Name = "txtPaymentCash";
            this.AdjustmentBox.ReadOnly = true;
            this.AdjustmentBox.Size = new System.Drawing.Size(79, 23);
            this.AdjustmentBox.TabIndex = 117;
            this.AdjustmentBox.TabStop = false;
            this.AdjustmentBox.Text = "0.00";
            this.AdjustmentBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSubTotal2
            // 
            this.GrossBox.BackColor = System.Drawing.Color.White;
            this.GrossBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.GrossBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.GrossBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.GrossBox.Location = new System.Drawing.Point(350, 46);
            this.GrossBox.Name = "txtSubTotal2";
            this.GrossBox.ReadOnly = true;
            this.GrossBox.Size = new System.Drawing.Size(79, 23);
            this.GrossBox.TabIndex = 116;
            this.GrossBox.TabStop = false;
            this.GrossBox.Text = "0.00";
            this.GrossBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPaymentCombined
            // 
            this.TotalExtrasBox.BackColor = System.Drawing.Color.White;
            this.TotalExtrasBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TotalExtrasBox.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.TotalExtrasBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.TotalExtrasBox.Location = new System.Drawing.Point(350, 433);
            this.TotalExtrasBox.Name = "txtPaymentCombined";
            this.TotalExtrasBox.ReadOnly = true;
            this.TotalExtrasBox.Size = new System.Drawing.Size(79, 23);
            this.TotalExtrasBox.TabIndex = 116;
            this.TotalExtrasBox.TabStop = false;
            this.TotalExtrasBox.Text = "0.00";
            this.TotalExtrasBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // kLabel7
            // 
            this.changeLabel.AutoSize = true;
            this.changeLabel.Font = new Font("Homizio",
            24F,
            System.Drawing.FontStyle.Bold);
            this.changeLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.changeLabel.Location = new System.Drawing.Point(8, 544);
            this.changeLabel.Name = "kLabel7";
            this.changeLabel.Size = new System.Drawing.Size(120, 37);
            this.changeLabel.TabIndex = 125;
            this.changeLabel.Text = "CAMBIO";
            // 
            // label6
            // 
            this.cashLabel.AutoSize = true;
            this.cashLabel.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.cashLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.cashLabel.Location = new System.Drawing.Point(11, 373);
            this.cashLabel.Name = "label6";
            this.cashLabel.Size = new System.Drawing.Size(66, 23);
            this.cashLabel.TabIndex = 111;
            this.cashLabel.Text = "Efectivo";
            this.cashLabel.TextTranslated.AddRange(new string[]
            {
                "Cash:"
            });
            // 
            // lblTotal2
            // 
            this.SubtitleLabel.AutoSize = true;
            this.SubtitleLabel.Font = new Font("Homizio",
            24F,
            System.Drawing.FontStyle.Bold);
            this.SubtitleLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.SubtitleLabel.Location = new System.Drawing.Point(8, 283);
            this.SubtitleLabel.Name = "lblTotal2";
            this.SubtitleLabel.Size = new System.Drawing.Size(93, 37);
            this.SubtitleLabel.TabIndex = 125;
            this.SubtitleLabel.Text = "TOTAL";
            // 
            // txtChange
            // 
            this.ChangeBox.BackColor = System.Drawing.Color.White;
            this.ChangeBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ChangeBox.Font = new Font("Homizio",
            24F,
            System.Drawing.FontStyle.Bold);
            this.ChangeBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.ChangeBox.Location = new System.Drawing.Point(250, 544);
            this.ChangeBox.Name = "txtChange";
            this.ChangeBox.ReadOnly = true;
            this.ChangeBox.Size = new System.Drawing.Size(179, 38);
            this.ChangeBox.TabIndex = 126;
            this.ChangeBox.TabStop = false;
            this.ChangeBox.Text = "0.00";
            this.ChangeBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBox16
            // 
            this.totalSeparator.Font = new Font("Homizio",
            14.25F,
            System.Drawing.FontStyle.Bold);
            this.totalSeparator.Location = new System.Drawing.Point(16, 318);
            this.totalSeparator.Name = "groupBox16";
            this.totalSeparator.Size = new System.Drawing.Size(426, 11);
            this.totalSeparator.TabIndex = 135;
            this.totalSeparator.TabStop = false;
            // 
            // txtTotal2
            // 
            this.AmountDueBox.BackColor = System.Drawing.Color.White;
            this.AmountDueBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.AmountDueBox.Font = new Font("Homizio",
            24F,
            System.Drawing.FontStyle.Bold);
            this.AmountDueBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.AmountDueBox.Location = new System.Drawing.Point(250, 286);
            this.AmountDueBox.Name = "txtTotal2";
            this.AmountDueBox.ReadOnly = true;
            this.AmountDueBox.Size = new System.Drawing.Size(179, 38);
            this.AmountDueBox.TabIndex = 126;
            this.AmountDueBox.TabStop = false;
            this.AmountDueBox.Text = "0.00";
            this.AmountDueBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnSaveFact
            // 
            this.saveInvoiceButton.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.saveInvoiceButton.FlatAppearance.MouseDownBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.saveInvoiceButton.FlatAppearance.MouseOverBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.saveInvoiceButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveInvoiceButton.Font = new Font("Homizio",
            10F,
            System.Drawing.FontStyle.Bold);
            this.saveInvoiceButton.ForeColor = System.Drawing.Color.White;
            this.saveInvoiceButton.Location = new System.Drawing.Point(101, 9);
            this.saveInvoiceButton.Name = "btnSaveFact";
            this.saveInvoiceButton.RectBottom = false;
            this.saveInvoiceButton.RectLeft = false;
            this.saveInvoiceButton.RectRight = false;
            this.saveInvoiceButton.RectTop = false;
            this.saveInvoiceButton.Size = new System.Drawing.Size(85, 47);
            this.saveInvoiceButton.TabIndex = 69;
            this.saveInvoiceButton.Text = "PONER FAC. EN ESPERA";
            this.saveInvoiceButton.TextTranslated.AddRange(new string[]
            {
                "TEMP. STORE BILL"
            });
            this.saveInvoiceButton.UseVisualStyleBackColor = false;
            this.saveInvoiceButton.Visible = false;
            this.saveInvoiceButton.Click += new System.EventHandler(this.HandleSave);
            // 
            // btnOpenArchive
            // 
            this.openArchiveButton.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.openArchiveButton.FlatAppearance.MouseDownBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.openArchiveButton.FlatAppearance.MouseOverBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.openArchiveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.openArchiveButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.openArchiveButton.ForeColor = System.Drawing.Color.White;
            this.openArchiveButton.Location = new System.Drawing.Point(101, 55);
            this.openArchiveButton.Name = "btnOpenArchive";
            this.openArchiveButton.RectBottom = false;
            this.openArchiveButton.RectLeft = false;
            this.openArchiveButton.RectRight = false;
            this.openArchiveButton.RectTop = true;
            this.openArchiveButton.Size = new System.Drawing.Size(85, 47);
            this.openArchiveButton.TabIndex = 69;
            this.openArchiveButton.Text = "VER FACS. EN ESPERA";
            this.openArchiveButton.TextTranslated.AddRange(new string[]
            {
                "TEMPORARY BILLS"
            });
            this.openArchiveButton.UseVisualStyleBackColor = false;
            this.openArchiveButton.Visible = false;
            this.openArchiveButton.Click += new System.EventHandler(this.LoadArchivedInvoices);
            // 
            // btnDevol
            // 
            this.creditNoteButton.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.creditNoteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.creditNoteButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.creditNoteButton.ForeColor = System.Drawing.Color.White;
            this.creditNoteButton.Location = new System.Drawing.Point(185, 9);
            this.creditNoteButton.Name = "btnDevol";
            this.creditNoteButton.RectBottom = false;
            this.creditNoteButton.RectLeft = true;
            this.creditNoteButton.RectRight = false;
            this.creditNoteButton.RectTop = false;
            this.creditNoteButton.Size = new System.Drawing.Size(85, 47);
            this.creditNoteButton.TabIndex = 123;
            this.creditNoteButton.Text = "NOTA DE\r\nCRÉDITO";
            this.creditNoteButton.TextTranslated.AddRange(new string[]
            {
                "GET REQUEST"
            });
            this.creditNoteButton.UseVisualStyleBackColor = false;
            this.creditNoteButton.Click += new System.EventHandler(this.HandleReturn);
            // 
            // btnPedido
            // 
            this.getOrderButton.BackColor = System.Drawing.Color.FromArgb(140, 198, 63);
            this.getOrderButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.getOrderButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.getOrderButton.ForeColor = System.Drawing.Color.White;
            this.getOrderButton.Location = new System.Drawing.Point(369, 55);
            this.getOrderButton.Name = "btnPedido";
            this.getOrderButton.RectBottom = false;
            this.getOrderButton.RectLeft = false;
            this.getOrderButton.RectRight = false;
            this.getOrderButton.RectTop = true;
            this.getOrderButton.Size = new System.Drawing.Size(98, 47);
            this.getOrderButton.TabIndex = 123;
            this.getOrderButton.Text = "OBTENER PEDIDO";
            this.getOrderButton.TextTranslated.AddRange(new string[]
            {
                "GET REQUEST"
            });
            this.getOrderButton.UseVisualStyleBackColor = false;
            this.getOrderButton.Click += new System.EventHandler(this.RefreshOrders);
            // 
            // btnBackToPedidos
            // 
            this.backToOrdersButton.BackColor = System.Drawing.Color.FromArgb(241, 90, 36);
            this.backToOrdersButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.backToOrdersButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.backToOrdersButton.ForeColor = System.Drawing.Color.White;
            this.backToOrdersButton.Location = new System.Drawing.Point(8, 9);
            this.backToOrdersButton.Name = "btnBackToPedidos";
            this.backToOrdersButton.RectBottom = true;
            this.backToOrdersButton.RectLeft = false;
            this.backToOrdersButton.RectRight = false;
            this.backToOrdersButton.RectTop = false;
            this.backToOrdersButton.Size = new System.Drawing.Size(85, 47);
            this.backToOrdersButton.TabIndex = 69;
            this.backToOrdersButton.Text = "VOLVER";
            this.backToOrdersButton.TextTranslated.AddRange(new string[]
            {
                "RETURN"
            });
            this.backToOrdersButton.UseVisualStyleBackColor = false;
            this.backToOrdersButton.Click += new System.EventHandler(this.OnRemoveItem);
            // 
            // listSeats
            // 
            this.CellGrid.AllowUserToAddRows = false;
            this.CellGrid.AllowUserToDeleteRows = false;
            this.CellGrid.AllowUserToResizeColumns = false;
            this.CellGrid.AllowUserToResizeRows = false;
            this.CellGrid.BackgroundColor = System.Drawing.Color.White;
            this.CellGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CellGrid.CellBorderStyle =
                System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.CellGrid.ColumnHeadersVisible = false;
            this.CellGrid.Columns.AddRange(new System.Windows.Forms.
                                          DataGridViewColumn[]
            {
                this.baseCellColumn
            });

            @in.Alignment =
                System.Windows.Forms.DataGridViewContentAlignment.
                MiddleCenter;
            @in.BackColor = System.Drawing.SystemColors.Window;
            @in.Font = new Font("Courier New",
            12F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            @in.ForeColor = System.Drawing.Color.Black;
            @in.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            @in.SelectionForeColor =
                System.Drawing.SystemColors.HighlightText;
            @in.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.CellGrid.DefaultCellStyle = @in;
            this.CellGrid.Font = new Font("Courier New",
            12F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.CellGrid.Location = new System.Drawing.Point(8, 15);
            this.CellGrid.MultiSelect = false;
            this.CellGrid.Name = "listSeats";
            this.CellGrid.ReadOnly = true;
            this.CellGrid.RowHeadersVisible = false;
            this.CellGrid.ScrollBars =
                System.Windows.Forms.ScrollBars.None;
            this.CellGrid.SelectionMode =
                System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.CellGrid.Size = new System.Drawing.Size(335, 78);
            this.CellGrid.TabIndex = 126;
            this.CellGrid.Visible = false;
            this.CellGrid.SelectionChanged += new System.EventHandler(this.HandleSelectionChanged);
            // 
            // baseCell
            // 
            @is.Alignment =
                System.Windows.Forms.DataGridViewContentAlignment.
                MiddleCenter;
            @is.Font = new Font("Homizio",
            12F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            @is.ForeColor = System.Drawing.Color.Black;
            this.baseCellColumn.DefaultCellStyle = @is;
            this.baseCellColumn.HeaderText = "baseCell";
            this.baseCellColumn.Name = "baseCell";
            this.baseCellColumn.ReadOnly = true;
            // 
            // btnFinishBill
            // 
            this.PaymentPanel.BackColor = System.Drawing.Color.FromArgb(140, 198, 63);
            this.PaymentPanel.FlatAppearance.MouseDownBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.PaymentPanel.FlatAppearance.MouseOverBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.PaymentPanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PaymentPanel.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.PaymentPanel.ForeColor = System.Drawing.Color.White;
            this.PaymentPanel.Location = new System.Drawing.Point(369, 9);
            this.PaymentPanel.Name = "btnFinishBill";
            this.PaymentPanel.RectBottom = true;
            this.PaymentPanel.RectLeft = false;
            this.PaymentPanel.RectRight = false;
            this.PaymentPanel.RectTop = false;
            this.PaymentPanel.Size = new System.Drawing.Size(98, 47);
            this.PaymentPanel.TabIndex = 69;
            this.PaymentPanel.Text = "COMANDAR";
            this.PaymentPanel.TextTranslated.AddRange(new string[]
            {
                "PAY"
            });
            this.PaymentPanel.UseVisualStyleBackColor = false;
            this.PaymentPanel.Click += new System.EventHandler(this.OnPayClick);
            // 
            // btnFactPedido
            // 
            this.ReturnPanel.BackColor = System.Drawing.Color.FromArgb(140, 198, 63);
            this.ReturnPanel.FlatAppearance.MouseDownBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.ReturnPanel.FlatAppearance.MouseOverBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.ReturnPanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ReturnPanel.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.ReturnPanel.ForeColor = System.Drawing.Color.White;
            this.ReturnPanel.Location = new System.Drawing.Point(369, 55);
            this.ReturnPanel.Name = "btnFactPedido";
            this.ReturnPanel.RectBottom = false;
            this.ReturnPanel.RectLeft = false;
            this.ReturnPanel.RectRight = false;
            this.ReturnPanel.RectTop = true;
            this.ReturnPanel.Size = new System.Drawing.Size(98, 47);
            this.ReturnPanel.TabIndex = 69;
            this.ReturnPanel.Text = "FACTURAR";
            this.ReturnPanel.TextTranslated.AddRange(new string[]
            {
                "BILLING"
            });
            this.ReturnPanel.UseVisualStyleBackColor = false;
            this.ReturnPanel.Click += new System.EventHandler(this.OnCheckoutClick);
            // 
            // frameControles
            // 
            this.CategoryPanel.BackColor = System.Drawing.Color.White;
            this.CategoryPanel.Controls.Add(this.OrdersButton);
            this.CategoryPanel.Controls.Add(this.ChangePaymentMenu);
            this.CategoryPanel.Controls.Add(this.ExtPriceButtons);
            this.CategoryPanel.Controls.Add(this.AbonoCardMenu);
            this.CategoryPanel.Controls.Add(this.AbonoMenu);
            this.CategoryPanel.Controls.Add(this.PackButtons);
            this.CategoryPanel.Controls.Add(this.comoPanel);
            this.CategoryPanel.Controls.Add(this.TaxComboBox);
            this.CategoryPanel.Controls.Add(this.minimizeButton);
            this.CategoryPanel.Controls.Add(this.scrollUpButton);
            this.CategoryPanel.Controls.Add(this.exitButton);
            this.CategoryPanel.Controls.Add(this.scrollDownButton);
            this.CategoryPanel.Controls.Add(this.ChangePriceButtons);
            this.CategoryPanel.Controls.Add(this.numericBaseCategory);
            this.CategoryPanel.Controls.Add(this.ProductButton);
            this.CategoryPanel.Controls.Add(this.PreviousPanel);
            this.CategoryPanel.Controls.Add(this.accountCategory);
            this.CategoryPanel.Controls.Add(this.ArchiveButtons);
            this.CategoryPanel.Controls.Add(this.InvoiceButtons);
            this.CategoryPanel.Controls.Add(this.TableButton);
            this.CategoryPanel.Controls.Add(this.sellerLabel);
            this.CategoryPanel.Controls.Add(this.cardButtons);
            this.CategoryPanel.Controls.Add(this.PaymentMenu);
            this.CategoryPanel.Controls.Add(this.sellerIconLabel);
            this.CategoryPanel.Controls.Add(this.scanTextButton);
            this.CategoryPanel.Controls.Add(this.promoPanel);
            this.CategoryPanel.Controls.Add(this.InputBox2);
            this.CategoryPanel.Controls.Add(this.AmountInput);
            this.CategoryPanel.Controls.Add(this.ModeComboBox);
            this.CategoryPanel.Controls.Add(this.overlayPanel);
            this.CategoryPanel.Controls.Add(this.productsPanel);
            this.CategoryPanel.Controls.Add(this.SellerButton);
            this.CategoryPanel.Controls.Add(this.SerialButton);
            this.CategoryPanel.Controls.Add(this.RechargeCodeBox);
            this.CategoryPanel.Controls.Add(this.DescriptionLabel);
            this.CategoryPanel.Controls.Add(this.panelBackLabel);
            this.CategoryPanel.Controls.Add(this.hiddenScanButton);
            this.CategoryPanel.Font = new Font("Homizio",
            8.25F);
            this.CategoryPanel.ForeColor = System.Drawing.Color.Yellow;
            this.CategoryPanel.Location = new System.Drawing.Point(483, 0);
            this.CategoryPanel.Name = "frameControles";
            this.CategoryPanel.Size = new System.Drawing.Size(541, 730);
            this.CategoryPanel.TabIndex = 75;
            this.CategoryPanel.Text = "Código Producto";
            // 
            // panelPedidos
            // 
            this.OrdersButton.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.OrdersButton.BackColor = System.Drawing.Color.White;
            this.OrdersButton.Code = "***PEDIDOS***";
            this.OrdersButton.Description = "Pagos";
            this.OrdersButton.Entrada = null;
            this.OrdersButton.Location = new System.Drawing.Point(10, 47);
            this.OrdersButton.Name = "panelPedidos";
            this.OrdersButton.ShowCode = false;
            this.OrdersButton.ShowMonto = false;
            this.OrdersButton.Size = new System.Drawing.Size(485, 669);
            this.OrdersButton.TabIndex = 134;
            this.OrdersButton.Visible = false;
            // 
            // panelChangePayment
            // 
            this.ChangePaymentMenu.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.ChangePaymentMenu.BackColor = System.Drawing.Color.White;
            this.ChangePaymentMenu.Code = "***CHANGEPAYMENT***";
            this.ChangePaymentMenu.Description = "Pagos";
            this.ChangePaymentMenu.Entrada = null;
            this.ChangePaymentMenu.Location = new System.Drawing.Point(10, 47);
            this.ChangePaymentMenu.Name = "panelChangePayment";
            this.ChangePaymentMenu.ShowCode = false;
            this.ChangePaymentMenu.ShowMonto = false;
            this.ChangePaymentMenu.Size = new System.Drawing.Size(485, 669);
            this.ChangePaymentMenu.TabIndex = 133;
            this.ChangePaymentMenu.Visible = false;
            // 
            // panelChangeExtPrice
            // 
            this.ExtPriceButtons.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.ExtPriceButtons.BackColor = System.Drawing.Color.White;
            this.ExtPriceButtons.Code = "***CHANGEEXTPRICE***";
            this.ExtPriceButtons.Description = "Abono";
            this.ExtPriceButtons.Entrada = null;
            this.ExtPriceButtons.Location = new System.Drawing.Point(10, 47);
            this.ExtPriceButtons.Name = "panelChangeExtPrice";
            this.ExtPriceButtons.ShowCode = false;
            this.ExtPriceButtons.ShowMonto = false;
            this.ExtPriceButtons.Size = new System.Drawing.Size(485, 669);
            this.ExtPriceButtons.TabIndex = 132;
            this.ExtPriceButtons.Visible = false;
            // 
            // panelAbonoCard
            // 
            this.AbonoCardMenu.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.AbonoCardMenu.BackColor = System.Drawing.Color.White;
            this.AbonoCardMenu.Code = "***ABONOTARJETAS***";
            this.AbonoCardMenu.Description = "Abono";
            this.AbonoCardMenu.Entrada = null;
            this.AbonoCardMenu.Location = new System.Drawing.Point(10, 47);
            this.AbonoCardMenu.Name = "panelAbonoCard";
            this.AbonoCardMenu.ShowCode = false;
            this.AbonoCardMenu.ShowMonto = false;
            this.AbonoCardMenu.Size = new System.Drawing.Size(485, 669);
            this.AbonoCardMenu.TabIndex = 130;
            this.AbonoCardMenu.Visible = false;
            // 
            // panelAbono
            // 
            this.AbonoMenu.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.AbonoMenu.BackColor = System.Drawing.Color.White;
            this.AbonoMenu.Code = "***ABONO***";
            this.AbonoMenu.Description = "Abono";
            this.AbonoMenu.Entrada = null;
            this.AbonoMenu.Location = new System.Drawing.Point(10, 47);
            this.AbonoMenu.Name = "panelAbono";
            this.AbonoMenu.ShowCode = false;
            this.AbonoMenu.ShowMonto = false;
            this.AbonoMenu.Size = new System.Drawing.Size(485, 669);
            this.AbonoMenu.TabIndex = 129;
            this.AbonoMenu.Visible = false;
            // 
            // panelEmpaques
            // 
            this.PackButtons.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.PackButtons.BackColor = System.Drawing.Color.White;
            this.PackButtons.Code = "***PACK***";
            this.PackButtons.Description = "Cambiar Precio";
            this.PackButtons.Entrada = null;
            this.PackButtons.Location = new System.Drawing.Point(10, 47);
            this.PackButtons.Name = "panelEmpaques";
            this.PackButtons.ShowCode = false;
            this.PackButtons.ShowMonto = false;
            this.PackButtons.Size = new System.Drawing.Size(485, 669);
            this.PackButtons.TabIndex = 128;
            this.PackButtons.Visible = false;
            this.PackButtons.Paint +=
                new System.Windows.Forms.PaintEventHandler(this.PaintFooter);
            // 
            // panelComo
            // 
            this.comoPanel.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.comoPanel.BackColor = System.Drawing.Color.White;
            this.comoPanel.Code = "***COMO***";
            this.comoPanel.Description = "Cambiar Precio";
            this.comoPanel.Entrada = null;
            this.comoPanel.Location = new System.Drawing.Point(10, 47);
            this.comoPanel.Name = "panelComo";
            this.comoPanel.ShowCode = false;
            this.comoPanel.ShowMonto = false;
            this.comoPanel.Size = new System.Drawing.Size(485, 669);
            this.comoPanel.TabIndex = 127;
            this.comoPanel.Visible = false;
            this.comoPanel.Paint +=
                new System.Windows.Forms.PaintEventHandler(this.PaintHeader);
            // 
            // panelTaxMode
            // 
            this.TaxComboBox.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.TaxComboBox.BackColor = System.Drawing.Color.White;
            this.TaxComboBox.Code = "***TAXMODE***";
            this.TaxComboBox.Description = "Cambiar Precio";
            this.TaxComboBox.Entrada = null;
            this.TaxComboBox.Location = new System.Drawing.Point(10, 47);
            this.TaxComboBox.Name = "panelTaxMode";
            this.TaxComboBox.ShowCode = false;
            this.TaxComboBox.ShowMonto = false;
            this.TaxComboBox.Size = new System.Drawing.Size(485, 669);
            this.TaxComboBox.TabIndex = 126;
            this.TaxComboBox.Visible = false;
            // 
            // btnMinimize
            // 
            this.minimizeButton.BackColor = System.Drawing.Color.FromArgb(152, 152, 182);
            this.minimizeButton.FlatAppearance.BorderSize = 0;
            this.minimizeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.minimizeButton.Image =
                (((System.Drawing.Image)
                      (DorriNix.ResourcesBraviro.
                           UI_ButtonMin)));
            this.minimizeButton.Location = new System.Drawing.Point(461, 9);
            this.minimizeButton.Name = "btnMinimize";
            this.minimizeButton.RectBottom = false;
            this.minimizeButton.RectLeft = false;
            this.minimizeButton.RectRight = false;
            this.minimizeButton.RectTop = false;
            this.minimizeButton.Size = new System.Drawing.Size(32, 32);
            this.minimizeButton.TabIndex = 106;
            this.minimizeButton.UseVisualStyleBackColor = false;
            this.minimizeButton.Click += new System.EventHandler(this.OpenMainMenu);
            // 
            // btnSeeUp
            // 
            this.scrollUpButton.BackColor = System.Drawing.Color.White;
            this.scrollUpButton.BackgroundImageLayout =
                System.Windows.Forms.ImageLayout.Stretch;
            this.scrollUpButton.FlatAppearance.BorderSize = 0;
            this.scrollUpButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.scrollUpButton.ForeColor = System.Drawing.SystemColors.ActiveBorder;
            this.scrollUpButton.Image =
                (((System.Drawing.Image)
                      (DorriNix.ResourcesBraviro.
                           UI_ButtonArrow)));
            this.scrollUpButton.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.scrollUpButton.Location = new System.Drawing.Point(496, 53);
            this.scrollUpButton.Name = "btnSeeUp";
            this.scrollUpButton.RectBottom = false;
            this.scrollUpButton.RectLeft = false;
            this.scrollUpButton.RectRight = false;
            this.scrollUpButton.RectTop = false;
            this.scrollUpButton.Size = new System.Drawing.Size(42, 25);
            this.scrollUpButton.TabIndex = 106;
            this.scrollUpButton.UseVisualStyleBackColor = false;
            this.scrollUpButton.Click += new System.EventHandler(this.HandleScrollDown);
            // 
            // btnExit
            // 
            this.exitButton.BackColor = System.Drawing.Color.FromArgb(152, 152, 182);
            this.exitButton.FlatAppearance.BorderSize = 0;
            this.exitButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.exitButton.ForeColor = System.Drawing.Color.Khaki;
            this.exitButton.Image =
                (((System.Drawing.Image)
                      (DorriNix.ResourcesBraviro.
                           UI_ButtonExit)));
            this.exitButton.Location = new System.Drawing.Point(499, 9);
            this.exitButton.Name = "btnExit";
            this.exitButton.RectBottom = false;
            this.exitButton.RectLeft = false;
            this.exitButton.RectRight = false;
            this.exitButton.RectTop = false;
            this.exitButton.Size = new System.Drawing.Size(32, 32);
            this.exitButton.TabIndex = 106;
            this.exitButton.UseVisualStyleBackColor = false;
            this.exitButton.Click += new System.EventHandler(this.HandleClose);
            // 
            // btnSeeDown
            // 
            this.scrollDownButton.BackColor = System.Drawing.Color.White;
            this.scrollDownButton.BackgroundImageLayout =
                System.Windows.Forms.ImageLayout.Stretch;
            this.scrollDownButton.FlatAppearance.BorderSize = 0;
            this.scrollDownButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.scrollDownButton.ForeColor = System.Drawing.SystemColors.ActiveBorder;
            this.scrollDownButton.Image =
                (((System.Drawing.Image)
                      (DorriNix.ResourcesBraviro.
                           UI_ButtonArrowDown)));
            this.scrollDownButton.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.scrollDownButton.Location = new System.Drawing.Point(496, 679);
            this.scrollDownButton.Name = "btnSeeDown";
            this.scrollDownButton.RectBottom = false;
            this.scrollDownButton.RectLeft = false;
            this.scrollDownButton.RectRight = false;
            this.scrollDownButton.RectTop = false;
            this.scrollDownButton.Size = new System.Drawing.Size(42, 25);
            this.scrollDownButton.TabIndex = 106;
            this.scrollDownButton.UseVisualStyleBackColor = false;
            this.scrollDownButton.Click += new System.EventHandler(this.HandleScrollUp);
            // 
            // panelChangePrice
            // 
            this.ChangePriceButtons.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.ChangePriceButtons.BackColor = System.Drawing.Color.White;
            this.ChangePriceButtons.Code = "***CHANGEPRICE***";
            this.ChangePriceButtons.Description = "Cambiar Precio";
            this.ChangePriceButtons.Entrada = null;
            this.ChangePriceButtons.Location = new System.Drawing.Point(10, 47);
            this.ChangePriceButtons.Name = "panelChangePrice";
            this.ChangePriceButtons.ShowCode = false;
            this.ChangePriceButtons.ShowMonto = false;
            this.ChangePriceButtons.Size = new System.Drawing.Size(485, 669);
            this.ChangePriceButtons.TabIndex = 109;
            this.ChangePriceButtons.Visible = false;
            // 
            // panelNumeric
            // 
            this.numericBaseCategory.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.numericBaseCategory.BackColor = System.Drawing.Color.White;
            this.numericBaseCategory.Code = "***NUMERIC***";
            this.numericBaseCategory.Controls.Add(this.defaultStrongLabel);
            this.numericBaseCategory.Controls.Add(this.defaultLabel);
            this.numericBaseCategory.Controls.Add(this.toolbarPanel);
            this.numericBaseCategory.Description = "";
            this.numericBaseCategory.Entrada = null;
            this.numericBaseCategory.Location = new System.Drawing.Point(10, 47);
            this.numericBaseCategory.Name = "panelNumeric";
            this.numericBaseCategory.ShowCode = false;
            this.numericBaseCategory.ShowMonto = true;
            this.numericBaseCategory.Size = new System.Drawing.Size(485, 669);
            this.numericBaseCategory.TabIndex = 65;
            this.numericBaseCategory.Visible = false;
            // 
            // lblDefaultStrong
            // 
            this.defaultStrongLabel.Font = new Font("Homizio",
            9.75F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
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
            this.defaultLabel.Font = new Font("Homizio",
            9F,
            System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.defaultLabel.ForeColor = System.Drawing.Color.DimGray;
            this.defaultLabel.Location = new System.Drawing.Point(13, 90);
            this.defaultLabel.Name = "lblDefault";
            this.defaultLabel.Size = new System.Drawing.Size(153, 19);
            this.defaultLabel.TabIndex = 65;
            this.defaultLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnDefault
            // 
            this.toolbarPanel.BackColor = System.Drawing.Color.FromArgb(182, 207, 248);
            this.toolbarPanel.BackgroundImageLayout =
                System.Windows.Forms.ImageLayout.Stretch;
            this.toolbarPanel.FlatAppearance.BorderSize = 0;
            this.toolbarPanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.toolbarPanel.Font = new Font("Homizio",
            12F,
            System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.toolbarPanel.ForeColor = System.Drawing.Color.Black;
            this.toolbarPanel.Location = new System.Drawing.Point(6, 6);
            this.toolbarPanel.Name = "btnDefault";
            this.toolbarPanel.RectBottom = false;
            this.toolbarPanel.RectLeft = false;
            this.toolbarPanel.RectRight = false;
            this.toolbarPanel.RectTop = false;
            this.toolbarPanel.Size = new System.Drawing.Size(147, 120);
            this.toolbarPanel.TabIndex = 64;
            this.toolbarPanel.Text = "1";
            this.toolbarPanel.UseVisualStyleBackColor = false;
            this.toolbarPanel.Visible = false;
            // 
            // panelSearchProd
            // 
            this.ProductButton.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.ProductButton.BackColor = System.Drawing.Color.White;
            this.ProductButton.Code = "***PRODUCTOS***";
            this.ProductButton.Description = "Productos";
            this.ProductButton.Entrada = null;
            this.ProductButton.Location = new System.Drawing.Point(10, 47);
            this.ProductButton.Name = "panelSearchProd";
            this.ProductButton.ShowCode = true;
            this.ProductButton.ShowMonto = false;
            this.ProductButton.Size = new System.Drawing.Size(485, 669);
            this.ProductButton.TabIndex = 117;
            this.ProductButton.Visible = false;
            // 
            // panelSeats
            // 
            this.PreviousPanel.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.PreviousPanel.BackColor = System.Drawing.Color.White;
            this.PreviousPanel.Code = "***SEATS***";
            this.PreviousPanel.Description = "# Comensales";
            this.PreviousPanel.Entrada = null;
            this.PreviousPanel.Location = new System.Drawing.Point(10, 47);
            this.PreviousPanel.Name = "panelSeats";
            this.PreviousPanel.ShowCode = false;
            this.PreviousPanel.ShowMonto = false;
            this.PreviousPanel.Size = new System.Drawing.Size(485, 669);
            this.PreviousPanel.TabIndex = 118;
            this.PreviousPanel.Visible = false;
            // 
            // panelCurrencies
            // 
            this.accountCategory.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.accountCategory.BackColor = System.Drawing.Color.White;
            this.accountCategory.Code = "***CURRENCIES***";
            this.accountCategory.Description = "Tipo de Cambio";
            this.accountCategory.Entrada = null;
            this.accountCategory.Location = new System.Drawing.Point(10, 47);
            this.accountCategory.Name = "panelCurrencies";
            this.accountCategory.ShowCode = false;
            this.accountCategory.ShowMonto = false;
            this.accountCategory.Size = new System.Drawing.Size(485, 669);
            this.accountCategory.TabIndex = 121;
            this.accountCategory.Visible = false;
            // 
            // panelArchivos
            // 
            this.ArchiveButtons.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.ArchiveButtons.BackColor = System.Drawing.Color.White;
            this.ArchiveButtons.Code = "***ARCHIVOS***";
            this.ArchiveButtons.Description = "Cargar Factura";
            this.ArchiveButtons.Entrada = null;
            this.ArchiveButtons.Location = new System.Drawing.Point(10, 47);
            this.ArchiveButtons.Name = "panelArchivos";
            this.ArchiveButtons.ShowCode = false;
            this.ArchiveButtons.ShowMonto = false;
            this.ArchiveButtons.Size = new System.Drawing.Size(485, 669);
            this.ArchiveButtons.TabIndex = 120;
            this.ArchiveButtons.Visible = false;
            // 
            // panelFacturas
            // 
            this.InvoiceButtons.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.InvoiceButtons.BackColor = System.Drawing.Color.White;
            this.InvoiceButtons.Code = "***FACTURAS***";
            this.InvoiceButtons.Description = "Facturas";
            this.InvoiceButtons.Entrada = null;
            this.InvoiceButtons.Location = new System.Drawing.Point(10, 47);
            this.InvoiceButtons.Name = "panelFacturas";
            this.InvoiceButtons.ShowCode = false;
            this.InvoiceButtons.ShowMonto = false;
            this.InvoiceButtons.Size = new System.Drawing.Size(485, 669);
            this.InvoiceButtons.TabIndex = 116;
            this.InvoiceButtons.Visible = false;
            // 
            // panelMesa
            // 
            this.TableButton.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.TableButton.BackColor = System.Drawing.Color.White;
            this.TableButton.Code = "***MESAS***";
            this.TableButton.Description = "# Mesa";
            this.TableButton.Entrada = null;
            this.TableButton.Location = new System.Drawing.Point(10, 47);
            this.TableButton.Name = "panelMesa";
            this.TableButton.ShowCode = true;
            this.TableButton.ShowMonto = false;
            this.TableButton.Size = new System.Drawing.Size(485, 669);
            this.TableButton.TabIndex = 116;
            this.TableButton.Visible = false;
            // 
            // labelSeller
            // 
            this.sellerLabel.BackColor = System.Drawing.Color.FromArgb(140, 198, 63);
            this.sellerLabel.Font = new Font("Homizio",
            12F);
            this.sellerLabel.ForeColor = System.Drawing.Color.White;
            this.sellerLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sellerLabel.Location = new System.Drawing.Point(48, 8);
            this.sellerLabel.Name = "labelSeller";
            this.sellerLabel.Size = new System.Drawing.Size(103, 32);
            this.sellerLabel.TabIndex = 66;
            this.sellerLabel.Text = "Vendedor";
            this.sellerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelTarjeta
            // 
            this.cardButtons.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.cardButtons.BackColor = System.Drawing.Color.White;
            this.cardButtons.Code = "***TARJETAS***";
            this.cardButtons.Description = "TARJETAS";
            this.cardButtons.Entrada = null;
            this.cardButtons.Location = new System.Drawing.Point(10, 47);
            this.cardButtons.Name = "panelTarjeta";
            this.cardButtons.ShowCode = false;
            this.cardButtons.ShowMonto = false;
            this.cardButtons.Size = new System.Drawing.Size(485, 669);
            this.cardButtons.TabIndex = 108;
            this.cardButtons.Visible = false;
            // 
            // panelPayment
            // 
            this.PaymentMenu.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.PaymentMenu.BackColor = System.Drawing.Color.White;
            this.PaymentMenu.Code = "***PAYMENT***";
            this.PaymentMenu.Description = "Pagos";
            this.PaymentMenu.Entrada = null;
            this.PaymentMenu.Location = new System.Drawing.Point(10, 47);
            this.PaymentMenu.Name = "panelPayment";
            this.PaymentMenu.ShowCode = false;
            this.PaymentMenu.ShowMonto = false;
            this.PaymentMenu.Size = new System.Drawing.Size(485, 669);
            this.PaymentMenu.TabIndex = 72;
            this.PaymentMenu.Visible = false;
            // 
            // kLabel8
            // 
            this.sellerIconLabel.BackColor = System.Drawing.Color.FromArgb(140, 198, 63);
            this.sellerIconLabel.Font = new Font("Homizio",
            12F);
            this.sellerIconLabel.ForeColor = System.Drawing.Color.White;
            this.sellerIconLabel.Image =
                (((System.Drawing.Image)
                      (DorriNix.ResourcesBraviro.
                           UI_ButtonSeller)));
            this.sellerIconLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sellerIconLabel.Location = new System.Drawing.Point(16, 8);
            this.sellerIconLabel.Name = "kLabel8";
            this.sellerIconLabel.Size = new System.Drawing.Size(135, 32);
            this.sellerIconLabel.TabIndex = 66;
            this.sellerIconLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnScanText
            // 
            this.scanTextButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.scanTextButton.Location = new System.Drawing.Point(32, 17);
            this.scanTextButton.Name = "btnScanText";
            this.scanTextButton.RectBottom = false;
            this.scanTextButton.RectLeft = false;
            this.scanTextButton.RectRight = false;
            this.scanTextButton.RectTop = false;
            this.scanTextButton.Size = new System.Drawing.Size(12, 9);
            this.scanTextButton.TabIndex = 107;
            this.scanTextButton.Text = "button1";
            this.scanTextButton.UseVisualStyleBackColor = true;
            this.scanTextButton.Click += new System.EventHandler(this.OnSearchEnter);
            // 
            // panelPromos
            // 
            this.promoPanel.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.promoPanel.BackColor = System.Drawing.Color.White;
            this.promoPanel.Code = "***PROMO***";
            this.promoPanel.Description = "";
            this.promoPanel.Entrada = null;
            this.promoPanel.Location = new System.Drawing.Point(10, 47);
            this.promoPanel.Name = "panelPromos";
            this.promoPanel.ShowCode = true;
            this.promoPanel.ShowMonto = false;
            this.promoPanel.Size = new System.Drawing.Size(485, 669);
            this.promoPanel.TabIndex = 125;
            this.promoPanel.Visible = false;
            // 
            // coderEntry
            // 
            this.InputBox2.AutoSize = true;
            this.InputBox2.BackColor = System.Drawing.Color.White;
            this.InputBox2.LabelBackColor = System.Drawing.Color.FromArgb(241, 90, 36);
            this.InputBox2.LabelText = "Código:";
            this.InputBox2.Location = new System.Drawing.Point(284, 8);
            this.InputBox2.Margin = new System.Windows.Forms.Padding(0);
            this.InputBox2.MaximumSize = new System.Drawing.Size(168, 32);
            this.InputBox2.Name = "coderEntry";
            this.InputBox2.Size = new System.Drawing.Size(168, 32);
            this.InputBox2.TabIndex = 122;
            this.InputBox2.TextBackColor = System.Drawing.Color.FromArgb(246,
            155,
            122);
            this.InputBox2.TextReadOnly = false;
            this.InputBox2.ValueText = "";
            // 
            // coderValue
            // 
            this.AmountInput.AutoSize = true;
            this.AmountInput.BackColor = System.Drawing.Color.White;
            this.AmountInput.LabelBackColor = System.Drawing.Color.FromArgb(41, 171, 226);
            this.AmountInput.LabelText = "Monto:";
            this.AmountInput.Location = new System.Drawing.Point(284, 8);
            this.AmountInput.Margin = new System.Windows.Forms.Padding(0);
            this.AmountInput.MaximumSize = new System.Drawing.Size(168, 32);
            this.AmountInput.Name = "coderValue";
            this.AmountInput.Size = new System.Drawing.Size(168, 32);
            this.AmountInput.TabIndex = 123;
            this.AmountInput.TextBackColor = System.Drawing.Color.FromArgb(156,
            221,
            255);
            this.AmountInput.TextReadOnly = true;
            this.AmountInput.ValueText = "";
            // 
            // panelFacturaStyle
            // 
            this.ModeComboBox.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.ModeComboBox.BackColor = System.Drawing.Color.White;
            this.ModeComboBox.Code = "***FACSTYLE***";
            this.ModeComboBox.Description = "";
            this.ModeComboBox.Entrada = null;
            this.ModeComboBox.Location = new System.Drawing.Point(10, 47);
            this.ModeComboBox.Name = "panelFacturaStyle";
            this.ModeComboBox.ShowCode = true;
            this.ModeComboBox.ShowMonto = false;
            this.ModeComboBox.Size = new System.Drawing.Size(485, 669);
            this.ModeComboBox.TabIndex = 124;
            this.ModeComboBox.Visible = false;
            // 
            // braviroPanelStop
            // 
            this.overlayPanel.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.overlayPanel.BackColor = System.Drawing.Color.White;
            this.overlayPanel.Code = "***STOP***";
            this.overlayPanel.Description = "Seleccione ";
            this.overlayPanel.Entrada = null;
            this.overlayPanel.Location = new System.Drawing.Point(10, 47);
            this.overlayPanel.Name = "braviroPanelStop";
            this.overlayPanel.ShowCode = false;
            this.overlayPanel.ShowMonto = false;
            this.overlayPanel.Size = new System.Drawing.Size(485, 669);
            this.overlayPanel.TabIndex = 116;
            // 
            // panelProducts
            // 
            this.productsPanel.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.productsPanel.BackColor = System.Drawing.Color.White;
            this.productsPanel.Code = "FOLDER::0";
            this.productsPanel.Description = "Menú";
            this.productsPanel.Entrada = null;
            this.productsPanel.Location = new System.Drawing.Point(10, 47);
            this.productsPanel.Name = "panelProducts";
            this.productsPanel.ShowCode = true;
            this.productsPanel.ShowMonto = false;
            this.productsPanel.Size = new System.Drawing.Size(485, 669);
            this.productsPanel.TabIndex = 70;
            this.productsPanel.Visible = false;
            // 
            // panelVendedores
            // 
            this.SellerButton.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.SellerButton.BackColor = System.Drawing.Color.White;
            this.SellerButton.Code = "***SELLER***";
            this.SellerButton.Description = "Vendedores";
            this.SellerButton.Entrada = null;
            this.SellerButton.Location = new System.Drawing.Point(10, 47);
            this.SellerButton.Name = "panelVendedores";
            this.SellerButton.ShowCode = true;
            this.SellerButton.ShowMonto = false;
            this.SellerButton.Size = new System.Drawing.Size(485, 669);
            this.SellerButton.TabIndex = 71;
            this.SellerButton.Visible = false;
            // 
            // panelServers
            // 
            this.SerialButton.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.SerialButton.BackColor = System.Drawing.Color.White;
            this.SerialButton.Code = "***SERVER***";
            this.SerialButton.Description = "Servidores";
            this.SerialButton.Entrada = null;
            this.SerialButton.Location = new System.Drawing.Point(10, 47);
            this.SerialButton.Name = "panelServers";
            this.SerialButton.ShowCode = false;
            this.SerialButton.ShowMonto = false;
            this.SerialButton.Size = new System.Drawing.Size(485, 669);
            this.SerialButton.TabIndex = 71;
            this.SerialButton.Visible = false;
            // 
            // panelRecargaMode
            // 
            this.RechargeCodeBox.AccessibleRole =
                System.Windows.Forms.AccessibleRole.Pane;
            this.RechargeCodeBox.BackColor = System.Drawing.Color.White;
            this.RechargeCodeBox.Code = "***RECARGAMODE***";
            this.RechargeCodeBox.Description = "Abono";
            this.RechargeCodeBox.Entrada = null;
            this.RechargeCodeBox.Location = new System.Drawing.Point(10, 47);
            this.RechargeCodeBox.Name = "panelRecargaMode";
            this.RechargeCodeBox.ShowCode = false;
            this.RechargeCodeBox.ShowMonto = false;
            this.RechargeCodeBox.Size = new System.Drawing.Size(485, 669);
            this.RechargeCodeBox.TabIndex = 131;
            this.RechargeCodeBox.Visible = false;
            // 
            // labelPanel
            // 
            this.DescriptionLabel.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.DescriptionLabel.Font = new Font("Homizio",
            12F);
            this.DescriptionLabel.ForeColor = System.Drawing.Color.White;
            this.DescriptionLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.DescriptionLabel.Location = new System.Drawing.Point(170, 8);
            this.DescriptionLabel.Name = "labelPanel";
            this.DescriptionLabel.Size = new System.Drawing.Size(106, 32);
            this.DescriptionLabel.TabIndex = 66;
            this.DescriptionLabel.Text = "Panel";
            this.DescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // kLabel10
            // 
            this.panelBackLabel.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.panelBackLabel.Font = new Font("Homizio",
            12F);
            this.panelBackLabel.ForeColor = System.Drawing.Color.White;
            this.panelBackLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.panelBackLabel.Location = new System.Drawing.Point(159, 8);
            this.panelBackLabel.Name = "kLabel10";
            this.panelBackLabel.Size = new System.Drawing.Size(117, 32);
            this.panelBackLabel.TabIndex = 66;
            this.panelBackLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // kButton1
            // 
            this.hiddenScanButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.hiddenScanButton.Location = new System.Drawing.Point(187, 17);
            this.hiddenScanButton.Name = "kButton1";
            this.hiddenScanButton.RectBottom = false;
            this.hiddenScanButton.RectLeft = false;
            this.hiddenScanButton.RectRight = false;
            this.hiddenScanButton.RectTop = false;
            this.hiddenScanButton.Size = new System.Drawing.Size(12, 9);
            this.hiddenScanButton.TabIndex = 107;
            this.hiddenScanButton.Text = "button1";
            this.hiddenScanButton.UseVisualStyleBackColor = true;
            this.hiddenScanButton.Click += new System.EventHandler(this.OnSearchEnter);
            // 
            // chkShowAllBraviroButtons
            // 
            this.itemModeToggle.AutoSize = true;
            this.itemModeToggle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.itemModeToggle.Font = new Font("Homizio",
            9.75F,
            System.Drawing.FontStyle.Bold);
            this.itemModeToggle.ForeColor = System.Drawing.Color.White;
            this.itemModeToggle.Location = new System.Drawing.Point(11, 19);
            this.itemModeToggle.Name = "chkShowAllBraviroButtons";
            this.itemModeToggle.Size = new System.Drawing.Size(97, 19);
            this.itemModeToggle.TabIndex = 115;
            this.itemModeToggle.Text = "Mostrar Todos";
            this.itemModeToggle.TextTranslated.AddRange(new string[]
            {
                "Show All"
            });
            this.itemModeToggle.UseVisualStyleBackColor = true;
            this.itemModeToggle.CheckedChanged += new System.EventHandler(this.OnPriceEditToggled);
            // 
            // chkMoveBraviroButton
            // 
            this.editPriceToggle.AutoSize = true;
            this.editPriceToggle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.editPriceToggle.Font = new Font("Homizio",
            9.75F,
            System.Drawing.FontStyle.Bold);
            this.editPriceToggle.ForeColor = System.Drawing.Color.White;
            this.editPriceToggle.Location = new System.Drawing.Point(11, 19);
            this.editPriceToggle.Name = "chkMoveBraviroButton";
            this.editPriceToggle.Size = new System.Drawing.Size(89, 19);
            this.editPriceToggle.TabIndex = 115;
            this.editPriceToggle.Text = "Mover Butón";
            this.editPriceToggle.TextTranslated.AddRange(new string[]
            {
                "Move Button"
            });
            this.editPriceToggle.UseVisualStyleBackColor = true;
            this.editPriceToggle.CheckedChanged += new System.EventHandler(this.ValidateEditPrice);
            // 
            // chkHideBraviroButton
            // 
            this.multiSelectToggle.AutoSize = true;
            this.multiSelectToggle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.multiSelectToggle.Font = new Font("Homizio",
            9.75F,
            System.Drawing.FontStyle.Bold);
            this.multiSelectToggle.ForeColor = System.Drawing.Color.White;
            this.multiSelectToggle.Location = new System.Drawing.Point(11, 19);
            this.multiSelectToggle.Name = "chkHideBraviroButton";
            this.multiSelectToggle.Size = new System.Drawing.Size(95, 19);
            this.multiSelectToggle.TabIndex = 115;
            this.multiSelectToggle.Text = "Ocultar Butón";
            this.multiSelectToggle.TextTranslated.AddRange(new string[]
            {
                "Hide Button"
            });
            this.multiSelectToggle.UseVisualStyleBackColor = true;
            this.multiSelectToggle.CheckedChanged += new System.EventHandler(this.OnMultiSelectChanged);
            // 
            // frameEditItem
            // 
            this.FrontPanel.AutoSizeMode =
                System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.FrontPanel.Controls.Add(this.ActionBar);
            this.FrontPanel.Controls.Add(this.EditButton);
            this.FrontPanel.Controls.Add(this.assignSeatsButton);
            this.FrontPanel.Controls.Add(this.ConfirmButton);
            this.FrontPanel.Controls.Add(this.removeItemButton);
            this.FrontPanel.Controls.Add(this.TaxPanel);
            this.FrontPanel.Controls.Add(this.DeleteButton);
            this.FrontPanel.Controls.Add(this.ActionPanel);
            this.FrontPanel.Controls.Add(this.CancelButton);
            this.FrontPanel.Font = new Font("Homizio",
            14F,
            System.Drawing.FontStyle.Bold);
            this.FrontPanel.ForeColor = System.Drawing.Color.Yellow;
            this.FrontPanel.Location = new System.Drawing.Point(0, 0);
            this.FrontPanel.Name = "frameEditItem";
            this.FrontPanel.Size = new System.Drawing.Size(480, 113);
            this.FrontPanel.TabIndex = 74;
            this.FrontPanel.Text = "Editar Item";
            this.FrontPanel.Visible = false;
            // 
            // btnBackToFactureMode
            // 
            this.ActionBar.BackColor = System.Drawing.Color.FromArgb(241, 90, 36);
            this.ActionBar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ActionBar.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.ActionBar.ForeColor = System.Drawing.Color.White;
            this.ActionBar.Location = new System.Drawing.Point(369, 9);
            this.ActionBar.Name = "btnBackToFactureMode";
            this.ActionBar.RectBottom = true;
            this.ActionBar.RectLeft = false;
            this.ActionBar.RectRight = false;
            this.ActionBar.RectTop = false;
            this.ActionBar.Size = new System.Drawing.Size(97, 47);
            this.ActionBar.TabIndex = 69;
            this.ActionBar.Text = "VOLVER";
            this.ActionBar.UseVisualStyleBackColor = false;
            this.ActionBar.Click += new System.EventHandler(this.OnActionClick);
            // 
            // btnDescuento
            // 
            this.EditButton.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
            this.EditButton.FlatAppearance.MouseDownBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.EditButton.FlatAppearance.MouseOverBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.EditButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.EditButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.EditButton.ForeColor = System.Drawing.Color.White;
            this.EditButton.Location = new System.Drawing.Point(8, 9);
            this.EditButton.Name = "btnDescuento";
            this.EditButton.RectBottom = true;
            this.EditButton.RectLeft = false;
            this.EditButton.RectRight = false;
            this.EditButton.RectTop = false;
            this.EditButton.Size = new System.Drawing.Size(85, 47);
            this.EditButton.TabIndex = 69;
            this.EditButton.Text = "DESC. \r\nPARCIAL";
            this.EditButton.UseVisualStyleBackColor = false;
            this.EditButton.Click += new System.EventHandler(this.HandleDiscount);
            // 
            // btnAssignSeats
            // 
            this.assignSeatsButton.BackColor = System.Drawing.Color.FromArgb(140, 198, 63);
            this.assignSeatsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.assignSeatsButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.assignSeatsButton.ForeColor = System.Drawing.Color.White;
            this.assignSeatsButton.Location = new System.Drawing.Point(193, 9);
            this.assignSeatsButton.Name = "btnAssignSeats";
            this.assignSeatsButton.RectBottom = false;
            this.assignSeatsButton.RectLeft = false;
            this.assignSeatsButton.RectRight = false;
            this.assignSeatsButton.RectTop = false;
            this.assignSeatsButton.Size = new System.Drawing.Size(85, 47);
            this.assignSeatsButton.TabIndex = 69;
            this.assignSeatsButton.Text = "ASIGNAR COMENSAL";
            this.assignSeatsButton.UseVisualStyleBackColor = false;
            this.assignSeatsButton.Visible = false;
            this.assignSeatsButton.Click += new System.EventHandler(this.ShowOverlay);
            // 
            // btnEditarComanda
            // 
            this.ConfirmButton.BackColor = System.Drawing.Color.FromArgb(209, 156, 7);
            this.ConfirmButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ConfirmButton.Font = new Font("Homizio",
            10F,
            System.Drawing.FontStyle.Bold);
            this.ConfirmButton.ForeColor = System.Drawing.Color.White;
            this.ConfirmButton.Location = new System.Drawing.Point(101, 55);
            this.ConfirmButton.Name = "btnEditarComanda";
            this.ConfirmButton.RectBottom = false;
            this.ConfirmButton.RectLeft = false;
            this.ConfirmButton.RectRight = false;
            this.ConfirmButton.RectTop = true;
            this.ConfirmButton.Size = new System.Drawing.Size(85, 47);
            this.ConfirmButton.TabIndex = 69;
            this.ConfirmButton.Text = "EDITAR COMANDA";
            this.ConfirmButton.UseVisualStyleBackColor = false;
            this.ConfirmButton.Click += new System.EventHandler(this.OnEditComandaClick);
            // 
            // btnRemoveItem
            // 
            this.removeItemButton.BackColor = System.Drawing.Color.FromArgb(241, 90, 36);
            this.removeItemButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.removeItemButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.removeItemButton.ForeColor = System.Drawing.Color.White;
            this.removeItemButton.Location = new System.Drawing.Point(369, 55);
            this.removeItemButton.Name = "btnRemoveItem";
            this.removeItemButton.RectBottom = false;
            this.removeItemButton.RectLeft = false;
            this.removeItemButton.RectRight = false;
            this.removeItemButton.RectTop = true;
            this.removeItemButton.Size = new System.Drawing.Size(97, 47);
            this.removeItemButton.TabIndex = 69;
            this.removeItemButton.Text = "QUITAR\r\nITEM";
            this.removeItemButton.UseVisualStyleBackColor = false;
            this.removeItemButton.Click += new System.EventHandler(this.OnDeleteClick);
            // 
            // btnSetCustomPricePlusTax
            // 
            this.TaxPanel.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
            this.TaxPanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TaxPanel.Font = new Font("Homizio",
            10F,
            System.Drawing.FontStyle.Bold);
            this.TaxPanel.ForeColor = System.Drawing.Color.White;
            this.TaxPanel.Location = new System.Drawing.Point(193, 55);
            this.TaxPanel.Name = "btnSetCustomPricePlusTax";
            this.TaxPanel.RectBottom = false;
            this.TaxPanel.RectLeft = false;
            this.TaxPanel.RectRight = false;
            this.TaxPanel.RectTop = false;
            this.TaxPanel.Size = new System.Drawing.Size(85, 47);
            this.TaxPanel.TabIndex = 69;
            this.TaxPanel.Text = "PRECIO MÁS IMPUESTO";
            this.TaxPanel.UseVisualStyleBackColor = false;
            this.TaxPanel.Click += new System.EventHandler(this.OnNewPriceClick);
            // 
            // btnChangePrice
            // 
            this.DeleteButton.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
            this.DeleteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DeleteButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.DeleteButton.ForeColor = System.Drawing.Color.White;
            this.DeleteButton.Location = new System.Drawing.Point(8, 55);
            this.DeleteButton.Name = "btnChangePrice";
            this.DeleteButton.RectBottom = false;
            this.DeleteButton.RectLeft = false;
            this.DeleteButton.RectRight = false;
            this.DeleteButton.RectTop = true;
            this.DeleteButton.Size = new System.Drawing.Size(85, 47);
            this.DeleteButton.TabIndex = 69;
            this.DeleteButton.Text = "CAMBIAR PRECIO";
            this.DeleteButton.UseVisualStyleBackColor = false;
            this.DeleteButton.Click += new System.EventHandler(this.OnEditPriceClick);
            // 
            // btnExpandItem
            // 
            this.ActionPanel.BackColor = System.Drawing.Color.FromArgb(209, 156, 7);
            this.ActionPanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ActionPanel.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.ActionPanel.ForeColor = System.Drawing.Color.White;
            this.ActionPanel.Location = new System.Drawing.Point(101, 9);
            this.ActionPanel.Name = "btnExpandItem";
            this.ActionPanel.RectBottom = false;
            this.ActionPanel.RectLeft = false;
            this.ActionPanel.RectRight = false;
            this.ActionPanel.RectTop = false;
            this.ActionPanel.Size = new System.Drawing.Size(85, 47);
            this.ActionPanel.TabIndex = 69;
            this.ActionPanel.Text = "EXPANDIR";
            this.ActionPanel.UseVisualStyleBackColor = false;
            this.ActionPanel.Visible = false;
            this.ActionPanel.Click += new System.EventHandler(this.HandleSplitItem);
            // 
            // btnChangeItemAmount
            // 
            this.CancelButton.BackColor = System.Drawing.Color.FromArgb(209, 156, 7);
            this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.CancelButton.ForeColor = System.Drawing.Color.White;
            this.CancelButton.Location = new System.Drawing.Point(101, 9);
            this.CancelButton.Name = "btnChangeItemAmount";
            this.CancelButton.RectBottom = true;
            this.CancelButton.RectLeft = false;
            this.CancelButton.RectRight = false;
            this.CancelButton.RectTop = false;
            this.CancelButton.Size = new System.Drawing.Size(85, 47);
            this.CancelButton.TabIndex = 69;
            this.CancelButton.Text = "CAMBIAR CANTIDAD";
            this.CancelButton.UseVisualStyleBackColor = false;
            this.CancelButton.Click += new System.EventHandler(this.OnQuantityChange);
            // 
            // RefreshTimer
            // 
            this.RefreshTimer.Tick += new System.EventHandler(this.HandleStatusTick);
            // 
            // groupBox13
            // 
            this.showAllGroup.Controls.Add(this.itemModeToggle);
            this.showAllGroup.Location = new System.Drawing.Point(0, 0);
            this.showAllGroup.Name = "groupBox13";
            this.showAllGroup.Size = new System.Drawing.Size(129, 67);
            this.showAllGroup.TabIndex = 120;
            this.showAllGroup.TabStop = false;
            // 
            // groupBox14
            // 
            this.moveButtonGroup.Controls.Add(this.editPriceToggle);
            this.moveButtonGroup.Location = new System.Drawing.Point(127, 0);
            this.moveButtonGroup.Name = "groupBox14";
            this.moveButtonGroup.Size = new System.Drawing.Size(129, 67);
            this.moveButtonGroup.TabIndex = 120;
            this.moveButtonGroup.TabStop = false;
            // 
            // groupBox15
            // 
            this.hideButtonGroup.Controls.Add(this.multiSelectToggle);
            this.hideButtonGroup.Location = new System.Drawing.Point(254, 0);
            this.hideButtonGroup.Name = "groupBox15";
            this.hideButtonGroup.Size = new System.Drawing.Size(129, 67);
            this.hideButtonGroup.TabIndex = 120;
            this.hideButtonGroup.TabStop = false;
            // 
            // lblEstado
            // 
            this.StatusLabel2.Font = new Font("Homizio",
            9.75F,
            System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.StatusLabel2.ForeColor = System.Drawing.Color.FromArgb(156, 221, 255);
            this.StatusLabel2.Location = new System.Drawing.Point(389, 21);
            this.StatusLabel2.Name = "lblEstado";
            this.StatusLabel2.Size = new System.Drawing.Size(141, 19);
            this.StatusLabel2.TabIndex = 127;
            this.StatusLabel2.Text = "En línea";
            // 
            // frameSeats
            // 
            this.OverlayPanel.AutoSizeMode =
                System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.OverlayPanel.Controls.Add(this.backFromSeatsButton);
            this.OverlayPanel.Controls.Add(this.DetailPanel);
            this.OverlayPanel.Controls.Add(this.CellGrid);
            this.OverlayPanel.Controls.Add(this.seatsBackLabel);
            this.OverlayPanel.Font = new Font("Homizio",
            14F,
            System.Drawing.FontStyle.Bold);
            this.OverlayPanel.ForeColor = System.Drawing.Color.Black;
            this.OverlayPanel.Location = new System.Drawing.Point(0, 0);
            this.OverlayPanel.Name = "frameSeats";
            this.OverlayPanel.Size = new System.Drawing.Size(480, 113);
            this.OverlayPanel.TabIndex = 128;
            this.OverlayPanel.Text = "Editar Item";
            this.OverlayPanel.Visible = false;
            // 
            // btnBackFromComensales
            // 
            this.backFromSeatsButton.BackColor = System.Drawing.Color.FromArgb(241, 90, 36);
            this.backFromSeatsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.backFromSeatsButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.backFromSeatsButton.ForeColor = System.Drawing.Color.White;
            this.backFromSeatsButton.Location = new System.Drawing.Point(369, 9);
            this.backFromSeatsButton.Name = "btnBackFromComensales";
            this.backFromSeatsButton.RectBottom = true;
            this.backFromSeatsButton.RectLeft = false;
            this.backFromSeatsButton.RectRight = false;
            this.backFromSeatsButton.RectTop = false;
            this.backFromSeatsButton.Size = new System.Drawing.Size(97, 47);
            this.backFromSeatsButton.TabIndex = 69;
            this.backFromSeatsButton.Text = "VOLVER";
            this.backFromSeatsButton.UseVisualStyleBackColor = false;
            this.backFromSeatsButton.Click += new System.EventHandler(this.HideOverlay);
            // 
            // btnNewComensal
            // 
            this.DetailPanel.BackColor = System.Drawing.Color.FromArgb(241, 90, 36);
            this.DetailPanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DetailPanel.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.DetailPanel.ForeColor = System.Drawing.Color.White;
            this.DetailPanel.Location = new System.Drawing.Point(369, 55);
            this.DetailPanel.Name = "btnNewComensal";
            this.DetailPanel.RectBottom = false;
            this.DetailPanel.RectLeft = false;
            this.DetailPanel.RectRight = false;
            this.DetailPanel.RectTop = true;
            this.DetailPanel.Size = new System.Drawing.Size(97, 47);
            this.DetailPanel.TabIndex = 69;
            this.DetailPanel.Text = "NUEVO\r\nCOMENSAL";
            this.DetailPanel.UseVisualStyleBackColor = false;
            this.DetailPanel.Click += new System.EventHandler(this.OnClearClick);
            // 
            // kLabel11
            // 
            this.seatsBackLabel.BackColor = System.Drawing.Color.White;
            this.seatsBackLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.seatsBackLabel.Location = new System.Drawing.Point(4, 10);
            this.seatsBackLabel.Name = "kLabel11";
            this.seatsBackLabel.Size = new System.Drawing.Size(343, 87);
            this.seatsBackLabel.TabIndex = 127;
            // 
            // frameEditFact
            // 
            this.OnlineIndicator.AutoSizeMode =
                System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.OnlineIndicator.Controls.Add(this.openDrawerButton);
            this.OnlineIndicator.Controls.Add(this.creditNoteButton);
            this.OnlineIndicator.Controls.Add(this.rechargeQueryButton);
            this.OnlineIndicator.Controls.Add(this.priceViewerButton);
            this.OnlineIndicator.Controls.Add(this.egressButton);
            this.OnlineIndicator.Controls.Add(this.backToOrdersButton);
            this.OnlineIndicator.Controls.Add(this.openArchiveButton);
            this.OnlineIndicator.Controls.Add(this.saveInvoiceButton);
            this.OnlineIndicator.Controls.Add(this.balanceQueryButton);
            this.OnlineIndicator.Controls.Add(this.assignClientButton);
            this.OnlineIndicator.Controls.Add(this.PaymentPanel);
            this.OnlineIndicator.Controls.Add(this.topUpButton);
            this.OnlineIndicator.Controls.Add(this.ReturnPanel);
            this.OnlineIndicator.Controls.Add(this.getOrderButton);
            this.OnlineIndicator.Enabled = false;
            this.OnlineIndicator.Font = new Font("Homizio",
            14F,
            System.Drawing.FontStyle.Bold);
            this.OnlineIndicator.ForeColor = System.Drawing.Color.Yellow;
            this.OnlineIndicator.Location = new System.Drawing.Point(0, 0);
            this.OnlineIndicator.Name = "frameEditFact";
            this.OnlineIndicator.Size = new System.Drawing.Size(480, 113);
            this.OnlineIndicator.TabIndex = 74;
            this.OnlineIndicator.Text = "Editar Item";
            this.OnlineIndicator.Visible = false;
            this.OnlineIndicator.Paint +=
                new System.Windows.Forms.PaintEventHandler(this.PaintPanel);
            // 
            // btnOpenGaveta
            // 
            this.openDrawerButton.BackColor = System.Drawing.Color.FromArgb(241, 90, 36);
            this.openDrawerButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.openDrawerButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.openDrawerButton.ForeColor = System.Drawing.Color.White;
            this.openDrawerButton.Location = new System.Drawing.Point(8, 55);
            this.openDrawerButton.Name = "btnOpenGaveta";
            this.openDrawerButton.RectBottom = false;
            this.openDrawerButton.RectLeft = false;
            this.openDrawerButton.RectRight = false;
            this.openDrawerButton.RectTop = true;
            this.openDrawerButton.Size = new System.Drawing.Size(85, 47);
            this.openDrawerButton.TabIndex = 123;
            this.openDrawerButton.Text = "ABRIR GAVETA";
            this.openDrawerButton.TextTranslated.AddRange(new string[]
            {
                "GET REQUEST"
            });
            this.openDrawerButton.UseVisualStyleBackColor = false;
            this.openDrawerButton.Click += new System.EventHandler(this.HandleOpenDrawer);
            // 
            // btnConsultAbono
            // 
            this.rechargeQueryButton.BackColor = System.Drawing.Color.FromArgb(209, 156, 7);
            this.rechargeQueryButton.FlatAppearance.MouseDownBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.rechargeQueryButton.FlatAppearance.MouseOverBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.rechargeQueryButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rechargeQueryButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.rechargeQueryButton.ForeColor = System.Drawing.Color.White;
            this.rechargeQueryButton.Location = new System.Drawing.Point(277, 55);
            this.rechargeQueryButton.Name = "btnConsultAbono";
            this.rechargeQueryButton.RectBottom = false;
            this.rechargeQueryButton.RectLeft = false;
            this.rechargeQueryButton.RectRight = false;
            this.rechargeQueryButton.RectTop = true;
            this.rechargeQueryButton.Size = new System.Drawing.Size(85, 47);
            this.rechargeQueryButton.TabIndex = 125;
            this.rechargeQueryButton.Text = "CONSULTA ABONO";
            this.rechargeQueryButton.TextTranslated.AddRange(new string[]
            {
                "BILLING"
            });
            this.rechargeQueryButton.UseVisualStyleBackColor = false;
            this.rechargeQueryButton.Click += new System.EventHandler(this.HandleRemoveClient);
            // 
            // btnGetPrice
            // 
            this.priceViewerButton.BackColor = System.Drawing.Color.FromArgb(209, 156, 7);
            this.priceViewerButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.priceViewerButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.priceViewerButton.ForeColor = System.Drawing.Color.White;
            this.priceViewerButton.Location = new System.Drawing.Point(277, 9);
            this.priceViewerButton.Name = "btnGetPrice";
            this.priceViewerButton.RectBottom = true;
            this.priceViewerButton.RectLeft = false;
            this.priceViewerButton.RectRight = false;
            this.priceViewerButton.RectTop = false;
            this.priceViewerButton.Size = new System.Drawing.Size(85, 47);
            this.priceViewerButton.TabIndex = 123;
            this.priceViewerButton.Text = "VISOR DE PRECIO";
            this.priceViewerButton.TextTranslated.AddRange(new string[]
            {
                "GET REQUEST"
            });
            this.priceViewerButton.UseVisualStyleBackColor = false;
            this.priceViewerButton.Click += new System.EventHandler(this.HandlePrint);
            // 
            // btnRecargaSaldo
            // 
            this.topUpButton.BackColor = System.Drawing.Color.FromArgb(140, 198, 63);
            this.topUpButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.topUpButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.topUpButton.ForeColor = System.Drawing.Color.White;
            this.topUpButton.Location = new System.Drawing.Point(369, 9);
            this.topUpButton.Name = "btnRecargaSaldo";
            this.topUpButton.RectBottom = true;
            this.topUpButton.RectLeft = false;
            this.topUpButton.RectRight = false;
            this.topUpButton.RectTop = false;
            this.topUpButton.Size = new System.Drawing.Size(98, 47);
            this.topUpButton.TabIndex = 69;
            this.topUpButton.Text = "RECARGA SALDO";
            this.topUpButton.TextTranslated.AddRange(new string[]
            {
                "RETURN"
            });
            this.topUpButton.UseVisualStyleBackColor = false;
            this.topUpButton.Click += new System.EventHandler(this.HandleRecharge);
            // 
            // btnEgreso
            // 
            this.egressButton.BackColor = System.Drawing.Color.FromArgb(241, 90, 36);
            this.egressButton.FlatAppearance.MouseDownBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.egressButton.FlatAppearance.MouseOverBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.egressButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.egressButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.egressButton.ForeColor = System.Drawing.Color.White;
            this.egressButton.Location = new System.Drawing.Point(8, 9);
            this.egressButton.Name = "btnEgreso";
            this.egressButton.RectBottom = true;
            this.egressButton.RectLeft = false;
            this.egressButton.RectRight = false;
            this.egressButton.RectTop = false;
            this.egressButton.Size = new System.Drawing.Size(84, 47);
            this.egressButton.TabIndex = 126;
            this.egressButton.Text = "VALE DE EGRESO";
            this.egressButton.TextTranslated.AddRange(new string[]
            {
                "PAY"
            });
            this.egressButton.UseVisualStyleBackColor = false;
            this.egressButton.Click += new System.EventHandler(this.HandleEgress);
            // 
            // btnConsultSaldo
            // 
            this.balanceQueryButton.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.balanceQueryButton.FlatAppearance.MouseDownBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.balanceQueryButton.FlatAppearance.MouseOverBackColor =
                System.Drawing.Color.FromArgb(70, 150, 180);
            this.balanceQueryButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.balanceQueryButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.balanceQueryButton.ForeColor = System.Drawing.Color.White;
            this.balanceQueryButton.Location = new System.Drawing.Point(185, 55);
            this.balanceQueryButton.Name = "btnConsultSaldo";
            this.balanceQueryButton.RectBottom = false;
            this.balanceQueryButton.RectLeft = false;
            this.balanceQueryButton.RectRight = false;
            this.balanceQueryButton.RectTop = true;
            this.balanceQueryButton.Size = new System.Drawing.Size(85, 47);
            this.balanceQueryButton.TabIndex = 125;
            this.balanceQueryButton.Text = "CONSULTA SALDO";
            this.balanceQueryButton.TextTranslated.AddRange(new string[]
            {
                "BILLING"
            });
            this.balanceQueryButton.UseVisualStyleBackColor = false;
            this.balanceQueryButton.Click += new System.EventHandler(this.HandleBalanceClick);
            // 
            // btnAssignClient
            // 
            this.assignClientButton.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.assignClientButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.assignClientButton.Font = new Font("Homizio",
            11.25F,
            System.Drawing.FontStyle.Bold);
            this.assignClientButton.ForeColor = System.Drawing.Color.White;
            this.assignClientButton.Location = new System.Drawing.Point(185, 55);
            this.assignClientButton.Name = "btnAssignClient";
            this.assignClientButton.RectBottom = false;
            this.assignClientButton.RectLeft = false;
            this.assignClientButton.RectRight = false;
            this.assignClientButton.RectTop = false;
            this.assignClientButton.Size = new System.Drawing.Size(85, 47);
            this.assignClientButton.TabIndex = 124;
            this.assignClientButton.Text = "ASIGNAR CLIENTE";
            this.assignClientButton.TextTranslated.AddRange(new string[]
            {
                "GET REQUEST"
            });
            this.assignClientButton.UseVisualStyleBackColor = false;
            this.assignClientButton.Click += new System.EventHandler(this.HandleClientChanged);
            // 
            // frameControlButtons
            // 
            this.summaryPanel.AutoSizeMode =
                System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.summaryPanel.Controls.Add(this.OnlineIndicator);
            this.summaryPanel.Controls.Add(this.OverlayPanel);
            this.summaryPanel.Controls.Add(this.FrontPanel);
            this.summaryPanel.Font = new Font("Homizio",
            14F,
            System.Drawing.FontStyle.Bold);
            this.summaryPanel.ForeColor = System.Drawing.Color.Yellow;
            this.summaryPanel.Location = new System.Drawing.Point(4, 652);
            this.summaryPanel.Name = "frameControlButtons";
            this.summaryPanel.Size = new System.Drawing.Size(480, 113);
            this.summaryPanel.TabIndex = 74;
            this.summaryPanel.Text = "Editar Item";
            // 
            // frameButtonsSettings
            // 
            this.totalsPanel.Controls.Add(this.showAllGroup);
            this.totalsPanel.Controls.Add(this.StatusLabel2);
            this.totalsPanel.Controls.Add(this.moveButtonGroup);
            this.totalsPanel.Controls.Add(this.hideButtonGroup);
            this.totalsPanel.Location = new System.Drawing.Point(482, 719);
            this.totalsPanel.Name = "frameButtonsSettings";
            this.totalsPanel.Size = new System.Drawing.Size(542, 60);
            this.totalsPanel.TabIndex = 128;
            // 
            // refreshTimer
            // 
            this.refreshTimer.Interval = 60000;
            this.refreshTimer.Tick += new System.EventHandler(this.HandleZReport);
            // 
            // action buttons that LayoutActionButtons shows and hides
            // 
            this.orderButton = new Polimnia.TranslatedRoundedControl();
            this.orderButton.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.orderButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.orderButton.Font = new Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.orderButton.ForeColor = System.Drawing.Color.White;
            this.orderButton.Location = new System.Drawing.Point(369, 55);
            this.orderButton.Size = new System.Drawing.Size(98, 47);
            this.orderButton.Text = "PEDIDO";
            this.orderButton.UseVisualStyleBackColor = false;
            this.orderButton.Visible = false;
            this.orderButton.Click += new System.EventHandler(this.OnPedidoClick);
            this.OnlineIndicator.Controls.Add(this.orderButton);
            this.tableButton = new Polimnia.TranslatedRoundedControl();
            this.tableButton.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.tableButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tableButton.Font = new Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.tableButton.ForeColor = System.Drawing.Color.White;
            this.tableButton.Location = new System.Drawing.Point(8, 55);
            this.tableButton.Size = new System.Drawing.Size(85, 47);
            this.tableButton.Text = "MESA";
            this.tableButton.UseVisualStyleBackColor = false;
            this.tableButton.Visible = false;
            this.tableButton.Click += new System.EventHandler(this.OnCheckoutClick);
            this.OnlineIndicator.Controls.Add(this.tableButton);
            this.optionsButton = new Polimnia.TranslatedRoundedControl();
            this.optionsButton.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.optionsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optionsButton.Font = new Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.optionsButton.ForeColor = System.Drawing.Color.White;
            this.optionsButton.Location = new System.Drawing.Point(101, 55);
            this.optionsButton.Size = new System.Drawing.Size(85, 47);
            this.optionsButton.Text = "OPCIONES";
            this.optionsButton.UseVisualStyleBackColor = false;
            this.optionsButton.Visible = false;
            this.optionsButton.Click += new System.EventHandler(this.ShowComoPanel);
            this.OnlineIndicator.Controls.Add(this.optionsButton);
            this.editOrderButton = new Polimnia.TranslatedRoundedControl();
            this.editOrderButton.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.editOrderButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.editOrderButton.Font = new Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.editOrderButton.ForeColor = System.Drawing.Color.White;
            this.editOrderButton.Location = new System.Drawing.Point(185, 55);
            this.editOrderButton.Size = new System.Drawing.Size(85, 47);
            this.editOrderButton.Text = "EDITAR COMANDA";
            this.editOrderButton.UseVisualStyleBackColor = false;
            this.editOrderButton.Visible = false;
            this.editOrderButton.Click += new System.EventHandler(this.OnEditComandaClick);
            this.OnlineIndicator.Controls.Add(this.editOrderButton);
            this.itemOptionsButton = new Polimnia.TranslatedRoundedControl();
            this.itemOptionsButton.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.itemOptionsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.itemOptionsButton.Font = new Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.itemOptionsButton.ForeColor = System.Drawing.Color.White;
            this.itemOptionsButton.Location = new System.Drawing.Point(185, 9);
            this.itemOptionsButton.Size = new System.Drawing.Size(85, 47);
            this.itemOptionsButton.Text = "OPCIONES ITEM";
            this.itemOptionsButton.UseVisualStyleBackColor = false;
            this.itemOptionsButton.Visible = false;
            this.OnlineIndicator.Controls.Add(this.itemOptionsButton);
            this.clientInfoButton = new Polimnia.TranslatedRoundedControl();
            this.clientInfoButton.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.clientInfoButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.clientInfoButton.Font = new Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.clientInfoButton.ForeColor = System.Drawing.Color.White;
            this.clientInfoButton.Location = new System.Drawing.Point(185, 55);
            this.clientInfoButton.Size = new System.Drawing.Size(85, 47);
            this.clientInfoButton.Text = "CLIENTE";
            this.clientInfoButton.UseVisualStyleBackColor = false;
            this.clientInfoButton.Click += new System.EventHandler(this.OnReloadClick);
            this.OnlineIndicator.Controls.Add(this.clientInfoButton);
            // 
            // empty-order notice; the picture is a blank placeholder
            // 
            this.emptyOrderPicture = new System.Windows.Forms.PictureBox();
            this.emptyOrderPicture.Location = new System.Drawing.Point(165, 120);
            this.emptyOrderPicture.Size = new System.Drawing.Size(128, 128);
            this.emptyOrderPicture.Visible = false;
            this.emptyOrderLabel = new Polimnia.TranslatedLabel();
            this.emptyOrderLabel.Location = new System.Drawing.Point(115, 255);
            this.emptyOrderLabel.Size = new System.Drawing.Size(228, 32);
            this.emptyOrderLabel.Visible = false;
            this.DiscountPanel.Controls.Add(this.emptyOrderPicture);
            this.DiscountPanel.Controls.Add(this.emptyOrderLabel);
            this.emptyOrderPicture.BringToFront();
            this.emptyOrderLabel.BringToFront();
            // 
            // SalesScreen
            // 
            this.AcceptButton = this.scanTextButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(79, 79, 79);
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Controls.Add(this.CategoryPanel);
            this.Controls.Add(this.summaryPanel);
            this.Controls.Add(this.totalsPanel);
            this.Controls.Add(this.topPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = DorriNix.ResourcesBraviro.nmsicon;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Main";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.OnShown);
            this.Activated += new System.EventHandler(this.HandleReserved);
            this.FormClosed +=
                new System.Windows.Forms.FormClosedEventHandler(this.HandleFormClosed);
            this.KeyPress +=
                new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.FormClosing +=
                new System.Windows.Forms.FormClosingEventHandler(
                    this.ConfirmDiscard);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusPicture))
            .EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).
            EndInit();
            this.DiscountPanel.ResumeLayout(false);
            this.DiscountPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ItemsGrid))
            .EndInit();
            this.footerPanel.ResumeLayout(false);
            this.footerPanel.PerformLayout();
            this.numericPadPanel.ResumeLayout(false);
            this.numericPadPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CellGrid))
            .EndInit();
            this.CategoryPanel.ResumeLayout(false);
            this.CategoryPanel.PerformLayout();
            this.numericBaseCategory.ResumeLayout(false);
            this.FrontPanel.ResumeLayout(false);
            this.showAllGroup.ResumeLayout(false);
            this.showAllGroup.PerformLayout();
            this.moveButtonGroup.ResumeLayout(false);
            this.moveButtonGroup.PerformLayout();
            this.hideButtonGroup.ResumeLayout(false);
            this.hideButtonGroup.PerformLayout();
            this.OverlayPanel.ResumeLayout(false);
            this.OnlineIndicator.ResumeLayout(false);
            this.summaryPanel.ResumeLayout(false);
            this.totalsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
