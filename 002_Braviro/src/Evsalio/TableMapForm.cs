/*
 * Shows a restaurant floor map as a full-screen modal window. It serves either as a layout editor
 * for tables, walls, chairs, arrows and other objects, or as the place to act on table orders.
 * OpenMap creates the form and returns a shared static FiscalItem that the click handlers fill in
 * before closing; it tells the caller which table, user and payment kind were chosen. In operating
 * mode each action button stores a code in PendingAction, and the next table click goes through
 * HandleTableClick into ApplyPendingAction. One-click actions finish there at once, while
 * two-click actions keep SelectedTable until a second table is clicked. A three-second timer
 * reloads orders into the temporary tables 10000 to 10099 and shows only the objects of
 * CurrentZone, and IsBusy makes a tick return early while a handler is working.
 */
namespace Evsalio
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Windows.Forms;
    using System.Drawing;
    using FenviNia;
    using Polimnia;
    using Braviro;
    using BraviroUtils;
    using Cynero;
    using Documents;
    using Norletia;
    using Iris;
    using Eco;

    /// <summary>
    /// Holds static state shared with other code (TableSlots, TableList, TableZones, CurrentZone,
    /// Instance) alongside per-window state. The constructor clears the static lists and tables, so
    /// opening a new map window discards the data a previous window was using.
    /// </summary>
    internal class TableMapForm : Form
    {
        // MESA_ACCION
        internal const int ActionJoinTables = 1;
        /// <summary>
        /// These codes match the literal numbers that the button handlers assign to PendingAction
        /// and that ApplyPendingAction compares against. Those comparisons use the numbers rather
        /// than these names, so a changed value must be changed in both places.
        /// </summary>
        internal const int ActionChangeTable = 2;
        internal const int ActionVoidTable = 3;
        internal const int ActionViewTable = 4;
        internal const int ActionKitchenMessage = 5;
        internal const int ActionNewTable = 6;
        internal const int ActionMarkPaid = 7;
        internal const int ActionMarkReturned = 8;
        internal const int ActionChangeWaiter = 9;
        internal const int ActionMoveItem = 10;
        internal const int ActionInvoice = 11;
        internal const int ActionConfirmTable = 12;
        internal const int ActionChangePayment = 13;
        internal const int ActionReserve = 14;

        private System.ComponentModel.IContainer components;
        private MapControl braviroRest_Main1;
        internal Panel EditPanel;
        protected TranslatedRoundedControl DeleteButton;
        protected TranslatedRoundedControl AddChairButton;
        protected TranslatedRoundedControl AddOtherButton;
        protected TranslatedRoundedControl AddBlockButton;
        protected TranslatedRoundedControl AddTableButton;
        internal Panel FactPanel;
        private TranslatedRoundedControl btnMinimize;
        private TranslatedRoundedControl btnExit;
        protected TranslatedRoundedControl JoinTablesButton;
        protected TranslatedRoundedControl ChangeTableButton;
        protected TranslatedRoundedControl VoidTableButton;
        protected TranslatedRoundedControl ViewTableButton;
        private Timer braviroRest_FastTimer;
        protected TranslatedRoundedControl CreditNoteButton;
        private Timer timer2;
        protected TranslatedRoundedControl TransferTablesButton;
        protected TranslatedRoundedControl AddCommentButton;
        protected TranslatedRoundedControl MessageKitchenButton;
        protected TranslatedRoundedControl QuickBillButton;
        protected TranslatedRoundedControl AddArrowButton;
        protected TranslatedRoundedControl ConfigureSubmapButton;
        protected TranslatedRoundedControl SingleTableButton;
        protected TranslatedRoundedControl SaveButton;
        protected TranslatedRoundedControl ChangeNumberButton;
        internal Panel DeliveryPanel;
        protected TranslatedRoundedControl TempDeliveryButton;
        protected TranslatedRoundedControl VoidOrderButton;
        protected TranslatedRoundedControl MarkPaidButton;
        protected TranslatedRoundedControl MarkReturnedButton;
        private Panel panelHeader;
        private LabelTextControl braviroRest_LabelFields1;
        protected TranslatedRoundedControl ChangeWaiterButton;
        private AxWMPLib.AxWindowsMediaPlayer hostMusic;
        protected TranslatedRoundedControl MoveItemButton;
        protected TranslatedRoundedControl EnterAffiliateButton;
        protected TranslatedRoundedControl ExpenseButton;
        protected TranslatedRoundedControl ReserveButton;
        protected TranslatedRoundedControl InvoiceButton;
        protected TranslatedRoundedControl ConfirmTableButton;
        protected TranslatedRoundedControl ChangePaymentButton;
        private ClockLabel braviroRest_Clock1;
        /// <summary>
        /// Layout store for every map object. The constructor shares this instance with
        /// DraggableLabel.ImageCache, and SaveButton_Click writes it back.
        /// </summary>
        private RestStore Config;
        /// <summary>
        /// Static result handed back by OpenMap. TryOpenTable, CreditNoteButton_Click and the
        /// returned-order action fill or replace it before Close. The delivery flow also reads the
        /// chosen client back out of it through Tariff.
        /// </summary>
        private static FiscalItem result;

        /// <summary>
        /// Releases the container that owns both timers before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Builds three side panels (edit, billing and delivery) at the same spot, 870 by 55. Only
        /// one of them is made visible at a time, and the billing and delivery panels start
        /// disabled until timer2 enables them. TransferTablesButton is wired to the join handler
        /// and VoidOrderButton to the table void handler. ReserveButton and ConfirmTableButton
        /// share one position, and InvoiceButton shares ViewTableButton's, so the constructor
        /// brings the hidden ones to the front when it shows them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.EditPanel = new System.Windows.Forms.Panel();
            this.SaveButton = new Polimnia.TranslatedRoundedControl();
            this.DeleteButton = new Polimnia.TranslatedRoundedControl();
            this.AddTableButton = new Polimnia.TranslatedRoundedControl();
            this.ConfigureSubmapButton = new Polimnia.TranslatedRoundedControl();
            this.AddArrowButton = new Polimnia.TranslatedRoundedControl();
            this.AddOtherButton = new Polimnia.TranslatedRoundedControl();
            this.ChangeNumberButton = new Polimnia.TranslatedRoundedControl();
            this.AddCommentButton = new Polimnia.TranslatedRoundedControl();
            this.AddBlockButton = new Polimnia.TranslatedRoundedControl();
            this.AddChairButton = new Polimnia.TranslatedRoundedControl();
            this.FactPanel = new System.Windows.Forms.Panel();
            this.EnterAffiliateButton = new Polimnia.TranslatedRoundedControl();
            this.ChangePaymentButton = new Polimnia.TranslatedRoundedControl();
            this.MoveItemButton = new Polimnia.TranslatedRoundedControl();
            this.JoinTablesButton = new Polimnia.TranslatedRoundedControl();
            this.ChangeTableButton = new Polimnia.TranslatedRoundedControl();
            this.CreditNoteButton = new Polimnia.TranslatedRoundedControl();
            this.SingleTableButton = new Polimnia.TranslatedRoundedControl();
            this.QuickBillButton = new Polimnia.TranslatedRoundedControl();
            this.VoidTableButton = new Polimnia.TranslatedRoundedControl();
            this.ViewTableButton = new Polimnia.TranslatedRoundedControl();
            this.TransferTablesButton = new Polimnia.TranslatedRoundedControl();
            this.ReserveButton = new Polimnia.TranslatedRoundedControl();
            this.ConfirmTableButton = new Polimnia.TranslatedRoundedControl();
            this.ExpenseButton = new Polimnia.TranslatedRoundedControl();
            this.ChangeWaiterButton = new Polimnia.TranslatedRoundedControl();
            this.MessageKitchenButton = new Polimnia.TranslatedRoundedControl();
            this.InvoiceButton = new Polimnia.TranslatedRoundedControl();
            this.braviroRest_FastTimer = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.DeliveryPanel = new System.Windows.Forms.Panel();
            this.MarkPaidButton = new Polimnia.TranslatedRoundedControl();
            this.TempDeliveryButton = new Polimnia.TranslatedRoundedControl();
            this.MarkReturnedButton = new Polimnia.TranslatedRoundedControl();
            this.VoidOrderButton = new Polimnia.TranslatedRoundedControl();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.braviroRest_Clock1 = new Evsalio.ClockLabel();
            this.hostMusic = new AxWMPLib.AxWindowsMediaPlayer();
            this.braviroRest_LabelFields1 = new Braviro.LabelTextControl();
            this.braviroRest_Main1 = new Evsalio.MapControl();
            this.btnMinimize = new Polimnia.TranslatedRoundedControl();
            this.btnExit = new Polimnia.TranslatedRoundedControl();
            this.EditPanel.SuspendLayout();
            this.FactPanel.SuspendLayout();
            this.DeliveryPanel.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hostMusic)).BeginInit();
            this.SuspendLayout();
            // 
            // EditPanel
            // 
            this.EditPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.EditPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(79)))), ((int)(((byte)(79)))));
            this.EditPanel.Controls.Add(this.SaveButton);
            this.EditPanel.Controls.Add(this.DeleteButton);
            this.EditPanel.Controls.Add(this.AddTableButton);
            this.EditPanel.Controls.Add(this.ConfigureSubmapButton);
            this.EditPanel.Controls.Add(this.AddArrowButton);
            this.EditPanel.Controls.Add(this.AddOtherButton);
            this.EditPanel.Controls.Add(this.ChangeNumberButton);
            this.EditPanel.Controls.Add(this.AddCommentButton);
            this.EditPanel.Controls.Add(this.AddBlockButton);
            this.EditPanel.Controls.Add(this.AddChairButton);
            this.EditPanel.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.EditPanel.ForeColor = System.Drawing.Color.Yellow;
            this.EditPanel.Location = new System.Drawing.Point(870, 55);
            this.EditPanel.Name = "frameEdit";
            this.EditPanel.Size = new System.Drawing.Size(158, 557);
            this.EditPanel.TabIndex = 75;
            this.EditPanel.Text = "Editar";
            this.EditPanel.Visible = false;
            // 
            // SaveButton
            // 
            this.SaveButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(45)))), ((int)(((byte)(145)))));
            this.SaveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SaveButton.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.SaveButton.ForeColor = System.Drawing.Color.White;
            this.SaveButton.Location = new System.Drawing.Point(21, 107);
            this.SaveButton.Name = "btnSave";
            this.SaveButton.RectBottom = false;
            this.SaveButton.RectLeft = false;
            this.SaveButton.RectRight = false;
            this.SaveButton.RectTop = true;
            this.SaveButton.Size = new System.Drawing.Size(100, 47);
            this.SaveButton.TabIndex = 69;
            this.SaveButton.Text = "Guardar Cambios";
            this.SaveButton.TextTranslated.AddRange(new string[] {
            "SAVE CHANGES"});
            this.SaveButton.UseVisualStyleBackColor = false;
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // DeleteButton
            // 
            this.DeleteButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.DeleteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DeleteButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.DeleteButton.ForeColor = System.Drawing.Color.White;
            this.DeleteButton.Location = new System.Drawing.Point(21, 471);
            this.DeleteButton.Name = "btnDelete";
            this.DeleteButton.RectBottom = false;
            this.DeleteButton.RectLeft = false;
            this.DeleteButton.RectRight = false;
            this.DeleteButton.RectTop = false;
            this.DeleteButton.Size = new System.Drawing.Size(100, 47);
            this.DeleteButton.TabIndex = 69;
            this.DeleteButton.Text = "Eliminar Elemento";
            this.DeleteButton.TextTranslated.AddRange(new string[] {
            "Delete Item"});
            this.DeleteButton.UseVisualStyleBackColor = false;
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // AddCommentButton
            // 
            this.AddCommentButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(198)))), ((int)(((byte)(63)))));
            this.AddCommentButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddCommentButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.AddCommentButton.ForeColor = System.Drawing.Color.White;
            this.AddCommentButton.Location = new System.Drawing.Point(21, 259);
            this.AddCommentButton.Name = "btnAddComanda";
            this.AddCommentButton.RectBottom = false;
            this.AddCommentButton.RectLeft = false;
            this.AddCommentButton.RectRight = false;
            this.AddCommentButton.RectTop = true;
            this.AddCommentButton.Size = new System.Drawing.Size(100, 47);
            this.AddCommentButton.TabIndex = 69;
            this.AddCommentButton.Text = "Insertar Comentario";
            this.AddCommentButton.TextTranslated.AddRange(new string[] {
            "Add Comment"});
            this.AddCommentButton.UseVisualStyleBackColor = false;
            this.AddCommentButton.Click += new System.EventHandler(this.AddCommentButton_Click);
            // 
            // ConfigureSubmapButton
            // 
            this.ConfigureSubmapButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(45)))), ((int)(((byte)(145)))));
            this.ConfigureSubmapButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ConfigureSubmapButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.ConfigureSubmapButton.ForeColor = System.Drawing.Color.White;
            this.ConfigureSubmapButton.Location = new System.Drawing.Point(21, 61);
            this.ConfigureSubmapButton.Name = "btnConfigureArrow";
            this.ConfigureSubmapButton.RectBottom = true;
            this.ConfigureSubmapButton.RectLeft = false;
            this.ConfigureSubmapButton.RectRight = false;
            this.ConfigureSubmapButton.RectTop = true;
            this.ConfigureSubmapButton.Size = new System.Drawing.Size(100, 47);
            this.ConfigureSubmapButton.TabIndex = 69;
            this.ConfigureSubmapButton.Text = "Configurar Submapa";
            this.ConfigureSubmapButton.TextTranslated.AddRange(new string[] {
            "Add submap"});
            this.ConfigureSubmapButton.UseVisualStyleBackColor = false;
            this.ConfigureSubmapButton.Click += new System.EventHandler(this.ConfigureSubmapButton_Click);
            // 
            // AddArrowButton
            // 
            this.AddArrowButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(45)))), ((int)(((byte)(145)))));
            this.AddArrowButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddArrowButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.AddArrowButton.ForeColor = System.Drawing.Color.White;
            this.AddArrowButton.Location = new System.Drawing.Point(21, 15);
            this.AddArrowButton.Name = "btnAddArrow";
            this.AddArrowButton.RectBottom = true;
            this.AddArrowButton.RectLeft = false;
            this.AddArrowButton.RectRight = false;
            this.AddArrowButton.RectTop = false;
            this.AddArrowButton.Size = new System.Drawing.Size(100, 47);
            this.AddArrowButton.TabIndex = 69;
            this.AddArrowButton.Text = "Agregar Flecha";
            this.AddArrowButton.TextTranslated.AddRange(new string[] {
            "Add Arrow"});
            this.AddArrowButton.UseVisualStyleBackColor = false;
            this.AddArrowButton.Click += new System.EventHandler(this.AddArrowButton_Click);
            // 
            // AddOtherButton
            // 
            this.AddOtherButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(171)))), ((int)(((byte)(226)))));
            this.AddOtherButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddOtherButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.AddOtherButton.ForeColor = System.Drawing.Color.White;
            this.AddOtherButton.Location = new System.Drawing.Point(21, 411);
            this.AddOtherButton.Name = "btnAddOther";
            this.AddOtherButton.RectBottom = false;
            this.AddOtherButton.RectLeft = false;
            this.AddOtherButton.RectRight = false;
            this.AddOtherButton.RectTop = true;
            this.AddOtherButton.Size = new System.Drawing.Size(100, 47);
            this.AddOtherButton.TabIndex = 69;
            this.AddOtherButton.Text = "Agregar Otro";
            this.AddOtherButton.TextTranslated.AddRange(new string[] {
            "Add Other"});
            this.AddOtherButton.UseVisualStyleBackColor = false;
            this.AddOtherButton.Click += new System.EventHandler(this.AddOtherButton_Click);
            // 
            // ChangeNumberButton
            // 
            this.ChangeNumberButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(198)))), ((int)(((byte)(63)))));
            this.ChangeNumberButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ChangeNumberButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.ChangeNumberButton.ForeColor = System.Drawing.Color.White;
            this.ChangeNumberButton.Location = new System.Drawing.Point(21, 213);
            this.ChangeNumberButton.Name = "btnChangeNumber";
            this.ChangeNumberButton.RectBottom = true;
            this.ChangeNumberButton.RectLeft = false;
            this.ChangeNumberButton.RectRight = false;
            this.ChangeNumberButton.RectTop = true;
            this.ChangeNumberButton.Size = new System.Drawing.Size(100, 47);
            this.ChangeNumberButton.TabIndex = 69;
            this.ChangeNumberButton.Text = "Cambiar Número";
            this.ChangeNumberButton.TextTranslated.AddRange(new string[] {
            "Add Comment"});
            this.ChangeNumberButton.UseVisualStyleBackColor = false;
            this.ChangeNumberButton.Click += new System.EventHandler(this.ChangeNumberButton_Click);
            // 
            // AddBlockButton
            // 
            this.AddBlockButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(171)))), ((int)(((byte)(226)))));
            this.AddBlockButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddBlockButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.AddBlockButton.ForeColor = System.Drawing.Color.White;
            this.AddBlockButton.Location = new System.Drawing.Point(21, 319);
            this.AddBlockButton.Name = "btnAddBlock";
            this.AddBlockButton.RectBottom = true;
            this.AddBlockButton.RectLeft = false;
            this.AddBlockButton.RectRight = false;
            this.AddBlockButton.RectTop = false;
            this.AddBlockButton.Size = new System.Drawing.Size(100, 47);
            this.AddBlockButton.TabIndex = 69;
            this.AddBlockButton.Text = "Agregar Pared";
            this.AddBlockButton.TextTranslated.AddRange(new string[] {
            "Add Wall"});
            this.AddBlockButton.UseVisualStyleBackColor = false;
            this.AddBlockButton.Click += new System.EventHandler(this.AddBlockButton_Click);
            // 
            // AddChairButton
            // 
            this.AddChairButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(171)))), ((int)(((byte)(226)))));
            this.AddChairButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddChairButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.AddChairButton.ForeColor = System.Drawing.Color.White;
            this.AddChairButton.Location = new System.Drawing.Point(21, 365);
            this.AddChairButton.Name = "btnAddChair";
            this.AddChairButton.RectBottom = true;
            this.AddChairButton.RectLeft = false;
            this.AddChairButton.RectRight = false;
            this.AddChairButton.RectTop = true;
            this.AddChairButton.Size = new System.Drawing.Size(100, 47);
            this.AddChairButton.TabIndex = 69;
            this.AddChairButton.Text = "Agregar Silla";
            this.AddChairButton.TextTranslated.AddRange(new string[] {
            "Add Seat"});
            this.AddChairButton.UseVisualStyleBackColor = false;
            this.AddChairButton.Click += new System.EventHandler(this.AddChairButton_Click);
            // 
            // AddTableButton
            // 
            this.AddTableButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(198)))), ((int)(((byte)(63)))));
            this.AddTableButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddTableButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.AddTableButton.ForeColor = System.Drawing.Color.White;
            this.AddTableButton.Location = new System.Drawing.Point(21, 167);
            this.AddTableButton.Name = "btnAddTable";
            this.AddTableButton.RectBottom = true;
            this.AddTableButton.RectLeft = false;
            this.AddTableButton.RectRight = false;
            this.AddTableButton.RectTop = false;
            this.AddTableButton.Size = new System.Drawing.Size(100, 47);
            this.AddTableButton.TabIndex = 69;
            this.AddTableButton.Text = "Agregar Mesa";
            this.AddTableButton.TextTranslated.AddRange(new string[] {
            "Add Table"});
            this.AddTableButton.UseVisualStyleBackColor = false;
            this.AddTableButton.Click += new System.EventHandler(this.AddTableButton_Click);
            // 
            // FactPanel
            // 
            this.FactPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.FactPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(79)))), ((int)(((byte)(79)))));
            this.FactPanel.Controls.Add(this.EnterAffiliateButton);
            this.FactPanel.Controls.Add(this.ChangePaymentButton);
            this.FactPanel.Controls.Add(this.MoveItemButton);
            this.FactPanel.Controls.Add(this.JoinTablesButton);
            this.FactPanel.Controls.Add(this.ChangeTableButton);
            this.FactPanel.Controls.Add(this.CreditNoteButton);
            this.FactPanel.Controls.Add(this.SingleTableButton);
            this.FactPanel.Controls.Add(this.QuickBillButton);
            this.FactPanel.Controls.Add(this.VoidTableButton);
            this.FactPanel.Controls.Add(this.ViewTableButton);
            this.FactPanel.Controls.Add(this.TransferTablesButton);
            this.FactPanel.Controls.Add(this.ReserveButton);
            this.FactPanel.Controls.Add(this.ConfirmTableButton);
            this.FactPanel.Controls.Add(this.ExpenseButton);
            this.FactPanel.Controls.Add(this.ChangeWaiterButton);
            this.FactPanel.Controls.Add(this.MessageKitchenButton);
            this.FactPanel.Controls.Add(this.InvoiceButton);
            this.FactPanel.Enabled = false;
            this.FactPanel.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.FactPanel.ForeColor = System.Drawing.Color.White;
            this.FactPanel.Location = new System.Drawing.Point(870, 55);
            this.FactPanel.Name = "frameFact";
            this.FactPanel.Size = new System.Drawing.Size(155, 701);
            this.FactPanel.TabIndex = 75;
            this.FactPanel.Text = "Facturación";
            this.FactPanel.Visible = false;
            this.FactPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.FactPanel_Paint);
            this.FactPanel.Enter += new System.EventHandler(this.FactPanel_Enter);
            // 
            // EnterAffiliateButton
            // 
            this.EnterAffiliateButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.EnterAffiliateButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.EnterAffiliateButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.EnterAffiliateButton.ForeColor = System.Drawing.Color.White;
            this.EnterAffiliateButton.Location = new System.Drawing.Point(21, 721);
            this.EnterAffiliateButton.Name = "btnEntrarAfiliado";
            this.EnterAffiliateButton.RectBottom = false;
            this.EnterAffiliateButton.RectLeft = false;
            this.EnterAffiliateButton.RectRight = false;
            this.EnterAffiliateButton.RectTop = false;
            this.EnterAffiliateButton.Size = new System.Drawing.Size(100, 47);
            this.EnterAffiliateButton.TabIndex = 74;
            this.EnterAffiliateButton.Text = "Entrar Afiliado";
            this.EnterAffiliateButton.TextTranslated.AddRange(new string[] {
            "FAST BILLING"});
            this.EnterAffiliateButton.UseVisualStyleBackColor = false;
            this.EnterAffiliateButton.Visible = false;
            this.EnterAffiliateButton.Click += new System.EventHandler(this.EnterAffiliateButton_Click);
            // 
            // ChangePaymentButton
            // 
            this.ChangePaymentButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(171)))), ((int)(((byte)(226)))));
            this.ChangePaymentButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ChangePaymentButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.ChangePaymentButton.ForeColor = System.Drawing.Color.White;
            this.ChangePaymentButton.Location = new System.Drawing.Point(21, 646);
            this.ChangePaymentButton.Name = "btnChangePayment";
            this.ChangePaymentButton.RectBottom = false;
            this.ChangePaymentButton.RectLeft = false;
            this.ChangePaymentButton.RectRight = false;
            this.ChangePaymentButton.RectTop = true;
            this.ChangePaymentButton.Size = new System.Drawing.Size(100, 47);
            this.ChangePaymentButton.TabIndex = 73;
            this.ChangePaymentButton.Text = "Cambiar Pago";
            this.ChangePaymentButton.TextTranslated.AddRange(new string[] {
            "FAST BILLING"});
            this.ChangePaymentButton.UseVisualStyleBackColor = false;
            this.ChangePaymentButton.Visible = false;
            this.ChangePaymentButton.Click += new System.EventHandler(this.ChangePaymentButton_Click);
            // 
            // MoveItemButton
            // 
            this.MoveItemButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(45)))), ((int)(((byte)(145)))));
            this.MoveItemButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.MoveItemButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.MoveItemButton.ForeColor = System.Drawing.Color.White;
            this.MoveItemButton.Location = new System.Drawing.Point(21, 489);
            this.MoveItemButton.Name = "btnMoveItem";
            this.MoveItemButton.RectBottom = false;
            this.MoveItemButton.RectLeft = false;
            this.MoveItemButton.RectRight = false;
            this.MoveItemButton.RectTop = false;
            this.MoveItemButton.Size = new System.Drawing.Size(100, 47);
            this.MoveItemButton.TabIndex = 73;
            this.MoveItemButton.Text = "Mover Item";
            this.MoveItemButton.TextTranslated.AddRange(new string[] {
            "FAST BILLING"});
            this.MoveItemButton.UseVisualStyleBackColor = false;
            this.MoveItemButton.Click += new System.EventHandler(this.MoveItemButton_Click);
            // 
            // JoinTablesButton
            // 
            this.JoinTablesButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(198)))), ((int)(((byte)(63)))));
            this.JoinTablesButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.JoinTablesButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.JoinTablesButton.ForeColor = System.Drawing.Color.White;
            this.JoinTablesButton.Location = new System.Drawing.Point(21, 15);
            this.JoinTablesButton.Name = "btnJoinTables";
            this.JoinTablesButton.RectBottom = true;
            this.JoinTablesButton.RectLeft = false;
            this.JoinTablesButton.RectRight = false;
            this.JoinTablesButton.RectTop = false;
            this.JoinTablesButton.Size = new System.Drawing.Size(100, 47);
            this.JoinTablesButton.TabIndex = 72;
            this.JoinTablesButton.Text = "Unir Mesas";
            this.JoinTablesButton.TextTranslated.AddRange(new string[] {
            "JOIN TABLES"});
            this.JoinTablesButton.UseVisualStyleBackColor = false;
            this.JoinTablesButton.Click += new System.EventHandler(this.JoinTablesButton_Click);
            // 
            // ChangeTableButton
            // 
            this.ChangeTableButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(198)))), ((int)(((byte)(63)))));
            this.ChangeTableButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ChangeTableButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.ChangeTableButton.ForeColor = System.Drawing.Color.White;
            this.ChangeTableButton.Location = new System.Drawing.Point(21, 61);
            this.ChangeTableButton.Name = "btnChangeTable";
            this.ChangeTableButton.RectBottom = false;
            this.ChangeTableButton.RectLeft = false;
            this.ChangeTableButton.RectRight = false;
            this.ChangeTableButton.RectTop = true;
            this.ChangeTableButton.Size = new System.Drawing.Size(100, 47);
            this.ChangeTableButton.TabIndex = 70;
            this.ChangeTableButton.Text = "Cambiar Mesas";
            this.ChangeTableButton.TextTranslated.AddRange(new string[] {
            "SHIFT TABLES"});
            this.ChangeTableButton.UseVisualStyleBackColor = false;
            this.ChangeTableButton.Click += new System.EventHandler(this.ChangeTableButton_Click);
            // 
            // CreditNoteButton
            // 
            this.CreditNoteButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.CreditNoteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CreditNoteButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.CreditNoteButton.ForeColor = System.Drawing.Color.White;
            this.CreditNoteButton.Location = new System.Drawing.Point(21, 121);
            this.CreditNoteButton.Name = "btnNotaCredito";
            this.CreditNoteButton.RectBottom = true;
            this.CreditNoteButton.RectLeft = false;
            this.CreditNoteButton.RectRight = false;
            this.CreditNoteButton.RectTop = false;
            this.CreditNoteButton.Size = new System.Drawing.Size(100, 47);
            this.CreditNoteButton.TabIndex = 71;
            this.CreditNoteButton.Text = "Nota de\r\nCredito";
            this.CreditNoteButton.TextTranslated.AddRange(new string[] {
            "CREDIT NOTE"});
            this.CreditNoteButton.UseVisualStyleBackColor = false;
            this.CreditNoteButton.Click += new System.EventHandler(this.CreditNoteButton_Click);
            // 
            // SingleTableButton
            // 
            this.SingleTableButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(171)))), ((int)(((byte)(226)))));
            this.SingleTableButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SingleTableButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.SingleTableButton.ForeColor = System.Drawing.Color.White;
            this.SingleTableButton.Location = new System.Drawing.Point(21, 273);
            this.SingleTableButton.Name = "btnTempMesa";
            this.SingleTableButton.RectBottom = false;
            this.SingleTableButton.RectLeft = false;
            this.SingleTableButton.RectRight = false;
            this.SingleTableButton.RectTop = true;
            this.SingleTableButton.Size = new System.Drawing.Size(100, 47);
            this.SingleTableButton.TabIndex = 71;
            this.SingleTableButton.Text = "Mesa\r\nIndividual";
            this.SingleTableButton.TextTranslated.AddRange(new string[] {
            "FAST BILLING"});
            this.SingleTableButton.UseVisualStyleBackColor = false;
            this.SingleTableButton.Click += new System.EventHandler(this.SingleTableButton_Click);
            // 
            // QuickBillButton
            // 
            this.QuickBillButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(171)))), ((int)(((byte)(226)))));
            this.QuickBillButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.QuickBillButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.QuickBillButton.ForeColor = System.Drawing.Color.White;
            this.QuickBillButton.Location = new System.Drawing.Point(21, 227);
            this.QuickBillButton.Name = "btnQuickFacturar";
            this.QuickBillButton.RectBottom = true;
            this.QuickBillButton.RectLeft = false;
            this.QuickBillButton.RectRight = false;
            this.QuickBillButton.RectTop = false;
            this.QuickBillButton.Size = new System.Drawing.Size(100, 47);
            this.QuickBillButton.TabIndex = 71;
            this.QuickBillButton.Text = "Facturación Rápida";
            this.QuickBillButton.TextTranslated.AddRange(new string[] {
            "FAST BILLING"});
            this.QuickBillButton.UseVisualStyleBackColor = false;
            this.QuickBillButton.Click += new System.EventHandler(this.QuickBillButton_Click);
            // 
            // VoidTableButton
            // 
            this.VoidTableButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.VoidTableButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.VoidTableButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.VoidTableButton.ForeColor = System.Drawing.Color.White;
            this.VoidTableButton.Location = new System.Drawing.Point(21, 167);
            this.VoidTableButton.Name = "btnAnulTable";
            this.VoidTableButton.RectBottom = false;
            this.VoidTableButton.RectLeft = false;
            this.VoidTableButton.RectRight = false;
            this.VoidTableButton.RectTop = true;
            this.VoidTableButton.Size = new System.Drawing.Size(100, 47);
            this.VoidTableButton.TabIndex = 71;
            this.VoidTableButton.Text = "Anular\r\nMesa";
            this.VoidTableButton.TextTranslated.AddRange(new string[] {
            "ANULL TABKE"});
            this.VoidTableButton.UseVisualStyleBackColor = false;
            this.VoidTableButton.Click += new System.EventHandler(this.VoidTableButton_Click);
            // 
            // ViewTableButton
            // 
            this.ViewTableButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(156)))), ((int)(((byte)(7)))));
            this.ViewTableButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ViewTableButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.ViewTableButton.ForeColor = System.Drawing.Color.White;
            this.ViewTableButton.Location = new System.Drawing.Point(21, 333);
            this.ViewTableButton.Name = "btnVisualizar";
            this.ViewTableButton.RectBottom = true;
            this.ViewTableButton.RectLeft = false;
            this.ViewTableButton.RectRight = false;
            this.ViewTableButton.RectTop = false;
            this.ViewTableButton.Size = new System.Drawing.Size(100, 47);
            this.ViewTableButton.TabIndex = 71;
            this.ViewTableButton.Text = "Precuenta";
            this.ViewTableButton.TextTranslated.AddRange(new string[] {
            "VIEW TABLE"});
            this.ViewTableButton.UseVisualStyleBackColor = false;
            this.ViewTableButton.Click += new System.EventHandler(this.ViewTableButton_Click);
            // 
            // TransferTablesButton
            // 
            this.TransferTablesButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.TransferTablesButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TransferTablesButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.TransferTablesButton.ForeColor = System.Drawing.Color.White;
            this.TransferTablesButton.Location = new System.Drawing.Point(-201, 121);
            this.TransferTablesButton.Name = "btnTransferTables";
            this.TransferTablesButton.RectBottom = true;
            this.TransferTablesButton.RectLeft = false;
            this.TransferTablesButton.RectRight = false;
            this.TransferTablesButton.RectTop = false;
            this.TransferTablesButton.Size = new System.Drawing.Size(100, 47);
            this.TransferTablesButton.TabIndex = 71;
            this.TransferTablesButton.Text = "Transferir\r\nMesa";
            this.TransferTablesButton.TextTranslated.AddRange(new string[] {
            "TRANSFER TABLE"});
            this.TransferTablesButton.UseVisualStyleBackColor = false;
            this.TransferTablesButton.Visible = false;
            this.TransferTablesButton.Click += new System.EventHandler(this.JoinTablesButton_Click);
            // 
            // ReserveButton
            // 
            this.ReserveButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(171)))), ((int)(((byte)(226)))));
            this.ReserveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ReserveButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.ReserveButton.ForeColor = System.Drawing.Color.White;
            this.ReserveButton.Location = new System.Drawing.Point(21, 600);
            this.ReserveButton.Name = "btnReservar";
            this.ReserveButton.RectBottom = false;
            this.ReserveButton.RectLeft = false;
            this.ReserveButton.RectRight = false;
            this.ReserveButton.RectTop = true;
            this.ReserveButton.Size = new System.Drawing.Size(100, 47);
            this.ReserveButton.TabIndex = 75;
            this.ReserveButton.Text = "Reservar";
            this.ReserveButton.TextTranslated.AddRange(new string[] {
            "FAST BILLING"});
            this.ReserveButton.UseVisualStyleBackColor = false;
            this.ReserveButton.Click += new System.EventHandler(this.ReserveButton_Click);
            // 
            // ConfirmTableButton
            // 
            this.ConfirmTableButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(171)))), ((int)(((byte)(226)))));
            this.ConfirmTableButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ConfirmTableButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.ConfirmTableButton.ForeColor = System.Drawing.Color.White;
            this.ConfirmTableButton.Location = new System.Drawing.Point(21, 600);
            this.ConfirmTableButton.Name = "btnConfirm";
            this.ConfirmTableButton.RectBottom = false;
            this.ConfirmTableButton.RectLeft = false;
            this.ConfirmTableButton.RectRight = false;
            this.ConfirmTableButton.RectTop = true;
            this.ConfirmTableButton.Size = new System.Drawing.Size(100, 47);
            this.ConfirmTableButton.TabIndex = 72;
            this.ConfirmTableButton.Text = "Confirmar Mesa";
            this.ConfirmTableButton.TextTranslated.AddRange(new string[] {
            "JOIN TABLES"});
            this.ConfirmTableButton.UseVisualStyleBackColor = false;
            this.ConfirmTableButton.Visible = false;
            this.ConfirmTableButton.Click += new System.EventHandler(this.ConfirmTableButton_Click);
            // 
            // ExpenseButton
            // 
            this.ExpenseButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(171)))), ((int)(((byte)(226)))));
            this.ExpenseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ExpenseButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.ExpenseButton.ForeColor = System.Drawing.Color.White;
            this.ExpenseButton.Location = new System.Drawing.Point(21, 554);
            this.ExpenseButton.Name = "btnEgreso";
            this.ExpenseButton.RectBottom = true;
            this.ExpenseButton.RectLeft = false;
            this.ExpenseButton.RectRight = false;
            this.ExpenseButton.RectTop = false;
            this.ExpenseButton.Size = new System.Drawing.Size(100, 47);
            this.ExpenseButton.TabIndex = 73;
            this.ExpenseButton.Text = "Vale de Egreso";
            this.ExpenseButton.TextTranslated.AddRange(new string[] {
            "FAST BILLING"});
            this.ExpenseButton.UseVisualStyleBackColor = false;
            this.ExpenseButton.Click += new System.EventHandler(this.ExpenseButton_Click);
            // 
            // ChangeWaiterButton
            // 
            this.ChangeWaiterButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(156)))), ((int)(((byte)(7)))));
            this.ChangeWaiterButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ChangeWaiterButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.ChangeWaiterButton.ForeColor = System.Drawing.Color.White;
            this.ChangeWaiterButton.Location = new System.Drawing.Point(21, 379);
            this.ChangeWaiterButton.Name = "btnChangeSalonero";
            this.ChangeWaiterButton.RectBottom = true;
            this.ChangeWaiterButton.RectLeft = false;
            this.ChangeWaiterButton.RectRight = false;
            this.ChangeWaiterButton.RectTop = true;
            this.ChangeWaiterButton.Size = new System.Drawing.Size(100, 47);
            this.ChangeWaiterButton.TabIndex = 71;
            this.ChangeWaiterButton.Text = "Cambiar\r\nSalonero";
            this.ChangeWaiterButton.TextTranslated.AddRange(new string[] {
            "CREDIT NOTE"});
            this.ChangeWaiterButton.UseVisualStyleBackColor = false;
            this.ChangeWaiterButton.Click += new System.EventHandler(this.ChangeWaiterButton_Click);
            // 
            // MessageKitchenButton
            // 
            this.MessageKitchenButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(156)))), ((int)(((byte)(7)))));
            this.MessageKitchenButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.MessageKitchenButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.MessageKitchenButton.ForeColor = System.Drawing.Color.White;
            this.MessageKitchenButton.Location = new System.Drawing.Point(21, 426);
            this.MessageKitchenButton.Name = "btnMsgComandas";
            this.MessageKitchenButton.RectBottom = false;
            this.MessageKitchenButton.RectLeft = false;
            this.MessageKitchenButton.RectRight = false;
            this.MessageKitchenButton.RectTop = true;
            this.MessageKitchenButton.Size = new System.Drawing.Size(100, 47);
            this.MessageKitchenButton.TabIndex = 71;
            this.MessageKitchenButton.Text = "Mensaje a\r\nCocina";
            this.MessageKitchenButton.TextTranslated.AddRange(new string[] {
            "MESSAGE TO KITCHEN"});
            this.MessageKitchenButton.UseVisualStyleBackColor = false;
            this.MessageKitchenButton.Click += new System.EventHandler(this.MessageKitchenButton_Click);
            // 
            // InvoiceButton
            // 
            this.InvoiceButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(156)))), ((int)(((byte)(7)))));
            this.InvoiceButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.InvoiceButton.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold);
            this.InvoiceButton.ForeColor = System.Drawing.Color.White;
            this.InvoiceButton.Location = new System.Drawing.Point(21, 333);
            this.InvoiceButton.Name = "btnToFact";
            this.InvoiceButton.RectBottom = true;
            this.InvoiceButton.RectLeft = false;
            this.InvoiceButton.RectRight = false;
            this.InvoiceButton.RectTop = false;
            this.InvoiceButton.Size = new System.Drawing.Size(100, 47);
            this.InvoiceButton.TabIndex = 76;
            this.InvoiceButton.Text = "Facturar";
            this.InvoiceButton.TextTranslated.AddRange(new string[] {
            "VIEW TABLE"});
            this.InvoiceButton.UseVisualStyleBackColor = false;
            this.InvoiceButton.Visible = false;
            this.InvoiceButton.Click += new System.EventHandler(this.InvoiceButton_Click);
            // 
            // braviroRest_FastTimer
            // 
            this.braviroRest_FastTimer.Interval = 3000;
            this.braviroRest_FastTimer.Tick += new System.EventHandler(this.braviroRest_FastTimer_Tick);
            // 
            // timer2
            // 
            this.timer2.Interval = 500;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // DeliveryPanel
            // 
            this.DeliveryPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.DeliveryPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(79)))), ((int)(((byte)(79)))));
            this.DeliveryPanel.Controls.Add(this.MarkPaidButton);
            this.DeliveryPanel.Controls.Add(this.TempDeliveryButton);
            this.DeliveryPanel.Controls.Add(this.MarkReturnedButton);
            this.DeliveryPanel.Controls.Add(this.VoidOrderButton);
            this.DeliveryPanel.Enabled = false;
            this.DeliveryPanel.Font = new System.Drawing.Font("Homizio", 14F, System.Drawing.FontStyle.Bold);
            this.DeliveryPanel.ForeColor = System.Drawing.Color.Yellow;
            this.DeliveryPanel.Location = new System.Drawing.Point(870, 55);
            this.DeliveryPanel.Name = "frameFactDelivery";
            this.DeliveryPanel.Size = new System.Drawing.Size(141, 585);
            this.DeliveryPanel.TabIndex = 75;
            this.DeliveryPanel.Text = "Facturación";
            this.DeliveryPanel.Visible = false;
            this.DeliveryPanel.Enter += new System.EventHandler(this.FactPanel_Enter);
            // 
            // MarkPaidButton
            // 
            this.MarkPaidButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(198)))), ((int)(((byte)(63)))));
            this.MarkPaidButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.MarkPaidButton.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.MarkPaidButton.ForeColor = System.Drawing.Color.White;
            this.MarkPaidButton.Location = new System.Drawing.Point(21, 61);
            this.MarkPaidButton.Name = "btnMarkAsPaid";
            this.MarkPaidButton.RectBottom = false;
            this.MarkPaidButton.RectLeft = false;
            this.MarkPaidButton.RectRight = false;
            this.MarkPaidButton.RectTop = true;
            this.MarkPaidButton.Size = new System.Drawing.Size(100, 47);
            this.MarkPaidButton.TabIndex = 70;
            this.MarkPaidButton.Text = "Confirmar Entrega";
            this.MarkPaidButton.TextTranslated.AddRange(new string[] {
            "SHIFT TABLES"});
            this.MarkPaidButton.UseVisualStyleBackColor = false;
            this.MarkPaidButton.Click += new System.EventHandler(this.MarkPaidButton_Click);
            // 
            // TempDeliveryButton
            // 
            this.TempDeliveryButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(198)))), ((int)(((byte)(63)))));
            this.TempDeliveryButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TempDeliveryButton.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.TempDeliveryButton.ForeColor = System.Drawing.Color.White;
            this.TempDeliveryButton.Location = new System.Drawing.Point(21, 15);
            this.TempDeliveryButton.Name = "btnTempMesaDelivery";
            this.TempDeliveryButton.RectBottom = true;
            this.TempDeliveryButton.RectLeft = false;
            this.TempDeliveryButton.RectRight = false;
            this.TempDeliveryButton.RectTop = false;
            this.TempDeliveryButton.Size = new System.Drawing.Size(100, 47);
            this.TempDeliveryButton.TabIndex = 71;
            this.TempDeliveryButton.Text = "Pedido Nuevo";
            this.TempDeliveryButton.TextTranslated.AddRange(new string[] {
            "FAST BILLING"});
            this.TempDeliveryButton.UseVisualStyleBackColor = false;
            this.TempDeliveryButton.Click += new System.EventHandler(this.TempDeliveryButton_Click);
            // 
            // MarkReturnedButton
            // 
            this.MarkReturnedButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.MarkReturnedButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.MarkReturnedButton.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.MarkReturnedButton.ForeColor = System.Drawing.Color.White;
            this.MarkReturnedButton.Location = new System.Drawing.Point(21, 121);
            this.MarkReturnedButton.Name = "btnMarkAsReturned";
            this.MarkReturnedButton.RectBottom = true;
            this.MarkReturnedButton.RectLeft = false;
            this.MarkReturnedButton.RectRight = false;
            this.MarkReturnedButton.RectTop = false;
            this.MarkReturnedButton.Size = new System.Drawing.Size(100, 47);
            this.MarkReturnedButton.TabIndex = 71;
            this.MarkReturnedButton.Text = "Devolver Pedido";
            this.MarkReturnedButton.TextTranslated.AddRange(new string[] {
            "CREDIT NOTE"});
            this.MarkReturnedButton.UseVisualStyleBackColor = false;
            this.MarkReturnedButton.Click += new System.EventHandler(this.MarkReturnedButton_Click);
            // 
            // VoidOrderButton
            // 
            this.VoidOrderButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.VoidOrderButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.VoidOrderButton.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.VoidOrderButton.ForeColor = System.Drawing.Color.White;
            this.VoidOrderButton.Location = new System.Drawing.Point(21, 167);
            this.VoidOrderButton.Name = "btnAnulTable2";
            this.VoidOrderButton.RectBottom = false;
            this.VoidOrderButton.RectLeft = false;
            this.VoidOrderButton.RectRight = false;
            this.VoidOrderButton.RectTop = true;
            this.VoidOrderButton.Size = new System.Drawing.Size(100, 47);
            this.VoidOrderButton.TabIndex = 71;
            this.VoidOrderButton.Text = "Anular Pedido";
            this.VoidOrderButton.TextTranslated.AddRange(new string[] {
            "ANULL TABKE"});
            this.VoidOrderButton.UseVisualStyleBackColor = false;
            this.VoidOrderButton.Click += new System.EventHandler(this.VoidTableButton_Click);
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.Color.White;
            this.panelHeader.Controls.Add(this.braviroRest_Clock1);
            this.panelHeader.Controls.Add(this.hostMusic);
            this.panelHeader.Controls.Add(this.braviroRest_LabelFields1);
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(1025, 54);
            this.panelHeader.TabIndex = 126;
            // 
            // braviroRest_Clock1
            // 
            this.braviroRest_Clock1.BackColor = System.Drawing.Color.White;
            this.braviroRest_Clock1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.braviroRest_Clock1.Font = new System.Drawing.Font("Homizio", 14F, System.Drawing.FontStyle.Bold);
            this.braviroRest_Clock1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.braviroRest_Clock1.Location = new System.Drawing.Point(637, 7);
            this.braviroRest_Clock1.Name = "braviroRest_Clock1";
            this.braviroRest_Clock1.Size = new System.Drawing.Size(231, 33);
            this.braviroRest_Clock1.TabIndex = 127;
            this.braviroRest_Clock1.Text = "09:08 a.m.      06/09/2018";
            this.braviroRest_Clock1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // hostMusic
            // 
            this.hostMusic.Enabled = true;
            this.hostMusic.Location = new System.Drawing.Point(284, 7);
            this.hostMusic.Name = "hostMusic";
            this.hostMusic.OcxState = ((System.Windows.Forms.AxHost.State)(global::DorriNix.ResourcesBraviro.hostVideoOcxState));
            this.hostMusic.Size = new System.Drawing.Size(100, 33);
            this.hostMusic.TabIndex = 125;
            this.hostMusic.Visible = false;
            // 
            // braviroRest_LabelFields1
            // 
            this.braviroRest_LabelFields1.AutoSize = true;
            this.braviroRest_LabelFields1.BackColor = System.Drawing.Color.White;
            this.braviroRest_LabelFields1.LabelBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(45)))), ((int)(((byte)(145)))));
            this.braviroRest_LabelFields1.LabelText = "Zona:";
            this.braviroRest_LabelFields1.Location = new System.Drawing.Point(9, 8);
            this.braviroRest_LabelFields1.Margin = new System.Windows.Forms.Padding(0);
            this.braviroRest_LabelFields1.MaximumSize = new System.Drawing.Size(247, 32);
            this.braviroRest_LabelFields1.Name = "coderZone";
            this.braviroRest_LabelFields1.Size = new System.Drawing.Size(247, 32);
            this.braviroRest_LabelFields1.TabIndex = 124;
            this.braviroRest_LabelFields1.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(150)))), ((int)(((byte)(235)))));
            this.braviroRest_LabelFields1.TextReadOnly = true;
            this.braviroRest_LabelFields1.ValueText = "";
            // 
            // braviroRest_Main1
            // 
            this.braviroRest_Main1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.braviroRest_Main1.Location = new System.Drawing.Point(12, 55);
            this.braviroRest_Main1.Name = "braviroRest_Main1";
            this.braviroRest_Main1.Size = new System.Drawing.Size(868, 714);
            this.braviroRest_Main1.TabIndex = 1;
            this.braviroRest_Main1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.braviroRest_Main1_MouseClick);
            // 
            // btnMinimize
            // 
            this.btnMinimize.BackColor = System.Drawing.Color.White;
            this.btnMinimize.FlatAppearance.BorderSize = 0;
            this.btnMinimize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMinimize.ForeColor = System.Drawing.Color.White;
            this.btnMinimize.Image = global::DorriNix.ResourcesBraviro.UI_ButtonMin;
            this.btnMinimize.Location = new System.Drawing.Point(944, 9);
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.RectBottom = false;
            this.btnMinimize.RectLeft = false;
            this.btnMinimize.RectRight = false;
            this.btnMinimize.RectTop = false;
            this.btnMinimize.Size = new System.Drawing.Size(32, 32);
            this.btnMinimize.TabIndex = 108;
            this.btnMinimize.UseVisualStyleBackColor = false;
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.White;
            this.btnExit.FlatAppearance.BorderSize = 0;
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExit.ForeColor = System.Drawing.Color.White;
            this.btnExit.Image = global::DorriNix.ResourcesBraviro.UI_ButtonExit;
            this.btnExit.Location = new System.Drawing.Point(982, 9);
            this.btnExit.Name = "btnExit";
            this.btnExit.RectBottom = false;
            this.btnExit.RectLeft = false;
            this.btnExit.RectRight = false;
            this.btnExit.RectTop = false;
            this.btnExit.Size = new System.Drawing.Size(32, 32);
            this.btnExit.TabIndex = 107;
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // ShowMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(79)))), ((int)(((byte)(79)))));
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.ControlBox = false;
            this.Controls.Add(this.braviroRest_Main1);
            this.Controls.Add(this.btnMinimize);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.FactPanel);
            this.Controls.Add(this.DeliveryPanel);
            this.Controls.Add(this.EditPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = global::DorriNix.ResourcesBraviro.nmsicon;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowMap";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Mapa de Restaurante";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.BraviroRestForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BraviroRestForm_FormClosed);
            this.EditPanel.ResumeLayout(false);
            this.FactPanel.ResumeLayout(false);
            this.DeliveryPanel.ResumeLayout(false);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hostMusic)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Opens the map modally and returns whatever the handlers left in result; the call blocks
        /// until the window closes. With _my true the window is a layout editor: the edit panel is
        /// shown, table clicks are ignored and no timer runs. With false it works on orders.
        /// </summary>
        internal static FiscalItem OpenMap(ReferenceData k, WaiterOrderCatalog _comanInfo, bool _my)
        {
            // result is static, so it is replaced first; otherwise values from an earlier opening
            // would come back when the user closes without choosing anything.
            result = new FiscalItem();

            AppHelpers.ShowFormModal(new TableMapForm(k, _comanInfo, _my));

            return result;
        }

        /// <summary>
        /// When true, opening a free (ORD_RECYCLE) table in TryOpenTable first asks for a customer
        /// code and offers customer credit.
        /// </summary>
        internal static bool AllowCustomerCredit = false;
        /// <summary>
        /// Indexed directly by table number, with null for unused numbers. Joined-table lookups
        /// (JoinedTableNumber) read from it, and it has room for numbers up to 10999.
        /// </summary>
        internal static TableButton[] TableSlots = new TableButton[11000];
        /// <summary>
        /// Only the temporary tables created by AddTempTable are added here, in creation order, so
        /// position i holds table 10000 + i. GetTableByIndex relies on that order.
        /// </summary>
        internal static List<TableButton> TableList = new List<TableButton>();
        internal static AxWMPLib.AxWindowsMediaPlayer MusicPlayer = null;
        /// <summary>
        /// Table number that the next RefreshTables opens automatically. It is set when a delivery
        /// order is created and goes back to -1 once that order has been opened.
        /// </summary>
        internal int PendingTableId = -1;
        internal Dictionary<string, int> ZoneIndexes = new Dictionary<string, int>();
        /// <summary>
        /// Set from the constructor's _my flag, which also turns on layout editing. While it is
        /// true, HandleTableClick ignores clicks and SaveButton_Click saves without further checks.
        /// </summary>
        internal bool IsViewMode = true;
        internal static string BaseZone = "BASE";
        /// <summary>
        /// Maps each table number to its zone name. It supplies printed zone headings and detects
        /// delivery tables by the DLV:: prefix. The printing methods index it directly, so a table
        /// has to be registered through UpdateTable before its document is printed.
        /// </summary>
        internal static Dictionary<int, string> TableZones = new Dictionary<int, string>();
        internal List<DocumentLine> SelectedItems = new List<DocumentLine>();
        internal static string CurrentZone = "";
        internal static string FirstZone = "";
        /// <summary>
        /// Caption given to each new temporary table. RefreshTableVisibility only shows an object
        /// whose caption equals CurrentZone, so these tables stay hidden until UpdateTable gives
        /// them a real zone.
        /// </summary>
        internal string DynamicZoneKey = "//DYNAMIC//";
        internal static bool IsDeliveryZone = false;
        /// <summary>
        /// Line indexes picked on the first click of a move-items action; they are applied to the
        /// source document on the second click.
        /// </summary>
        private List<int> movedItemIndexes = new List<int>();
        internal string HomeZone = "";
        /// <summary>
        /// Separates the per-seat status entries (SSO, SSC, SSE) held in a table's Waiter string.
        /// </summary>
        internal static char Separator = ':';
        /// <summary>
        /// Map width in pixels after resizing. GetTablePosition leaves the coordinates untouched
        /// while this is 0.
        /// </summary>
        private static int mapWidth = 0;
        /// <summary>
        /// Set whenever a table's zone or caption changes. RefreshTables then calls
        /// RefreshTableVisibility once and clears the flag.
        /// </summary>
        internal static bool NeedsRefresh = false;
        internal List<string> ZoneNames = new List<string>();

        /// <summary>
        /// Keeps the second value between SwapValue and GetSwappedValue. Each swap must read it
        /// back before the next SwapValue call overwrites it.
        /// </summary>
        private object swapValue;

        /// <summary>
        /// Last map window constructed; the constructor sets it.
        /// </summary>
        internal static TableMapForm Instance;
        /// <summary>
        /// First table chosen for a two-click action, or null when the next click is the first one.
        /// ResetButtons clears it.
        /// </summary>
        internal TableButton SelectedTable;
        private int maxTables;
        private ReferenceData referenceData;
        private PermissionChecker permissions;
        private AliasEntry kitchenUser;
        private AliasEntry moveItemUser;
        private AliasEntry actingUser;
        /// <summary>
        /// Smallest table REST_INDEX seen while loading. It starts at 12000, above every slot in
        /// TableSlots, so the first table loaded with a smaller index sets BaseZone.
        /// </summary>
        private int lowestIndex;
        internal string SelectedZoneKey;
        /// <summary>
        /// Code of the action waiting for a table click, or 0 when there is none. The Action
        /// constants list the codes.
        /// </summary>
        internal int PendingAction;
        /// <summary>
        /// Guards the refresh timer: while true, ticks return without reloading. Handlers set it
        /// around their work and clear it when they finish.
        /// </summary>
        internal bool IsBusy;
        /// <summary>
        /// Counts timer ticks modulo 60, so every 60th refresh passes true to
        /// TableOrder.LoadOrders.
        /// </summary>
        private int refreshCounter;
        /// <summary>
        /// True when the join action came from TransferTablesButton. The source table then becomes
        /// free (ORD_RECYCLE) instead of a slave of the target.
        /// </summary>
        private bool isTransfer;

        private WaiterOrderCatalog orderCatalog;

        #region Tables
        /// <summary>
        /// Entry point for a click on a table button. Clicking the table already held in
        /// SelectedTable skips the action and only resets, which cancels a half-finished two-click
        /// action. When ApplyPendingAction returns false, the reset and refresh are skipped. That
        /// keeps SelectedTable and PendingAction for a second click, or leaves things as they are
        /// while the window closes.
        /// </summary>
        internal void HandleTableClick(TableButton thI, AliasEntry _usr)
        {
            if (IsViewMode)
            {
                return;
            }

            // Blocks timer refreshes while the action runs.
            IsBusy = true;

            #region
            if (thI != SelectedTable)
            {
                if (!ApplyPendingAction(thI, _usr))
                {
                    return;
                }
            }
            #endregion

            #region
            // Finishes the action: buttons are enabled again, the selection and action are
            // cleared, and a refresh is forced. Calling the tick handler directly works here
            // because IsBusy has just been cleared.
            ResetButtons();
            DraggableLabel.SelectedItems.Clear();
            IsBusy = false;
            NeedsRefresh = true;
            braviroRest_FastTimer_Tick(null, null);

            Refresh();
            #endregion
        }

        /// <summary>
        /// Runs the action in PendingAction for the clicked table. It returns true when the action
        /// is finished and the caller should reset, and false when state must be kept or the window
        /// is closing. PendingAction 0 is a plain click that opens the table. With SelectedTable
        /// null this is a first click: one-click actions complete here, while join, swap and move
        /// store the table and fall to the final else. With SelectedTable already set, the second
        /// click completes move (10), join (1) or swap (2).
        /// </summary>
        private bool ApplyPendingAction(TableButton thI, AliasEntry _usr)
        {
            // A table in ORD_OPENED cannot be used for any action except reserve; a message is
            // shown and the action ends.
            if (PendingAction != 14 && thI.OrderState == "ORD_OPENED")
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return true;
            }

            // On a plain click, tables in ORD_ROADING or ORD_CONFIRMABLE are refused. Otherwise
            // TryOpenTable closes the window when it succeeds, so success returns false to skip
            // the reset.
            if (PendingAction == 0)
            {
                if (thI.OrderState == "ORD_ROADING")
                {
                    AppHelpers.ShowOrDeferMessage("", false);
                    return false;
                }

                if (thI.OrderState == "ORD_CONFIRMABLE")
                {
                    AppHelpers.ShowOrDeferMessage("", false);
                    return false;
                }

                return !TryOpenTable(thI, _usr, ZoneKind.Open);
            }

            if (SelectedTable == null)
            {
                SelectedTable = thI;

                // First click of move items. A slave table is replaced by the table it is joined
                // to, because the lines live on that table's order. The item picker must return at
                // least one line index, or the action ends with no table held.
                if (PendingAction == 10) // move items
                {
                    if (thI.JoinedTableNumber != -1)
                    {
                        SelectedTable = thI = TableSlots[thI.JoinedTableNumber];
                    }
                    if (thI.OrderState != "ORD_OPENABLE")
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                        return true;
                    }
                    // The picker returns positions in the source order's line list; the second
                    // click looks them up in a freshly loaded copy of that order.
                    movedItemIndexes = BillItemsForm.SelectItems(referenceData, moveItemUser, thI.TableNumber);
                    if (movedItemIndexes.Count == 0)
                    {
                        SelectedTable = null;
                        return true;
                    }
                }

                // A kitchen message is a one-click action. It ends here whether or not the message
                // form was shown, and the form is shown only for ORD_OPENABLE tables.
                if (PendingAction == 5)  // kitchen message
                {
                    if (thI.OrderState == "ORD_OPENABLE" || thI.OrderState == "ORD_OPENABLE")
                    {
                        KitchenMessageForm.ShowKitchenMessage(orderCatalog, thI.TableNumber, kitchenUser.Alias, thI.Text);
                    }
                    return true;
                }

                // For a transfer, a table that is already free or already a slave cannot be the
                // source.
                if (PendingAction == 1 && isTransfer)
                {
                    if (thI.OrderState == "ORD_RECYCLE" || thI.OrderState == "ORD_SLAVE")
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                        return true;
                    }
                }

                // Change waiter applies only to ORD_OPENABLE or ORD_ROADING tables. It passes the
                // picked seller's key and alias to SaveOrder for this table, and cancelling the
                // picker changes nothing.
                if (PendingAction == 9) // change waiter
                {
                    if (thI.OrderState == "ORD_OPENABLE" || thI.OrderState == "ORD_ROADING")
                    {
                        AliasEntry user = SellerPickerForm.PickSeller(referenceData);
                        if (user != null)
                        {
                            DbConnection dbConfig = AppHelpers.GetSqlConnection();
                            if (dbConfig != null)
                            {
                                OrderStore.SaveOrder(dbConfig, thI.TableNumber, "", -1, "", "", -1m, -1, "", -1, -1, user.Key, user.Alias, "", "", false, false, "");
                                dbConfig.Close();
                                Refresh();
                            }
                        }
                    }
                    else
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                    }
                }
                else if (PendingAction == 4) // view bill
                {
                    if (thI.OrderState == "ORD_OPENABLE" || thI.OrderState == "ORD_ROADING")
                    {
                        BillItemsForm.ShowBill(referenceData, new AliasEntry(referenceData, thI.Remarks), thI.TableNumber, thI.Waiter);
                    }
                }
                else if (PendingAction == 14) // reserve
                {
                    // Reserve needs a client, a time range and a guest count. Cancelling either of
                    // the first two ends the action with nothing saved.
                    MemberState client = PickClient("MesaReserve");
                    if (client != null)
                    {
                        DateRange range = ReservationTimeForm.ShowReservation(thI.TableNumber);
                        if (range != null)
                        {
                            string guests;
                            // Prepending "0" lets an empty answer parse as zero, so an empty
                            // answer or 0 repeats the prompt. For example, "4" becomes "04", which
                            // parses as 4 and ends the loop.
                            while (true)
                            {
                                guests = InputBoxForm.ShowNumericInput("Entre el número de comensales", 2, false, "2");
                                if (int.Parse("0" + guests) != 0)
                                {
                                    break;
                                }
                                AppHelpers.ShowOrDeferMessage("", true);
                            }

                            DbConnection dbConfig = AppHelpers.GetSqlConnection();
                            if (dbConfig != null)
                            {
                                // The reservation stores the table number, the client's phone and
                                // the user that PickClient checked into actingUser.
                                ReservationDocument reservation = new ReservationDocument(thI.TableNumber, client.Phone, actingUser.Key, ReservationState.Active);
                                reservation.StartDate.Value = range.Start;
                                reservation.EndDate.Value = range.End;
                                reservation.GuestCount.Value = int.Parse(guests);
                                reservation.Save(dbConfig);
                                dbConfig.Close();
                                Refresh();
                            }
                        }
                    }
                }
                else if (PendingAction == 11) // invoice
                {
                    // Invoice and change-payment both open the table through TryOpenTable with
                    // their own ZoneKind, which closes the window. Invoicing needs ORD_OPENABLE
                    // and changing payment needs ORD_CONFIRMABLE; otherwise nothing happens.
                    if (thI.OrderState == "ORD_OPENABLE")
                    {
                        TryOpenTable(thI, _usr, ZoneKind.Invoice);
                    }
                }
                else if (PendingAction == 13) // change payment
                {
                    if (thI.OrderState == "ORD_CONFIRMABLE")
                    {
                        TryOpenTable(thI, _usr, ZoneKind.Payment);
                    }
                }
                else if (PendingAction == 3)  // anularmesa
                {
                    // Void refuses tables out on delivery (ORD_ROADING) or waiting for
                    // confirmation, and silently skips a table that is already free.
                    if (thI.OrderState == "ORD_ROADING")
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                    }
                    else if (thI.OrderState == "ORD_CONFIRMABLE")
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                    }
                    else if (thI.OrderState != "ORD_RECYCLE")
                    {
                        // Temporary tables (10000 and up) need the MesaDelete permission and map
                        // tables need MesaNull. A null from GetAccess ends the action.
                        string permission = thI.TableNumber >= 10000 ? "MesaDelete" : "MesaNull";
                        AliasEntry tn = permissions.GetAccess(permission);
                        if (tn != null)
                        {
                            // Only a table in ORD_OPENABLE gets a printed cancellation ticket.
                            if (thI.OrderState == "ORD_OPENABLE")
                            {
                                PrintCancelledOrder(tn, thI);
                            }

                            DbConnection dbConfig = AppHelpers.GetSqlConnection();
                            if (dbConfig != null)
                            {
                                // SelectedTable was set to thI at the start of this first-click
                                // branch, so both names refer to the same table. The cancelled
                                // amount is logged, the master order and its slaves are set to
                                // ORD_RECYCLE, and a new round is started. Then the work document
                                // (TipoFac E) named by ServiceZone is deleted along with its
                                // lines.
                                CancelledFactLog.InsertCancelled(dbConfig, SelectedTable.TableNumber, thI.Remarks, MainForm.ReadConfigValue("useEsta"), thI.Description, thI.Amount);
                                OrderStore.SaveOrder(dbConfig, SelectedTable.TableNumber, "ORD_RECYCLE", -1, "", "ORD_RECYCLE", -1m, -1, "", -1, -1, "", "", "", "", false, false, ""); // recycle
                                OrderStore.SaveOrder(dbConfig, SelectedTable.TableNumber, "ORD_RECYCLE", -1, "", "ORD_RECYCLE", -1m, -1, "", -1, -1, "", "", "", "", false, true, "ORD_SLAVE"); // slave
                                // The round flag is false when the voided table is itself a slave.
                                LogSchema.StartRound(dbConfig, SelectedTable.TableNumber, SelectedTable.OrderState != "ORD_SLAVE");

                                AppHelpers.TryExecuteWithParams(dbConfig, "DELETE FROM SAFACT  WHERE NumeroD = " + AppHelpers.QuoteSql(SelectedTable.ServiceZone) + " AND TipoFac = 'E'", null);
                                AppHelpers.TryExecuteWithParams(dbConfig, "DELETE FROM SAITEMFAC WHERE NumeroD = " + AppHelpers.QuoteSql(SelectedTable.ServiceZone) + " AND TipoFac = 'E'", null);

                                dbConfig.Close();
                            }
                            // Brings the buttons in line with the database: the table and every
                            // table joined to it become free with a zero amount.
                            foreach (TableButton j in TableSlots)
                            {
                                if (j != null)
                                {
                                    if (j.JoinedTableNumber == SelectedTable.TableNumber || j == SelectedTable)
                                    {
                                        j.OrderState = "ORD_RECYCLE";
                                        j.ShowAmount(0);
                                    }
                                }
                            }
                            Refresh();
                        }
                    }
                }
                else if (PendingAction == 8)  // returned order
                {
                    // A returned delivery must be ORD_ROADING. It is reopened, and result receives
                    // its document, table number and the user. CreditNoteButton_Click then closes
                    // the window with Index -3, so false is returned.
                    if (thI.OrderState != "ORD_ROADING")
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                    }
                    else
                    {
                        DbConnection dbConfig = AppHelpers.GetSqlConnection();
                        if (dbConfig != null)
                        {
                            IsBusy = true;
                            OrderStore.SaveOrder(dbConfig, thI.TableNumber, "ORD_OPENED", -1, AppHelpers.ScratchText, "ORD_ROADING", -1m, -1, "", -1, -1, "", "", "", "", false, false, "");
                            dbConfig.Close();
                            result.Description = thI.ServiceZone;
                            result.Position = thI.TableNumber;
                            result.Product = actingUser;
                            CreditNoteButton_Click(MarkReturnedButton, null);
                            return false;
                        }
                    }
                }
                else if (PendingAction == 7)  // delivered
                {
                    // Delivered orders must be ORD_ROADING; each one is freed both in the database
                    // and on its button.
                    if (thI.OrderState != "ORD_ROADING")
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                    }
                    else
                    {
                        DbConnection dbConfig = AppHelpers.GetSqlConnection();
                        if (dbConfig != null)
                        {
                            OrderStore.SaveOrder(dbConfig, SelectedTable.TableNumber, "ORD_RECYCLE", -1, "", "ORD_RECYCLE", -1m, -1, "", -1, -1, "", "", "", "", false, false, ""); // recycle
                            dbConfig.Close();
                        }
                        SelectedTable.OrderState = "ORD_RECYCLE";

                        Refresh();
                    }
                }
                else if (PendingAction == 12)  // confirm table
                {
                    // Confirm table frees the table in the same way as delivered, but requires
                    // ORD_CONFIRMABLE.
                    if (thI.OrderState != "ORD_CONFIRMABLE")
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                    }
                    else
                    {
                        DbConnection dbConfig = AppHelpers.GetSqlConnection();
                        if (dbConfig != null)
                        {
                            OrderStore.SaveOrder(dbConfig, SelectedTable.TableNumber, "ORD_RECYCLE", -1, "", "ORD_RECYCLE", -1m, -1, "", -1, -1, "", "", "", "", false, false, ""); // recycle
                            dbConfig.Close();
                        }
                        SelectedTable.OrderState = "ORD_RECYCLE";

                        Refresh();
                    }
                }
                else
                {
                    // Reached on the first click of join, swap and move items, and for any other
                    // unhandled code. SelectedTable stays set, and false keeps it for the second
                    // click.
                    IsBusy = false;
                    return false;
                }

                return true;
            }

            // Second click of move items. As on the first click, a slave target is replaced by its
            // master table. The source must still be ORD_OPENABLE, the target must be free or
            // ORD_OPENABLE, and the two may not share one work document (ServiceZone).
            if (PendingAction == 10)  // move items
            {
                if (thI.JoinedTableNumber != -1)
                {
                    thI = TableSlots[thI.JoinedTableNumber];
                }
                if (SelectedTable.OrderState != "ORD_OPENABLE")
                {
                    AppHelpers.ShowOrDeferMessage("", true);
                    return true;
                }
                if (thI.OrderState != "ORD_RECYCLE" && thI.OrderState != "ORD_OPENABLE")
                {
                    AppHelpers.ShowOrDeferMessage("", true);
                    return true;
                }
                if (SelectedTable.ServiceZone == thI.ServiceZone)
                {
                    AppHelpers.ShowOrDeferMessage("", true);
                    return true;
                }

                // Both orders are reopened as documents. The indexes in movedItemIndexes refer to
                // the source document's Lines list as loaded here.
                TableMergeContext cmd = null;
                cmd = new TableMergeContext(referenceData, TableOrder.CreateWithInfo(referenceData, SelectedTable.TableNumber, moveItemUser), TableOrder.CreateWithInfo(referenceData, thI.TableNumber, moveItemUser), moveItemUser);
                // Moved lines take the seat number (LineKind) of the target's first line, or seat
                // 1 when the target has no lines.
                int serie = cmd.TargetBill.Lines.Count == 0 ? 1 : cmd.TargetBill.Lines[0].LineKind;

                // Collects each selected top-level line plus its child lines. A selected child
                // line is not taken on its own, only through its parent. For example, a dish at
                // index 2 with two modifier children moves all three lines.
                List<DocumentLine> tl = new List<DocumentLine>();
                foreach (int j in movedItemIndexes)
                {
                    DocumentLine el = cmd.SourceBill.Lines[j];
                    if (el.ParentLine == null)
                    {
                        tl.Add(el);
                        if (el.ChildLines != null)
                        {
                            foreach (DocumentLine el2 in el.ChildLines)
                            {
                                if (el2.ParentLine != null)
                                {
                                    if (tl.Contains(el2.ParentLine))
                                    {
                                        tl.Add(el2);
                                    }
                                }
                            }
                        }
                    }
                }
                // Lines are moved only after collection is complete, so removing them cannot
                // disturb the index lookups above.
                foreach (DocumentLine el in tl)
                {
                    el.LineKind = serie;
                    cmd.SourceBill.Lines.Remove(el);
                    cmd.TargetBill.Lines.Add(el);
                }
                // A target with at most one seat name is reset to a single open seat (SSO).
                if (cmd.TargetBill.SeatNames == null || cmd.TargetBill.SeatNames.Count <= 1)
                {
                    cmd.TargetBill.SeatNames = new List<string>(new string[] { "SSO" });
                }
                // A source document left with no lines is locked.
                if (cmd.SourceBill.Lines.Count == 0)
                {
                    cmd.SourceBill.IsLocked = true;
                }

                SaveMovedDocument(cmd.TargetBill);
                SaveMovedDocument(cmd.SourceBill);
            }

            // Join and swap are not allowed in a delivery zone. After a move-items action the
            // message still shows there, because the move has already been saved above.
            if (IsDeliveryZone)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return true;
            }

            // For a join, the clicked table (or its master, if it is a slave) becomes the target
            // and must be ORD_OPENABLE. Joining a table onto the table it is already joined to is
            // refused.
            if (PendingAction == 1) // mesa
            {
                if (thI.JoinedTableNumber != -1)
                {
                    thI = TableSlots[thI.JoinedTableNumber];
                    if (thI == SelectedTable)
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                        return true;
                    }
                }
                if (thI.OrderState != "ORD_OPENABLE")
                {
                    AppHelpers.ShowOrDeferMessage("", true);
                    return true;
                }

                // ficha esclava en mesa esclava
                if (SelectedTable.OrderState == "ORD_SLAVE" && SelectedTable.JoinedTableNumber == thI.TableNumber)
                {
                    AppHelpers.ShowOrDeferMessage("", true);
                    return true;
                }

                DbConnection dbConfig = AppHelpers.GetSqlConnection();
                if (dbConfig != null)
                {
                    // When the source has its own open order, its items and amount are merged into
                    // the target before the source is marked as joined.
                    if (SelectedTable.OrderState == "ORD_OPENABLE") // unir fichas de trabajo
                    {
                        thI.ShowAmount(thI.Amount + SelectedTable.Amount);
                        SelectedTable.ShowAmount(0);

                        // Slaves of the source are moved over to the target, so they follow the
                        // merged order.
                        OrderStore.ReassignMaster(dbConfig, SelectedTable.TableNumber, thI.TableNumber);

                        // Each source seat marked SSC is kept out of the line update by one
                        // BraviroSeat condition. For example, source seats "SSO:SSC" add " AND
                        // BraviroSeat != 2".
                        string[] sea1 = AppHelpers.SplitNonEmpty(SelectedTable.Waiter, Separator.ToString());
                        string wh = "";
                        for (int i = 0; i < sea1.Length; i++)
                        {
                            if (sea1[i] == "SSC")
                            {
                                wh = wh + " AND BraviroSeat != " + (i + 1);
                            }
                        }

                        // The target's first seat not marked SSC is set to SSO, and its 1-based
                        // number receives the moved lines. For "SSC:SSE" that is seat 2. If every
                        // seat is SSC, seatNo stays 0.
                        string[] sea2 = AppHelpers.SplitNonEmpty(thI.Waiter, Separator.ToString());
                        int seatNo = 0;
                        for (int i = 0; i < sea2.Length; i++)
                        {
                            if (sea2[i] != "SSC")
                            {
                                sea2[i] = "SSO";
                                seatNo = i + 1;
                                break;
                            }
                        }

                        if (thI.AlarmSeconds == 0) // no items
                        {
                            thI.ServiceZone = SelectedTable.ServiceZone;
                        }
                        else if (SelectedTable.AlarmSeconds > 0)
                        {
                            AppHelpers.ExecuteQuery(dbConfig, "UPDATE SAITEMFAC SET NumeroD=" + AppHelpers.QuoteSql(thI.ServiceZone) +
                                ", NroLinea = NroLinea + " + thI.AlarmSeconds +
                                ", BraviroMesa = 'Mesa " + thI.TableNumber + "'" +
                                ", BraviroSeat = " + seatNo +
                                " WHERE NumeroD = " + AppHelpers.QuoteSql(SelectedTable.ServiceZone) + " AND TipoFac = 'E' " + wh);
                        }
                        // Totals move to the target and the source is cleared. Then the target's
                        // amount, line count, seats and document are saved.
                        thI.Waiter = String.Join(Separator.ToString(), sea2);
                        SelectedTable.Waiter = "";
                        thI.AlarmSeconds += SelectedTable.AlarmSeconds;
                        SelectedTable.AlarmSeconds = 0;

                        OrderStore.SaveOrder(dbConfig, thI.TableNumber, "", -1, "", "", thI.Amount, thI.AlarmSeconds, thI.Waiter, -1, -1, "", "", "", "", false, false, "", "", -1, -1, -1, "", thI.ServiceZone);
                    }

                    // The source becomes a slave pointing at the target, or a free table for a
                    // transfer. A freed table also gets its round reloaded.
                    string newState = isTransfer ? "ORD_RECYCLE" : "ORD_SLAVE";
                    OrderStore.SaveOrder(dbConfig, SelectedTable.TableNumber, newState, thI.TableNumber, AppHelpers.ScratchText, // unirmesa
                        newState, -1m, -1, "", -1, -1, "", "", "", "", false, false, "");

                    LogSchema.CloseTable(dbConfig, thI.TableNumber, SelectedTable.TableNumber);
                    if (newState == "ORD_RECYCLE") // recycle
                    {
                        LogSchema.LoadRound(dbConfig, SelectedTable.TableNumber, false, false);
                    }
                    dbConfig.Close();

                    SelectedTable.OrderState = newState;
                    SelectedTable.JoinedTableNumber = thI.TableNumber;
                    SelectedTable.ShowAmount(SelectedTable.Amount);
                }
            }

            if (PendingAction == 2)
            {
                DbConnection dbConfig = AppHelpers.GetSqlConnection();
                if (dbConfig != null)
                {
                    // A swap exchanges the two order ids through a temporary id, the first table's
                    // number plus 20000, so no reassignment meets an id in use. For tables 5 and
                    // 8: 8 becomes 20005, 5 becomes 8, then 20005 becomes 5.
                    int newtt = SelectedTable.TableNumber + 20000;

                    OrderStore.SwapMasters(dbConfig, SelectedTable.TableNumber, thI.TableNumber);

                    OrderStore.ReassignOrderId(dbConfig, thI.TableNumber, newtt);

                    OrderStore.ReassignOrderId(dbConfig, SelectedTable.TableNumber, thI.TableNumber);

                    OrderStore.ReassignOrderId(dbConfig, newtt, SelectedTable.TableNumber);

                    // Each table keeps its own position and grid column. Names and captions are
                    // exchanged depending on whether the numbers are 10000 or above, and map
                    // tables get "Sin Nombre" as their name.
                    OrderStore.SaveOrder(dbConfig, SelectedTable.TableNumber, "", -1, "", "", -1m, -1, "", -1, -1, "", "", "", "", false, false, "", SelectedTable.TableNumber >= 10000 ? thI.Text : "Sin Nombre", SelectedTable.PosX, SelectedTable.PosY, SelectedTable.GridColumn, thI.TableNumber >= 10000 ? thI.Caption : SelectedTable.Caption, "");
                    OrderStore.SaveOrder(dbConfig, thI.TableNumber, "", -1, "", "", -1m, -1, "", -1, -1, "", "", "", "", false, false, "", SelectedTable.TableNumber >= 10000 ? SelectedTable.Text : "Sin Nombre", thI.PosX, thI.PosY, thI.GridColumn, SelectedTable.TableNumber >= 10000 ? SelectedTable.Caption : thI.Caption, "");

                    LogSchema.ResolveConflict(dbConfig, SelectedTable.TableNumber, thI.TableNumber);
                    // Every slave pointing at one of the two tables is redirected to the other, so
                    // joined tables follow their order.
                    foreach (TableButton j in TableSlots)
                    {
                        if (j != null)
                        {
                            if (j.JoinedTableNumber == thI.TableNumber)
                            {
                                j.JoinedTableNumber = SelectedTable.TableNumber;
                            }
                            else if (j.JoinedTableNumber == SelectedTable.TableNumber)
                            {
                                j.JoinedTableNumber = thI.TableNumber;
                            }
                        }
                    }

                    // Each pair below exchanges one property: SwapValue returns its first argument
                    // and keeps the second for GetSwappedValue.
                    thI.JoinedTableNumber = (int)SwapValue(SelectedTable.JoinedTableNumber, thI.JoinedTableNumber);
                    SelectedTable.JoinedTableNumber = (int)GetSwappedValue();

                    thI.OrderState = (string)SwapValue(SelectedTable.OrderState, thI.OrderState);
                    SelectedTable.OrderState = (string)GetSwappedValue();

                    thI.SecondsOpen = (int)SwapValue(SelectedTable.SecondsOpen, thI.SecondsOpen);
                    SelectedTable.SecondsOpen = (int)GetSwappedValue();

                    thI.ServiceZone = (string)SwapValue(SelectedTable.ServiceZone, thI.ServiceZone);
                    SelectedTable.ServiceZone = (string)GetSwappedValue();

                    thI.Waiter = (string)SwapValue(SelectedTable.Waiter, thI.Waiter);
                    SelectedTable.Waiter = (string)GetSwappedValue();

                    thI.AlarmSeconds = (int)SwapValue(SelectedTable.AlarmSeconds, thI.AlarmSeconds);
                    SelectedTable.AlarmSeconds = (int)GetSwappedValue();

                    thI.Remarks = (string)SwapValue(SelectedTable.Remarks, thI.Remarks);
                    SelectedTable.Remarks = (string)GetSwappedValue();

                    thI.Description = (string)SwapValue(SelectedTable.Description, thI.Description);
                    SelectedTable.Description = (string)GetSwappedValue();

                    thI.CustomerId = (string)SwapValue(SelectedTable.CustomerId, thI.CustomerId);
                    SelectedTable.CustomerId = (string)GetSwappedValue();

                    thI.CustomerType = (string)SwapValue(SelectedTable.CustomerType, thI.CustomerType);
                    SelectedTable.CustomerType = (string)GetSwappedValue();

                    decimal amount = thI.Amount;
                    thI.ShowAmount(SelectedTable.Amount);
                    SelectedTable.ShowAmount(amount);

                    // A table that is not a slave and has lines gets its items relabelled with its
                    // new table number.
                    if (SelectedTable.JoinedTableNumber == -1)
                    {
                        if (SelectedTable.AlarmSeconds != 0)
                        {
                            AppHelpers.ExecuteQuery(dbConfig, "UPDATE SAITEMFAC SET BraviroMesa = 'Mesa " + SelectedTable.TableNumber + "' WHERE NumeroD = " + AppHelpers.QuoteSql(SelectedTable.ServiceZone) + " AND TipoFac = 'E' ");
                        }
                    }
                    if (thI.JoinedTableNumber == -1)
                    {
                        if (thI.AlarmSeconds != 0)
                        {
                            AppHelpers.ExecuteQuery(dbConfig, "UPDATE SAITEMFAC SET BraviroMesa = 'Mesa " + thI.TableNumber + "' WHERE NumeroD = " + AppHelpers.QuoteSql(thI.ServiceZone) + " AND TipoFac = 'E' ");
                        }
                    }

                    dbConfig.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Writes a document changed by a move. An empty document has all its seats set to SSE, the
        /// code type becomes E and no line counts toward inventory. It is then saved and printed
        /// with its zone and table label, so TableZones must hold its table.
        /// </summary>
        private void SaveMovedDocument(OrderDocument _template)
        {
            if (_template.Lines.Count == 0 && _template.SeatNames != null)
            {
                for (int i = 0; i < _template.SeatNames.Count; i++)
                {
                    _template.SeatNames[i] = "SSE";
                }
            }
            _template.CodeType = "E";
            foreach (DocumentLine line in _template.Lines)
            {
                line.IsInventoried = false;
            }

            InvoiceRecorder recorder = new InvoiceRecorder(_template);
            recorder.SaveAndPrint(true, "Zona: " + TableZones[_template.TableId], "Mesa " + (_template.TableId >= 10000 ? _template.SpecialTableName : _template.TableId.ToString()));
        }

        /// <summary>
        /// Swap helper: returns value and remembers previous, so "a = SwapValue(b, a); b =
        /// GetSwappedValue();" exchanges a and b.
        /// </summary>
        internal object SwapValue(object value, object previous)
        {
            swapValue = previous;
            return value;
        }

        internal object GetSwappedValue()
        {
            return swapValue;
        }

        /// <summary>
        /// Prepares result for opening a table (thI set) or a quick bill (thI null) and closes the
        /// window on success. The acting user comes from _usr if given, else from a permission
        /// prompt: MesaOpen or FastBill in single-user mode, otherwise PermCanConfig. A quick bill
        /// instead uses the terminal's entry when there is one and PassConfig lacks the FastBill
        /// option. It returns false without closing when any check fails.
        /// </summary>
        internal bool TryOpenTable(TableButton thI, AliasEntry _usr, ZoneKind typepass)
        {
            result = new FiscalItem();

            string userdoit;
            if (_usr != null)
            {
                result.Product = _usr;
            }
            else
            {
                if (MainForm.IsSingleUserMode())
                {
                    if ((result.Product = permissions.GetAccess(thI != null ? "MesaOpen" : "FastBill")) == null)
                    {
                        return false;
                    }
                }
                else
                {
                    userdoit = MainForm.ReadConfigValue("PassConfig");
                    if (thI == null && referenceData.Terminal != null && !MainForm.ContainsOption(userdoit, "FastBill"))
                    {
                        result.Product = referenceData.Terminal;
                    }
                    else
                    {
                        if ((result.Product = permissions.GetAccess("PermCanConfig")) == null)
                        {
                            return false;
                        }
                    }
                }
            }

            // Customer credit applies only to free tables, and the code must be a known customer.
            // Credit is refused when the balance already exceeds the credit limit. The customer
            // code is stored in Tariff whether or not credit is chosen.
            if (AllowCustomerCredit)
            {
                if (thI != null)
                {
                    if (thI.OrderState == "ORD_RECYCLE")
                    {
                        string p = InputBoxForm.ShowTextInput("Entre el código del Cliente: ");
                        if (p == "")
                        {
                            return false;
                        }
                        Customer2 oP = null;
                        if (referenceData.ActiveWorkflow.Customers.ContainsKey(p))
                        {
                            oP = referenceData.ActiveWorkflow.Customers[p];
                            oP.LoadFromDatabase();
                        }
                        else
                        {
                            AppHelpers.ShowOrDeferMessage("", true);
                            return false;
                        }

                        result.Tariff = new MemberState();
                        if (AppHelpers.ConfirmQuestion("", true))
                        {
                            if (oP.Balance > oP.CreditLimit)
                            {
                                AppHelpers.ShowOrDeferMessage("", true);
                                return false;
                            }
                            result.Tariff.Code = "CredCliente";
                        }

                        result.Tariff.Phone = oP.CustomerCode;
                    }
                }
            }

            int tableId;
            if (thI != null)
            {
                // A slave table opens its master's order.
                if (thI.JoinedTableNumber != -1)
                {
                    thI = TableSlots[thI.JoinedTableNumber];
                }
                if (thI.OrderState == "ORD_OPENED")
                {
                    return false;
                }

                // With doMesaOwner set, only the user whose key is held in the table's Remarks may
                // open a table that is not free.
                userdoit = MainForm.ReadConfigValue("doMesaOwner");

                if (userdoit != "" && thI.OrderState != "ORD_RECYCLE")
                {
                    if (thI.Remarks != result.Product.Key)
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                        return false;
                    }
                }

                tableId = thI.TableNumber;
            }
            else
            {
                // -2 in Index tells the caller a quick bill was chosen rather than a table.
                tableId = -2;
            }

            // Index carries the table number (or -2) and Payment the ZoneKind; the caller reads
            // both after OpenMap returns.
            result.Index = tableId;
            result.Payment = typepass;
            Close();
            return true;
        }

        /// <summary>
        /// Prints a cancellation ticket for the table's order after dropping lines whose seat is
        /// marked SSC in the Waiter string, with LineKind as the 1-based seat number. For example,
        /// Waiter "SSO:SSC" drops every seat-2 line. The remaining lines are also copied into
        /// SelectedItems. Nothing happens when the order cannot be loaded.
        /// </summary>
        private void PrintCancelledOrder(AliasEntry user, TableButton n)
        {
            OrderDocument template2 = DocumentFactory.LoadOrder(null, referenceData, user, n.TableNumber, -1, null);
            if (template2 == null)
            {
                return;
            }
            SelectedItems.Clear();
            string[] tipiv = AppHelpers.SplitNonEmpty(n.Waiter, ":");
            // Iterates a copy because lines are removed from the original list.
            List<DocumentLine> tm = new List<DocumentLine>(template2.Lines);
            foreach (DocumentLine i2 in tm)
            {
                if (tipiv[i2.LineKind - 1] == "SSC")
                {
                    template2.Lines.Remove(i2);
                }
            }
            foreach (DocumentLine i in template2.Lines)
            {
                SelectedItems.Add(i);
            }

            template2.TableId = n.TableNumber;
            template2.IsClosed = true;
            template2.IsCancelled = true;

            PrintDocument(template2);
        }

        /// <summary>
        /// Dispatches the order lines through an order ticket printer, then saves and shows the
        /// document. The first flag to SaveAndShow is false for delivery tables.
        /// </summary>
        private void PrintDocument(OrderDocument _template)
        {
            _template.Config = new OrderTicketPrinter(_template, orderCatalog);
            _template.Config.DispatchOrder(_template.Lines, true);
            InvoiceRecorder stateG = new InvoiceRecorder(_template);
            stateG.SaveAndShow(!IsDeliveryTable(_template.TableId),
                "Zona: " + TableZones[_template.TableId], "Mesa " + (_template.TableId >= 10000 ? _template.SpecialTableName : _template.TableId.ToString()));
        }

        /// <summary>
        /// True only for a known table number, in table mode, whose zone starts with DLV::. -1 and
        /// unregistered numbers give false.
        /// </summary>
        internal static bool IsDeliveryTable(int _number)
        {
            if (_number == -1)
            {
                return false;
            }
            if (!MainForm.IsTableMode())
            {
                return false;
            }
            if (!TableZones.ContainsKey(_number))
            {
                return false;
            }
            return PrefixUtil.GetPrefix(TableZones[_number]) == "DLV::";
        }
        #endregion

        /// <summary>
        /// Builds the window and fits it to the primary screen. It loads every stored map object
        /// and, in operating mode, creates the temporary tables and starts polling. Static lists
        /// from any earlier window are cleared first.
        /// </summary>
        internal TableMapForm(ReferenceData k, WaiterOrderCatalog _comanInfo, bool _my)
        {
            InitializeComponent();
            FenviNia.ImageCache.LoadImages();

            #region Resize
            Width = Screen.PrimaryScreen.Bounds.Width;
            Height = Screen.PrimaryScreen.Bounds.Height;

            // The layout is drawn for 1024 by 768, and the difference is added to the map size and
            // to the right-hand controls. On 1366 by 768, sw is 342: the map grows from 868 to
            // 1210 wide and the side panels move from 870 to 1212.
            int sw = Width - 1024;
            int sh = Height - 768;

            braviroRest_Main1.Width += sw;
            braviroRest_Main1.Height += sh;
            panelHeader.Width += sw;
            braviroRest_Clock1.Left += sw;
            btnExit.Left += sw;
            btnMinimize.Left += sw;
            DeliveryPanel.Left = FactPanel.Left = EditPanel.Left = EditPanel.Left + sw;
            #endregion

            // Taken after resizing, so GetTablePosition lays out the seat grid across the real map
            // width.
            mapWidth = braviroRest_Main1.Width;
            MusicPlayer = hostMusic;
            orderCatalog = _comanInfo;
            permissions = new PermissionChecker(k);

            referenceData = k;
            LanguageSelector.ApplyLanguage(this.Controls, true);
            TableButton.OpenTables.Clear();

            TableList.Clear();
            Array.Clear(TableSlots, 0, TableSlots.Length);
            maxTables = 0;
            // maxTables stays 0 when maxMesas is missing or not a number; loading then removes
            // every table whose index is above 0.
            int.TryParse(MainForm.ReadConfigValue("maxMesas"), out maxTables);

            Instance = this;
            IsViewMode = _my;
            DraggableLabel.GroupKey = !_my ? TableButton.DefaultRestKey : "";
            DraggableLabel.IsEditMode = _my;

            EditPanel.Visible = DraggableLabel.IsEditMode;
            FactPanel.Visible = !DraggableLabel.IsEditMode;

            CenterToScreen();

            Config = DraggableLabel.ImageCache = new RestStore();
            // Zone indexes are keyed by zone name, so Dictionary.Add throws if the store holds the
            // same name twice.
            List<InfoRecord> _dataLists = Config.ZoneStore.Find("ZONE_REST_OBJECT", "ZONE_REST_X", "");
            ZoneIndexes.Clear();
            foreach (InfoRecord mdF in _dataLists)
            {
                ZoneIndexes.Add(mdF.Category, mdF.ValueAsInt());
            }

            List<InfoRecord> tds = Config.Find("REST_OBJECT", "REST_TYPE", "");
            HomeZone = MainForm.ReadConfigValue("configZone");
            FirstZone = "";
            BaseZone = "BASE";
            if (HomeZone == "")
            {
                HomeZone = BaseZone;
            }
            // Reset so that the lowest table index found during loading decides BaseZone.
            lowestIndex = 12000;

            // Orders are cleared before the objects load, because each table button loads its
            // order while being created.
            TableOrder.Orders.Clear();
            foreach (InfoRecord i in tds)
            {
                LoadObject(i.Value, i.Category);
            }
            // When no loaded object lies in the home zone, BASE becomes the first zone and is
            // written back as configZone.
            if (FirstZone == "")
            {
                ZoneNames.Add(BaseZone);
                FirstZone = BaseZone;
                MainForm.WriteConfigPair("configZone", FirstZone);
            }
            CurrentZone = FirstZone;

            // UseIndividualRest is on only while the 100 temporary tables 10000 to 10099 are
            // created. The first refresh runs immediately, ahead of the timer's first three-second
            // tick.
            if (!_my)
            {
                TableButton.UseIndividualRest = true;
                for (int i = 0; i < 100; i++)
                {
                    AddTempTable(10000 + i);
                }
                TableButton.UseIndividualRest = false;

                NeedsRefresh = true;
                braviroRest_FastTimer_Tick(null, null);

                braviroRest_FastTimer.Start();
            }
            else
            {
                // Edit mode never polls orders; visibility is set once, for the first zone.
                RefreshTableVisibility();
            }

            // In Colombia the invoice button is brought over the view-bill button at the same
            // spot. With restCaja set, the confirm and change-payment buttons also appear, the
            // first one over the reserve button.
            if (Country.GetCurrentCountry() == Country.Colombia)
            {
                if (MainForm.IsSettingEnabled("restCaja"))
                {
                    ConfirmTableButton.Visible = true;
                    ConfirmTableButton.BringToFront();
                    ConfirmTableButton.RectBottom = ReserveButton.RectBottom = false;

                    ChangePaymentButton.Visible = true;
                    ChangePaymentButton.BringToFront();
                }

                InvoiceButton.Visible = true;
                InvoiceButton.BringToFront();
            }
        }

        /// <summary>
        /// Adds a new table at a random spot in the current zone. A table whose number exceeds
        /// maxTables is deleted at once through the normal delete path. Otherwise it is registered
        /// in TableSlots under its REST_INDEX.
        /// </summary>
        private void AddTableButton_Click(object sender, EventArgs e)
        {
            TableButton g;
            AddObject(g = new TableButton());

            if (maxTables < g.TableNumber)
            {
                DraggableLabel.SelectedItems.Clear();
                DraggableLabel.SelectedItems.Add(g);
                DeleteButton_Click(null, null);
                AppHelpers.ShowOrDeferMessage("", true);
                return;
            }

            TableSlots[int.Parse(g.ExtraField1.Value)] = g;
        }

        private void AddChairButton_Click(object sender, EventArgs e)
        {
            AddObject(new RestChair());
        }

        #region Tables
        /// <summary>
        /// Creates a hidden temporary table that LoadOrder binds to order mno. Because its caption
        /// is DynamicZoneKey, it stays hidden until an order gives it a zone.
        /// </summary>
        private void AddTempTable(int mno)
        {
            TableButton template = new TableButton();
            template.Tag = "TEMP" + mno;
            template.Top = 50;
            template.Left = 50;
            template.Caption = DynamicZoneKey;
            template.Text = "TEMP";
            template.LoadOrder(mno, referenceData);
            template.ShowFrame(4);
            template.Visible = false;
            braviroRest_Main1.Controls.Add(template);
            TableList.Add(template);
            template.BringToFront();
        }

        /// <summary>
        /// Converts a stored coordinate to pixels using the axis's percent scale. With scale 150,
        /// 200 becomes 300, and ScaleFromPixels turns 300 back into 200. Integer division
        /// truncates, so with scale 33 the value 10 becomes 3 and converts back as 9.
        /// </summary>
        internal static int ScaleToPixels(int k, TableShape n)
        {
            int dx = GetScale(n);
            return k * dx / 100;
        }

        internal static int ScaleFromPixels(int k, TableShape n)
        {
            int dx = GetScale(n);
            return k * 100 / dx;
        }

        /// <summary>
        /// Reads evsalioX for the horizontal axis and evsalioY otherwise, defaulting to 100. The
        /// setting must be a positive integer: int.Parse throws on any other text, and
        /// ScaleFromPixels divides by it.
        /// </summary>
        internal static int GetScale(TableShape n)
        {
            return int.Parse(MainForm.GetStringSetting(n == TableShape.Horizontal ? "evsalioX" : "evsalioY", "100"));
        }
        #endregion

        #region Objects
        /// <summary>
        /// Creates the control for a stored object of type thT with store group thU; thT must be
        /// one of the five object keys. Tables with an index above maxTables are removed from the
        /// store and not shown. An empty submap means the BaseZone known at that moment, so objects
        /// loaded before the lowest table index is found may get an earlier BaseZone.
        /// </summary>
        private void LoadObject(string thT, string thU)
        {
            DraggableLabel g = null;
            if (thT == RestBlock.BlockKey)
            {
                g = new RestBlock();
            }
            if (thT == RestOther.OtherKey)
            {
                g = new RestOther();
            }
            if (thT == RestChair.ChairKey)
            {
                g = new RestChair();
            }
            if (thT == RestArrowControl.ArrowKey)
            {
                g = new RestArrowControl();
            }
            if (thT == TableButton.DefaultRestKey)
            {
                g = new TableButton();
            }
            // The submap entry is read first because both the BaseZone choice and the caption
            // below depend on it.
            g.ExtraField3 = Config.FindOrAdd("REST_SUBMAP", thU);

            if (thT == TableButton.DefaultRestKey)
            {
                string sindex = Config.GetValue("REST_INDEX", thU);
                int tt = int.Parse(sindex);
                if (tt < lowestIndex)
                {
                    lowestIndex = tt;
                    BaseZone = g.ExtraField3.Value;
                }
                if (tt > maxTables) // delete it
                {
                    Config.RemoveByGroup(thU);
                    return;
                }
            }
            g.Tag = thU;

            int.Parse(Config.GetValue("REST_IMGINDEX", thU));

            // Positions are stored unscaled and converted to pixels here.
            g.Top = ScaleToPixels((g.YField = Config.FindOrAdd("REST_Y", thU)).ValueAsInt(), TableShape.Vertical);
            g.Left = ScaleToPixels((g.XField = Config.FindOrAdd("REST_X", thU)).ValueAsInt(), TableShape.Horizontal);

            if (g.ExtraField3.Value == "")
            {
                g.ExtraField3.Value = BaseZone;
            }
            // An object in HomeZone makes HomeZone both the base and the first zone shown.
            if (g.ExtraField3.Value == HomeZone) // default view DEFAULT_MAP
            {
                BaseZone = FirstZone = HomeZone;
            }

            g.Caption = g.ExtraField3.Value;
            if (ZoneNames.IndexOf(g.Caption) < 0)
            {
                ZoneNames.Add(g.Caption);
            }
            g.ExtraField2 = Config.FindOrAdd("REST_COMMENT", thU);
            // The REST_INDEX value becomes the text; for tables that is the table number passed to
            // LoadOrder.
            g.Text = (g.ExtraField1 = Config.FindOrAdd("REST_INDEX", thU)).Value;

            if (thT == RestArrowControl.ArrowKey)
            {
                ((RestArrowControl)g).SelectedArrow = Config.FindOrAdd("REST_ARROWMAP", thU);
                string s = ((RestArrowControl)g).SelectedArrow.Value;
                if (s == HomeZone) // default view DEFAULT_MAP
                {
                    BaseZone = FirstZone = HomeZone;
                }
                if (s != "" && ZoneNames.IndexOf(s) < 0)
                {
                    ZoneNames.Add(s);
                }
            }

            if (thT == TableButton.DefaultRestKey)
            {
                ((TableButton)g).LoadOrder(int.Parse(g.Text), referenceData);
            }

            // Every object starts hidden until RefreshTableVisibility shows the current zone's
            // objects. Draggable objects go on top and fixed ones behind.
            g.ShowFrame((g.IndexField = Config.FindOrAdd("REST_IMGINDEX", thU)).ValueAsInt());
            g.Visible = false;
            braviroRest_Main1.Controls.Add(g);
            if (g.IsDragEnabled)
            {
                g.BringToFront();
            }
            else
            {
                g.SendToBack();
            }
        }

        /// <summary>
        /// Shows only the objects whose Caption equals CurrentZone, and outside edit mode switches
        /// to the delivery panel for DLV:: zones. It updates elapsed time on each visible table,
        /// and controls whose AccessibleDescription is Note are always hidden. Each map control is
        /// cast to Label and DraggableLabel, so only such controls may be added to the map.
        /// </summary>
        internal void RefreshTableVisibility()
        {
            braviroRest_LabelFields1.ValueText = PrefixUtil.StripPrefix(CurrentZone);

            IsDeliveryZone = false;

            if (!DraggableLabel.IsEditMode)
            {
                if (PrefixUtil.GetPrefix(CurrentZone) == "DLV::")
                {
                    IsDeliveryZone = true;
                    DeliveryPanel.Visible = true;
                    DeliveryPanel.BringToFront();
                }
                else
                {
                    DeliveryPanel.Visible = false;
                }
                FactPanel.Visible = !DeliveryPanel.Visible;
            }

            DraggableLabel.SelectedItems.Clear();

            List<TableButton> subs = new List<TableButton>();
            foreach (Control ctrl in braviroRest_Main1.Controls)
            {
                if (((System.Windows.Forms.Label)ctrl).AccessibleDescription != "Note")
                {
                    DraggableLabel _it = (DraggableLabel)ctrl;
                    bool onMap = _it.Caption == CurrentZone;
                    _it.Visible = onMap;

                    if (_it.PrimaryRef.Key == TableButton.DefaultRestKey)
                    {
                        if (onMap)
                        {
                            subs.Add((TableButton)_it);
                        }
                    }
                }
                else
                {
                    ctrl.Visible = false;
                }
            }
            foreach (TableButton table in subs)
            {
                table.UpdateElapsedTime();
            }
        }

        /// <summary>
        /// Places a new object near the map centre, offset by -100 to 99 on each axis. It stores
        /// position, comment, zone, frame and index under a fresh 36-letter group id, with
        /// REST_TYPE added last. The object joins CurrentZone.
        /// </summary>
        private void AddObject(DraggableLabel _it)
        {
            Random random = new Random();

            _it.Left = ScaleToPixels(braviroRest_Main1.Width / 2 + (random.Next(200) - 100), TableShape.Horizontal);
            _it.Top = ScaleToPixels(braviroRest_Main1.Height / 2 + (random.Next(200) - 100), TableShape.Vertical);
            braviroRest_Main1.Controls.Add(_it);

            string id = AppHelpers.RandomLetters(36);
            _it.Tag = id;
            _it.XField = Config.Add("REST_X", id, ScaleFromPixels(_it.Left, TableShape.Horizontal).ToString());
            _it.YField = Config.Add("REST_Y", id, ScaleFromPixels(_it.Top, TableShape.Vertical).ToString());
            _it.ExtraField2 = Config.Add("REST_COMMENT", id, "");
            _it.ExtraField3 = Config.Add("REST_SUBMAP", id, _it.Caption = CurrentZone);
            if (_it.PrimaryRef.Key == RestArrowControl.ArrowKey)
            {
                ((RestArrowControl)_it).SelectedArrow = Config.Add("REST_ARROWMAP", id, "");
            }
            _it.IndexField = Config.Add("REST_IMGINDEX", id, _it.FrameIndex.ToString());
            _it.ExtraField1 = Config.Add("REST_INDEX", id, _it.Text);

            Config.Add("REST_TYPE", id, _it.PrimaryRef.Key);
            if (_it.IsDragEnabled)
            {
                _it.BringToFront();
            }
            else
            {
                _it.SendToBack();
            }
        }
        #endregion

        private void AddBlockButton_Click(object sender, EventArgs e)
        {
            AddObject(new RestBlock());
        }

        private void AddOtherButton_Click(object sender, EventArgs e)
        {
            AddObject(new RestOther());
        }

        private void AddArrowButton_Click(object sender, EventArgs e)
        {
            AddObject(new RestArrowControl());
        }

        /// <summary>
        /// Opens the submap editor. When exactly one arrow is selected, it passes that arrow's
        /// target zone, or a fixed no-map marker if the arrow has none. Open switches zone and
        /// Assign sets the arrow's target. Rename updates every caption, stored submap and arrow
        /// target and keeps the zone's place in ZoneNames. Delete removes every object in the zone,
        /// clears arrows pointing to it and falls back to FirstZone.
        /// </summary>
        private void ConfigureSubmapButton_Click(object sender, EventArgs e)
        {
            string s = "";
            DraggableLabel arb = null;
            if (DraggableLabel.SelectedItems.Count == 1)
            {
                arb = DraggableLabel.SelectedItems[0];
                if (arb.PrimaryRef.Key == RestArrowControl.ArrowKey)
                {
                    s = ((RestArrowControl)arb).SelectedArrow.Value;
                    if (s == "")
                    {
                        s = "***NO-MAP***";
                    }
                }
            }

            SubMapResult template = SubMapEditorForm.ShowEditor(this, s);
            if (template != null)
            {
                if (template.Option == SubMapResult.SubMapAction.Open)
                {
                    CurrentZone = template.MapName;
                    RefreshTableVisibility();
                }
                // Assign uses arb, which is set only when exactly one item was selected.
                if (template.Option == SubMapResult.SubMapAction.Assign)
                {
                    ((RestArrowControl)arb).SelectedArrow.Value = template.MapName;
                    RefreshTableVisibility();
                }
                if (template.Option == SubMapResult.SubMapAction.Rename)
                {
                    foreach (Control ctrl in braviroRest_Main1.Controls)
                    {
                        DraggableLabel tc = (DraggableLabel)ctrl;
                        if (tc.Caption == template.MapName)
                        {
                            tc.Caption = template.NewName;
                            tc.ExtraField3.Value = template.NewName;
                        }
                        if (tc.PrimaryRef.Key == RestArrowControl.ArrowKey)
                        {
                            RestArrowControl asa = (RestArrowControl)tc;
                            if (asa.SelectedArrow.Value == template.MapName)
                            {
                                asa.SelectedArrow.Value = template.NewName;
                            }
                        }
                    }
                    // Rename puts the new name at the old name's position, so the order of
                    // ZoneNames is kept.
                    int ind = ZoneNames.IndexOf(template.MapName);
                    ZoneNames.Remove(template.MapName);
                    ZoneNames.Insert(ind, template.NewName);
                    if (CurrentZone == template.MapName)
                    {
                        CurrentZone = template.NewName;
                    }
                    RefreshTableVisibility();
                }
                if (template.Option == SubMapResult.SubMapAction.Delete)
                {
                    DraggableLabel.SelectedItems.Clear();
                    foreach (Control ctrl in braviroRest_Main1.Controls)
                    {
                        DraggableLabel tc = (DraggableLabel)ctrl;
                        if (tc.Caption == template.MapName)
                        {
                            DraggableLabel.SelectedItems.Add(tc);
                        }
                        if (tc.PrimaryRef.Key == RestArrowControl.ArrowKey)
                        {
                            RestArrowControl asa = (RestArrowControl)tc;
                            if (asa.SelectedArrow.Value == template.MapName)
                            {
                                asa.SelectedArrow.Value = "";
                            }
                        }
                    }

                    // DeleteButton_Click removes everything gathered in the static selection
                    // above.
                    DeleteButton_Click(null, null);
                    ZoneNames.Remove(template.MapName);
                    if (CurrentZone == template.MapName)
                    {
                        CurrentZone = FirstZone;
                    }
                    RefreshTableVisibility();
                }
            }

            DraggableLabel.SelectedItems.Clear();
            DraggableLabel.activeDragItem = null;
        }

        /// <summary>
        /// Starts a single-account table. In an IND:: zone positions come from the seat grid, so
        /// the map click is simulated at once instead of waiting for the user to click.
        /// </summary>
        private void SingleTableButton_Click(object sender, EventArgs e)
        {
            actingUser = permissions.GetAccess("MesaNew");
            if (actingUser == null)
            {
                return;
            }

            ResetButtons();
            PendingAction = 6;
            SingleTableButton.Enabled = false;
            if (PrefixUtil.GetPrefix(CurrentZone) == "IND::")
            {
                braviroRest_Main1_MouseClick(SingleTableButton, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
            }
        }

        /// <summary>
        /// Returns the first free temporary table in creation order, or null when every one is in
        /// use.
        /// </summary>
        internal static TableButton FindRecycledTable()
        {
            foreach (TableButton g in TableList)
            {
                if (g.OrderState == "ORD_RECYCLE")
                {
                    return g;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the lowest seat number from 1 up that no active temporary table in zone wby uses
        /// as GridColumn. For example, with seats 1, 2 and 4 taken it returns 3.
        /// </summary>
        internal static int NextFreeSeat(string wby)
        {
            int k = 0;

            while (true)
            {
                k = k + 1;

                bool seatOk = true;
                foreach (TableButton g in TableList)
                {
                    if (g.OrderState != "ORD_RECYCLE")
                    {
                        if (g.Caption == wby)
                        {
                            if (g.GridColumn == k)
                            {
                                seatOk = false;
                                break;
                            }
                        }
                    }
                }
                if (seatOk)
                    break;
            }

            return k;
        }

        /// <summary>
        /// Looks up a temporary table by number: 10005 gives TableList[5]. Once the tables exist,
        /// only 10000 to 10099 are valid, and any other number throws.
        /// </summary>
        internal static TableButton GetTableByIndex(int braviroId)
        {
            if (TableList.Count == 0)
            {
                return null;
            }
            return TableList[braviroId - 10000];
        }

        /// <summary>
        /// Completes action 6 (new single table or delivery order) where the map was clicked; any
        /// other pending action is simply cleared. The name comes from a prompt, or for delivery
        /// from the client in result.Tariff, and a blank name cancels except in delivery. A free
        /// temporary table is then placed, saved as opened by the acting user, and its round is
        /// logged.
        /// </summary>
        private void braviroRest_Main1_MouseClick(object sender, MouseEventArgs e)
        {
            IsBusy = true;

            if (PendingAction == 6) // add all new
            {
                string s = "";
                string s2 = "";
                if (!IsDeliveryZone)
                {
                    s = InputBoxForm.ShowTextInput("Ingrese el nombre de la cuenta individual", 16);
                }
                else
                {
                    s = result.Tariff.Email;
                    s2 = result.Tariff.Phone;
                }

                if (IsDeliveryZone || s.Trim() != "")
                {
                    // Reloads first so FindRecycledTable sees current states.
                    RefreshTables(actingUser, false);

                    DbConnection dbConfig = AppHelpers.GetSqlConnection();
                    if (dbConfig != null)
                    {
                        int braviroId = FindRecycledTable().TableNumber;
                        int wbx = 0;
                        int wby = 0;
                        int pos = -1;

                        if (PrefixUtil.GetPrefix(CurrentZone) == "IND::")
                        {
                            pos = NextFreeSeat(CurrentZone);
                            GetTablePosition(pos, ref wbx, ref wby);
                        }
                        else if (IsDeliveryZone)
                        {
                            pos = NextFreeSeat(CurrentZone);
                            // Delivery names get the seat number in front, as in 3-Name, centred
                            // in 32 characters; SyncTableOrders reads that number back from before
                            // the dash. PendingTableId makes the next refresh open the new order.
                            s = ReportService.CenterText(pos + "-" + s, 32);
                            GetTablePosition(pos, ref wbx, ref wby);
                            PendingTableId = braviroId;
                            SetTableZone(braviroId, CurrentZone);
                        }
                        else
                        {
                            // On ordinary maps the click point, converted to stored units, becomes
                            // the table's position.
                            wbx = ScaleFromPixels(e.X, TableShape.Horizontal);
                            wby = ScaleFromPixels(e.Y, TableShape.Vertical);
                        }

                        string state = IsDeliveryZone ? "ORD_RECYCLE" : "ORD_OPENABLE";

                        OrderStore.SaveOrder(dbConfig, braviroId, "ORD_OPENABLE", -1, AppHelpers.ScratchText,
                            state, 0m, 0, "SSO", AppHelpers.GetUnixTimeNow(), AppHelpers.GetUnixTimeNow(),
                            actingUser.Key, actingUser.Alias, s2, "",
                            false, false, "", s,
                            wbx, wby, pos, CurrentZone, "NEW");

                        LogSchema.LogRoundOpened(dbConfig, braviroId, DateTime.Now, actingUser.Key, actingUser.Alias);
                        dbConfig.Close();
                    }
                    IsBusy = false;

                    RefreshTables(actingUser, false);
                }
            }

            IsBusy = false;

            ResetButtons();
        }

        /// <summary>
        /// Computes the grid spot for seat k. Columns are 270 apart starting at 150 and rows 150
        /// apart starting at 75, with as many columns as fit in mapWidth minus 75. With mapWidth
        /// 868, 793 / 270 gives 2 columns, so seat 3 lands at 150, 225. mapWidth must be at least
        /// 345 for one column.
        /// </summary>
        internal static void GetTablePosition(int k, ref int wbx, ref int wby)
        {
            if (mapWidth == 0)
            {
                return;
            }

            int w = mapWidth - 75;
            int pw = 270;

            int dw = w / pw;

            wbx = 150 + pw * ((k - 1) % dw);
            wby = 75 + 150 * ((k - 1) / dw);
        }

        /// <summary>
        /// Applies an order's state and zone to its temporary table and centres the button on the
        /// stored or grid position. Returns false when no temporary tables exist.
        /// </summary>
        internal static bool UpdateTable(int tId, string state, int bx, int by, int zn, string stid)
        {
            TableButton mt = GetTableByIndex(tId);
            if (mt == null)
            {
                return false;
            }

            mt.Caption = stid;
            mt.OrderState = state;
            mt.GridColumn = zn;
            if (mt.GridColumn != -1)
            {
                GetTablePosition(mt.GridColumn, ref bx, ref by);
            }

            // PosX and PosY keep the unscaled coordinates, while the button's centre goes on the
            // scaled point.
            mt.Left = ScaleToPixels(mt.PosX = bx, TableShape.Horizontal) - mt.Width / 2;
            mt.Top = ScaleToPixels(mt.PosY = by, TableShape.Vertical) - mt.Height / 2;
            SetTableZone(tId, stid);

            NeedsRefresh = true;

            return true;
        }

        /// <summary>
        /// Sets or replaces the zone for table k.
        /// </summary>
        private static void SetTableZone(int k, string n)
        {
            if (TableZones.ContainsKey(k))
            {
                TableZones.Remove(k);
            }

            TableZones.Add(k, n);
        }

        /// <summary>
        /// Asks for a new number of up to 3 digits for the single selected table until
        /// ChangeTableNumber accepts it. An empty answer cancels, and numbers over maxTables are
        /// refused with a new prompt.
        /// </summary>
        private void ChangeNumberButton_Click(object sender, EventArgs e)
        {
            DraggableLabel _it = null;
            if (DraggableLabel.SelectedItems.Count == 1)
            {
                _it = DraggableLabel.SelectedItems[0];
                if (_it.PrimaryRef.Key == TableButton.DefaultRestKey)
                {
                    TableButton g = (TableButton)_it;
                    while (true)
                    {
                        string s = InputBoxForm.ShowNumericInput("", 3);
                        if (s == "")
                        {
                            return;
                        }
                        int desired = int.Parse(s);

                        if (desired > maxTables)
                        {
                            AppHelpers.ShowOrDeferMessage("", true);
                            continue;
                        }

                        if (g.ChangeTableNumber(desired))
                        {
                            return;
                        }

                        AppHelpers.ShowOrDeferMessage("", true);
                    }
                }
            }
        }

        /// <summary>
        /// Edits the comment stored for the single selected table.
        /// </summary>
        private void AddCommentButton_Click(object sender, EventArgs e)
        {
            if (DraggableLabel.SelectedItems.Count == 1)
            {
                DraggableLabel _it = DraggableLabel.SelectedItems[0];
                if (_it.PrimaryRef.Key == TableButton.DefaultRestKey)
                {
                    string n = InputBoxForm.ShowTextInput("Ingrese el comentario", _it.ExtraField2.Value);
                    _it.ExtraField2.Value = n;
                }
            }
        }

        /// <summary>
        /// The kitchen message needs the MesaOpen user, who is kept in kitchenUser for the message
        /// form.
        /// </summary>
        private void MessageKitchenButton_Click(object sender, EventArgs e)
        {
            kitchenUser = permissions.GetAccess("MesaOpen");
            if (kitchenUser == null)
            {
                return;
            }
            ResetButtons();
            PendingAction = 5;
            MessageKitchenButton.Enabled = false;
        }

        private void QuickBillButton_Click(object sender, EventArgs e)
        {
            TryOpenTable(null, null, ZoneKind.Open);
        }

        /// <summary>
        /// In edit mode this saves the layout and zone indexes and closes. Otherwise it does so
        /// only when result.Index is not -1, and shows a message instead.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            if (result.Index != -1 || IsViewMode)
            {
                Config.RemoveOthers(new string[0]);
                Config.SaveRests(ZoneIndexes);
                Close();
            }
            else
            {
                AppHelpers.ShowOrDeferMessage("", true);
            }
        }

        /// <summary>
        /// Deletes the object's stored group and its control. For objects reporting IsSelected, it
        /// also drops the entry from OpenTables and TableSlots, treating the object as a
        /// TableButton.
        /// </summary>
        internal void RemoveObject(DraggableLabel mdName)
        {
            Config.RemoveByGroup(mdName.Tag);
            braviroRest_Main1.Controls.Remove(mdName);
            if (mdName.IsSelected)
            {
                TableButton.OpenTables.Remove((TableButton)mdName);
                TableSlots[int.Parse(mdName.ExtraField1.Value)] = null;
            }
        }

        /// <summary>
        /// Removes every selected object, clearing the static selection only after the loop.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            foreach (DraggableLabel _it in DraggableLabel.SelectedItems)
            {
                RemoveObject(_it);
            }
            DraggableLabel.SelectedItems.Clear();
            DraggableLabel.activeDragItem = null;

        }

        /// <summary>
        /// Stopping the player may fail silently. timer2 enables the panels half a second after
        /// loading, because they start out disabled.
        /// </summary>
        private void BraviroRestForm_Load(object sender, EventArgs e)
        {
            try
            {
                MusicPlayer.Ctlcontrols.stop();
            }
            catch (Exception)
            {
            }
            CenterToScreen();
            timer2.Start();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            if (AppHelpers.ConfirmPrompt("¿Desea cerrar esta ventana?"))
            {
                Close();
            }
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            AppHelpers.MinimizeAllWindows(this);
        }

        /// <summary>
        /// Swap needs MesaFuse, the same permission as join and move items.
        /// </summary>
        private void ChangeTableButton_Click(object sender, EventArgs e)
        {
            if (permissions.HasAccess("MesaFuse"))
            {
                ResetButtons();
                PendingAction = 2;
                ChangeTableButton.Enabled = false;
            }
        }

        private void JoinTablesButton_Click(object sender, EventArgs e)
        {
            if (permissions.HasAccess("MesaFuse"))
            {
                ResetButtons();
                PendingAction = 1;
                // The transfer button shares this handler; the two are told apart by sender.
                isTransfer = sender == TransferTablesButton;
                JoinTablesButton.Enabled = false;
            }
        }

        /// <summary>
        /// Void is refused while an invoice is printing. Both the table and the delivery void
        /// buttons are disabled to show the pending action.
        /// </summary>
        private void VoidTableButton_Click(object sender, EventArgs e)
        {
            if (InvoicePrinter.isPrinting)
            {
                return;
            }

            ResetButtons();
            PendingAction = 3;
            VoidTableButton.Enabled = false;
            VoidOrderButton.Enabled = false;
        }

        private void ViewTableButton_Click(object sender, EventArgs e)
        {
            if (InvoicePrinter.isPrinting)
            {
                return;
            }

            ResetButtons();
            PendingAction = 4;
            ((Button)sender).Enabled = false;
        }

        private void ReserveButton_Click(object sender, EventArgs e)
        {
            if (InvoicePrinter.isPrinting)
            {
                return;
            }

            ResetButtons();
            PendingAction = 14;
            ((Button)sender).Enabled = false;
        }

        private void FactPanel_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Copies every active temporary order into its table button. For DLV:: and IND:: orders
        /// without a position, the seat number is recovered from the text before the first dash in
        /// the name.
        /// </summary>
        private void SyncTableOrders()
        {
            foreach (TableOrder mdA in TableOrder.Orders.Values)
            {
                if (mdA.OrderId >= 10000)
                {
                    TableButton g = GetTableByIndex(mdA.OrderId);
                    if (g != null)
                    {
                        if (mdA.State != "ORD_RECYCLE")
                        {
                            if (mdA.PosIndex == -1)  // update zone number
                            {
                                if (PrefixUtil.GetPrefix(mdA.Map) == "DLV::" || PrefixUtil.GetPrefix(mdA.Map) == "IND::")
                                {
                                    int.TryParse(AppHelpers.SplitNonEmpty(mdA.Name, "-")[0], out mdA.PosIndex);
                                }
                            }
                            UpdateTable(mdA.OrderId, mdA.State, mdA.PosX, mdA.PosY, mdA.PosIndex, mdA.Map);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every tick reloads orders, and every 60th tick, counting from the constructor's first
        /// call, passes the full-load flag. At 3000 ms that is once every three minutes.
        /// </summary>
        private void braviroRest_FastTimer_Tick(object sender, EventArgs e)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            RefreshTables(null, refreshCounter == 0);
            refreshCounter = (refreshCounter + 1) % 60;
            IsBusy = false;

        }

        /// <summary>
        /// A credit note returns Index -3 to the caller. When called from MarkReturnedButton, the
        /// result already filled by the returned-order action is kept; otherwise PermDev is
        /// required and a new result is started.
        /// </summary>
        private void CreditNoteButton_Click(object sender, EventArgs e)
        {
            if (sender != MarkReturnedButton)
            {
                result = new FiscalItem();
                AliasEntry user = permissions.GetAccess("PermDev");
                if (user == null)
                {
                    return;
                }
                result.Product = user;
                result.Description = "";
            }
            result.Index = -3;
            Close();
        }

        /// <summary>
        /// Reloads orders, syncs temporary tables, then reloads each open table. A temporary table
        /// whose order is gone loses its caption and so leaves every zone. When the loop reaches
        /// the table named by PendingTableId, it opens it through a plain click and stops.
        /// </summary>
        private void RefreshTables(AliasEntry _usr, bool fl)
        {
            TableOrder.LoadOrders(referenceData, fl);
            SyncTableOrders();

            braviroRest_Main1.Focus();
            BringToFront();

            foreach (TableButton g in TableButton.OpenTables)
            {
                if (g.TableNumber >= 10000)
                {
                    if (!TableOrder.Orders.ContainsKey(g.TableNumber))
                    {
                        if (g.Caption != "")
                        {
                            g.Caption = "";
                            g.StatusLabel = null;
                            NeedsRefresh = true;
                        }

                    }
                }
                g.LoadOrder(g.TableNumber, referenceData);

                if (g.TableNumber == PendingTableId) // unir mesas y cambiar
                {
                    PendingAction = 0;
                    PendingTableId = -1;

                    HandleTableClick(g, _usr);
                    return;
                }
            }

            if (NeedsRefresh)
            {
                RefreshTableVisibility();
                NeedsRefresh = false;
            }
        }

        /// <summary>
        /// Re-enables every action button, drops the first-click table and clears the pending
        /// action.
        /// </summary>
        private void ResetButtons()
        {
            ConfirmTableButton.Enabled = InvoiceButton.Enabled = MoveItemButton.Enabled = ChangeWaiterButton.Enabled = MarkReturnedButton.Enabled = MarkPaidButton.Enabled = TempDeliveryButton.Enabled = JoinTablesButton.Enabled = ChangeTableButton.Enabled = VoidTableButton.Enabled = ReserveButton.Enabled = ViewTableButton.Enabled = QuickBillButton.Enabled = CreditNoteButton.Enabled = MessageKitchenButton.Enabled = SingleTableButton.Enabled = VoidOrderButton.Enabled = true;

            SelectedTable = null;

            PendingAction = 0;
        }

        /// <summary>
        /// Runs every 500 ms for the life of the window, keeping all three panels enabled.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            EditPanel.Enabled = true;
            FactPanel.Enabled = true;
            DeliveryPanel.Enabled = true;
        }

        /// <summary>
        /// IsBusy makes a tick already queued return without reloading while the window closes.
        /// </summary>
        private void BraviroRestForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            IsBusy = true;
            braviroRest_FastTimer.Stop();
        }

        /// <summary>
        /// Starts a delivery order. The chosen client goes into result.Tariff, where the map click
        /// reads its email and phone. The click is simulated at 0, 0 because delivery places tables
        /// on the seat grid.
        /// </summary>
        private void TempDeliveryButton_Click(object sender, EventArgs e)
        {
            MemberState client = PickClient("MesaNew");
            if (client == null)
            {
                return;
            }
            result.Tariff = client;

            ResetButtons();
            PendingAction = 6;
            TempDeliveryButton.Enabled = false;
            braviroRest_Main1_MouseClick(null, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
        }

        /// <summary>
        /// Checks the permission into actingUser, lets the user choose a client and reloads
        /// customers at the current price level. Returns null when any step fails or is cancelled.
        /// </summary>
        private MemberState PickClient(string access)
        {
            actingUser = permissions.GetAccess(access);
            if (actingUser == null)
            {
                return null;
            }
            MemberState client = SelectClientForm.ShowSelector(true, true, false);
            if (client == null)
            {
                return null;
            }
            DbConnection dbConfig = AppHelpers.GetSqlConnection();
            if (dbConfig == null)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return null;
            }
            referenceData.ActiveWorkflow.LoadCustomers(dbConfig, true, MainForm.GetPriceLevel());
            dbConfig.Close();
            return client;
        }

        private void MarkPaidButton_Click(object sender, EventArgs e)
        {
            if (permissions.HasAccess("MesaNew"))
            {
                ResetButtons();
                PendingAction = 7;
                MarkPaidButton.Enabled = false;
            }
        }

        /// <summary>
        /// Returned orders need PermDev; the user is kept for result.Product.
        /// </summary>
        private void MarkReturnedButton_Click(object sender, EventArgs e)
        {
            actingUser = permissions.GetAccess("PermDev");
            if (actingUser != null)
            {
                ResetButtons();
                PendingAction = 8;
                MarkReturnedButton.Enabled = false;
            }
        }

        private void FactPanel_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Move items needs MesaFuse; the user is kept for loading both documents.
        /// </summary>
        private void MoveItemButton_Click(object sender, EventArgs e)
        {
            if ((moveItemUser = permissions.GetAccess("MesaFuse")) != null)
            {
                ResetButtons();
                PendingAction = 10;
                MoveItemButton.Enabled = false;
            }
        }

        private void ChangeWaiterButton_Click(object sender, EventArgs e)
        {
            if (InvoicePrinter.isPrinting)
            {
                return;
            }

            if (permissions.HasAccess("PermChangeSeller"))
            {
                ResetButtons();
                PendingAction = 9;
                ((Button)sender).Enabled = false;
            }
        }

        private void EnterAffiliateButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Records an expense once DoEgreso is granted. The description must be at least 6
        /// characters after trimming and the amount must be positive, and an empty answer cancels
        /// at either prompt. The amount uses the invariant culture: 12.50 is twelve and a half, but
        /// a comma counts as a thousands separator, so 12,50 gives 1250.
        /// </summary>
        private void ExpenseButton_Click(object sender, EventArgs e)
        {
            string s;
            AliasEntry user = null;

            if ((user = permissions.GetAccess("DoEgreso")) == null)
            {
                return;
            }

            s = "";
            while (true)
            {
                s = InputBoxForm.ShowTextInput("Descripción del Egreso:", 128).Trim();
                if (s == "")
                {
                    return;
                }
                if (s.Length >= 6)
                {
                    break;
                }
                AppHelpers.ShowOrDeferMessage("", true);
            }

            decimal t = -1;
            while (true)
            {
                t = -1;
                string s2 = InputBoxForm.ShowTextInput("Monto:", 10).Trim();
                if (s2 == "")
                {
                    return;
                }
                if (decimal.TryParse(s2, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out t) && t > 0)
                {
                    break;
                }
                AppHelpers.ShowOrDeferMessage("Debe ingresar un monto válido con separador de decimal punto.", true);
            }

            SalesScreen.SaveEgress(user, s, t);
        }

        private void InvoiceButton_Click(object sender, EventArgs e)
        {
            if (InvoicePrinter.isPrinting)
            {
                return;
            }

            ResetButtons();
            PendingAction = 11;
            ((Button)sender).Enabled = false;
        }

        /// <summary>
        /// Confirm and change-payment both need DoConfirmMesa and are refused while an invoice is
        /// printing.
        /// </summary>
        private void ConfirmTableButton_Click(object sender, EventArgs e)
        {
            if (InvoicePrinter.isPrinting)
            {
                return;
            }

            if (permissions.HasAccess("DoConfirmMesa"))
            {
                ResetButtons();
                PendingAction = 12;
                ((Button)sender).Enabled = false;
            }
        }

        private void ChangePaymentButton_Click(object sender, EventArgs e)
        {
            if (InvoicePrinter.isPrinting)
            {
                return;
            }

            if (permissions.HasAccess("DoConfirmMesa"))
            {
                ResetButtons();
                PendingAction = 13;
                ((Button)sender).Enabled = false;
            }
        }

        /// <summary>
        /// Pairs the source and target documents for a move; the first order given becomes
        /// SourceBill.
        /// </summary>
        private class TableMergeContext
        {
            internal OrderDocument SourceBill;
            internal OrderDocument TargetBill;

            internal TableMergeContext(ReferenceData k, TableOrder jointable, TableOrder curtable, AliasEntry n)
            {
                SourceBill = DocumentFactory.OpenOrder(k, jointable, n, -1, false);
                TargetBill = DocumentFactory.OpenOrder(k, curtable, n, -1, false);
            }
        }
    }
}
