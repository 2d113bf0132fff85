/*
 * Shows a borderless, topmost sale summary with the total, paid and change amounts copied from the
 * SalesScreen, and decides when the user may close it. When the form is shown, a 250 ms timer
 * polls the invoice printer. The Continue button and the Enter key share one handler. That handler
 * closes the form only when no application message is pending and the printer is not waiting. A
 * continue request made while printing is remembered and replayed by the polling timer once
 * printing ends.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Braviro;
using BraviroUtils;
using Polimnia;

/// <summary>
/// Utilidades y Formularios 
/// </summary>
namespace BraviroUtils
{
    /// <summary>
    /// Pagina Gracias.
    /// </summary>
    internal class PaymentSummaryForm : Form
    {
        /// <summary>
        /// Container that owns both timers, so disposing it in Dispose also disposes them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected Label thankYouLabel;
        private Timer closeTimer;
        protected Label invoiceCompletedLabel;
        private Timer printingTimer;
				private Polimnia.TranslatedLabel changeBox;
    

    

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Othercode
        protected Label paidLabel;
        protected Label totalLabel;
			private Polimnia.TranslatedLabel paymentTotalBox;
			private Polimnia.TranslatedLabel totalBox;
			protected Label changeLabel;
			private PolimniaRounded.RoundedButton continueButton;
			private Braviro.SalesScreen salesScreen;
			private bool showOnSecondaryScreen;
			/// <summary>
			/// Set by every continue attempt that gets past the pending-message check, even one
			/// blocked by printing, so PrintingTimer_Tick can replay it.
			/// </summary>
			private bool continueRequested;
			/// <summary>
			/// Set once Close has been requested, so a later click or timer replay does not close
			/// the form again.
			/// </summary>
			private bool closing;
			private void InitializeComponent()
			{
				this.components = new System.ComponentModel.Container();
				this.thankYouLabel = new System.Windows.Forms.Label();
				this.closeTimer = new System.Windows.Forms.Timer(this.components);
				this.invoiceCompletedLabel = new System.Windows.Forms.Label();
				this.printingTimer = new System.Windows.Forms.Timer(this.components);
				this.changeBox = new Polimnia.TranslatedLabel();
				this.paidLabel = new System.Windows.Forms.Label();
				this.totalLabel = new System.Windows.Forms.Label();
				this.paymentTotalBox = new Polimnia.TranslatedLabel();
				this.totalBox = new Polimnia.TranslatedLabel();
				this.changeLabel = new System.Windows.Forms.Label();
				this.continueButton = new PolimniaRounded.RoundedButton();
				this.SuspendLayout();
				// 
				// labelGracias
				// 
				this.thankYouLabel.AutoSize = true;
				this.thankYouLabel.Font = new System.Drawing.Font("Homizio", 48F, System.Drawing.FontStyle.Bold);
				this.thankYouLabel.ForeColor = System.Drawing.Color.White;
				this.thankYouLabel.Location = new System.Drawing.Point(82, 437);
				this.thankYouLabel.Name = "labelGracias";
				this.thankYouLabel.Size = new System.Drawing.Size(577, 73);
				this.thankYouLabel.TabIndex = 79;
				this.thankYouLabel.Text = "Gracias por su Compra";
				// 
				// timerCerrar
				// 
				this.closeTimer.Enabled = true;
				this.closeTimer.Interval = 1000;
				this.closeTimer.Tick += new System.EventHandler(this.CloseTimer_Tick);
				// 
				// lblSilent
				// 
				this.invoiceCompletedLabel.Font = new System.Drawing.Font("Homizio", 12F, System.Drawing.FontStyle.Bold);
				this.invoiceCompletedLabel.ForeColor = System.Drawing.Color.White;
				this.invoiceCompletedLabel.Location = new System.Drawing.Point(142, 630);
				this.invoiceCompletedLabel.Name = "lblSilent";
				this.invoiceCompletedLabel.Size = new System.Drawing.Size(444, 29);
				this.invoiceCompletedLabel.TabIndex = 79;
				this.invoiceCompletedLabel.Text = "Factura Completada";
				this.invoiceCompletedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				// 
				// timerPrinting
				// 
				this.printingTimer.Interval = 250;
				this.printingTimer.Tick += new System.EventHandler(this.PrintingTimer_Tick);
				// 
				// txtChange
				// 
				this.changeBox.BackColor = System.Drawing.Color.White;
				this.changeBox.Font = new System.Drawing.Font("Homizio", 48F, System.Drawing.FontStyle.Bold);
				this.changeBox.Location = new System.Drawing.Point(289, 325);
				this.changeBox.Name = "txtChange";
				this.changeBox.Size = new System.Drawing.Size(398, 81);
				this.changeBox.TabIndex = 0;
				this.changeBox.Text = "0.00";
				this.changeBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// labelPagado
				// 
				this.paidLabel.AutoSize = true;
				this.paidLabel.Font = new System.Drawing.Font("Homizio", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this.paidLabel.ForeColor = System.Drawing.Color.White;
				this.paidLabel.Location = new System.Drawing.Point(12, 236);
				this.paidLabel.Name = "labelPagado";
				this.paidLabel.Size = new System.Drawing.Size(215, 75);
				this.paidLabel.TabIndex = 75;
				this.paidLabel.Text = "Pagado:";
				// 
				// label2
				// 
				this.totalLabel.AutoSize = true;
				this.totalLabel.Font = new System.Drawing.Font("Homizio", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this.totalLabel.ForeColor = System.Drawing.Color.White;
				this.totalLabel.Location = new System.Drawing.Point(12, 137);
				this.totalLabel.Name = "label2";
				this.totalLabel.Size = new System.Drawing.Size(152, 75);
				this.totalLabel.TabIndex = 75;
				this.totalLabel.Text = "Total:";
				// 
				// txtPaymentTotal
				// 
				this.paymentTotalBox.BackColor = System.Drawing.Color.White;
				this.paymentTotalBox.Font = new System.Drawing.Font("Homizio", 48F, System.Drawing.FontStyle.Bold);
				this.paymentTotalBox.Location = new System.Drawing.Point(289, 233);
				this.paymentTotalBox.Name = "txtPaymentTotal";
				this.paymentTotalBox.Size = new System.Drawing.Size(398, 81);
				this.paymentTotalBox.TabIndex = 88;
				this.paymentTotalBox.Text = "0.00";
				this.paymentTotalBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// txtTotal
				// 
				this.totalBox.BackColor = System.Drawing.Color.White;
				this.totalBox.Font = new System.Drawing.Font("Homizio", 48F, System.Drawing.FontStyle.Bold);
				this.totalBox.Location = new System.Drawing.Point(289, 134);
				this.totalBox.Name = "txtTotal";
				this.totalBox.Size = new System.Drawing.Size(398, 81);
				this.totalBox.TabIndex = 88;
				this.totalBox.Text = "0.00";
				this.totalBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				// 
				// labelCambio
				// 
				this.changeLabel.AutoSize = true;
				this.changeLabel.Font = new System.Drawing.Font("Homizio", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this.changeLabel.ForeColor = System.Drawing.Color.White;
				this.changeLabel.Location = new System.Drawing.Point(12, 328);
				this.changeLabel.Name = "labelCambio";
				this.changeLabel.Size = new System.Drawing.Size(223, 75);
				this.changeLabel.TabIndex = 79;
				this.changeLabel.Text = "Cambio:";
				// 
				// btnContinue
				// 
				this.continueButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(45)))), ((int)(((byte)(145)))));
				this.continueButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
				this.continueButton.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
				this.continueButton.ForeColor = System.Drawing.Color.White;
				this.continueButton.Location = new System.Drawing.Point(204, 534);
				this.continueButton.Name = "btnContinue";
				this.continueButton.RectBottom = false;
				this.continueButton.RectLeft = false;
				this.continueButton.RectRight = false;
				this.continueButton.RectTop = false;
				this.continueButton.Size = new System.Drawing.Size(313, 77);
				this.continueButton.TabIndex = 89;
				this.continueButton.Text = "CONTINUAR >";
				this.continueButton.UseVisualStyleBackColor = false;
				this.continueButton.Click += new System.EventHandler(this.ContinueButton_Click);
				// 
				// ShowTotal
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
				this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(79)))), ((int)(((byte)(79)))));
				this.ClientSize = new System.Drawing.Size(722, 668);
				this.ControlBox = false;
				this.Controls.Add(this.continueButton);
				this.Controls.Add(this.changeLabel);
				this.Controls.Add(this.invoiceCompletedLabel);
				this.Controls.Add(this.thankYouLabel);
				this.Controls.Add(this.totalBox);
				this.Controls.Add(this.paymentTotalBox);
				this.Controls.Add(this.totalLabel);
				this.Controls.Add(this.paidLabel);
				this.Controls.Add(this.changeBox);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
				this.Icon = DorriNix.ResourcesBraviro.nmsicon;
				this.KeyPreview = true;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "ShowTotal";
				this.ShowInTaskbar = false;
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				this.Text = "Resumen de Facturación";
				this.TopMost = true;
				this.Shown += new System.EventHandler(this.Form_Shown);
				this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
				this.ResumeLayout(false);
				this.PerformLayout();

			}
        /// <summary>
        /// Inicializador de Pagina de Gracias (Venta)
        /// </summary>
        /// <param name="pos">Formulario Padre</param>
        internal PaymentSummaryForm(SalesScreen pos)
        {
            salesScreen = pos;
            InitializeComponent();
            showOnSecondaryScreen = false;
            if (!showOnSecondaryScreen)
                this.CenterToScreen();
            else
            {
                Screen[] screens = Screen.AllScreens;
                // Centers the form on the second screen, e.g. with bounds Left 1920 and Width 1920
                // and a form 722 wide, Left = 1920 + (1920 - 722) / 2 = 2519.
                if (screens.Length >= 2)
                {
                    this.Left = screens[1].Bounds.Left + (screens[1].Bounds.Width - this.Width) / 2;
                    this.Top = screens[1].Bounds.Top + (screens[1].Bounds.Height - this.Height) / 2;
                }
                else
                {
                    this.Left = 0;
                    this.Top = 0;
                }
                continueButton.Visible = false;
            }

            // Copies the displayed text as is, with no parsing or reformatting.
            totalBox.Text = pos.TotalBox.Text;
            changeBox.Text = pos.ChangeBox.Text;
            paymentTotalBox.Text = pos.PaidBox.Text;


        }

        #endregion

        #region Events
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ContinueButton_Click(null, null);
            }
        }
        private void CloseTimer_Tick(object sender, EventArgs e)
        {
            // Disables itself on its first tick, one second after creation, and does nothing else.
            closeTimer.Enabled = false;
    
        }

        private void PrintingTimer_Tick(object sender, EventArgs e)
        {
						// Raised on every tick, before any early return, so the form stays in
						// front while it waits.
						this.BringToFront();
            if (showOnSecondaryScreen)
                return;
            if (FenviNia.AppHelpers.HasPendingMessage)
                return;
            // Once the printer no longer waits, polling stops for good and any remembered continue
            // request is carried out.
            if (!Documents.InvoicePrinter.waitForSubmit)
            {
                invoiceCompletedLabel.Text = "Operación finalizada";
                printingTimer.Enabled = false;
                if (continueRequested)
                {
                    ContinueButton_Click(null, null);
                    // Cleared after the call, because ContinueButton_Click sets the flag again.
                    continueRequested = false;
                }
                return;
            }
        }

       

        /// <summary>
        /// Inicia la espera de la impresion
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_Shown(object sender, EventArgs e)
        {
            printingTimer.Start();
        }
        /// <summary>
        /// Fin
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContinueButton_Click(object sender, EventArgs e)
        {
            if (FenviNia.AppHelpers.HasPendingMessage)
                return;
            // Recorded before the printer check so that a click made during printing is not lost.
            continueRequested = true;
            if (Documents.InvoicePrinter.waitForSubmit)
                return;
            if (closing)
                return;
            if (!showOnSecondaryScreen)
            {
                closing = true;
                printingTimer.Enabled = false;
                this.Width = 1;
                this.Height = 1;
                this.Close();
            }
        }
        #endregion
    }
}
