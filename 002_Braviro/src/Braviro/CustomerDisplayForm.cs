/*
 * A customer-facing window that runs on its own STA thread and shows the current bill lines,
 * totals and payment breakdown next to a rotating image slideshow or a looping video. OpenOnThread
 * starts a thread whose RunDialog creates the form, stores it in the sales screen's receiptView
 * and shows it modally. From another thread, ShowBill copies text out of the sales screen's boxes
 * into string fields, sets static flags and then waits. On the form's own thread, imageTimer_Tick
 * copies that snapshot into the controls, refills the grid and clears refreshPending, which
 * releases the waiting caller. Closing is also requested through a static flag that the same tick
 * handles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Norletia;
using Documents;

using DorriNix;

namespace Braviro
{
	/// <summary>
	/// Pantalla de cara al cliente con la factura y los pagos
	/// </summary>
	internal class CustomerDisplayForm : Form
	{
		/// <summary>
		/// Pantalla de venta de la que se copian los valores mostrados
		/// </summary>
		private static SalesScreen salesScreen;
		
		/// <summary>
		/// When true, imageTimer_Tick brings the payment panel to the front; when false it sends
		/// that panel back so the sale panel shows instead.
		/// </summary>
		private bool showPayment;
		private OrderDocument order;

		// Datos

		private bool showCurrency;
		/// <summary>
		/// ShowBill writes these strings on the caller's thread and imageTimer_Tick reads them on
		/// the form's thread. The handoff relies on refreshPending being set only after every one
		/// of them has been assigned.
		/// </summary>
		string changeText;
		string globalDiscountText;
		string taxText;
		string itemsText;
		string extraText;
		string cardText;
		string cashText;
		string chequeText;
		string shortageText;
		string pendingText;
		string paymentTotalText;
		string subtotalText;
		string totalText;
		string subtotalPaymentText;
		string globalDiscountValueText;
		string taxPaymentText;
		string tipPaymentText;
		string totalPaymentText;
		string otherPaymentsText;
		string exchangeRateText;
		string totalTitleText;
		string currencyTitleText;
		string currencyAmountText;

		/// <summary>
		/// These flags are static and shared across threads; imageTimer_Tick polls them on every
		/// tick.
		/// </summary>
		internal static bool closeRequested = false;
		internal static bool refreshPending = false;
		internal static bool rebuildRows = false;
		internal static bool clearRows = false;
		internal static bool reservedFlag = false;

		/// <summary>
		/// salesScreen is assigned before Start because RunDialog reads it on the new thread. STA
		/// is needed for the Windows Forms message loop and the ActiveX media player. The method
		/// returns without waiting for the form, so receiptView may still be unset when it returns.
		/// </summary>
		internal static void OpenOnThread(SalesScreen screen)
		{
			Thread thread = new Thread(new ThreadStart(RunDialog));
			thread.SetApartmentState(ApartmentState.STA);
			salesScreen = screen;
			thread.Start();
			Thread.Sleep(1);
		}

		/// <summary>
		/// ShowDialog blocks this thread and runs its message loop until the form closes; only then
		/// does the release call run.
		/// </summary>
		internal static void RunDialog()
		{
			(salesScreen.receiptView = new CustomerDisplayForm()).ShowDialog();
			NorletiaCur.ReleaseThreadPointer();
		}

		/// <summary>
		/// Inicializa la instancia de la clase y prepara los controles del formulario.
		/// </summary>
		internal CustomerDisplayForm()
		{
		    
	        InitializeComponent();

			// Both tip captions, the one in the sale panel and the one in the payment panel, get
			// the same text.
			tipLabel.Text = tipPaymentLabel.Text = Norletia.MainForm.GetTipLabel();
			
			
			// For these two countries, prices and line totals show without decimals. For example,
			// 1234.56 displays as "1,235" under an en-US culture.
			if (Country.GetCurrentCountry() == Country.Venezuela || Country.GetCurrentCountry() == Country.DominicanRepublic)
			{
				prodPrecio.DefaultCellStyle.Format = "N0";
				prodTotal.DefaultCellStyle.Format = "N0";
			}
			
			// The form goes on the second entry of AllScreens when at least two screens exist,
			// otherwise on the first, and covers that screen's full bounds.
			int nsc = 0;
			
			if (System.Windows.Forms.Screen.AllScreens.Length >= 2)
			{
				nsc = 1;
			}
			int ScreenWidth = System.Windows.Forms.Screen.AllScreens[nsc].Bounds.Width;
			int ScreenHeight = System.Windows.Forms.Screen.AllScreens[nsc].Bounds.Height;
			SetBounds(Screen.AllScreens[nsc].Bounds.X, Screen.AllScreens[nsc].Bounds.Y, ScreenWidth, ScreenHeight);

			String Delays = Norletia.MainForm.ReadConfigValue("delayImage");
			// delayImage is read in seconds, and an empty value falls back to 15. For example, "8"
			// gives an 8000 ms interval. A non-numeric value makes Int32.Parse throw out of the
			// constructor.
			int Delay = (Delays != "") ? Int32.Parse(Delays) : 15;

			tmrAnimated.Interval = 1000 * Delay;
			// images is still empty at this point, so this call returns without setting a picture;
			// the first image appears on a later tick.
			tmrAnimated_Tick(null, null);

			// Ajustar Controles
			ScreenResize(ScreenWidth, ScreenHeight);

		    // PLAY DE MEDIA


			string path = Norletia.MainForm.ReadConfigValue("dirImages");
			// With video on, the configured path becomes the player URL and plays in a loop.
			// Otherwise every file in the directory that loads as an image joins the slideshow,
			// and any file that fails to load is skipped. If the directory cannot be listed, the
			// constructor returns early and the slideshow stays empty; ScreenResize has already
			// run by then.
			bool useVideo = Norletia.MainForm.IsSettingEnabled("useVideo");

			if (useVideo)
			{
				hostVideo.URL = (path);
				hostVideo.Visible = true;
				hostVideo.settings.setMode("loop", true);
			}
			else
			{
				string[] filesImages;
				try
				{
					filesImages = System.IO.Directory.GetFiles(path);
				}
				catch
				{
					return;
				}
				foreach (string file in filesImages)
				{
					try
					{
						images.Add(Image.FromFile(file));
					}
					catch { }
				}
			}
		}
		/// <summary>
		/// tmrAnimated_Tick steps through this list using imageIndex.
		/// </summary>
		private List<Image> images = new List<Image>();
		private int imageIndex;

		/// <summary>
		/// The designer layout assumes 1024x768, and every delta is added on top of it. On a
		/// 1920x1080 screen DW is 896 and DH is 312. The media area grows in both directions, but
		/// the bill panels only grow taller. The subtotals frame and the bottom strips move down by
		/// DH.
		/// </summary>
		private void ScreenResize(int ScreenWidth, int ScreenHeight)
		{
			
			this.Width = ScreenWidth;
			this.Height = ScreenHeight;
			int DW = this.Width - 1024; //Normal Size of this form is 1024
			int DH = this.Height - 768; //Normal Size of this form is 768

			// DELTA
			frameVideo.Width += DW;
			frameVideo.Height += DH;
			hostVideo.Height += DH;
			hostVideo.Width += DW;
			picAnimated.Height += DH;
			picAnimated.Width += DW;
			billFrame.Height += DH;
			billGrid.Height += DH;
			controlSale.Height += DH;
			controlPago.Height += DH;
			frameSubtotals.Top += DH;
			// Both strips take the same new Top, computed from pictSharp.
			pictSharp2.Top = pictSharp.Top = pictSharp.Top + DH;

		}

		/// <summary>
		/// Blocks the caller, polling every 30 ms, until the form's timer clears refreshPending. It
		/// must not be called on the form's own thread, because the wait would stall the timer that
		/// ends it.
		/// </summary>
		internal void ShowBill(OrderDocument KSaleData, bool UpdateTotals, bool UpdateGrid, bool showControl)
		{
			order = KSaleData;
			showPayment = showControl;
			changeText = salesScreen.ChangeBox.Text;
			globalDiscountText = salesScreen.GlobalDiscountBox.Text;
			taxText = salesScreen.BaseAmountBox.Text;
			itemsText = salesScreen.LinesTotalBox.Text;
			extraText = salesScreen.DiscountedBox.Text;
			cardText = salesScreen.TaxBox.Text;
			cashText = salesScreen.AdjustmentBox.Text;
			chequeText = salesScreen.SurchargeBox.Text;
			shortageText = salesScreen.InputBox.Text;
			pendingText = salesScreen.RoundingBox.Text;
			paymentTotalText = salesScreen.PaidBox.Text;
			subtotalText = salesScreen.SubtotalBox.Text;
			totalText = salesScreen.TotalBox.Text;
			subtotalPaymentText = salesScreen.GrossBox.Text;
			globalDiscountValueText = salesScreen.PendingBox.Text;
			taxPaymentText = salesScreen.GrossTotalBox.Text;
			tipPaymentText = salesScreen.PayableBox.Text;
			totalPaymentText = salesScreen.AmountDueBox.Text;
			otherPaymentsText = salesScreen.TotalExtrasBox.Text;
			exchangeRateText = salesScreen.CurrencyLabel.Text;
			totalTitleText = salesScreen.TitleLabel.Text;
			currencyTitleText = salesScreen.AmountLabel.Text;
			currencyAmountText = salesScreen.AmountBox.Text;

			// The secondary-currency row is shown only when the exchange-rate text is non-empty.
			showCurrency = exchangeRateText != "";

			rebuildRows = UpdateTotals;
			clearRows = UpdateGrid;
			// Set last, so that the tick never sees a half-written snapshot.
			refreshPending = true;
			while (refreshPending)
			{
				Thread.Sleep(30);
			}
		}
		private void CustomerDisplayForm_Load(object sender, System.EventArgs e)
		{
		;
		}
		/// <summary>
		/// No Interval is set for this timer in InitializeComponent, so it keeps the Windows Forms
		/// default of 100 ms.
		/// </summary>
		private void imageTimer_Tick(object sender, System.EventArgs e)
		{
			// Si la variable esta en true, hay que actualizar la pantalla.
			if (refreshPending)
			{
				bool UpdateTotals = rebuildRows;
				bool UpdateGrid = clearRows;

				// Actualizar elementos en pantalla
				changeBox.Text = changeText;
				globalDiscountBox.Text = globalDiscountText;
				taxBox.Text = taxText;
				txtItems.Text = itemsText;

				cardBox.Text = cardText;
				cashBox.Text = cashText;
				chequeBox.Text = chequeText;
				shortagePaymentBox.Text = shortageText;
				pendingBox.Text = pendingText;
				paymentTotalBox.Text = paymentTotalText;
				subtotalBox.Text = subtotalText;
				totalBox.Text = totalText;
				subtotalPaymentBox.Text = subtotalPaymentText;
				globalDiscountValueBox.Text = globalDiscountValueText;
				taxPaymentBox.Text = taxPaymentText;
				tipPaymentBox.Text = tipPaymentText;
				totalPaymentBox.Text = totalPaymentText;
				otherPaymentsBox.Text = otherPaymentsText;
				exchangeRateLabel.Text = exchangeRateText;
				totalPaymentLabel.Text = totalTitleText;		// Etiqueta Moneda Principal
				lblTotalMoneda.Text = currencyTitleText;	// Etiqueta Moneda Secundaria
				totalCurrencyBox.Text = currencyAmountText;	// Monto Moneda Secundaria

				// Visibilidad Moneda Secundaria
				exchangeRateLabel.Visible = 
				lblTotalMoneda.Visible = 
				totalCurrencyBox.Visible = showCurrency;

				// Cambiar de modo de visualizacion del formulario
				if (showPayment)
				{
					// Both panels sit at the same location, so z-order alone decides which one is
					// visible. The strip images are then raised above whichever panel is in front.
					controlPago.BringToFront();
				}
				else
				{
					controlPago.SendToBack();
				}
				pictSharp2.BringToFront();
				pictSharp.BringToFront();

				// Rows are cleared only when either flag is set. Otherwise existing rows are
				// reused: a grid with 5 rows and an order with 3 lines refills rows 0 to 2 and
				// leaves rows 3 and 4 as they were.
				if (UpdateGrid || UpdateTotals)
				{
					billGrid.Rows.Clear();
					UpdateTotals = false;
				}
				// This holds the row count before the loop; a new row is added once k reaches it.
				int neededRows = billGrid.Rows.Count;
				if (order != null)
				{
					for (int k = 0; k < order.Lines.Count; k++)
					{
						// Add controls as needed by icommand count
						if (k >= neededRows)
						{
							billGrid.Rows.Add();
						}

						DataGridViewRow rq = billGrid.Rows[k];
						if (order.Lines.Count > k)
						{
							OrderGridRows.FillRow(rq, order.Lines[k]);
						}
					}
				}

				// The grid has no scroll bars, so the last row is selected and scrolled into view
				// to keep the newest line visible.
				if (billGrid.Rows.Count != 0)
				{
					billGrid.Rows[billGrid.Rows.Count - 1].Selected = true;
					billGrid.FirstDisplayedScrollingRowIndex = billGrid.Rows.Count - 1;
				}

				// Liberar lock
				refreshPending = false;
			}

			// Close ends ShowDialog, which lets RunDialog continue on the display thread;
			// receiptView is cleared before that happens.
			if (closeRequested)
			{
				closeRequested = false;
				
				salesScreen.receiptView = null;
				
				Close();
			}
		}

		private void tmrAnimated_Tick(object sender, System.EventArgs e)
		{
			// With no images, the picture is left unchanged. The modulo wraps the index: with 3
			// images, index 2 goes back to 0.
			if (images.Count == 0) return;
			
			picAnimated.Image = images[imageIndex];
			imageIndex = (imageIndex + 1) % images.Count;

		}

		private void frameVideo_Paint(object sender, PaintEventArgs e)
		{
		}


		private void CustomerDisplayForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// Replaces the player URL when the form closes, and ignores any exception the
				// player throws.
				hostVideo.URL = "c:\\error.xxx";
			}
			catch (Exception)
			{
			}
		}



		protected override CreateParams CreateParams
		{
			get
			{

				CreateParams cp = base.CreateParams;

				// CreateParams is read when the window handle is created, so the style applies
				// from the first time the window is shown.
				cp.ExStyle |= 0x08000000;	//WS_EX_NOACTIVATE - the window does not take the focus

				return cp;

			}
		}


		private void CustomerDisplayForm_Activated(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle codeStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle descriptionStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle quantityStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle priceStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle discountStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle totalStyle = new System.Windows.Forms.DataGridViewCellStyle();
			this.imageTimer = new System.Windows.Forms.Timer(this.components);
			this.tmrAnimated = new System.Windows.Forms.Timer(this.components);
			this.frameVideo = new Polimnia.TranslatedPanel();
			this.hostVideo = new AxWMPLib.AxWindowsMediaPlayer();
			this.picAnimated = new System.Windows.Forms.PictureBox();
			this.billFrame = new Polimnia.TranslatedPanel();
			this.paymentTotalBox = new System.Windows.Forms.TextBox();
			this.pictSharp = new System.Windows.Forms.PictureBox();
			this.pictSharp2 = new System.Windows.Forms.PictureBox();
			this.controlPago = new System.Windows.Forms.Panel();
			this.lblTotalMoneda = new Polimnia.TranslatedLabel();
			this.totalCurrencyBox = new System.Windows.Forms.TextBox();
			this.lineTotalMoneda = new System.Windows.Forms.GroupBox();
			this.exchangeRateLabel = new Polimnia.TranslatedLabel();
			this.paymentSubtotalSeparator = new System.Windows.Forms.GroupBox();
			this.paymentDiscountSeparator = new System.Windows.Forms.GroupBox();
			this.paymentTaxSeparator = new System.Windows.Forms.GroupBox();
			this.paymentTipSeparator = new System.Windows.Forms.GroupBox();
			this.paymentTotalSeparator = new System.Windows.Forms.GroupBox();
			this.cashSeparator = new System.Windows.Forms.GroupBox();
			this.txtItems = new Polimnia.TranslatedLabel();
			this.otherPaymentsSeparator = new System.Windows.Forms.GroupBox();
			this.shortageSeparator = new System.Windows.Forms.GroupBox();
			this.changeSeparator = new System.Windows.Forms.GroupBox();
			this.totalPaymentBox = new System.Windows.Forms.TextBox();
			this.globalDiscountTitleLabel = new Polimnia.TranslatedLabel();
			this.globalDiscountValueBox = new System.Windows.Forms.TextBox();
			this.taxTitleLabel = new Polimnia.TranslatedLabel();
			this.tipPaymentLabel = new Polimnia.TranslatedLabel();
			this.shortageLabel = new Polimnia.TranslatedLabel();
			this.subtotalPaymentLabel = new Polimnia.TranslatedLabel();
			this.otherPaymentsLabel = new Polimnia.TranslatedLabel();
			this.taxPaymentBox = new System.Windows.Forms.TextBox();
			this.tipPaymentBox = new System.Windows.Forms.TextBox();
			this.shortagePaymentBox = new System.Windows.Forms.TextBox();
			this.cashBox = new System.Windows.Forms.TextBox();
			this.subtotalPaymentBox = new System.Windows.Forms.TextBox();
			this.otherPaymentsBox = new System.Windows.Forms.TextBox();
			this.changeLabel = new Polimnia.TranslatedLabel();
			this.cashLabel = new Polimnia.TranslatedLabel();
			this.totalPaymentLabel = new Polimnia.TranslatedLabel();
			this.changeBox = new System.Windows.Forms.TextBox();
			this.controlSale = new System.Windows.Forms.Panel();
			this.billGrid = new System.Windows.Forms.DataGridView();
			this.prodCodProd = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.prodDescrip = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.prodCantidad = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.prodPrecio = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.prodDescuento = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.prodTotal = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.padder = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.cardBox = new System.Windows.Forms.TextBox();
			this.globalDiscountBox = new System.Windows.Forms.TextBox();
			this.chequeLabel = new Polimnia.TranslatedLabel();
			this.globalDiscountLabel = new Polimnia.TranslatedLabel();
			this.cardLabel = new Polimnia.TranslatedLabel();
			this.pendingBox = new System.Windows.Forms.TextBox();
			this.chequeBox = new System.Windows.Forms.TextBox();
			this.frameSubtotals = new Polimnia.TranslatedPanel();
			this.subtotalSeparator = new System.Windows.Forms.GroupBox();
			this.lineTitle = new System.Windows.Forms.GroupBox();
			this.totalSeparator = new System.Windows.Forms.GroupBox();
			this.taxBox = new System.Windows.Forms.TextBox();
			this.subtotalLabel = new Polimnia.TranslatedLabel();
			this.tipSeparator = new System.Windows.Forms.GroupBox();
			this.taxLabel = new Polimnia.TranslatedLabel();
			this.totalLabel = new Polimnia.TranslatedLabel();
			this.tipLabel = new Polimnia.TranslatedLabel();
			this.totalBox = new System.Windows.Forms.TextBox();
			this.subtotalBox = new System.Windows.Forms.TextBox();
			this.tipBox = new System.Windows.Forms.TextBox();
			this.frameVideo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.hostVideo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picAnimated)).BeginInit();
			this.billFrame.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictSharp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictSharp2)).BeginInit();
			this.controlPago.SuspendLayout();
			this.controlSale.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.billGrid)).BeginInit();
			this.frameSubtotals.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageTimer
			// 
			this.imageTimer.Enabled = true;
			this.imageTimer.Tick += new System.EventHandler(this.imageTimer_Tick);
			// 
			// tmrAnimated
			// 
			this.tmrAnimated.Enabled = true;
			this.tmrAnimated.Interval = 15000;
			this.tmrAnimated.Tick += new System.EventHandler(this.tmrAnimated_Tick);
			// 
			// frameVideo
			// 
			this.frameVideo.Controls.Add(this.hostVideo);
			this.frameVideo.Controls.Add(this.picAnimated);
			this.frameVideo.Location = new System.Drawing.Point(487, 0);
			this.frameVideo.Name = "frameVideo";
			this.frameVideo.Size = new System.Drawing.Size(536, 777);
			this.frameVideo.TabIndex = 76;
			// 
			// hostVideo
			// 
			this.hostVideo.Enabled = true;
			this.hostVideo.Location = new System.Drawing.Point(12, 10);
			this.hostVideo.Name = "hostVideo";
			this.hostVideo.OcxState = ((System.Windows.Forms.AxHost.State)(DorriNix.ResourcesBraviro.hostVideoOcxState));
			this.hostVideo.Size = new System.Drawing.Size(513, 744);
			this.hostVideo.TabIndex = 2;
			this.hostVideo.Visible = false;
			// 
			// picAnimated
			// 
			this.picAnimated.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picAnimated.Location = new System.Drawing.Point(12, 10);
			this.picAnimated.Name = "picAnimated";
			this.picAnimated.Size = new System.Drawing.Size(513, 746);
			this.picAnimated.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picAnimated.TabIndex = 1;
			this.picAnimated.TabStop = false;
			// 
			// billFrame
			// 
			this.billFrame.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.billFrame.Controls.Add(this.paymentTotalBox);
			this.billFrame.Controls.Add(this.pictSharp);
			this.billFrame.Controls.Add(this.pictSharp2);
			this.billFrame.Controls.Add(this.controlPago);
			this.billFrame.Controls.Add(this.controlSale);
			this.billFrame.Font = new System.Drawing.Font("Homizio", 12F, System.Drawing.FontStyle.Bold);
			this.billFrame.ForeColor = System.Drawing.Color.Yellow;
			this.billFrame.Location = new System.Drawing.Point(4, 0);
			this.billFrame.Name = "frameBill";
			this.billFrame.Size = new System.Drawing.Size(477, 777);
			this.billFrame.TabIndex = 77;
			this.billFrame.Text = "Factura";
			// 
			// paymentTotalBox
			// 
			this.paymentTotalBox.BackColor = System.Drawing.Color.White;
			this.paymentTotalBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.paymentTotalBox.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
			this.paymentTotalBox.Location = new System.Drawing.Point(255, -45);
			this.paymentTotalBox.Name = "txtPaymentTotal";
			this.paymentTotalBox.ReadOnly = true;
			this.paymentTotalBox.Size = new System.Drawing.Size(158, 38);
			this.paymentTotalBox.TabIndex = 124;
			this.paymentTotalBox.TabStop = false;
			this.paymentTotalBox.Text = "0.00";
			this.paymentTotalBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// pictSharp
			// 
			this.pictSharp.Image = DorriNix.ResourcesBraviro.UI_ButtonSharp;
			this.pictSharp.Location = new System.Drawing.Point(8, 736);
			this.pictSharp.Name = "pictSharp";
			this.pictSharp.Size = new System.Drawing.Size(290, 21);
			this.pictSharp.TabIndex = 132;
			this.pictSharp.TabStop = false;
			// 
			// pictSharp2
			// 
			this.pictSharp2.Image = DorriNix.ResourcesBraviro.UI_ButtonSharp;
			this.pictSharp2.Location = new System.Drawing.Point(298, 736);
			this.pictSharp2.Name = "pictSharp2";
			this.pictSharp2.Size = new System.Drawing.Size(169, 21);
			this.pictSharp2.TabIndex = 132;
			this.pictSharp2.TabStop = false;
			// 
			// controlPago
			// 
			this.controlPago.BackColor = System.Drawing.Color.White;
			this.controlPago.Controls.Add(this.lblTotalMoneda);
			this.controlPago.Controls.Add(this.totalCurrencyBox);
			this.controlPago.Controls.Add(this.lineTotalMoneda);
			this.controlPago.Controls.Add(this.exchangeRateLabel);
			this.controlPago.Controls.Add(this.paymentSubtotalSeparator);
			this.controlPago.Controls.Add(this.paymentDiscountSeparator);
			this.controlPago.Controls.Add(this.paymentTaxSeparator);
			this.controlPago.Controls.Add(this.paymentTipSeparator);
			this.controlPago.Controls.Add(this.paymentTotalSeparator);
			this.controlPago.Controls.Add(this.cashSeparator);
			this.controlPago.Controls.Add(this.txtItems);
			this.controlPago.Controls.Add(this.otherPaymentsSeparator);
			this.controlPago.Controls.Add(this.shortageSeparator);
			this.controlPago.Controls.Add(this.changeSeparator);
			this.controlPago.Controls.Add(this.totalPaymentBox);
			this.controlPago.Controls.Add(this.globalDiscountTitleLabel);
			this.controlPago.Controls.Add(this.globalDiscountValueBox);
			this.controlPago.Controls.Add(this.taxTitleLabel);
			this.controlPago.Controls.Add(this.tipPaymentLabel);
			this.controlPago.Controls.Add(this.shortageLabel);
			this.controlPago.Controls.Add(this.subtotalPaymentLabel);
			this.controlPago.Controls.Add(this.otherPaymentsLabel);
			this.controlPago.Controls.Add(this.taxPaymentBox);
			this.controlPago.Controls.Add(this.tipPaymentBox);
			this.controlPago.Controls.Add(this.shortagePaymentBox);
			this.controlPago.Controls.Add(this.cashBox);
			this.controlPago.Controls.Add(this.subtotalPaymentBox);
			this.controlPago.Controls.Add(this.otherPaymentsBox);
			this.controlPago.Controls.Add(this.changeLabel);
			this.controlPago.Controls.Add(this.cashLabel);
			this.controlPago.Controls.Add(this.totalPaymentLabel);
			this.controlPago.Controls.Add(this.changeBox);
			this.controlPago.Location = new System.Drawing.Point(8, 10);
			this.controlPago.Name = "controlPago";
			this.controlPago.Size = new System.Drawing.Size(459, 736);
			this.controlPago.TabIndex = 121;
			// 
			// lblTotalMoneda
			// 
			this.lblTotalMoneda.AutoSize = true;
			this.lblTotalMoneda.Font = new System.Drawing.Font("Homizio", 13F, System.Drawing.FontStyle.Bold);
			this.lblTotalMoneda.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.lblTotalMoneda.Location = new System.Drawing.Point(11, 339);
			this.lblTotalMoneda.Name = "lblTotalMoneda";
			this.lblTotalMoneda.Size = new System.Drawing.Size(59, 21);
			this.lblTotalMoneda.TabIndex = 133;
			this.lblTotalMoneda.Text = "TOTAL ";
			// 
			// totalCurrencyBox
			// 
			this.totalCurrencyBox.BackColor = System.Drawing.Color.White;
			this.totalCurrencyBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.totalCurrencyBox.Font = new System.Drawing.Font("Homizio", 12F, System.Drawing.FontStyle.Bold);
			this.totalCurrencyBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.totalCurrencyBox.Location = new System.Drawing.Point(250, 341);
			this.totalCurrencyBox.Name = "txtTotalMoneda";
			this.totalCurrencyBox.ReadOnly = true;
			this.totalCurrencyBox.Size = new System.Drawing.Size(179, 19);
			this.totalCurrencyBox.TabIndex = 134;
			this.totalCurrencyBox.TabStop = false;
			this.totalCurrencyBox.Text = "0.00";
			this.totalCurrencyBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lineTotalMoneda
			// 
			this.lineTotalMoneda.Font = new System.Drawing.Font("Homizio", 14.5F, System.Drawing.FontStyle.Bold);
			this.lineTotalMoneda.Location = new System.Drawing.Point(15, 323);
			this.lineTotalMoneda.Name = "lineTotalMoneda";
			this.lineTotalMoneda.Size = new System.Drawing.Size(426, 11);
			this.lineTotalMoneda.TabIndex = 136;
			this.lineTotalMoneda.TabStop = false;
			// 
			// exchangeRateLabel
			// 
			this.exchangeRateLabel.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.exchangeRateLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.exchangeRateLabel.Location = new System.Drawing.Point(11, 369);
			this.exchangeRateLabel.Name = "lblTasa";
			this.exchangeRateLabel.Size = new System.Drawing.Size(152, 23);
			this.exchangeRateLabel.TabIndex = 135;
			// 
			// paymentSubtotalSeparator
			// 
			this.paymentSubtotalSeparator.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.paymentSubtotalSeparator.Location = new System.Drawing.Point(15, 18);
			this.paymentSubtotalSeparator.Name = "groupBox11";
			this.paymentSubtotalSeparator.Size = new System.Drawing.Size(426, 11);
			this.paymentSubtotalSeparator.TabIndex = 132;
			this.paymentSubtotalSeparator.TabStop = false;
			// 
			// paymentDiscountSeparator
			// 
			this.paymentDiscountSeparator.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.paymentDiscountSeparator.Location = new System.Drawing.Point(15, 78);
			this.paymentDiscountSeparator.Name = "groupBox10";
			this.paymentDiscountSeparator.Size = new System.Drawing.Size(426, 11);
			this.paymentDiscountSeparator.TabIndex = 132;
			this.paymentDiscountSeparator.TabStop = false;
			// 
			// paymentTaxSeparator
			// 
			this.paymentTaxSeparator.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.paymentTaxSeparator.Location = new System.Drawing.Point(15, 138);
			this.paymentTaxSeparator.Name = "groupBox9";
			this.paymentTaxSeparator.Size = new System.Drawing.Size(426, 11);
			this.paymentTaxSeparator.TabIndex = 132;
			this.paymentTaxSeparator.TabStop = false;
			// 
			// paymentTipSeparator
			// 
			this.paymentTipSeparator.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.paymentTipSeparator.Location = new System.Drawing.Point(15, 198);
			this.paymentTipSeparator.Name = "groupBox8";
			this.paymentTipSeparator.Size = new System.Drawing.Size(426, 11);
			this.paymentTipSeparator.TabIndex = 132;
			this.paymentTipSeparator.TabStop = false;
			// 
			// paymentTotalSeparator
			// 
			this.paymentTotalSeparator.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.paymentTotalSeparator.Location = new System.Drawing.Point(15, 258);
			this.paymentTotalSeparator.Name = "groupBox12";
			this.paymentTotalSeparator.Size = new System.Drawing.Size(426, 11);
			this.paymentTotalSeparator.TabIndex = 132;
			this.paymentTotalSeparator.TabStop = false;
			// 
			// cashSeparator
			// 
			this.cashSeparator.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.cashSeparator.Location = new System.Drawing.Point(15, 390);
			this.cashSeparator.Name = "groupBox7";
			this.cashSeparator.Size = new System.Drawing.Size(426, 11);
			this.cashSeparator.TabIndex = 132;
			this.cashSeparator.TabStop = false;
			// 
			// txtItems
			// 
			this.txtItems.BackColor = System.Drawing.Color.White;
			this.txtItems.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtItems.ForeColor = System.Drawing.Color.White;
			this.txtItems.Location = new System.Drawing.Point(288, 223);
			this.txtItems.Name = "txtItems";
			this.txtItems.Size = new System.Drawing.Size(49, 22);
			this.txtItems.TabIndex = 104;
			this.txtItems.Text = "0.0";
			this.txtItems.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// otherPaymentsSeparator
			// 
			this.otherPaymentsSeparator.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.otherPaymentsSeparator.Location = new System.Drawing.Point(15, 450);
			this.otherPaymentsSeparator.Name = "groupBox6";
			this.otherPaymentsSeparator.Size = new System.Drawing.Size(426, 11);
			this.otherPaymentsSeparator.TabIndex = 132;
			this.otherPaymentsSeparator.TabStop = false;
			// 
			// shortageSeparator
			// 
			this.shortageSeparator.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.shortageSeparator.Location = new System.Drawing.Point(15, 510);
			this.shortageSeparator.Name = "groupBox5";
			this.shortageSeparator.Size = new System.Drawing.Size(426, 11);
			this.shortageSeparator.TabIndex = 132;
			this.shortageSeparator.TabStop = false;
			// 
			// changeSeparator
			// 
			this.changeSeparator.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.changeSeparator.Location = new System.Drawing.Point(15, 570);
			this.changeSeparator.Name = "groupBox1";
			this.changeSeparator.Size = new System.Drawing.Size(426, 11);
			this.changeSeparator.TabIndex = 132;
			this.changeSeparator.TabStop = false;
			// 
			// totalPaymentBox
			// 
			this.totalPaymentBox.BackColor = System.Drawing.Color.White;
			this.totalPaymentBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.totalPaymentBox.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
			this.totalPaymentBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.totalPaymentBox.Location = new System.Drawing.Point(250, 286);
			this.totalPaymentBox.Name = "txtTotal2";
			this.totalPaymentBox.ReadOnly = true;
			this.totalPaymentBox.Size = new System.Drawing.Size(179, 38);
			this.totalPaymentBox.TabIndex = 126;
			this.totalPaymentBox.TabStop = false;
			this.totalPaymentBox.Text = "0.00";
			this.totalPaymentBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// globalDiscountTitleLabel
			// 
			this.globalDiscountTitleLabel.AutoSize = true;
			this.globalDiscountTitleLabel.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.globalDiscountTitleLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.globalDiscountTitleLabel.Location = new System.Drawing.Point(11, 106);
			this.globalDiscountTitleLabel.Name = "label11";
			this.globalDiscountTitleLabel.Size = new System.Drawing.Size(91, 23);
			this.globalDiscountTitleLabel.TabIndex = 99;
			this.globalDiscountTitleLabel.Text = "Dsc. Glob. ";
			this.globalDiscountTitleLabel.TextTranslated.AddRange(new string[] {
			"Glob. Dsc. "});
			// 
			// globalDiscountValueBox
			// 
			this.globalDiscountValueBox.BackColor = System.Drawing.Color.White;
			this.globalDiscountValueBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.globalDiscountValueBox.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.globalDiscountValueBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.globalDiscountValueBox.Location = new System.Drawing.Point(350, 106);
			this.globalDiscountValueBox.Name = "txtDescuentoGlobalValue";
			this.globalDiscountValueBox.ReadOnly = true;
			this.globalDiscountValueBox.Size = new System.Drawing.Size(79, 23);
			this.globalDiscountValueBox.TabIndex = 103;
			this.globalDiscountValueBox.TabStop = false;
			this.globalDiscountValueBox.Text = "0.00";
			this.globalDiscountValueBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// taxTitleLabel
			// 
			this.taxTitleLabel.AutoSize = true;
			this.taxTitleLabel.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.taxTitleLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.taxTitleLabel.Location = new System.Drawing.Point(11, 166);
			this.taxTitleLabel.Name = "kLabel5";
			this.taxTitleLabel.Size = new System.Drawing.Size(78, 23);
			this.taxTitleLabel.TabIndex = 109;
			this.taxTitleLabel.Text = "Impuesto";
			// 
			// tipPaymentLabel
			// 
			this.tipPaymentLabel.AutoSize = true;
			this.tipPaymentLabel.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.tipPaymentLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.tipPaymentLabel.Location = new System.Drawing.Point(11, 226);
			this.tipPaymentLabel.Name = "labelPropina8";
			this.tipPaymentLabel.Size = new System.Drawing.Size(63, 23);
			this.tipPaymentLabel.TabIndex = 109;
			this.tipPaymentLabel.Text = "Propina";
			// 
			// shortageLabel
			// 
			this.shortageLabel.AutoSize = true;
			this.shortageLabel.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.shortageLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.shortageLabel.Location = new System.Drawing.Point(11, 538);
			this.shortageLabel.Name = "kLabel1";
			this.shortageLabel.Size = new System.Drawing.Size(63, 23);
			this.shortageLabel.TabIndex = 109;
			this.shortageLabel.Text = "Faltante";
			// 
			// subtotalPaymentLabel
			// 
			this.subtotalPaymentLabel.AutoSize = true;
			this.subtotalPaymentLabel.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.subtotalPaymentLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.subtotalPaymentLabel.Location = new System.Drawing.Point(11, 46);
			this.subtotalPaymentLabel.Name = "kLabel3";
			this.subtotalPaymentLabel.Size = new System.Drawing.Size(73, 23);
			this.subtotalPaymentLabel.TabIndex = 109;
			this.subtotalPaymentLabel.Text = "Subtotal:";
			// 
			// otherPaymentsLabel
			// 
			this.otherPaymentsLabel.AutoSize = true;
			this.otherPaymentsLabel.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.otherPaymentsLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.otherPaymentsLabel.Location = new System.Drawing.Point(11, 475);
			this.otherPaymentsLabel.Name = "kLabel4";
			this.otherPaymentsLabel.Size = new System.Drawing.Size(104, 23);
			this.otherPaymentsLabel.TabIndex = 109;
			this.otherPaymentsLabel.Text = "Otros Pagos";
			// 
			// taxPaymentBox
			// 
			this.taxPaymentBox.BackColor = System.Drawing.Color.White;
			this.taxPaymentBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.taxPaymentBox.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.taxPaymentBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.taxPaymentBox.Location = new System.Drawing.Point(350, 167);
			this.taxPaymentBox.Name = "txtITBM2";
			this.taxPaymentBox.ReadOnly = true;
			this.taxPaymentBox.Size = new System.Drawing.Size(79, 23);
			this.taxPaymentBox.TabIndex = 116;
			this.taxPaymentBox.TabStop = false;
			this.taxPaymentBox.Text = "0.00";
			this.taxPaymentBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// tipPaymentBox
			// 
			this.tipPaymentBox.BackColor = System.Drawing.Color.White;
			this.tipPaymentBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tipPaymentBox.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.tipPaymentBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.tipPaymentBox.Location = new System.Drawing.Point(350, 226);
			this.tipPaymentBox.Name = "txtPaymentPropina";
			this.tipPaymentBox.ReadOnly = true;
			this.tipPaymentBox.Size = new System.Drawing.Size(79, 23);
			this.tipPaymentBox.TabIndex = 116;
			this.tipPaymentBox.TabStop = false;
			this.tipPaymentBox.Text = "0.00";
			this.tipPaymentBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// shortagePaymentBox
			// 
			this.shortagePaymentBox.BackColor = System.Drawing.Color.White;
			this.shortagePaymentBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.shortagePaymentBox.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.shortagePaymentBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.shortagePaymentBox.Location = new System.Drawing.Point(350, 538);
			this.shortagePaymentBox.Name = "txtPaymentFaltante";
			this.shortagePaymentBox.ReadOnly = true;
			this.shortagePaymentBox.Size = new System.Drawing.Size(79, 23);
			this.shortagePaymentBox.TabIndex = 116;
			this.shortagePaymentBox.TabStop = false;
			this.shortagePaymentBox.Text = "0.00";
			this.shortagePaymentBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// cashBox
			// 
			this.cashBox.BackColor = System.Drawing.Color.White;
			this.cashBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cashBox.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.cashBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.cashBox.Location = new System.Drawing.Point(350, 418);
			this.cashBox.Name = "txtPaymentCash";
			this.cashBox.ReadOnly = true;
			this.cashBox.Size = new System.Drawing.Size(79, 23);
			this.cashBox.TabIndex = 117;
			this.cashBox.TabStop = false;
			this.cashBox.Text = "0.00";
			this.cashBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// subtotalPaymentBox
			// 
			this.subtotalPaymentBox.BackColor = System.Drawing.Color.White;
			this.subtotalPaymentBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.subtotalPaymentBox.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.subtotalPaymentBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.subtotalPaymentBox.Location = new System.Drawing.Point(350, 46);
			this.subtotalPaymentBox.Name = "txtSubTotal2";
			this.subtotalPaymentBox.ReadOnly = true;
			this.subtotalPaymentBox.Size = new System.Drawing.Size(79, 23);
			this.subtotalPaymentBox.TabIndex = 116;
			this.subtotalPaymentBox.TabStop = false;
			this.subtotalPaymentBox.Text = "0.00";
			this.subtotalPaymentBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// otherPaymentsBox
			// 
			this.otherPaymentsBox.BackColor = System.Drawing.Color.White;
			this.otherPaymentsBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.otherPaymentsBox.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.otherPaymentsBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.otherPaymentsBox.Location = new System.Drawing.Point(350, 478);
			this.otherPaymentsBox.Name = "txtPaymentCombined";
			this.otherPaymentsBox.ReadOnly = true;
			this.otherPaymentsBox.Size = new System.Drawing.Size(79, 23);
			this.otherPaymentsBox.TabIndex = 116;
			this.otherPaymentsBox.TabStop = false;
			this.otherPaymentsBox.Text = "0.00";
			this.otherPaymentsBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// changeLabel
			// 
			this.changeLabel.AutoSize = true;
			this.changeLabel.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
			this.changeLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.changeLabel.Location = new System.Drawing.Point(8, 589);
			this.changeLabel.Name = "kLabel7";
			this.changeLabel.Size = new System.Drawing.Size(120, 37);
			this.changeLabel.TabIndex = 125;
			this.changeLabel.Text = "CAMBIO";
			// 
			// cashLabel
			// 
			this.cashLabel.AutoSize = true;
			this.cashLabel.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold);
			this.cashLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.cashLabel.Location = new System.Drawing.Point(11, 418);
			this.cashLabel.Name = "label6";
			this.cashLabel.Size = new System.Drawing.Size(66, 23);
			this.cashLabel.TabIndex = 111;
			this.cashLabel.Text = "Efectivo";
			this.cashLabel.TextTranslated.AddRange(new string[] {
			"Cash:"});
			// 
			// totalPaymentLabel
			// 
			this.totalPaymentLabel.AutoSize = true;
			this.totalPaymentLabel.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
			this.totalPaymentLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.totalPaymentLabel.Location = new System.Drawing.Point(8, 283);
			this.totalPaymentLabel.Name = "lblTotal";
			this.totalPaymentLabel.Size = new System.Drawing.Size(93, 37);
			this.totalPaymentLabel.TabIndex = 125;
			this.totalPaymentLabel.Text = "TOTAL";
			// 
			// changeBox
			// 
			this.changeBox.BackColor = System.Drawing.Color.White;
			this.changeBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.changeBox.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
			this.changeBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.changeBox.Location = new System.Drawing.Point(250, 589);
			this.changeBox.Name = "txtChange";
			this.changeBox.ReadOnly = true;
			this.changeBox.Size = new System.Drawing.Size(179, 38);
			this.changeBox.TabIndex = 126;
			this.changeBox.TabStop = false;
			this.changeBox.Text = "0.00";
			this.changeBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// controlSale
			// 
			this.controlSale.BackColor = System.Drawing.Color.White;
			this.controlSale.Controls.Add(this.billGrid);
			this.controlSale.Controls.Add(this.cardBox);
			this.controlSale.Controls.Add(this.globalDiscountBox);
			this.controlSale.Controls.Add(this.chequeLabel);
			this.controlSale.Controls.Add(this.globalDiscountLabel);
			this.controlSale.Controls.Add(this.cardLabel);
			this.controlSale.Controls.Add(this.pendingBox);
			this.controlSale.Controls.Add(this.chequeBox);
			this.controlSale.Controls.Add(this.frameSubtotals);
			this.controlSale.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.controlSale.ForeColor = System.Drawing.Color.FromArgb(79, 79, 79);
			this.controlSale.Location = new System.Drawing.Point(8, 10);
			this.controlSale.Name = "controlSale";
			this.controlSale.Size = new System.Drawing.Size(458, 736);
			this.controlSale.TabIndex = 125;
			// 
			// billGrid
			// 
			this.billGrid.AllowUserToAddRows = false;
			this.billGrid.AllowUserToDeleteRows = false;
			this.billGrid.AllowUserToResizeColumns = false;
			this.billGrid.AllowUserToResizeRows = false;
			this.billGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
			this.billGrid.BackgroundColor = System.Drawing.Color.White;
			this.billGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.billGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SunkenHorizontal;
			this.billGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			headerStyle.BackColor = System.Drawing.Color.White;
			headerStyle.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			headerStyle.ForeColor = System.Drawing.Color.FromArgb(103, 103, 103);
			headerStyle.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
			headerStyle.SelectionBackColor = System.Drawing.Color.FromArgb(103, 103, 103);
			headerStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.billGrid.ColumnHeadersDefaultCellStyle = headerStyle;
			this.billGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.billGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.prodCodProd,
			this.prodDescrip,
			this.prodCantidad,
			this.prodPrecio,
			this.prodDescuento,
			this.prodTotal,
			this.padder});
			cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			cellStyle.BackColor = System.Drawing.SystemColors.Window;
			cellStyle.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			cellStyle.ForeColor = System.Drawing.Color.FromArgb(79, 79, 79);
			cellStyle.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
			cellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(79, 79, 79);
			cellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.billGrid.DefaultCellStyle = cellStyle;
			this.billGrid.GridColor = System.Drawing.Color.FromArgb(79, 79, 79);
			this.billGrid.Location = new System.Drawing.Point(15, 18);
			this.billGrid.MultiSelect = false;
			this.billGrid.Name = "gridBill";
			this.billGrid.ReadOnly = true;
			this.billGrid.RowHeadersVisible = false;
			this.billGrid.RowTemplate.Height = 45;
			this.billGrid.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.billGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.billGrid.Size = new System.Drawing.Size(426, 469);
			this.billGrid.TabIndex = 0;
			// 
			// prodCodProd
			// 
			codeStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
			this.prodCodProd.DefaultCellStyle = codeStyle;
			this.prodCodProd.HeaderText = "DESC.";
			this.prodCodProd.Name = "prodCodProd";
			this.prodCodProd.ReadOnly = true;
			this.prodCodProd.Visible = false;
			// 
			// prodDescrip
			// 
			descriptionStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
			descriptionStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.prodDescrip.DefaultCellStyle = descriptionStyle;
			this.prodDescrip.HeaderText = "PRODUCTO";
			this.prodDescrip.Name = "prodDescrip";
			this.prodDescrip.ReadOnly = true;
			this.prodDescrip.Width = 150;
			// 
			// prodCantidad
			// 
			quantityStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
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
			priceStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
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
			discountStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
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
			totalStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
			totalStyle.Format = "N2";
			totalStyle.NullValue = null;
			this.prodTotal.DefaultCellStyle = totalStyle;
			this.prodTotal.FillWeight = 70F;
			this.prodTotal.HeaderText = "TOTAL";
			this.prodTotal.Name = "prodTotal";
			this.prodTotal.ReadOnly = true;
			this.prodTotal.Width = 70;
			// 
			// padder
			// 
			this.padder.FillWeight = 1000F;
			this.padder.HeaderText = "";
			this.padder.Name = "Padder";
			this.padder.ReadOnly = true;
			this.padder.Width = 1000;
			// 
			// cardBox
			// 
			this.cardBox.BackColor = System.Drawing.Color.PowderBlue;
			this.cardBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cardBox.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
			this.cardBox.Location = new System.Drawing.Point(244, 222);
			this.cardBox.Name = "txtPaymentCard";
			this.cardBox.ReadOnly = true;
			this.cardBox.Size = new System.Drawing.Size(79, 16);
			this.cardBox.TabIndex = 115;
			this.cardBox.TabStop = false;
			this.cardBox.Text = "0.00";
			this.cardBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// globalDiscountBox
			// 
			this.globalDiscountBox.BackColor = System.Drawing.Color.LightSalmon;
			this.globalDiscountBox.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
			this.globalDiscountBox.Location = new System.Drawing.Point(275, 281);
			this.globalDiscountBox.Name = "txtDescuentoGlobal";
			this.globalDiscountBox.ReadOnly = true;
			this.globalDiscountBox.Size = new System.Drawing.Size(57, 23);
			this.globalDiscountBox.TabIndex = 102;
			this.globalDiscountBox.TabStop = false;
			this.globalDiscountBox.Text = "0.00";
			this.globalDiscountBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// chequeLabel
			// 
			this.chequeLabel.AutoSize = true;
			this.chequeLabel.Font = new System.Drawing.Font("Homizio", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chequeLabel.ForeColor = System.Drawing.Color.White;
			this.chequeLabel.Location = new System.Drawing.Point(140, 241);
			this.chequeLabel.Name = "label9";
			this.chequeLabel.Size = new System.Drawing.Size(48, 15);
			this.chequeLabel.TabIndex = 109;
			this.chequeLabel.Text = "Cheque:";
			// 
			// globalDiscountLabel
			// 
			this.globalDiscountLabel.AutoSize = true;
			this.globalDiscountLabel.Font = new System.Drawing.Font("Homizio", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.globalDiscountLabel.ForeColor = System.Drawing.Color.White;
			this.globalDiscountLabel.Location = new System.Drawing.Point(149, 284);
			this.globalDiscountLabel.Name = "label10";
			this.globalDiscountLabel.Size = new System.Drawing.Size(80, 15);
			this.globalDiscountLabel.TabIndex = 97;
			this.globalDiscountLabel.Text = "Des. Global %";
			// 
			// cardLabel
			// 
			this.cardLabel.AutoSize = true;
			this.cardLabel.Font = new System.Drawing.Font("Homizio", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cardLabel.ForeColor = System.Drawing.Color.White;
			this.cardLabel.Location = new System.Drawing.Point(140, 223);
			this.cardLabel.Name = "label12";
			this.cardLabel.Size = new System.Drawing.Size(43, 15);
			this.cardLabel.TabIndex = 113;
			this.cardLabel.Text = "Tarjeta:";
			this.cardLabel.TextTranslated.AddRange(new string[] {
			"Credit Card:"});
			// 
			// pendingBox
			// 
			this.pendingBox.BackColor = System.Drawing.Color.PowderBlue;
			this.pendingBox.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
			this.pendingBox.Location = new System.Drawing.Point(160, 313);
			this.pendingBox.Name = "txtPaymentPending";
			this.pendingBox.ReadOnly = true;
			this.pendingBox.Size = new System.Drawing.Size(10, 23);
			this.pendingBox.TabIndex = 114;
			this.pendingBox.TabStop = false;
			this.pendingBox.Text = "0.00";
			this.pendingBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// chequeBox
			// 
			this.chequeBox.BackColor = System.Drawing.Color.PowderBlue;
			this.chequeBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.chequeBox.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
			this.chequeBox.Location = new System.Drawing.Point(244, 241);
			this.chequeBox.Name = "txtPaymentCheque";
			this.chequeBox.ReadOnly = true;
			this.chequeBox.Size = new System.Drawing.Size(79, 16);
			this.chequeBox.TabIndex = 116;
			this.chequeBox.TabStop = false;
			this.chequeBox.Text = "0.00";
			this.chequeBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// frameSubtotals
			// 
			this.frameSubtotals.Controls.Add(this.subtotalSeparator);
			this.frameSubtotals.Controls.Add(this.lineTitle);
			this.frameSubtotals.Controls.Add(this.totalSeparator);
			this.frameSubtotals.Controls.Add(this.taxBox);
			this.frameSubtotals.Controls.Add(this.subtotalLabel);
			this.frameSubtotals.Controls.Add(this.tipSeparator);
			this.frameSubtotals.Controls.Add(this.taxLabel);
			this.frameSubtotals.Controls.Add(this.totalLabel);
			this.frameSubtotals.Controls.Add(this.tipLabel);
			this.frameSubtotals.Controls.Add(this.totalBox);
			this.frameSubtotals.Controls.Add(this.subtotalBox);
			this.frameSubtotals.Controls.Add(this.tipBox);
			this.frameSubtotals.Location = new System.Drawing.Point(0, 484);
			this.frameSubtotals.Name = "frameSubtotals";
			this.frameSubtotals.Size = new System.Drawing.Size(458, 266);
			this.frameSubtotals.TabIndex = 126;
			// 
			// subtotalSeparator
			// 
			this.subtotalSeparator.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.subtotalSeparator.Location = new System.Drawing.Point(15, -9);
			this.subtotalSeparator.Name = "groupBox2";
			this.subtotalSeparator.Size = new System.Drawing.Size(426, 11);
			this.subtotalSeparator.TabIndex = 130;
			this.subtotalSeparator.TabStop = false;
			// 
			// lineTitle
			// 
			this.lineTitle.Location = new System.Drawing.Point(15, 51);
			this.lineTitle.Name = "lineTitle";
			this.lineTitle.Size = new System.Drawing.Size(426, 11);
			this.lineTitle.TabIndex = 128;
			this.lineTitle.TabStop = false;
			// 
			// totalSeparator
			// 
			this.totalSeparator.Location = new System.Drawing.Point(15, 171);
			this.totalSeparator.Name = "groupBox4";
			this.totalSeparator.Size = new System.Drawing.Size(426, 11);
			this.totalSeparator.TabIndex = 131;
			this.totalSeparator.TabStop = false;
			// 
			// taxBox
			// 
			this.taxBox.BackColor = System.Drawing.Color.White;
			this.taxBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.taxBox.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.taxBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.taxBox.Location = new System.Drawing.Point(350, 79);
			this.taxBox.Name = "txtITBMS";
			this.taxBox.ReadOnly = true;
			this.taxBox.Size = new System.Drawing.Size(79, 23);
			this.taxBox.TabIndex = 101;
			this.taxBox.TabStop = false;
			this.taxBox.Text = "0.00";
			this.taxBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// subtotalLabel
			// 
			this.subtotalLabel.AutoSize = true;
			this.subtotalLabel.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.subtotalLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.subtotalLabel.Location = new System.Drawing.Point(11, 19);
			this.subtotalLabel.Name = "label3";
			this.subtotalLabel.Size = new System.Drawing.Size(70, 23);
			this.subtotalLabel.TabIndex = 96;
			this.subtotalLabel.Text = "Subtotal";
			// 
			// tipSeparator
			// 
			this.tipSeparator.Location = new System.Drawing.Point(15, 111);
			this.tipSeparator.Name = "groupBox3";
			this.tipSeparator.Size = new System.Drawing.Size(426, 11);
			this.tipSeparator.TabIndex = 131;
			this.tipSeparator.TabStop = false;
			// 
			// taxLabel
			// 
			this.taxLabel.AutoSize = true;
			this.taxLabel.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.taxLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.taxLabel.Location = new System.Drawing.Point(11, 79);
			this.taxLabel.Name = "label5";
			this.taxLabel.Size = new System.Drawing.Size(78, 23);
			this.taxLabel.TabIndex = 100;
			this.taxLabel.Text = "Impuesto";
			// 
			// totalLabel
			// 
			this.totalLabel.AutoSize = true;
			this.totalLabel.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
			this.totalLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.totalLabel.Location = new System.Drawing.Point(8, 190);
			this.totalLabel.Name = "label33";
			this.totalLabel.Size = new System.Drawing.Size(93, 37);
			this.totalLabel.TabIndex = 98;
			this.totalLabel.Text = "TOTAL";
			// 
			// tipLabel
			// 
			this.tipLabel.AutoSize = true;
			this.tipLabel.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tipLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.tipLabel.Location = new System.Drawing.Point(11, 139);
			this.tipLabel.Name = "labelPropina5";
			this.tipLabel.Size = new System.Drawing.Size(63, 23);
			this.tipLabel.TabIndex = 117;
			this.tipLabel.Text = "Propina";
			// 
			// totalBox
			// 
			this.totalBox.BackColor = System.Drawing.Color.White;
			this.totalBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.totalBox.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
			this.totalBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.totalBox.Location = new System.Drawing.Point(250, 190);
			this.totalBox.Name = "txtTotal";
			this.totalBox.ReadOnly = true;
			this.totalBox.Size = new System.Drawing.Size(179, 38);
			this.totalBox.TabIndex = 104;
			this.totalBox.TabStop = false;
			this.totalBox.Text = "0.00";
			this.totalBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// subtotalBox
			// 
			this.subtotalBox.BackColor = System.Drawing.Color.White;
			this.subtotalBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.subtotalBox.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.subtotalBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.subtotalBox.Location = new System.Drawing.Point(350, 19);
			this.subtotalBox.Name = "txtSubTotal";
			this.subtotalBox.ReadOnly = true;
			this.subtotalBox.Size = new System.Drawing.Size(79, 23);
			this.subtotalBox.TabIndex = 105;
			this.subtotalBox.TabStop = false;
			this.subtotalBox.Text = "0.00";
			this.subtotalBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// tipBox
			// 
			this.tipBox.BackColor = System.Drawing.Color.White;
			this.tipBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tipBox.Font = new System.Drawing.Font("Homizio", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tipBox.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
			this.tipBox.Location = new System.Drawing.Point(350, 139);
			this.tipBox.Name = "txtPaymentPropina2";
			this.tipBox.ReadOnly = true;
			this.tipBox.Size = new System.Drawing.Size(79, 23);
			this.tipBox.TabIndex = 118;
			this.tipBox.TabStop = false;
			this.tipBox.Text = "0.00";
			this.tipBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// CustomerDisplayForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(79, 79, 79);
			this.ClientSize = new System.Drawing.Size(1024, 768);
			this.Controls.Add(this.billFrame);
			this.Controls.Add(this.frameVideo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = DorriNix.ResourcesBraviro.nmsicon;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ShowItems";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Aplicaciones de Terceros: SyteLin Braviro";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.CustomerDisplayForm_Load);
			this.Activated += new System.EventHandler(this.CustomerDisplayForm_Activated);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CustomerDisplayForm_FormClosed);
			this.frameVideo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.hostVideo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picAnimated)).EndInit();
			this.billFrame.ResumeLayout(false);
			this.billFrame.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictSharp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictSharp2)).EndInit();
			this.controlPago.ResumeLayout(false);
			this.controlPago.PerformLayout();
			this.controlSale.ResumeLayout(false);
			this.controlSale.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.billGrid)).EndInit();
			this.frameSubtotals.ResumeLayout(false);
			this.frameSubtotals.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// imageTimer drives the cross-thread refresh and close handling; tmrAnimated advances the
		/// slideshow.
		/// </summary>
		private System.Windows.Forms.Timer imageTimer;
		private System.Windows.Forms.PictureBox picAnimated;
		private System.Windows.Forms.Timer tmrAnimated;
		private AxWMPLib.AxWindowsMediaPlayer hostVideo;
		private Polimnia.TranslatedPanel frameVideo;
		protected Polimnia.TranslatedPanel billFrame;
		internal System.Windows.Forms.TextBox paymentTotalBox;
		private System.Windows.Forms.PictureBox pictSharp;
		private System.Windows.Forms.PictureBox pictSharp2;
		private System.Windows.Forms.Panel controlSale;
		private Polimnia.TranslatedPanel frameSubtotals;
		private System.Windows.Forms.GroupBox subtotalSeparator;
		private System.Windows.Forms.GroupBox lineTitle;
		private System.Windows.Forms.GroupBox totalSeparator;
		internal System.Windows.Forms.TextBox taxBox;
		protected Polimnia.TranslatedLabel subtotalLabel;
		private System.Windows.Forms.GroupBox tipSeparator;
		protected Polimnia.TranslatedLabel taxLabel;
		protected Polimnia.TranslatedLabel totalLabel;
		protected Polimnia.TranslatedLabel tipLabel;
		internal System.Windows.Forms.TextBox totalBox;
		internal System.Windows.Forms.TextBox subtotalBox;
		internal System.Windows.Forms.TextBox tipBox;
		internal System.Windows.Forms.DataGridView billGrid;
		private System.Windows.Forms.DataGridViewTextBoxColumn prodCodProd;
		private System.Windows.Forms.DataGridViewTextBoxColumn prodDescrip;
		private System.Windows.Forms.DataGridViewTextBoxColumn prodCantidad;
		private System.Windows.Forms.DataGridViewTextBoxColumn prodPrecio;
		private System.Windows.Forms.DataGridViewTextBoxColumn prodDescuento;
		private System.Windows.Forms.DataGridViewTextBoxColumn prodTotal;
		private System.Windows.Forms.DataGridViewTextBoxColumn padder;
		internal System.Windows.Forms.TextBox cardBox;
		internal System.Windows.Forms.TextBox globalDiscountBox;
		protected Polimnia.TranslatedLabel chequeLabel;
		protected Polimnia.TranslatedLabel globalDiscountLabel;
		protected Polimnia.TranslatedLabel cardLabel;
		internal System.Windows.Forms.TextBox pendingBox;
		internal System.Windows.Forms.TextBox chequeBox;
		private System.Windows.Forms.Panel controlPago;
		private System.Windows.Forms.GroupBox paymentSubtotalSeparator;
		private System.Windows.Forms.GroupBox paymentDiscountSeparator;
		private System.Windows.Forms.GroupBox paymentTaxSeparator;
		private System.Windows.Forms.GroupBox paymentTipSeparator;
		private System.Windows.Forms.GroupBox paymentTotalSeparator;
		private System.Windows.Forms.GroupBox cashSeparator;
		internal Polimnia.TranslatedLabel txtItems;
		private System.Windows.Forms.GroupBox otherPaymentsSeparator;
		private System.Windows.Forms.GroupBox shortageSeparator;
		private System.Windows.Forms.GroupBox changeSeparator;
		internal System.Windows.Forms.TextBox totalPaymentBox;
		protected Polimnia.TranslatedLabel globalDiscountTitleLabel;
		internal System.Windows.Forms.TextBox globalDiscountValueBox;
		protected Polimnia.TranslatedLabel taxTitleLabel;
		protected Polimnia.TranslatedLabel tipPaymentLabel;
		protected Polimnia.TranslatedLabel shortageLabel;
		protected Polimnia.TranslatedLabel subtotalPaymentLabel;
		protected Polimnia.TranslatedLabel otherPaymentsLabel;
		internal System.Windows.Forms.TextBox taxPaymentBox;
		internal System.Windows.Forms.TextBox tipPaymentBox;
		internal System.Windows.Forms.TextBox shortagePaymentBox;
		internal System.Windows.Forms.TextBox cashBox;
		internal System.Windows.Forms.TextBox subtotalPaymentBox;
		internal System.Windows.Forms.TextBox otherPaymentsBox;
		protected Polimnia.TranslatedLabel changeLabel;
		protected Polimnia.TranslatedLabel cashLabel;
		protected Polimnia.TranslatedLabel totalPaymentLabel;
		internal System.Windows.Forms.TextBox changeBox;
		protected Polimnia.TranslatedLabel lblTotalMoneda;
		internal System.Windows.Forms.TextBox totalCurrencyBox;
		private System.Windows.Forms.GroupBox lineTotalMoneda;
		protected Polimnia.TranslatedLabel exchangeRateLabel;
	}
}
