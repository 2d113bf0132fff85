/*
 * Shows a borderless, always-on-top modal form where a reservation day is picked on a month
 * calendar and a start and end time on two time selectors, and hands the outcome back through
 * static state. ShowReservation resets the shared Result, stores its argument in Days, opens the
 * form modally and, once it closes, returns null when Days is 0 and Result otherwise. The OK
 * button builds both times on the selected day and keeps the form open when the range is inverted
 * or starts in the past. The close button sets Days to 0, so the caller gets null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Polimnia;

namespace Braviro
{
    class ReservationTimeForm : ButtonGridBase
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MonthCalendar calendarioReserva;
        private TranslatedLabel kLabel5;
        private TimeSelector horaEntrada;
        private TimeSelector horaSalida;
        private TranslatedRoundedControl btnOk;
        private TranslatedRoundedControl btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.horaEntrada = new TimeSelector();
            this.kLabel5 = new TranslatedLabel();
            this.calendarioReserva = new System.Windows.Forms.MonthCalendar();
            this.horaSalida = new TimeSelector();
            this.btnOk = new TranslatedRoundedControl();
            this.btnCancel = new TranslatedRoundedControl();
            this.SuspendLayout();

            // 
            // horaEntrada
            // 
            this.horaEntrada.BackColor = Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.horaEntrada.Location = new Point(-1, -1);
            this.horaEntrada.Name = "horaInicio";
            this.horaEntrada.Size = new Size(221, 568);
            this.horaEntrada.TabIndex = 157;
            this.horaEntrada.TitleText = "HORA DE RESERVA:";
            // 
            // kLabel5
            // 
            this.kLabel5.AutoSize = true;
            this.kLabel5.Font = new Font("Homizio", 16F, FontStyle.Bold);
            this.kLabel5.ForeColor = Color.White;
            this.kLabel5.Location = new Point(468, 9);
            this.kLabel5.Name = "kLabel5";
            this.kLabel5.Size = new Size(153, 26);
            this.kLabel5.TabIndex = 156;
            this.kLabel5.Text = "DÍA DE RESERVA:";
            this.kLabel5.TextTranslated.AddRange(new string[] {
            "User:"});
            // 
            // calendarioReserva
            // 
            this.calendarioReserva.Font = new Font("Homizio", 24F, FontStyle.Bold);
            this.calendarioReserva.Location = new Point(473, 73);
            this.calendarioReserva.Name = "calendarioReserva";
            this.calendarioReserva.TabIndex = 147;

            // 
            // horaSalida
            // 
            this.horaSalida.BackColor = Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.horaSalida.Location = new Point(226, -1);
            this.horaSalida.Name = "horaFinal";
            this.horaSalida.Size = new Size(221, 568);
            this.horaSalida.TabIndex = 158;
            this.horaSalida.TitleText = "FIN DE RESERVA:";
            // 
            // btnOk
            // 
            this.btnOk.AccessibleName = "";
            this.btnOk.BackColor = Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(198)))), ((int)(((byte)(63)))));
            this.btnOk.FlatStyle = FlatStyle.Flat;
            this.btnOk.Font = new Font("Homizio", 16F, FontStyle.Bold);
            this.btnOk.ForeColor = Color.White;
            this.btnOk.Location = new Point(601, 485);
            this.btnOk.Name = "btnOk";
            this.btnOk.RectBottom = false;
            this.btnOk.RectLeft = false;
            this.btnOk.RectRight = false;
            this.btnOk.RectTop = false;
            this.btnOk.Size = new Size(137, 44);
            this.btnOk.TabIndex = 159;
            this.btnOk.TabStop = false;
            this.btnOk.Text = "ACEPTAR";
            this.btnOk.TextTranslated.AddRange(new string[] {
            "RETURN"});
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleName = "";
            this.btnCancel.BackColor = Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("Homizio", 16F, FontStyle.Bold);
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.Location = new Point(754, 485);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RectBottom = false;
            this.btnCancel.RectLeft = false;
            this.btnCancel.RectRight = false;
            this.btnCancel.RectTop = false;
            this.btnCancel.Size = new Size(137, 44);
            this.btnCancel.TabIndex = 160;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "CERRAR";
            this.btnCancel.TextTranslated.AddRange(new string[] {
            "RETURN"});
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // SelectReserva
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.ClientSize = new Size(934, 567);
            this.ControlBox = false;

            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = DorriNix.ResourcesBraviro.nmsicon;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectReserva";
            this.ShowInTaskbar = false;
            this.Text = "Crear Cliente Nuevo";
            this.TopMost = true;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.kLabel5);
            this.Controls.Add(this.horaSalida);
            this.Controls.Add(this.horaEntrada);
            this.Controls.Add(this.calendarioReserva);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Passing 0 yields null even after a valid OK, because Days alone decides the return
        /// value.
        /// </summary>
        internal static DateRange ShowReservation(int n_int_start_focus)
        {
            Result = new DateRange();
            Result.Days = n_int_start_focus;
            // AutoConfirm only raises WasAutoConfirmed here; the form is shown either way.
            if (AutoConfirm)
            { WasAutoConfirmed = true; }
            FenviNia.AppHelpers.ShowFormModal(new ReservationTimeForm());
            if (Result.Days == 0)
            { return null; }
            else
            { return Result; }
        }

        internal static DateRange Result;
        internal static bool WasAutoConfirmed = false;
        internal static bool AutoConfirm = false;


        /// <summary>
        /// Lista de txboxs del formulario
        /// </summary>
        private List<TextBox> txts = new List<TextBox>();

        internal ReservationTimeForm()
        {
            InitializeComponent();
            // The calendar opens on tomorrow, and MinDate then keeps past days from being chosen.
            calendarioReserva.SetDate(DateTime.Now.Date.AddDays(1));
            this.calendarioReserva.MinDate = DateTime.Now;
        }


        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.f_bol_Ok())
            {
                this.Close();
            }
        }

        private bool f_bol_Ok()
        {
            DateTime horaInic;
            TimeSlot horaInicio;
            DateTime horaFinal;
            TimeSlot horaFin;
            DateTime fechaHoraInicial = this.calendarioReserva.SelectionStart;
            // Both times share the calendar's selected day, so an end earlier in the day than the
            // start is rejected rather than moved to the next day. Example: day 5 with 9:30
            // selected gives day 5 at 09:30.
            horaInic = fechaHoraInicial.Date;
            horaInicio = this.horaEntrada.GetSelectedTime();
            horaInic = horaInic.AddHours((double)horaInicio.Hour);
            horaInic = horaInic.AddMinutes((double)horaInicio.Minute);
            horaFinal = this.calendarioReserva.SelectionStart.Date;
            horaFin = this.horaSalida.GetSelectedTime();
            horaFinal = horaFinal.AddHours((double)horaFin.Hour);
            horaFinal = horaFinal.AddMinutes((double)horaFin.Minute);

            // Result is written before validation, so a rejected attempt leaves those times in
            // Result while the form stays open; equal start and end pass.
            Result.Start = horaInic;
            Result.End = horaFinal;

            if (Result.Start > Result.End)
            {
                FenviNia.AppHelpers.ShowOrDeferMessage("La hora de inicio no puede ser posterior a la hora final", true);
                return false;
            }
            if (Result.Start < DateTime.Now)
            {
                FenviNia.AppHelpers.ShowOrDeferMessage("La hora de inicio no puede ser anterior a la hora actual", true);
                return false;
            }

            return true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Result.Days = 0;
            this.Close();
        }
    }
}
