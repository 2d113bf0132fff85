/*
 * Provides a modal touch-screen dialog that finds an existing customer or creates a new one, and
 * hands the result back through the static lastSelection. ShowSelector sets the static mode flags,
 * shows the form, and returns lastSelection only if its Phone field was filled. A search fills the
 * client grid from a search string and picks a single matching tile automatically. It then fills
 * the fields from the benefits service or from the tax-registry lookups. Accepting runs
 * SaveClient, which writes the SACLIE row (inserting when selectedCode is empty, otherwise using
 * the selected code) and copies the values into lastSelection. Focus moves through a fixed list of
 * inputs, and the key and save handlers rely on the positions in that list.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using Iris;
using FenviNia;
using Polimnia;
using PolimniaRounded;
using System.Windows.Forms;
using Eco;
using Documents;
using Norletia;
using System.Data;

namespace Braviro
{
    /// <summary>
    /// Uses the base class's InitializeGrid and RebuildPanel to fill panelClients, and reads each
    /// control there as a ProductTile whose CurrentItem is a Customer2.
    /// </summary>
    internal class SelectClientForm : ClientGridForm
  {
        
    private IContainer components;
    private TouchKeyboard touchKeyboard;
    private PolimniaRounded.CaretTextBox txtCustomerName;
    private PolimniaRounded.CaretTextBox txtCustomerDirect;
    private Polimnia.TranslatedLabel lblAddress;
    private PolimniaRounded.CaretTextBox txtCustomerRuc;
    private Polimnia.TranslatedLabel lblRuc;
    private Polimnia.TranslatedRoundedControl btnOk;
    private Polimnia.TranslatedRoundedControl btnClose;
    private System.Windows.Forms.Panel panelFull;
    private Polimnia.TranslatedRoundedControl btnSearch;
    private PolimniaRounded.CaretTextBox txtCustomerEmail;
    private Polimnia.TranslatedLabel lblPhone;
    private PolimniaRounded.CaretTextBox txtCustomerPhone;
    private Polimnia.TranslatedLabel lblEmail;
    private Polimnia.TranslatedLabel lblCustomer;
    private ItemPanelHost panelClients;
    private Polimnia.TranslatedRoundedControl btnErase;
    private PolimniaRounded.ControlHalo clientsBorder;
    private System.Windows.Forms.Panel panelShortFind;
    private Polimnia.TranslatedRoundedControl btnCloseClient;
    private PolimniaRounded.CaretTextBox txtFindClient;
    private Polimnia.TranslatedLabel lblCarnet;
    private Polimnia.TranslatedRoundedControl btnSearchSpecial;
    private Polimnia.TranslatedLabel lblClientType;
    private PolimniaRounded.FlatComboBox listClientTypes;
    private System.Windows.Forms.CheckBox chkCarnetDiscount;
    private PolimniaRounded.FlatComboBox listClientIdTypes;
    /// <summary>
    /// Result of the current ShowSelector call, recreated with an empty Phone on each call;
    /// SaveClient puts the customer code in Phone, and that is what marks a successful selection.
    /// </summary>
    internal static MemberState lastSelection;
    private System.EventHandler clientSelectedHandler;

    /// <summary>
    /// Set once FillFromRif has run; from then on, RUC edits switch the name lock and the type list
    /// in TxtCustomerRuc_TextChanged.
    /// </summary>
    private bool rifLoaded = false;
    private bool membershipLoaded = false;


        protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        { components.Dispose(); }
        base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            panelClients = new ItemPanelHost();
            panelFull = new System.Windows.Forms.Panel();
            listClientTypes = new PolimniaRounded.FlatComboBox();
            chkCarnetDiscount = new System.Windows.Forms.CheckBox();
            txtCustomerEmail = new PolimniaRounded.CaretTextBox();
            btnOk = new Polimnia.TranslatedRoundedControl();
            btnErase = new Polimnia.TranslatedRoundedControl();
            btnClose = new Polimnia.TranslatedRoundedControl();
            txtCustomerName = new PolimniaRounded.CaretTextBox();
            lblPhone = new Polimnia.TranslatedLabel();
            txtCustomerPhone = new PolimniaRounded.CaretTextBox();
            lblClientType = new Polimnia.TranslatedLabel();
            lblEmail = new Polimnia.TranslatedLabel();
            lblCustomer = new Polimnia.TranslatedLabel();
            txtCustomerRuc = new PolimniaRounded.CaretTextBox();
            lblAddress = new Polimnia.TranslatedLabel();
            btnSearch = new Polimnia.TranslatedRoundedControl();
            txtCustomerDirect = new PolimniaRounded.CaretTextBox();
            lblRuc = new Polimnia.TranslatedLabel();
            listClientIdTypes = new PolimniaRounded.FlatComboBox();
            clientsBorder = new PolimniaRounded.ControlHalo();
            touchKeyboard = new Eco.TouchKeyboard();
            panelShortFind = new System.Windows.Forms.Panel();
            btnCloseClient = new Polimnia.TranslatedRoundedControl();
            txtFindClient = new PolimniaRounded.CaretTextBox();
            lblCarnet = new Polimnia.TranslatedLabel();
            btnSearchSpecial = new Polimnia.TranslatedRoundedControl();
            panelFull.SuspendLayout();
            panelShortFind.SuspendLayout();
            this.SuspendLayout();
            panelFull.Controls.Add((Control)listClientIdTypes);
            panelFull.Controls.Add((Control)listClientTypes);
            panelFull.Controls.Add((Control)chkCarnetDiscount);
            panelFull.Controls.Add((Control)txtCustomerEmail);
            panelFull.Controls.Add((Control)btnOk);
            panelFull.Controls.Add((Control)btnErase);
            panelFull.Controls.Add((Control)btnClose);
            panelFull.Controls.Add((Control)txtCustomerName);
            panelFull.Controls.Add((Control)lblPhone);
            panelFull.Controls.Add((Control)txtCustomerPhone);
            panelFull.Controls.Add((Control)lblClientType);
            panelFull.Controls.Add((Control)lblEmail);
            panelFull.Controls.Add((Control)lblCustomer);
            panelFull.Controls.Add((Control)txtCustomerRuc);
            panelFull.Controls.Add((Control)lblAddress);
            panelFull.Controls.Add((Control)btnSearch);
            panelFull.Controls.Add((Control)txtCustomerDirect);
            panelFull.Controls.Add((Control)lblRuc);
            panelFull.Location = new System.Drawing.Point(0, 0);
            panelFull.Name = "panelFull";
            panelFull.Size = new System.Drawing.Size(933, 222);
            panelFull.TabIndex = 122;
            panelFull.Paint += new PaintEventHandler(PanelFull_Paint);
            listClientTypes.BackColor = Color.White;
            listClientTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            listClientTypes.FlatStyle = FlatStyle.Flat;
            listClientTypes.Font = new Font("Homizio", 16f, FontStyle.Bold);
            listClientTypes.ForeColor = Color.Black;
            listClientTypes.FormattingEnabled = true;
            listClientTypes.Items.AddRange(new object[]
            {
                "0 - CONTRIBUYENTE",
                "1 - CONSUMIDOR FINAL",
                "2 - EXENTO",
                "3 - INTERNO NO GRAVABLE",
                "4 - CONTRIBUYENTE ESPECIAL"
            });
            listClientTypes.Location = new System.Drawing.Point(501, 93);
            listClientTypes.Name = "listTiposClientes";
            listClientTypes.Size = new System.Drawing.Size(238, 33);
            listClientTypes.TabIndex = 133;
            listClientTypes.Visible = false;
            chkCarnetDiscount.AutoSize = true;
            chkCarnetDiscount.Font = new System.Drawing.Font("Homizio", 12f, System.Drawing.FontStyle.Bold);
            chkCarnetDiscount.ForeColor = System.Drawing.Color.White;
            chkCarnetDiscount.Location = new System.Drawing.Point(270, 129);
            chkCarnetDiscount.Name = "chkDescuentoCarnet";
            chkCarnetDiscount.Size = new System.Drawing.Size(184, 23);
            chkCarnetDiscount.TabIndex = 146;
            chkCarnetDiscount.Text = "Recibe Descuento (Carnet)";
            chkCarnetDiscount.UseVisualStyleBackColor = true;
            chkCarnetDiscount.Visible = false;
            txtCustomerEmail.AllowDecimalDot = false;
            txtCustomerEmail.BackColor = System.Drawing.Color.FromArgb(120, 120, 120);
            txtCustomerEmail.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerEmail.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            txtCustomerEmail.ForeColor = System.Drawing.Color.White;
            txtCustomerEmail.IgnoreTouch = false;
            txtCustomerEmail.lbBackColor = System.Drawing.Color.White;
            txtCustomerEmail.lbText = "";
            txtCustomerEmail.lbWidth = 0;
            txtCustomerEmail.Location = new System.Drawing.Point(416, 11);
            txtCustomerEmail.MaxLength = 60;
            txtCustomerEmail.Name = "txtCustomerEMail";
            txtCustomerEmail.OnlyNumbers = false;
            txtCustomerEmail.Size = new System.Drawing.Size(323, 25);
            txtCustomerEmail.TabIndex = 1;
            txtCustomerEmail.Click += new System.EventHandler(Input_Click);
            txtCustomerEmail.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Input_KeyDown);
            btnOk.AccessibleName = "";
            btnOk.BackColor = System.Drawing.Color.FromArgb(140, 198, 63);
            btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnOk.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            btnOk.ForeColor = System.Drawing.Color.White;
            btnOk.Location = new System.Drawing.Point(755, 8);
            btnOk.Name = "btnOk";
            btnOk.RectBottom = false;
            btnOk.RectLeft = false;
            btnOk.RectRight = false;
            btnOk.RectTop = false;
            btnOk.Size = new System.Drawing.Size(137, 44);
            btnOk.TabIndex = 118;
            btnOk.TabStop = false;
            btnOk.Text = "ACEPTAR";
            btnOk.TextTranslated.AddRange(new string[]
            {
                "RETURN"
            });
            btnOk.UseVisualStyleBackColor = false;
            btnOk.Click += new System.EventHandler(BtnOk_Click);
            btnErase.AccessibleName = "";
            btnErase.BackColor = System.Drawing.Color.FromArgb(241, 90, 36);
            btnErase.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnErase.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            btnErase.ForeColor = System.Drawing.Color.White;
            btnErase.Location = new System.Drawing.Point(755, 108);
            btnErase.Name = "btnErase";
            btnErase.RectBottom = false;
            btnErase.RectLeft = false;
            btnErase.RectRight = false;
            btnErase.RectTop = false;
            btnErase.Size = new System.Drawing.Size(137, 44);
            btnErase.TabIndex = 119;
            btnErase.TabStop = false;
            btnErase.Text = "BORRAR";
            btnErase.TextTranslated.AddRange(new string[]
            {
                "RETURN"
            });
            btnErase.UseVisualStyleBackColor = false;
            btnErase.Click += new System.EventHandler(BtnErase_Click);
            btnClose.AccessibleName = "";
            btnClose.BackColor = System.Drawing.Color.FromArgb(241, 90, 36);
            btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnClose.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            btnClose.ForeColor = System.Drawing.Color.White;
            btnClose.Location = new System.Drawing.Point(755, 58);
            btnClose.Name = "btnError";
            btnClose.RectBottom = false;
            btnClose.RectLeft = false;
            btnClose.RectRight = false;
            btnClose.RectTop = false;
            btnClose.Size = new System.Drawing.Size(137, 44);
            btnClose.TabIndex = 119;
            btnClose.TabStop = false;
            btnClose.Text = "CERRAR";
            btnClose.TextTranslated.AddRange(new string[]
            {
                "RETURN"
            });
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Click += new System.EventHandler(BtnClose_Click);
            txtCustomerName.AllowDecimalDot = false;
            txtCustomerName.BackColor = System.Drawing.Color.FromArgb(120, 120, 120);
            txtCustomerName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerName.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            txtCustomerName.ForeColor = System.Drawing.Color.White;
            txtCustomerName.IgnoreTouch = false;
            txtCustomerName.lbBackColor = System.Drawing.Color.White;
            txtCustomerName.lbText = "";
            txtCustomerName.lbWidth = 0;
            txtCustomerName.Location = new System.Drawing.Point(138, 97);
            txtCustomerName.MaxLength = 60;
            txtCustomerName.Name = "txtCustomerName";
            txtCustomerName.OnlyNumbers = false;
            txtCustomerName.Size = new System.Drawing.Size(266, 25);
            txtCustomerName.TabIndex = 3;
            txtCustomerName.TextChanged += new System.EventHandler(TxtCustomerName_TextChanged);
            txtCustomerName.Click += new System.EventHandler(Input_Click);
            txtCustomerName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Input_KeyDown);
            lblPhone.AutoSize = true;
            lblPhone.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            lblPhone.ForeColor = System.Drawing.Color.White;
            lblPhone.Location = new System.Drawing.Point(16, 11);
            lblPhone.Name = "kLabel2";
            lblPhone.Size = new System.Drawing.Size(89, 26);
            lblPhone.TabIndex = 122;
            lblPhone.Text = "Teléfono:";
            lblPhone.TextTranslated.AddRange(new string[]
            {
                "Password:"
            });
            txtCustomerPhone.AllowDecimalDot = false;
            txtCustomerPhone.BackColor = System.Drawing.Color.FromArgb(120, 120, 120);
            txtCustomerPhone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerPhone.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            txtCustomerPhone.ForeColor = System.Drawing.Color.White;
            txtCustomerPhone.IgnoreTouch = false;
            txtCustomerPhone.lbBackColor = System.Drawing.Color.White;
            txtCustomerPhone.lbText = "";
            txtCustomerPhone.lbWidth = 0;
            txtCustomerPhone.Location = new System.Drawing.Point(138, 11);
            txtCustomerPhone.MaxLength = 12;
            txtCustomerPhone.Name = "txtCustomerPhone";
            txtCustomerPhone.OnlyNumbers = false;
            txtCustomerPhone.Size = new System.Drawing.Size(166, 25);
            txtCustomerPhone.TabIndex = 0;
            txtCustomerPhone.DoubleClick += new System.EventHandler(UnlockInput);
            txtCustomerPhone.Click += new System.EventHandler(Input_Click);
            txtCustomerPhone.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Input_KeyDown);
            lblClientType.AutoSize = true;
            lblClientType.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            lblClientType.ForeColor = System.Drawing.Color.White;
            lblClientType.Location = new System.Drawing.Point(435, 96);
            lblClientType.Name = "labelTiposClientes";
            lblClientType.Size = new System.Drawing.Size(49, 26);
            lblClientType.TabIndex = 121;
            lblClientType.Text = "Tipo:";
            lblClientType.TextTranslated.AddRange(new string[]
            {
                "Password:"
            });
            lblClientType.Visible = false;
            lblEmail.AutoSize = true;
            lblEmail.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            lblEmail.ForeColor = System.Drawing.Color.White;
            lblEmail.Location = new System.Drawing.Point(322, 11);
            lblEmail.Name = "label24";
            lblEmail.Size = new System.Drawing.Size(62, 26);
            lblEmail.TabIndex = 121;
            lblEmail.Text = "E-mail:";
            lblEmail.TextTranslated.AddRange(new string[]
            {
                "Password:"
            });
            lblCustomer.AutoSize = true;
            lblCustomer.BackColor = System.Drawing.Color.FromArgb(26, 26, 26);
            lblCustomer.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            lblCustomer.ForeColor = System.Drawing.Color.White;
            lblCustomer.Location = new System.Drawing.Point(16, 96);
            lblCustomer.Name = "kLabel3";
            lblCustomer.Size = new System.Drawing.Size(70, 26);
            lblCustomer.TabIndex = 112;
            lblCustomer.Text = "Cliente:";
            lblCustomer.TextTranslated.AddRange(new string[]
            {
                "User:"
            });
            txtCustomerRuc.AllowDecimalDot = false;
            txtCustomerRuc.BackColor = System.Drawing.Color.FromArgb(120, 120, 120);
            txtCustomerRuc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerRuc.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            txtCustomerRuc.ForeColor = System.Drawing.Color.White;
            txtCustomerRuc.IgnoreTouch = false;
            txtCustomerRuc.lbBackColor = System.Drawing.Color.White;
            txtCustomerRuc.lbText = "";
            txtCustomerRuc.lbWidth = 0;
            txtCustomerRuc.Location = new System.Drawing.Point(138, 56);
            txtCustomerRuc.MaxLength = 25;
            txtCustomerRuc.Name = "txtCustomerRUC";
            txtCustomerRuc.OnlyNumbers = false;
            txtCustomerRuc.Size = new System.Drawing.Size(601, 25);
            txtCustomerRuc.TabIndex = 2;
            txtCustomerRuc.DoubleClick += new System.EventHandler(UnlockInput);
            txtCustomerRuc.TextChanged += new System.EventHandler(TxtCustomerRuc_TextChanged);
            txtCustomerRuc.Click += new System.EventHandler(Input_Click);
            txtCustomerRuc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Input_KeyDown);
            lblAddress.AutoSize = true;
            lblAddress.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            lblAddress.ForeColor = System.Drawing.Color.White;
            lblAddress.Location = new System.Drawing.Point(16, 157);
            lblAddress.Name = "kLabel1";
            lblAddress.Size = new System.Drawing.Size(87, 26);
            lblAddress.TabIndex = 112;
            lblAddress.Text = "Dirección:";
            lblAddress.TextTranslated.AddRange(new string[]
            {
                "Password:"
            });
            btnSearch.AccessibleName = "";
            btnSearch.BackColor = System.Drawing.Color.FromArgb(112, 0, 168);
            btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSearch.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            btnSearch.ForeColor = System.Drawing.Color.White;
            btnSearch.Location = new System.Drawing.Point(755, 158);
            btnSearch.Name = "btnSearch";
            btnSearch.RectBottom = false;
            btnSearch.RectLeft = false;
            btnSearch.RectRight = false;
            btnSearch.RectTop = false;
            btnSearch.Size = new System.Drawing.Size(137, 44);
            btnSearch.TabIndex = 118;
            btnSearch.TabStop = false;
            btnSearch.Text = "BUSCAR";
            btnSearch.TextTranslated.AddRange(new string[]
            {
                "RETURN"
            });
            btnSearch.UseVisualStyleBackColor = false;
            btnSearch.Click += new System.EventHandler(BtnSearch_Click);
            txtCustomerDirect.AllowDecimalDot = false;
            txtCustomerDirect.BackColor = System.Drawing.Color.FromArgb(120, 120, 120);
            txtCustomerDirect.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCustomerDirect.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            txtCustomerDirect.ForeColor = System.Drawing.Color.White;
            txtCustomerDirect.IgnoreTouch = false;
            txtCustomerDirect.lbBackColor = System.Drawing.Color.White;
            txtCustomerDirect.lbText = "";
            txtCustomerDirect.lbWidth = 0;
            txtCustomerDirect.Location = new System.Drawing.Point(136, 157);
            txtCustomerDirect.MaxLength = 480;
            txtCustomerDirect.Multiline = true;
            txtCustomerDirect.Name = "txtCustomerDirect";
            txtCustomerDirect.OnlyNumbers = false;
            txtCustomerDirect.Size = new System.Drawing.Size(603, 45);
            txtCustomerDirect.TabIndex = 4;
            txtCustomerDirect.Click += new System.EventHandler(Input_Click);
            txtCustomerDirect.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Input_KeyDown);
            lblRuc.AutoSize = true;
            lblRuc.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            lblRuc.ForeColor = System.Drawing.Color.White;
            lblRuc.Location = new System.Drawing.Point(16, 56);
            lblRuc.Name = "labelRUC";
            lblRuc.Size = new System.Drawing.Size(52, 26);
            lblRuc.TabIndex = 112;
            lblRuc.Text = "RUC:";
            lblRuc.TextTranslated.AddRange(new string[]
            {
                "User:"
            });
            listClientIdTypes.BackColor = System.Drawing.Color.White;
            listClientIdTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            listClientIdTypes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            listClientIdTypes.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            listClientIdTypes.ForeColor = System.Drawing.Color.Black;
            listClientIdTypes.FormattingEnabled = true;
            listClientIdTypes.Items.AddRange(new object[]
            {
                "0 - CEDULA",
                "1 - ID FISCAL / RUC",
                "2 - PASAPORTE"
            });
            listClientIdTypes.Location = new System.Drawing.Point(501, 93);
            listClientIdTypes.Name = "listTiposClientesID";
            listClientIdTypes.Size = new System.Drawing.Size(238, 33);
            listClientIdTypes.TabIndex = 159;
            listClientIdTypes.Visible = false;
            listClientIdTypes.SelectedIndexChanged += new System.EventHandler(ListClientIdTypes_SelectedIndexChanged);
            panelClients.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            panelClients.BackColor = System.Drawing.Color.White;
            panelClients.Code = "***CLIENTES***";
            panelClients.Description = null;
            panelClients.Entrada = null;
            panelClients.Location = new System.Drawing.Point(18, 215);
            panelClients.Name = "panelClients";
            panelClients.ShowCode = false;
            panelClients.ShowMonto = false;
            panelClients.Size = new System.Drawing.Size(872, 358);
            panelClients.TabIndex = 123;
            panelClients.Visible = false;
            clientsBorder.BackColor = System.Drawing.Color.White;
            clientsBorder.Location = new System.Drawing.Point(14, 211);
            clientsBorder.Name = "kBorder1";
            clientsBorder.Size = new System.Drawing.Size(880, 366);
            clientsBorder.TabIndex = 125;
            clientsBorder.ZControl = panelClients;
            touchKeyboard.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            touchKeyboard.BackColor = System.Drawing.Color.FromArgb(26, 26, 26);
            touchKeyboard.Location = new System.Drawing.Point(14, 211);
            touchKeyboard.Name = "ecoTouch";
            touchKeyboard.Size = new System.Drawing.Size(880, 366);
            touchKeyboard.TabIndex = 111;
            touchKeyboard.TargetText = null;
            touchKeyboard.OkClicked += new System.EventHandler(TouchKeyboard_Ok);
            touchKeyboard.BackClicked += new System.EventHandler(TouchKeyboard_Back);
            panelShortFind.Controls.Add((Control)btnCloseClient);
            panelShortFind.Controls.Add((Control)txtFindClient);
            panelShortFind.Controls.Add((Control)lblCarnet);
            panelShortFind.Controls.Add((Control)btnSearchSpecial);
            panelShortFind.Location = new System.Drawing.Point(0, 0);
            panelShortFind.Name = "panelShortFind";
            panelShortFind.Size = new System.Drawing.Size(933, 65);
            panelShortFind.TabIndex = 125;
            panelShortFind.Visible = false;
            btnCloseClient.AccessibleName = "";
            btnCloseClient.BackColor = System.Drawing.Color.FromArgb(241, 90, 36);
            btnCloseClient.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnCloseClient.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            btnCloseClient.ForeColor = System.Drawing.Color.White;
            btnCloseClient.Location = new System.Drawing.Point(755, 8);
            btnCloseClient.Name = "btnCloseClient";
            btnCloseClient.RectBottom = false;
            btnCloseClient.RectLeft = false;
            btnCloseClient.RectRight = false;
            btnCloseClient.RectTop = false;
            btnCloseClient.Size = new System.Drawing.Size(137, 34);
            btnCloseClient.TabIndex = 119;
            btnCloseClient.TabStop = false;
            btnCloseClient.Text = "CERRAR";
            btnCloseClient.TextTranslated.AddRange(new string[]
            {
                "RETURN"
            });
            btnCloseClient.UseVisualStyleBackColor = false;
            btnCloseClient.Click += new System.EventHandler(BtnClose_Click);
            txtFindClient.AllowDecimalDot = false;
            txtFindClient.BackColor = System.Drawing.Color.FromArgb(120, 120, 120);
            txtFindClient.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtFindClient.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            txtFindClient.ForeColor = System.Drawing.Color.White;
            txtFindClient.IgnoreTouch = false;
            txtFindClient.lbBackColor = System.Drawing.Color.White;
            txtFindClient.lbText = "";
            txtFindClient.lbWidth = 0;
            txtFindClient.Location = new System.Drawing.Point(138, 11);
            txtFindClient.MaxLength = 60;
            txtFindClient.Name = "txtFindClient";
            txtFindClient.OnlyNumbers = false;
            txtFindClient.Size = new System.Drawing.Size(442, 25);
            txtFindClient.TabIndex = 1;
            txtFindClient.Click += new System.EventHandler(Input_Click);
            txtFindClient.KeyDown += new System.Windows.Forms.KeyEventHandler(TxtFindClient_KeyDown);
            lblCarnet.AutoSize = true;
            lblCarnet.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            lblCarnet.ForeColor = System.Drawing.Color.White;
            lblCarnet.Location = new System.Drawing.Point(16, 11);
            lblCarnet.Name = "kLabel4";
            lblCarnet.Size = new System.Drawing.Size(84, 26);
            lblCarnet.TabIndex = 112;
            lblCarnet.Text = "CARNET:";
            lblCarnet.TextTranslated.AddRange(new string[]
            {
                "User:"
            });
            btnSearchSpecial.AccessibleName = "";
            btnSearchSpecial.BackColor = System.Drawing.Color.FromArgb(112, 0, 168);
            btnSearchSpecial.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSearchSpecial.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            btnSearchSpecial.ForeColor = System.Drawing.Color.White;
            btnSearchSpecial.Location = new System.Drawing.Point(602, 8);
            btnSearchSpecial.Name = "btnSearchSpecial";
            btnSearchSpecial.RectBottom = false;
            btnSearchSpecial.RectLeft = false;
            btnSearchSpecial.RectRight = false;
            btnSearchSpecial.RectTop = false;
            btnSearchSpecial.Size = new System.Drawing.Size(137, 34);
            btnSearchSpecial.TabIndex = 118;
            btnSearchSpecial.TabStop = false;
            btnSearchSpecial.Text = "BUSCAR";
            btnSearchSpecial.TextTranslated.AddRange(new string[]
            {
                "RETURN"
            });
            btnSearchSpecial.UseVisualStyleBackColor = false;
            btnSearchSpecial.Click += new System.EventHandler(BtnSearchSpecial_Click);
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(26, 26, 26);
            ClientSize = new System.Drawing.Size(904, 589);
            ControlBox = false;
            Controls.Add((Control)panelShortFind);
            Controls.Add((Control)panelFull);
            Controls.Add((Control)touchKeyboard);
            Controls.Add((Control)panelClients);
            Controls.Add((Control)clientsBorder);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Icon = DorriNix.ResourcesBraviro.nmsicon;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SelectClient";
            ShowInTaskbar = false;
            Text = "Crear Cliente Nuevo";
            TopMost = true;
            Load += new System.EventHandler(SelectClientForm_Load);
            FormClosing += new FormClosingEventHandler(SelectClientForm_FormClosing);
            panelFull.ResumeLayout(false);
            panelFull.PerformLayout();
            panelShortFind.ResumeLayout(false);
            panelShortFind.PerformLayout();
            ResumeLayout(false);
        }

    #endregion

        /// <summary>
        /// Focus order for the full layout, filled in Load: 0 phone, 1 email, 2 RUC, 3 name, 4
        /// address; SaveClient and Input_KeyDown use these positions.
        /// </summary>
        private System.Collections.Generic.List<System.Windows.Forms.TextBox> inputs = new System.Collections.Generic.List<System.Windows.Forms.TextBox>();
    /// <summary>
    /// Position of the input FocusNext will focus next, not of the one that has focus now.
    /// </summary>
    private int inputIndex = 0;
    /// <summary>
    /// These flags are static so ShowSelector can set them before the constructor and Load read
    /// them; they keep their values until the next ShowSelector call.
    /// </summary>
    internal static bool autoSelect = false;
    internal static bool extendedFocus = false;
    internal static string placeholderText = "";
    internal static bool shortFindMode = false;
    /// <summary>
    /// Empty while a new client is being created; after ClientSelected it holds that client's code,
    /// which makes SaveClient skip the type lists and hides them on screen.
    /// </summary>
    private string selectedCode = "";
    /// <summary>
    /// Benefits-service match from the last search; cleared when a grid client is picked or the
    /// inputs are unlocked.
    /// </summary>
    private FenviNia.MemberInfo member = null;
    /// <summary>
    /// RUC text written by FillFromRif; the name stays locked only while the RUC field still equals
    /// it.
    /// </summary>
    private string loadedRif = "";

    internal SelectClientForm()
    {
        InitializeComponent();

        // Both type lists start at index 0, so SaveClient reads 0 for any list the user never sees
        // or changes.
        listClientTypes.SelectedIndex = 0;
        listClientIdTypes.SelectedIndex = 0;

        lblRuc.Text = Norletia.TaxLabelSets.TaxIdNames.GetLabel() + ":";

        clientSelectedHandler = new EventHandler(ClientSelected);
        this.InitializeGrid(panelClients, null, null, null);
    }

        private void SelectClientForm_Load(object k, EventArgs n)
    {
        
        // Short find mode hides the full panel and shows only the carnet search strip. The form
        // shrinks by 159 pixels, and the keyboard and grid move up by the same distance.
        if (shortFindMode)
        {
            this.Height = this.Height - 159;
            touchKeyboard.Top -= 159;
            panelClients.Top -= 159;
            touchKeyboard.BringToFront();
            panelShortFind.Visible = true;
            panelFull.Visible = false;
            txtFindClient.Focus();
            txtFindClient.Select();
        }
        else
        {
            // The order of these adds fixes the list positions used elsewhere.
            inputs.Add(txtCustomerPhone);
            inputs.Add(txtCustomerEmail);
            inputs.Add(txtCustomerRuc);
            inputs.Add(txtCustomerName);
            inputs.Add(txtCustomerDirect);

            // The first call focuses the phone, and the loop then advances x more times. With
            // extendedFocus false, x is 2 and focus ends on RUC with inputIndex 3. With it true, x
            // is 3 and focus ends on the name with inputIndex 4.
            FocusNext();

            
            int x = extendedFocus?3:2;
            
            for (var i = 1; i <= x; i++)
                FocusNext();
        }

        this.CenterToScreen();
    }

    /// <summary>
    /// True only while ShowSelector's modal call is running.
    /// </summary>
    internal static bool isOpen = false;


    /// <summary>
    /// Focuses and selects inputs[inputIndex], points the touch keyboard at it, then advances the
    /// index with wraparound: with five inputs, index 4 moves to 0.
    /// </summary>
    private void FocusNext()
    {
        int c = inputIndex;
        inputs[inputIndex].Focus();
        inputIndex = c; inputs[inputIndex].Select();
        inputIndex = c; touchKeyboard.TargetText = inputs[inputIndex];
        inputIndex = (inputIndex + 1) % inputs.Count;
    }

    /// <summary>
    /// Same as FocusNext but steps back; adding inputs.Count before the modulo keeps the result
    /// non-negative, so index 0 becomes 4.
    /// </summary>
    private void FocusPrevious()
    {
        int c = inputIndex;
        inputs[inputIndex].Focus();
        inputIndex = c; inputs[inputIndex].Select();
        inputIndex = c; touchKeyboard.TargetText = inputs[inputIndex];
        inputIndex = (inputs.Count + inputIndex - 1) % inputs.Count;
    }

        /// <summary>
        /// Reaches the form from a tile through two Parent hops (tile, then panelClients, whose
        /// parent is this form) and runs ClientSelected there.
        /// </summary>
        internal static void ForwardToForm(object k, EventArgs n)
    {
        SelectClientForm form = (SelectClientForm)((ProductTile)k).Parent.Parent;
        form.ClientSelected(k, n);
    }


        /// <summary>
        /// k sets autoSelect, n sets extendedFocus and q sets shortFindMode, and autoSelect also
        /// forces extendedFocus on. Blocks until the dialog closes, then returns lastSelection if
        /// SaveClient filled its Phone, or null otherwise.
        /// </summary>
        internal static MemberState ShowSelector(bool k, bool n, bool q)
    {
        lastSelection = new MemberState();
        lastSelection.Phone = "";
        autoSelect = k;
        shortFindMode = q;
        extendedFocus = n;
        if (autoSelect) extendedFocus = true;
        isOpen = true;
        AppHelpers.ShowFormModal(new SelectClientForm());
        isOpen = false;
        if (lastSelection.Phone != "")
            return lastSelection;
        return null;
    }


        /// <summary>
        /// Checks the inputs, writes the client row unless the default-client path applies, and
        /// fills lastSelection. On a validation, database or exception failure it shows a message
        /// and returns false, so BtnOk_Click keeps the dialog open.
        /// </summary>
        private bool SaveClient()
    {
        
            int clientType=listClientTypes.SelectedIndex;
            int idType=listClientIdTypes.SelectedIndex;

            string compName = txtCustomerName.Text;
            string compEMail = txtCustomerEmail.Text;
            string compPhoneNumber = txtCustomerPhone.Text;
            string compRUC = txtCustomerRuc.Text;
            // Line breaks in the address are stored as '»'; ClientSelected turns them back into
            // line breaks when it loads a client.
            string compDirect = txtCustomerDirect.Text.Replace(System.Environment.NewLine, "»");
            compDirect = AppHelpers.RemoveControlChars(compDirect);

            // The name is checked first; when it is blank, focus restarts at list position 0.
            if (compName.Trim() == "")
            {
                AppHelpers.ShowOrDeferMessage("", true);
                inputIndex = 0; FocusNext();
                return false;
            }
            bool useC = false;

            // With autoSelect on and every identifying field empty, no row is written. The RUC
            // comes from the 'useClie' setting and the selection is marked as loaded.
            if (compRUC + selectedCode + compPhoneNumber + compEMail + compDirect == "" && autoSelect)
            {
                useC = true;
                lastSelection.IsLoaded = true;
                compRUC = MainForm.ReadConfigValue("useClie");
            }
            else
            {
                // Otherwise a RUC is required unless a grid client supplied selectedCode.
                if (compRUC.Trim().Length < 1 && selectedCode=="")
                {
                    AppHelpers.ShowOrDeferMessage("", true);
                    inputIndex = 3; FocusNext();
                    return false;
                }
            }

            bool retV = false;

            System.Data.Common.DbConnection dbDolphinCnn = AppHelpers.GetSqlConnection();

            try
            {


                // The record key is the selected code, or else the RUC with spaces removed and
                // upper-cased (' j 123 ' gives 'J123'). The result then goes through
                // ReportService.CenterText with width 15.
                string compID = selectedCode == "" ? compRUC.Replace(" ", "").ToUpper().Trim() : selectedCode;
                compID = ReportService.CenterText(compID, 15);
                // An empty key falls back to 'BRAVIRO' followed by AppHelpers.RandomChars(10, '0',
                // '9').
                if (compID == "") compID = "BRAVIRO" + AppHelpers.RandomChars(10, '0', '9');


                if (!useC)
                {
                    // A missing connection throws, so the catch block shows the message and the
                    // method returns false.
                    if (dbDolphinCnn == null)
                        throw new Exception("No se pudo conectar");

                    SqlStatementBuilder euClie = new SqlStatementBuilder("SACLIE");
                    // Price level, dates, code, name, RUC, active flag and carnet flag are set on
                    // both paths; the optional fields below are added only when non-empty.
                    euClie
                         .SetInt("TipoPVP", MainForm.GetPriceLevel())
                         .SetColumn("FechaUV", "GETDATE()")
                         .SetColumn("FechaE", "DATEADD(DAY, DATEDIFF(DAY, 0, GETDATE()), 0)")
                         .SetText("CodClie", compID)
                        .SetText("Descrip", compName)
                        .SetText("ID3", compRUC)
                        .SetInt("Activo", 1)
                        .SetInt("CarnetDescuento", chkCarnetDiscount.Checked?1:0);

                    // The full address goes to DirDomicilio and through CenterText at width 60 to
                    // Direc1. When it is longer than 60, the text from index 60 on goes to Direc2;
                    // a 75-character address sends its last 15 characters there.
                    if (compDirect != "")
                    {
                        euClie.SetText("DirDomicilio", compDirect);
                        euClie.SetText("Direc1", ReportService.CenterText(compDirect, 60));
                        if (compDirect.Length > 60)
                            euClie.SetText("Direc2", ReportService.CenterText(compDirect.Substring(60), 60));
                    }
                    if (compEMail != "")
                        euClie.SetText("Email", compEMail);

                    if (compPhoneNumber != "")
                        euClie.SetText("Telef", compPhoneNumber);

                    euClie.Set("CodClie", compID);

                    // New client: the type lists are written only on this path, and the statement
                    // runs with Priority.Ninguna.
                    if (selectedCode == "")
                    {
                        euClie.SetInt("TipoCli", clientType);
                        euClie.SetInt("TipoID", idType);
                        if (!euClie.Execute(dbDolphinCnn, Priority.Ninguna))
                        {
                            // On failure, counting rows with the same CodClie separates a
                            // duplicate code, which reopens the grid so the existing client can be
                            // picked, from other errors.
                            SelectQueryBuilder ibClie = new SelectQueryBuilder("SACLIE");
                            ibClie.CountAll().Set("CodClie", compID);
                            int Cc = SelectQueryBuilder.CountColumn.ReadInt(ibClie.Fetch(dbDolphinCnn, null, true));
                            if (Cc > 0)
                            {
                                AppHelpers.ShowOrDeferMessage("", true);
                                panelClients.Visible = true;
                                panelClients.BringToFront();
                            }
                            else
                            {
                                AppHelpers.ShowOrDeferMessage("", true);
                            }
                            dbDolphinCnn.Close();
                            return false;
                        }
                    }
                    else
                    {
                        // Client chosen from the grid: the statement runs with Priority.PorCodigo,
                        // and the type lists are left out.
                        if (!euClie.Execute(dbDolphinCnn, Priority.PorCodigo)) {
                            AppHelpers.ShowOrDeferMessage("", true);
                            dbDolphinCnn.Close();
                            return false;
                        }
                    }

                    // Every exit from the database block closes the connection, including the
                    // early returns above.
                    dbDolphinCnn.Close();
                }
                else if (dbDolphinCnn != null)
                    dbDolphinCnn.Close();

                // Phone carries the customer code, and a non-empty Phone is what ShowSelector
                // treats as success.
                lastSelection.Phone = compID;
                lastSelection.Member = member;
                lastSelection.GovId = compEMail;
                lastSelection.CustomerName = compPhoneNumber;
                lastSelection.Address = compDirect;
                lastSelection.Email = compName;
                retV = true;
            }
            catch
            {
                // Closes a connection the failure left open; in both branches a message is shown
                // and false is returned.
                if (dbDolphinCnn != null && dbDolphinCnn.State == System.Data.ConnectionState.Open)
                {
                    dbDolphinCnn.Close();
                    AppHelpers.ShowOrDeferMessage("", true);
                }
                else
                {
                    AppHelpers.ShowOrDeferMessage("", true);
                }
                retV = false;
            }


            return retV;

    }

        /// <summary>
        /// The keyboard's OK key moves to the next input, the same as Down.
        /// </summary>
        private void TouchKeyboard_Ok(object k, EventArgs n)
    {
        FocusNext();
    }

        private void BtnOk_Click(object k, EventArgs n)
    {
        // Closes only after a successful save, so a failed check keeps the entered data on screen.
        if (SaveClient()) Close();
    }

        /// <summary>
        /// Up, Down and Return each take two focus steps: the first focuses the sender and shifts
        /// inputIndex, and the final TouchKeyboard_Ok call focuses the destination. For Up from RUC
        /// (2), FocusPrevious leaves the index at 1, and FocusNext then focuses the email.
        /// </summary>
        private void Input_KeyDown(object k, KeyEventArgs n)
    {
        if (n.KeyCode == Keys.Up)
        {
            // Up on the phone, the first input, returns early and does not suppress the key.
            if (txtCustomerPhone != (TextBox)k)
            {
                inputIndex = inputs.IndexOf((TextBox)k);
                FocusPrevious();
            }
            else return;
        }
        // Down or Return from the address saves instead of moving focus.
        if(n.KeyCode == Keys.Down || n.KeyCode == Keys.Return)
        {
            if (txtCustomerDirect != (TextBox)k)
            {
                inputIndex = inputs.IndexOf((TextBox)k);
                FocusNext();
                // After FocusNext the index is one past the sender, so 1 or 3 means the user has
                // just left the phone or the RUC. A search then runs if phone, RUC or name has
                // text.
                if (inputIndex == 3 || inputIndex == 5 || inputIndex == 1)
                {
                    if (txtCustomerName.Text != "" || txtCustomerRuc.Text != "" || txtCustomerPhone.Text != "") BtnSearch_Click(null, null);
                }
            }
            else
            {
                BtnOk_Click(null, null);
                return;
            }
        }

        // Marks the key handled and suppressed so the text box does not also process it.
        if (n.KeyCode == Keys.Down || n.KeyCode == Keys.Return || n.KeyCode == Keys.Up)
        {
            TouchKeyboard_Ok(null, null);
            n.SuppressKeyPress = true;
            n.Handled = true;
        }
    }

        private void BtnClose_Click(object k, EventArgs n)
    {
        Close();
    }

        /// <summary>
        /// Searches in three stages: the local client grid, then the benefits service, then the
        /// tax-registry lookups. Each later stage can overwrite fields an earlier one filled.
        /// </summary>
        private void BtnSearch_Click(object k, EventArgs n)
    {
        // Phone and RUC are captured, trimmed, before the Venezuela clean-up, so the benefits
        // lookup gets the RUC as typed.
        string PhoneNumber = txtCustomerPhone.Text.Trim();
            string RUC = txtCustomerRuc.Text.Trim();
            if (Norletia.Country.GetCurrentCountry() == Norletia.Country.Venezuela)
            {
                txtCustomerRuc.Text = txtCustomerRuc.Text.Replace("-", "").Replace(" ","");
            }
            // Full mode joins name, phone, RUC, email and carnet text with ';;'; short mode sends
            // only the carnet text tagged 'RUC:'.
            string searchString = txtCustomerName.Text + ";;"
                            + txtCustomerPhone.Text + ";;"
                            + txtCustomerRuc.Text + ";;" + txtCustomerEmail.Text + ";;" + txtFindClient.Text;
            if (shortFindMode)
            {
                searchString = ";RUC:" +txtFindClient.Text+ ";;";
            }
            this.RebuildPanel(panelClients, "", false, searchString);

            bool seeChoose = false;
            // A single tile is selected automatically when each of phone, RUC and name is empty or
            // matches it, with the name compared case-insensitively. For example, if only the RUC
            // is typed and one client has that TaxId, that client is selected.
            if (panelClients.Controls.Count < 2)
            {
                if (panelClients.Controls.Count == 1)
                {
                    Documents.Customer2 customer = (Documents.Customer2)((ProductTile)panelClients.Controls[0]).CurrentItem;
                    if (txtCustomerPhone.Text == "" || customer.Phone == txtCustomerPhone.Text)
                    {

                        if (txtCustomerRuc.Text == "" || customer.TaxId == txtCustomerRuc.Text)
                        {
                            if (txtCustomerName.Text == "" || customer.Name.ToUpper()==txtCustomerName.Text.ToUpper())
                            {
                                ClientSelected(panelClients.Controls[0], null);
                                seeChoose = true;
                            }
                        }
                    }
                }
            }
            // Otherwise any hits are shown so the user can choose one.
            if (!seeChoose)
            {
                if (panelClients.Controls.Count >= 1)
                {
                    panelClients.Visible = true;
                    panelClients.BringToFront();
                }
            }

            // The benefits lookup is skipped when the stored member's GovID and phone still match
            // the fields on screen.
            if (BenefitsService.HasCredentials())
            {
                bool CallFCE = true;
                if (member != null)
                {

                    if (member.Membership.GovID == txtCustomerRuc.Text
                        && member.Membership.PhoneNumber == txtCustomerPhone.Text)
                    {
                        CallFCE = false;
                    }

                }

                if (CallFCE)
                {
                    // Uses the trimmed values captured at the start. A hit fills and locks phone
                    // and RUC; a miss shows a message and clears member.
                    MemberInfo DataMembership = BenefitsService.FindMember(PhoneNumber, RUC);

                    if (DataMembership != null)
                    {
                        member = DataMembership;
                        FillFromMembership(member.Membership);
                    }
                    else
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                        member = null;
                    }
                }
            }

            // Registry lookups run only when there is no benefits match and only for a new client.
            // All three run in turn, so the last one that returns a name decides it.
            if (member == null)
            {
                
                if (selectedCode == "")
                {
                    // FillFromRif may replace the RUC text, and the later lookups read the
                    // replaced value.
                    SeniatLookup.RifRecord rifData = SeniatLookup.LookupRif(txtCustomerRuc.Text);
                    if (rifData != null)
                    {
                        FillFromRif(rifData);
                    }
                }

                if (selectedCode == "")
                {
                    string Nombre = PanamaTaxScraper.LookupRuc(txtCustomerRuc.Text);
                    if (!AppHelpers.IsNullOrEmpty(Nombre))
                        txtCustomerName.Text = Nombre;
                }

                if (selectedCode == "")
                {
                    TaxpayerInfo dElectronico = TaxpayerLookup.LookupTaxpayer(txtCustomerRuc.Text);
                    if (!AppHelpers.IsNullOrEmpty(dElectronico))
                    {
                        txtCustomerName.Text = dElectronico.FullName;
                        txtCustomerDirect.Text = dElectronico.Address;
                    }
                }
            }
    }

        /// <summary>
        /// Clears phone, email and address, then sets RUC, loadedRif and name from the record. The
        /// explicit TextChanged call applies the lock even when the RUC text is unchanged, because
        /// assigning the same text raises no TextChanged event.
        /// </summary>
        private void FillFromRif(SeniatLookup.RifRecord k)
    {
        txtCustomerPhone.Text = "";
        rifLoaded = true;
        loadedRif = txtCustomerRuc.Text = k.Rif;
        TxtCustomerRuc_TextChanged(null, null);
        txtCustomerEmail.Text = "";
        txtCustomerDirect.Text = "";
        txtCustomerName.Text = k.Name;
        // Rules apply in order, and later ones override earlier ones: IVA taxpayer gives 0,
        // otherwise 1 when not an agent; IVA taxpayer and agent gives 4; a RIF starting with 'G'
        // gives 2; TaxRate other than '100' gives 4. For example, a 'G' RIF ends at 2 with rate
        // '100' but at 4 with any other rate.
        if (!k.IsWithholdingAgent)
        {
            if (k.IsIvaTaxpayer)
            { listClientTypes.SelectedIndex = 0; }
            else
            { listClientTypes.SelectedIndex = 1; }
        }
        if (k.IsIvaTaxpayer && k.IsWithholdingAgent) listClientTypes.SelectedIndex = 4;
        if (k.Rif.IndexOf("G") == 0) listClientTypes.SelectedIndex = 2;
        if (k.TaxRate != "100") listClientTypes.SelectedIndex = 4;
    }

        /// <summary>
        /// Joins first and last name with a space, and locks phone and RUC in grey as
        /// ClientSelected does; UnlockInput reverses the lock.
        /// </summary>
        private void FillFromMembership(DorriNix.Membership k)
    {
        membershipLoaded = true;
        txtCustomerPhone.Text = k.PhoneNumber;
        txtCustomerRuc.Text = k.GovID;
        txtCustomerEmail.Text = k.Email;
        txtCustomerDirect.Text = k.AddressLine1;
        txtCustomerName.Text = k.FirstName + " " + k.LastName;
        txtCustomerRuc.ReadOnly = txtCustomerPhone.ReadOnly = true;
        txtCustomerRuc.BackColor = txtCustomerPhone.BackColor = Color.LightGray;
    }

        private void TouchKeyboard_Back(object k, EventArgs n)
    {
        // The keyboard's back key closes the dialog without saving.
        BtnClose_Click(null, null);
    }

        private void SelectClientForm_FormClosing(object k, FormClosingEventArgs n)
    {
        panelClients.Detach();
    }

        /// <summary>
        /// The fields take the tile client's values, selectedCode takes its code so SaveClient uses
        /// that record, member is cleared, and phone and RUC are locked. The title shows the code.
        /// </summary>
        private void ClientSelected(object k, EventArgs n)
    {
        Documents.Customer2 customer = (Documents.Customer2)((ProductTile)k).CurrentItem;
        txtCustomerName.Text = customer.Name;
        txtCustomerPhone.Text = customer.Phone;
        txtCustomerRuc.Text = customer.TaxId;
        txtCustomerEmail.Text = customer.Email;
        txtCustomerDirect.Text = customer.FullAddress.Replace("»", System.Environment.NewLine);
        chkCarnetDiscount.Checked = customer.HasDiscountCard;
        selectedCode = customer.CustomerCode;
        member = null;
        UpdateClientTypeVisibility();
        txtCustomerRuc.ReadOnly = txtCustomerPhone.ReadOnly = true;
        txtCustomerRuc.BackColor = txtCustomerPhone.BackColor = Color.LightGray;
        Text = "Cliente Seleccionado: " + selectedCode;
    }

    private void PanelFull_Paint(object k, PaintEventArgs n) { }

    private void Input_Click(object k, EventArgs n)
    {
        // The grid sits over the keyboard's area, so tapping an input retargets the keyboard and
        // hides the grid to uncover it.
        this.touchKeyboard.TargetText = (TextBox)k;
        panelClients.Visible = false;
    }

    private void BtnErase_Click(object k, EventArgs n)
    {
        // Clears the five inputs but leaves selectedCode, member and the locks unchanged.
        txtCustomerName.Text = txtCustomerPhone.Text = txtCustomerRuc.Text = txtCustomerEmail.Text = txtCustomerDirect.Text = "";
    }

        /// <summary>
        /// Double-clicking phone or RUC switches back to new-client mode. It unlocks both fields,
        /// copies the name box's colour back, drops selectedCode and member, and resets the title.
        /// </summary>
        private void UnlockInput(object k, EventArgs n)
    {
        txtCustomerRuc.ReadOnly = txtCustomerPhone.ReadOnly = false;
        txtCustomerRuc.BackColor = txtCustomerPhone.BackColor = txtCustomerName.BackColor;
        selectedCode = "";
        member = null;
        UpdateClientTypeVisibility();
        AppHelpers.ShowOrDeferMessage("", false);
        Text = "Crear Cliente Nuevo";
    }

        private void TxtCustomerName_TextChanged(object k, EventArgs n)
    {
        UpdateClientTypeVisibility();
    }

    private void UpdateClientTypeVisibility()
    {
        // Ecuador uses the ID-type list and other countries the client-type list. The chosen list
        // and its label show only for a new client with both name and RUC filled, and the carnet
        // box also needs the 'useCarnet' setting.
        lblClientType.Visible = (Norletia.Country.GetCurrentCountry() == Norletia.Country.Ecuador ? listClientIdTypes : listClientTypes).Visible = selectedCode == "" && txtCustomerName.Text != "" && txtCustomerRuc.Text != "";
            chkCarnetDiscount.Visible = Norletia.MainForm.IsSettingEnabled("useCarnet") && (Norletia.Country.GetCurrentCountry() == Norletia.Country.Ecuador ? listClientIdTypes : listClientTypes).Visible;
    }

    private void TxtCustomerRuc_TextChanged(object k, EventArgs n)
    {
        // After a registry load, the name stays read-only and the type list disabled while the RUC
        // equals loadedRif; editing the RUC to anything else unlocks both.
        if (rifLoaded)
            (Norletia.Country.GetCurrentCountry() == Norletia.Country.Ecuador ? listClientIdTypes : listClientTypes).Enabled = !(txtCustomerName.ReadOnly = loadedRif == txtCustomerRuc.Text);
    }

        private void TxtFindClient_KeyDown(object k, KeyEventArgs n)
    {
        if (n.KeyCode == Keys.Return)
        {
            BtnSearchSpecial_Click(null, null);
        }
    }

        /// <summary>
        /// With exactly one tile it goes straight to BtnOk_Click, which closes only if SaveClient
        /// succeeds; otherwise the grid is sent behind and a message shown.
        /// </summary>
        private void BtnSearchSpecial_Click(object k, EventArgs n)
    {
        BtnSearch_Click(null, null);
        if (panelClients.Controls.Count == 1)
        {
            BtnOk_Click(null, null);
            return;
        }
        panelClients.SendToBack();
        AppHelpers.ShowOrDeferMessage("", true);
    }


        private void ListClientIdTypes_SelectedIndexChanged(object k, EventArgs n)
    {
        // Ecuador only: each ID type sets the RUC length limit (0 gives 10, 1 gives 13, 2 gives
        // 25), and the current text then goes through CenterText at that length.
        if (Norletia.Country.GetCurrentCountry() == Norletia.Country.Ecuador)
        {
            if (listClientIdTypes.SelectedIndex == 0) txtCustomerRuc.MaxLength = 10;
            if (listClientIdTypes.SelectedIndex == 1) txtCustomerRuc.MaxLength = 13;
            if (listClientIdTypes.SelectedIndex == 2) txtCustomerRuc.MaxLength = 25;
            txtCustomerRuc.Text = ReportService.CenterText(txtCustomerRuc.Text, txtCustomerRuc.MaxLength);
        }
    }
}
}
