/*
 * Shows one restaurant order as a clickable tile on the map form, reading it from
 * Braviro.TableOrder.Orders by the slot index set in Bind. Bind copies the order's fields and
 * elapsed-time base. RefreshBill fills the bill grid and works out the dispatch status.
 * UpdateDisplay, driven by the blink timer, redraws time, labels and colours from that state.
 * UpdateDisplay and RefreshBill index Orders by columnIndex and use invoiceData, so they expect
 * Bind to have run for a slot that holds an order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.Common;
using System.Data.SqlClient;
using Norletia;
using Documents;
using FenviNia;
using Polimnia;
using System.Drawing;
using Iris;
using System.Threading;
namespace Evsalio
{
    internal class DraggableTable : SelectableTile
    {
        /// <summary>
        /// Every constructed tile is appended here by the constructor.
        /// </summary>
        internal static List<DraggableTable> openTables = new List<DraggableTable>();
        internal static string selectedTableKey = "";
        internal static ComandaValue tableDataSource = new ComandaValue( 0);
        internal static string tableModeKey = "REST_TABLE";
        internal bool isFlagged;
        internal int tableNumber;
        
        /// <summary>
        /// Extra size beyond the 320×450 designer layout with a 10-pixel margin; with a rowHeight
        /// of 600 the tile grows 140 pixels in height.
        /// </summary>
        int heightGrowth = RestaurantMapForm.rowHeight-450-10;
        int widthGrowth = RestaurantMapForm.columnWidth-320-10;

        ItemStatus dispatchStatus;
        /// <summary>
        /// Set when RefreshBill could not build the document or counted no line status, and cleared
        /// when it completes.
        /// </summary>
        internal bool needsRefresh;

        internal string tableZone;
        internal int guestCount;
        internal int tableId=-1;
        internal string tableName="";
        /// <summary>
        /// "ORD_RECYCLE" is the default and is restored by Bind when the slot has no order;
        /// "ORD_OPENED" disables the tile in UpdateDisplay.
        /// </summary>
        internal string orderState = "ORD_RECYCLE";
        internal string sellerName;
        internal string clientName;
        internal string sellerAlias;
        internal string clientCode="";
        internal string orderNote;
        DateTime orderTime;
        ReferenceData invoiceData;

        /// <summary>
        /// Despite the name elapsedMinutesBase holds seconds: Bind sets it to now minus the
        /// creation time, and UpdateDisplay adds one per second and splits it into minutes, hours
        /// and days.
        /// </summary>
        internal int elapsedMinutesBase;
        internal int elapsedSecondsBase;
        bool blinkOn;
        internal string orderStatusText="";
        internal string waiterText="";
        
        internal DraggableTable()
        {
            // Context and Initialize come before InitializeComponent, and the resizing below must
            // follow it because it changes controls InitializeComponent creates.
            Context = new ComandaValue(tableModeKey);
            Initialize();

            InitializeComponent();
            openTables.Add(this);

            this.Height += heightGrowth;
            this.Width += widthGrowth;

            // The info panel and hour label shift right by the width growth so they keep their
            // place at the right side, while the grid and text labels widen instead.
            panelInfo.Left += widthGrowth;

            gridBill.Width += widthGrowth;
            gridBill.Height += heightGrowth;

            txtGuests.Width += widthGrowth;

            txtSellerAlias.Width += widthGrowth;
            txtClientAlias.Width += widthGrowth;

            txtHour.Left += widthGrowth;

            txtTime.Width += widthGrowth;

            this.Tag = this;
            // Click handlers and Tag are set on direct children and their children only, so a
            // click up to two levels down selects this tile; a control nested deeper is not
            // hooked.
            foreach (Control item in this.Controls)
            {
                item.Click += new EventHandler(OnTileClick);
                item.Tag = this;

                foreach (Control subItem in item.Controls)
                {
                    subItem.Click += new EventHandler(OnTileClick);
                    subItem.Tag = this;
                }
            }
        }

        internal void RefreshBill()
        {
            // A null document flags the tile for refresh and returns before the grid is touched,
            // so the previous bill stays on screen.
            OrderDocument orderMaster = OrderDocument.CreateDocument(null, invoiceData, invoiceData.Terminal, Braviro.TableOrder.Orders[columnIndex].DiscountNumber, "Ö");
            if (orderMaster==null)
            {
                needsRefresh = true;
                return;
            }

            txtGuests.Text = "";
            // With no seats the guest text stays empty, which UpdateDisplay reads to label the
            // tile "PEDIDO" instead of "MESA".
            if (Braviro.TableOrder.Orders[columnIndex].SeatStates.Count > 0)
                {txtGuests.Text = ""+Braviro.TableOrder.Orders[columnIndex].SeatStates.Count;}

            // Aquí mostramos una previsualización de la cuenta

            gridBill.Rows.Clear();

            ItemLineList orderItems = orderMaster.GetPrinterLines();
            foreach (DocumentLine x in orderItems)
            {
                Braviro.OrderGridRows.AddRow(gridBill, -1, x, true);
            }


            // Every printed line's Status must be one of these three keys, since the dictionary
            // indexer throws KeyNotFoundException for any other.
            Dictionary<ItemStatus, int> rawTrack = new Dictionary<ItemStatus,int>(){ { ItemStatus.NotRead, 0 }, { ItemStatus.Preparing, 0 }, { ItemStatus.ReadyToDispatch, 0 } };

            foreach (DocumentLine x in orderItems)
            {
                rawTrack[x.Status]++;
            }

            dispatchStatus = null;
            // The dispatch status becomes the first key, in the dictionary's enumeration order,
            // whose count is above zero.
            foreach (var kpair in rawTrack)
            {
                if (kpair.Value > 0 && dispatchStatus == null) { dispatchStatus = kpair.Key; }
            }

            // An empty bill leaves dispatchStatus null, so UpdateDisplay keeps the previous
            // background and the tile stays flagged for refresh.
            if (dispatchStatus == null)
            {
                needsRefresh = true;
                return;
            }
            


            gridBill.ClearSelection();

            needsRefresh=false;
        }
        internal void Bind(int k, ReferenceData n)
        {
            columnIndex = k;
            invoiceData = n;
            // Registers the tile in the form's slot table under the same index used to read
            // Orders.
            RestaurantMapForm.tableSlots[columnIndex] = this;

            if (Braviro.TableOrder.Orders.ContainsKey(columnIndex))
            {
                tableName = Braviro.TableOrder.Orders[columnIndex].Name;
                orderState = Braviro.TableOrder.Orders[columnIndex].State;
                tableId = Braviro.TableOrder.Orders[columnIndex].MasterId;
                tableZone = Braviro.TableOrder.Orders[columnIndex].DiscountNumber;
                sellerName = Braviro.TableOrder.Orders[columnIndex].SeatList;
                guestCount = Braviro.TableOrder.Orders[columnIndex].NumItems;
                clientName = Braviro.TableOrder.Orders[columnIndex].WaiterCode;
                sellerAlias = Braviro.TableOrder.Orders[columnIndex].WaiterName;
                clientCode = Braviro.TableOrder.Orders[columnIndex].ClientCode;
                orderNote = Braviro.TableOrder.Orders[columnIndex].ClientType;

                int bmo01 = Braviro.TableOrder.Orders[columnIndex].CreationTime;
                orderTime = FenviNia.AppHelpers.FromUnixTime(bmo01);

                int bmp02 = Braviro.TableOrder.Orders[columnIndex].LastComandaTime;

                // Now is counted in seconds from the fixed epoch given here, and each base is now
                // minus a stored time: with now 5000 and CreationTime 4400 the tile starts at 600
                // seconds.
                TimeSpan t = DateTime.Now.Subtract(new DateTime(2000, 01, 01));
                int now = (int)t.TotalSeconds;

                elapsedMinutesBase = now - bmo01;
                elapsedSecondsBase = now - bmp02;

                if (orderState == "ORD_RECYCLE") { orderStatusText = ""; }
            } else { orderState = "ORD_RECYCLE"; orderStatusText = ""; }
        }

        private void OnTileClick(object sndr, EventArgs e)
        {
            // Every hooked control's Tag holds the owning tile, so the cast resolves to it
            // whichever child raised the click.
            RestaurantMapForm.instance.SelectTable((DraggableTable)((Control)sndr).Tag, null);
        }

        internal void UpdateDisplay()
        {
            // The blink timer ticks every 500 ms and the counter only advances on the on phase, so
            // elapsed time grows by one per second.
            blinkOn = !blinkOn;

            if (blinkOn) { elapsedMinutesBase++; }

            

            txtShortcut.Text=""+tableNumber;

            // Only the tile whose number matches the form's selected number flashes between brown
            // and black text.
            if (RestaurantMapForm.selectedTableNumber == tableNumber)
                {
                if (blinkOn)
                    {ForeColor = Color.Brown;}
                else
                    {ForeColor= Color.Black;}
                }
                else
                {ForeColor= Color.Black;}


            // During printing the method stops here, after the shortcut and text colour but before
            // times, labels, customer lookup and background colours.
            if (InvoicePrinter.isPrinting) { return; }

            string pullOutCurrencySymbol = Norletia.MainForm.ReadConfigValue("currencyMainSymbol");
            if (pullOutCurrencySymbol=="") { pullOutCurrencySymbol = "B/."; }


            // Example: 93784 seconds gives min 3, hor 2 and dia 1, shown as "1 día " then the
            // formatted hour, " h " and "3 min"; hours are left out when zero and seconds never
            // appear.
            int seg = elapsedMinutesBase % 60;
            int min = (elapsedMinutesBase / 60) % 60;
            int hor = (elapsedMinutesBase / 3600) % 24;
            int dia = elapsedMinutesBase / (60 * 60 * 24);


            string cadena = "DESPACHADO";

            waiterText = Braviro.TableOrder.Orders[columnIndex].Cid;

            // A CreationTime of 0 leaves "DESPACHADO" in place of an elapsed time.
            if (Braviro.TableOrder.Orders[columnIndex].CreationTime != 0)
                {
                cadena = (hor == 0 ? "" : NativeConfig.FormatNumber(hor, 2) + " h ") + min + " min";
                if (dia > 0)
                    {
                    cadena = dia + " día" + (dia > 1 ? "s" : "") + " " + cadena;
                    }
                }

            txtTime.Text = cadena;
            txtOrderNumber.Text = ""+Braviro.TableOrder.Orders[columnIndex].OrderId;

            labelOrder.Text = txtGuests.Text == "" ? "PEDIDO" : "MESA";
            txtHour.Text = orderTime.ToString("hh:mm tt").ToUpper();
            txtDate.Text = orderTime.ToString("dd/MM/yyyy");

            txtSellerAlias.Text = sellerAlias;
            // A client code not in the cached customers triggers a reload over a new connection
            // before the lookup below.
            if (!invoiceData.ActiveWorkflow.Customers.ContainsKey(clientCode))
            {
                DbConnection cnn = FenviNia.AppHelpers.GetSqlConnection();
                invoiceData.ActiveWorkflow.LoadCustomers(cnn, true, Norletia.MainForm.GetPriceLevel());
                cnn.Close();
            }

            Customer2 salesguys = invoiceData.ActiveWorkflow.Customers[clientCode];

            if (salesguys == null)
                { txtClientAlias.Text = ""; }
            else
                { txtClientAlias.Text = salesguys.Name; }

            // A null dispatchStatus matches none of these, so the background stays as last set.
            if (dispatchStatus == ItemStatus.NotRead) { BackColor = Braviro.MainForm.UnreadStateColor; }
            if (dispatchStatus == ItemStatus.Preparing) { BackColor = Braviro.MainForm.PreparingStateColor; }
            if (dispatchStatus == ItemStatus.ReadyToDispatch) { BackColor = Braviro.MainForm.DispatchStateColor; }


            // An opened order overrides the status colour and disables the tile, which blocks its
            // clicks; any other state re-enables it.
            if (orderState == "ORD_OPENED")
                {
                Enabled = false;
                BackColor = Braviro.MainForm.ExtraStateColor;
                }
                else
                {
                Enabled = true;
                }
         }

        private void timerBlink_Tick(object sndr, EventArgs e) { UpdateDisplay(); }

        private void gridBill_CellContentClick(object sndr, DataGridViewCellEventArgs evt){}
        private void labelGuests_Click(object sender, EventArgs e){}
        private void txtGuests_Click(object sender, EventArgs e){}
        private void labelSeller_Click ( object sender, EventArgs e ) {}
        private void labelClient_Click ( object sender, EventArgs e ) {}
        private void txtSellerAlias_Click(object sender, EventArgs e){}
        private void txtClientAlias_Click ( object sender, EventArgs e ) {}
        private void labelOrder_Click ( object sender, EventArgs e ) {}
        private void panelInfo_Paint(object sender, PaintEventArgs e){}
        private void txtHour_Click(object sender, EventArgs e){}
        private void txtOrderNumber_Click ( object sender, EventArgs e ) {}
        private void txtDate_Click ( object sender, EventArgs e ) {}
        private void txtTime_Click ( object sender, EventArgs e ) {}
        private void lblTime_Click ( object sender, EventArgs e ) {}

        internal void StopTimer()
        {
            // SE agregó este método porque al cerrar una sesióm, estos timers seguían activos
            // y esto no era conveniente, por tanto detenerlos.
            timerBlink.Stop();
        }
        /// <summary>
        /// Disposes the designer container, which owns the blink timer, before the base control.
        /// </summary>
        protected override void Dispose ( bool disposing )
        {
            if ( disposing && components != null ) {components.Dispose();}
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private System.Windows.Forms.Timer timerBlink;
        internal System.Windows.Forms.DataGridView gridBill;
        protected TranslatedLabel labelGuests;
        internal TranslatedLabel txtGuests;
        protected TranslatedLabel labelSeller;
        protected TranslatedLabel labelClient;
        internal TranslatedLabel txtSellerAlias;
        internal TranslatedLabel txtClientAlias;
        protected TranslatedLabel lblTime;
        internal TranslatedLabel txtTime;
        protected TranslatedLabel labelOrder;
        private System.Windows.Forms.Panel panelInfo;
        protected TranslatedLabel txtOrderNumber;
        protected TranslatedLabel txtDate;
        protected TranslatedLabel txtHour;
        private System.Windows.Forms.DataGridViewTextBoxColumn colQuantity;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDiscount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTotal;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPadder;
        protected TranslatedLabel labelShortcut;
        internal TranslatedLabel txtShortcut;

		/// <summary>
		///     Required method for Designer support - do not modify
		///     the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle gridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle gridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle gridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle gridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle gridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle gridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle gridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle gridViewCellStyle8 = new DataGridViewCellStyle();
            this.timerBlink = new System.Windows.Forms.Timer(this.components);
            this.gridBill = new System.Windows.Forms.DataGridView();
            this.colQuantity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDiscount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTotal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPadder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelGuests = new Polimnia.TranslatedLabel();
            this.txtGuests = new Polimnia.TranslatedLabel();
            this.labelSeller = new Polimnia.TranslatedLabel();
            this.labelClient = new Polimnia.TranslatedLabel();
            this.txtSellerAlias = new Polimnia.TranslatedLabel();
            this.txtClientAlias = new Polimnia.TranslatedLabel();
            this.lblTime = new Polimnia.TranslatedLabel();
            this.txtTime = new Polimnia.TranslatedLabel();
            this.labelOrder = new Polimnia.TranslatedLabel();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.txtOrderNumber = new Polimnia.TranslatedLabel();
            this.txtHour = new Polimnia.TranslatedLabel();
            this.txtDate = new Polimnia.TranslatedLabel();
            this.labelShortcut = new Polimnia.TranslatedLabel();
            this.txtShortcut = new Polimnia.TranslatedLabel();
            ((System.ComponentModel.ISupportInitialize)(this.gridBill)).BeginInit();
            this.panelInfo.SuspendLayout();
            this.SuspendLayout();
            //
            // timer1
            //
            this.timerBlink.Enabled = true;
            this.timerBlink.Interval = 500;
            this.timerBlink.Tick += new System.EventHandler(this.timerBlink_Tick);
            //
            // gridBill
            //
            this.gridBill.AllowUserToAddRows = false;
            this.gridBill.AllowUserToDeleteRows = false;
            this.gridBill.AllowUserToResizeColumns = false;
            this.gridBill.AllowUserToResizeRows = false;
            this.gridBill.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.gridBill.BackgroundColor = System.Drawing.Color.White;
            this.gridBill.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridBill.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SunkenHorizontal;
            this.gridBill.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            gridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            gridViewCellStyle1.BackColor = System.Drawing.Color.White;
            gridViewCellStyle1.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
            gridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(103)))), ((int)(((byte)(103)))), ((int)(((byte)(103)))));
            gridViewCellStyle1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            gridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(103)))), ((int)(((byte)(103)))), ((int)(((byte)(103)))));
            gridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            gridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridBill.ColumnHeadersDefaultCellStyle = gridViewCellStyle1;
            this.gridBill.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridBill.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colQuantity,
            this.colDescription,
            this.colCode,
            this.colPrice,
            this.colDiscount,
            this.colTotal,
            this.colPadder});
            gridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            gridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            gridViewCellStyle2.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
            gridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(79)))), ((int)(((byte)(79)))));
            gridViewCellStyle2.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            gridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(79)))), ((int)(((byte)(79)))));
            gridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            gridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridBill.DefaultCellStyle = gridViewCellStyle2;
            this.gridBill.Enabled = false;
            this.gridBill.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(79)))), ((int)(((byte)(79)))));
            this.gridBill.Location = new System.Drawing.Point(6, 164);
            this.gridBill.Name = "gridBill";
            this.gridBill.ReadOnly = true;
            this.gridBill.RowHeadersVisible = false;
            this.gridBill.RowTemplate.Height = 45;
            this.gridBill.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.gridBill.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridBill.Size = new System.Drawing.Size(309, 281);
            this.gridBill.TabIndex = 123;
            this.gridBill.TabStop = false;
            this.gridBill.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridBill_CellContentClick);
            //
            // colQTY
            //
            gridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
            gridViewCellStyle3.Format = "N2";
            gridViewCellStyle3.NullValue = null;
            this.colQuantity.DefaultCellStyle = gridViewCellStyle3;
            this.colQuantity.HeaderText = "CANT.";
            this.colQuantity.Name = "prodCantidad";
            this.colQuantity.ReadOnly = true;
            this.colQuantity.Width = 60;
            //
            // colDESCRIP
            //
            gridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            gridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colDescription.DefaultCellStyle = gridViewCellStyle4;
            this.colDescription.FillWeight = 500F;
            this.colDescription.HeaderText = "DESCRIPCIÓN";
            this.colDescription.Name = "prodDescrip";
            this.colDescription.ReadOnly = true;
            this.colDescription.Width = 500;
            //
            // colDESC
            //
            gridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.colCode.DefaultCellStyle = gridViewCellStyle5;
            this.colCode.HeaderText = "DESC.";
            this.colCode.Name = "prodCodProd";
            this.colCode.ReadOnly = true;
            this.colCode.Visible = false;
            //
            // colPRECIO
            //
            gridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
            gridViewCellStyle6.Format = "N2";
            gridViewCellStyle6.NullValue = null;
            this.colPrice.DefaultCellStyle = gridViewCellStyle6;
            this.colPrice.HeaderText = "PRECIO";
            this.colPrice.Name = "prodPrecio";
            this.colPrice.ReadOnly = true;
            this.colPrice.Visible = false;
            this.colPrice.Width = 70;
            //
            // colPCTJ.
            //
            gridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
            gridViewCellStyle7.Format = "N1";
            this.colDiscount.DefaultCellStyle = gridViewCellStyle7;
            this.colDiscount.FillWeight = 60F;
            this.colDiscount.HeaderText = "DESC.";
            this.colDiscount.Name = "prodDescuento";
            this.colDiscount.ReadOnly = true;
            this.colDiscount.Visible = false;
            this.colDiscount.Width = 60;
            //
            // colSubTotal
            //
            gridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
            gridViewCellStyle8.Format = "N2";
            gridViewCellStyle8.NullValue = null;
            this.colTotal.DefaultCellStyle = gridViewCellStyle8;
            this.colTotal.FillWeight = 70F;
            this.colTotal.HeaderText = "TOTAL";
            this.colTotal.Name = "prodTotal";
            this.colTotal.ReadOnly = true;
            this.colTotal.Visible = false;
            this.colTotal.Width = 70;
            //
            // colX
            //
            this.colPadder.FillWeight = 1000F;
            this.colPadder.HeaderText = "";
            this.colPadder.Name = "Padder";
            this.colPadder.ReadOnly = true;
            this.colPadder.Width = 1000;
            //
            // label11
            //
            this.labelGuests.AutoSize = true;
            this.labelGuests.BackColor = Color.Transparent;
            this.labelGuests.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
            this.labelGuests.Location = new System.Drawing.Point(12, 27);
            this.labelGuests.Name = "label11";
            this.labelGuests.Size = new System.Drawing.Size(114, 23);
            this.labelGuests.TabIndex = 133;
            this.labelGuests.Text = "COMENSALES:";
            this.labelGuests.TextTranslated.AddRange(new string[] { "Glob. Dsc. " });
            this.labelGuests.Click += new System.EventHandler(this.labelGuests_Click);
            //
            // txtComensales
            //
            this.txtGuests.BackColor = Color.Transparent;
            this.txtGuests.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
            this.txtGuests.Location = new System.Drawing.Point(130, 27);
            this.txtGuests.Name = "txtComensales";
            this.txtGuests.Size = new System.Drawing.Size(79, 23);
            this.txtGuests.TabIndex = 134;
            this.txtGuests.Text = "XXX";
            this.txtGuests.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtGuests.Click += new System.EventHandler(this.txtGuests_Click);
            //
            // kLabel5
            //
            this.labelSeller.AutoSize = true;
            this.labelSeller.BackColor = Color.Transparent;
            this.labelSeller.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
            this.labelSeller.Location = new System.Drawing.Point(12, 51);
            this.labelSeller.Name = "kLabel5";
            this.labelSeller.Size = new System.Drawing.Size(96, 23);
            this.labelSeller.TabIndex = 136;
            this.labelSeller.Text = "SALONERO:";
            this.labelSeller.Click += new System.EventHandler(this.labelSeller_Click);
            //
            // labelPropina2
            //
            this.labelClient.AutoSize = true;
            this.labelClient.BackColor = Color.Transparent;
            this.labelClient.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
            this.labelClient.Location = new System.Drawing.Point(12, 75);
            this.labelClient.Name = "labelPropina2";
            this.labelClient.Size = new System.Drawing.Size(69, 23);
            this.labelClient.TabIndex = 137;
            this.labelClient.Text = "CLIENTE:";
            this.labelClient.Click += new System.EventHandler(this.labelClient_Click);
            //
            // txtAliasSeller
            //
            this.txtSellerAlias.BackColor = Color.Transparent;
            this.txtSellerAlias.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
            this.txtSellerAlias.Location = new System.Drawing.Point(105, 51);
            this.txtSellerAlias.Name = "txtAliasSeller";
            this.txtSellerAlias.Size = new System.Drawing.Size(104, 23);
            this.txtSellerAlias.TabIndex = 139;
            this.txtSellerAlias.Text = "XXX";
            this.txtSellerAlias.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtSellerAlias.Click += new System.EventHandler(this.txtSellerAlias_Click);
            //
            // txtAliasClient
            //
            this.txtClientAlias.BackColor = Color.Transparent;
            this.txtClientAlias.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
            this.txtClientAlias.Location = new System.Drawing.Point(77, 75);
            this.txtClientAlias.Name = "txtAliasClient";
            this.txtClientAlias.Size = new System.Drawing.Size(132, 23);
            this.txtClientAlias.TabIndex = 138;
            this.txtClientAlias.Text = "XXX";
            this.txtClientAlias.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtClientAlias.Click += new System.EventHandler(this.txtClientAlias_Click);
            //
            // lblTotal2
            //
            this.lblTime.AutoSize = true;
            this.lblTime.BackColor = Color.Transparent;
            this.lblTime.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
            this.lblTime.Location = new System.Drawing.Point(-1, 124);
            this.lblTime.Name = "lblTotal2";
            this.lblTime.Size = new System.Drawing.Size(123, 37);
            this.lblTime.TabIndex = 140;
            this.lblTime.Text = "TIEMPO: ";
            this.lblTime.Click += new System.EventHandler(this.lblTime_Click);
            //
            // txtTime
            //
            this.txtTime.BackColor = Color.Transparent;
            this.txtTime.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
            this.txtTime.Location = new System.Drawing.Point(109, 123);
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(206, 38);
            this.txtTime.TabIndex = 141;
            this.txtTime.Text = "0 min";
            this.txtTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtTime.Click += new System.EventHandler(this.txtTime_Click);
            //
            // label2
            //
            this.labelOrder.BackColor = Color.Transparent;
            this.labelOrder.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
            this.labelOrder.ForeColor = System.Drawing.Color.White;
            this.labelOrder.Location = new System.Drawing.Point(6, 4);
            this.labelOrder.Name = "labelPedido";
            this.labelOrder.Size = new System.Drawing.Size(87, 23);
            this.labelOrder.TabIndex = 137;
            this.labelOrder.Text = "PEDIDO";
            this.labelOrder.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelOrder.Click += new System.EventHandler(this.labelOrder_Click);
            //
            // panelInfo
            //
            this.panelInfo.BackColor = System.Drawing.Color.DarkSlateGray;
            this.panelInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.panelInfo.Controls.Add(this.txtOrderNumber);
            this.panelInfo.Controls.Add(this.labelOrder);
            this.panelInfo.Location = new System.Drawing.Point(221, 4);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Size = new System.Drawing.Size(92, 92);
            this.panelInfo.TabIndex = 144;
            this.panelInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.panelInfo_Paint);
            //
            // label3
            //
            this.txtOrderNumber.BackColor = Color.Transparent;
            this.txtOrderNumber.Font = new System.Drawing.Font("Homizio", 30F, System.Drawing.FontStyle.Bold);
            this.txtOrderNumber.ForeColor = System.Drawing.Color.White;
            this.txtOrderNumber.Location = new System.Drawing.Point(5, 27);
            this.txtOrderNumber.Name = "txtPedido";
            this.txtOrderNumber.Size = new System.Drawing.Size(86, 63);
            this.txtOrderNumber.TabIndex = 145;
            this.txtOrderNumber.Text = "XXX";
            this.txtOrderNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtOrderNumber.Click += new System.EventHandler(this.txtOrderNumber_Click);
            //
            // txtDateHour
            //
            this.txtHour.AutoSize = true;
            this.txtHour.BackColor = Color.Transparent;
            this.txtHour.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
            this.txtHour.Location = new System.Drawing.Point(120, 100);
            this.txtHour.Name = "txtDateHour";
            this.txtHour.Size = new System.Drawing.Size(89, 23);
            this.txtHour.TabIndex = 137;
            this.txtHour.Text = "XX:XX X.M.";
            this.txtHour.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtHour.Click += new System.EventHandler(this.txtHour_Click);
            //
            // txtDateTime
            //
            this.txtDate.AutoSize = true;
            this.txtDate.BackColor = Color.Transparent;
            this.txtDate.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
            this.txtDate.Location = new System.Drawing.Point(12, 100);
            this.txtDate.Name = "txtDateTime";
            this.txtDate.Size = new System.Drawing.Size(104, 23);
            this.txtDate.TabIndex = 137;
            this.txtDate.Text = "XX/XX/XXXX";
            this.txtDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtDate.Click += new System.EventHandler(this.txtDate_Click);
            //
            // kLabel1
            //
            this.labelShortcut.AutoSize = true;
            this.labelShortcut.BackColor = Color.Transparent;
            this.labelShortcut.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
            this.labelShortcut.Location = new System.Drawing.Point(12, 4);
            this.labelShortcut.Name = "kLabel1";
            this.labelShortcut.Size = new System.Drawing.Size(145, 23);
            this.labelShortcut.TabIndex = 145;
            this.labelShortcut.Text = "ACCESO DIRECTO:";
            this.labelShortcut.TextTranslated.AddRange(new string[] { "Glob. Dsc. " });
            //
            // txtShortCut
            //
            this.txtShortcut.BackColor = Color.Transparent;
            this.txtShortcut.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
            this.txtShortcut.Location = new System.Drawing.Point(130, 4);
            this.txtShortcut.Name = "txtShortCut";
            this.txtShortcut.Size = new System.Drawing.Size(79, 23);
            this.txtShortcut.TabIndex = 146;
            this.txtShortcut.Text = "XX";
            this.txtShortcut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Map_DragTable
            // 
            this.BackColor = System.Drawing.Color.DarkSlateBlue;
            this.Controls.Add(this.labelShortcut);
            this.Controls.Add(this.txtShortcut);
            this.Controls.Add(this.txtDate);
            this.Controls.Add(this.txtHour);
            this.Controls.Add(this.panelInfo);
            this.Controls.Add(this.labelGuests);
            this.Controls.Add(this.txtGuests);
            this.Controls.Add(this.labelSeller);
            this.Controls.Add(this.labelClient);
            this.Controls.Add(this.txtSellerAlias);
            this.Controls.Add(this.txtClientAlias);
            this.Controls.Add(this.gridBill);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.txtTime);
            this.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
            this.Name = "Map_DragTable";
            this.Size = new System.Drawing.Size(320, 450);
            this.Click += new System.EventHandler(this.OnTileClick);
            ((System.ComponentModel.ISupportInitialize)(this.gridBill)).EndInit();
            this.panelInfo.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
