/*
 * A time-of-day picker made of three list boxes (hour, five-minute step, AM/PM) and a label that
 * echoes the current choice, next to small field-only classes for requests, member state and date
 * ranges. Every list change rewrites the label, and GetSelectedTime turns the three selected
 * indices into a 24-hour hour and a minute.
 */
using System.Windows.Forms;
using Polimnia;

namespace Braviro{
    class LookupRequest : FenviNia.ServiceHandle{
        internal string SearchPhone;
        internal string SearchRuc;
    }
    class ReferenceRequest : FenviNia.ServiceHandle{
        internal string ReferenceCode;
    }
    class MemberState{
        internal const string CredentialKey="CredCliente";
        internal string Phone="";
        internal string GovId="";
        internal string CustomerName="";
        internal string Email="";
        internal string Address="";
        internal string Code="";
        internal bool IsLoaded;
        internal FenviNia.MemberInfo Member;
    }
    class DateRange{
        internal int Days;
        internal System.DateTime Start;
        internal System.DateTime End;
    }
    public class TimeSelector:UserControl{
        System.ComponentModel.IContainer components=null;
        ListBox listAMPM;
        ListBox listMinuto;
        ListBox listHora;
        Polimnia.TranslatedLabel labelHora;
        Polimnia.TranslatedLabel labelTitle;

        protected override void Dispose(bool disposing){
            if(disposing&&(components!=null))
                components.Dispose();
            base.Dispose(disposing);
        }

        void InitializeComponent(){
            this.listAMPM=new System.Windows.Forms.ListBox();
            this.listMinuto=new System.Windows.Forms.ListBox();
            this.listHora=new System.Windows.Forms.ListBox();
            this.labelHora=new Polimnia.TranslatedLabel();
            this.labelTitle=new Polimnia.TranslatedLabel();
            this.SuspendLayout();
            // 
            // listAMPM
            // 
            this.listAMPM.BackColor=System.Drawing.Color.White;
            this.listAMPM.Font=new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
            this.listAMPM.ForeColor=System.Drawing.Color.Black;
            this.listAMPM.FormattingEnabled=true;
            this.listAMPM.ItemHeight=37;
            this.listAMPM.Items.AddRange(new object[] {
            "AM",
            "PM"});
            this.listAMPM.Location=new System.Drawing.Point(152, 95);
            this.listAMPM.Name="listAMPM";
            this.listAMPM.Size=new System.Drawing.Size(46, 78);
            this.listAMPM.TabIndex=160;
            this.listAMPM.SelectedIndexChanged+=new System.EventHandler(this.EventListSelectedIndexChanged);
            // 
            // listMinuto
            // 
            this.listMinuto.BackColor=System.Drawing.Color.White;
            this.listMinuto.Font=new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
            this.listMinuto.ForeColor=System.Drawing.Color.Black;
            this.listMinuto.FormattingEnabled=true;
            this.listMinuto.ItemHeight=37;
            this.listMinuto.Items.AddRange(new object[] {
            "00",
            "05",
            "10",
            "15",
            "20",
            "25",
            "30",
            "35",
            "40",
            "45",
            "50",
            "55"});
            this.listMinuto.Location=new System.Drawing.Point(91, 95);
            this.listMinuto.Name="listMinuto";
            this.listMinuto.Size=new System.Drawing.Size(46, 448);
            this.listMinuto.TabIndex=159;
            this.listMinuto.SelectedIndexChanged+=new System.EventHandler(this.EventListSelectedIndexChanged);
            // 
            // listHora
            // 
            this.listHora.BackColor=System.Drawing.Color.White;
            this.listHora.Font=new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
            this.listHora.ForeColor=System.Drawing.Color.Black;
            this.listHora.FormattingEnabled=true;
            this.listHora.ItemHeight=37;
            this.listHora.Items.AddRange(new object[] {
            "12",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11"});
            this.listHora.Location=new System.Drawing.Point(29, 95);
            this.listHora.Name="listHora";
            this.listHora.Size=new System.Drawing.Size(46, 448);
            this.listHora.TabIndex=158;
            this.listHora.SelectedIndexChanged+=new System.EventHandler(this.EventListSelectedIndexChanged);
            // 
            // labelHora
            // 
            this.labelHora.AutoSize=true;
            this.labelHora.Font=new System.Drawing.Font("Homizio", 20F, System.Drawing.FontStyle.Bold);
            this.labelHora.ForeColor=System.Drawing.Color.White;
            this.labelHora.Location=new System.Drawing.Point(54, 52);
            this.labelHora.Name="labelHora";
            this.labelHora.Size=new System.Drawing.Size(105, 31);
            this.labelHora.TabIndex=156;
            this.labelHora.Text="12:00 AM";
            this.labelHora.TextTranslated.AddRange(new string[] {
            "User:"});
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize=true;
            this.labelTitle.Font=new System.Drawing.Font("Homizio", 16F, System.Drawing.FontStyle.Bold);
            this.labelTitle.ForeColor=System.Drawing.Color.White;
            this.labelTitle.Location=new System.Drawing.Point(24, 10);
            this.labelTitle.Name="labelTitle";
            this.labelTitle.Size=new System.Drawing.Size(74, 26);
            this.labelTitle.TabIndex=157;
            this.labelTitle.Text="TITULO:";
            this.labelTitle.TextTranslated.AddRange(new string[] {
            "User:"});
            // 
            // BraviroHora
            // 
            this.BackColor=System.Drawing.Color.FromArgb(26, 26, 26);
            this.Controls.Add(this.listAMPM);
            this.Controls.Add(this.listMinuto);
            this.Controls.Add(this.listHora);
            this.Controls.Add(this.labelHora);
            this.Controls.Add(this.labelTitle);
            this.Name="BraviroHora";
            this.Size=new System.Drawing.Size(221, 568);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Index 0 of the hour list is "12", so 12 AM gives hour 0 and 12 PM gives 12; "3" with PM
        /// gives 3+12=15, and minute index 7 gives 35.
        /// </summary>
        internal TimeSlot GetSelectedTime(){
            return new TimeSlot(this.listHora.SelectedIndex+(this.listAMPM.SelectedIndex*12),this.listMinuto.SelectedIndex*5);
        }

        public string TitleText{
            get{
                return labelTitle.Text;
            }
            // An empty title hides the label; any other text shows it.
            set{
                labelTitle.Visible=((labelTitle.Text=value)!="");
            }
        }
		
        public TimeSelector(){
            InitializeComponent();
            // The default is one hour from now, rounded down to the five-minute step: at 15:47
            // that is 16:47, so hour index 4 ("4"), PM, and minute index 47/5=9 ("45"). Each
            // assignment fires the change handler, so the label is current after the last one.
            System.DateTime aux=System.DateTime.Now.AddHours(1);
            listHora.SelectedIndex=aux.Hour%12;
            listAMPM.SelectedIndex=aux.Hour/12;
            listMinuto.SelectedIndex=aux.Minute/5;
        }

        void EventListSelectedIndexChanged(object _a, System.EventArgs _arg){
            labelHora.Text=((string)listHora.SelectedItem)+":"+((string)listMinuto.SelectedItem)+" "+((string)listAMPM.SelectedItem);
        }
    }
}
