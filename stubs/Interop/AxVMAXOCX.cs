// Stand-in for AxVMAXOCX, the ActiveX control of Vmax fiscal printers for Venezuela (AxVMAX, hosted through AxHost).
// The device keeps what it is sent in its journal (see FiscalJournal), gives each fiscal document its number when it
// opens (NumeroDoc after InformacionCF) and answers its serial data from the port it was opened on. Calls answer false
// when the port is not open or the state does not allow them.
using System.Windows.Forms;
using StandIns;

namespace AxVMAXOCX
{
	public class AxVMAX : AxHost
	{
		private readonly FiscalJournal journal = new FiscalJournal("VMAX-VE");
		private bool open;
		private bool fiscalOpen;
		private bool nonFiscalOpen;
		private int documentNumber;

		public short NPuerto;
		public string NPuertoVisor;
		public string NAutoGaveta;
		public string s_serial = "";
		public string s_RazonSocial = "";
		public string s_Rif = "";
		public int NumeroDoc;

		public AxVMAX() : base("00000000-0000-0000-0000-000000000000")
		{
		}

		private bool Command(string text, bool allowed)
		{
			bool done = open && allowed;
			journal.Write((done ? "" : "REFUSED ") + text);
			return done;
		}

		public void AbrirPuerto()
		{
			open = NPuerto > 0;
			journal.Write(open ? "PORT OPEN COM" + NPuerto : "NO PORT");
		}

		public void CerrarPuerto()
		{
			Command("PORT CLOSE", true);
			open = false;
		}

		public bool ObtDatosSerializacion()
		{
			s_serial = open ? journal.MachineNumber("COM" + NPuerto) : "";
			return open;
		}

		public bool ObtDatosFisc()
		{
			return open;
		}

		public void AbrirGavetaDinero(ref short result)
		{
			result = (short)(Command("DRAWER OPEN", true) ? 0 : 1);
		}

		public bool CancelaCF()
		{
			bool done = Command(fiscalOpen ? "CANCEL DOCUMENT" : "CANCEL", true);
			fiscalOpen &= !done;
			return done;
		}

		public bool AbrirDNF()
		{
			bool done = Command("NON-FISCAL OPEN", !fiscalOpen && !nonFiscalOpen);
			nonFiscalOpen |= done;
			return done;
		}

		public bool TextoDNF(ref string text)
		{
			return Command((fiscalOpen ? "TEXT " : "NON-FISCAL TEXT ") + text, fiscalOpen || nonFiscalOpen);
		}

		public bool CerrarDNF()
		{
			bool done = Command("NON-FISCAL CLOSE", nonFiscalOpen);
			nonFiscalOpen &= !done;
			return done;
		}

		private bool OpenDocument(bool credit, string text)
		{
			bool done = Command("OPEN " + (credit ? "CREDIT NOTE " : "INVOICE ") + text, !fiscalOpen && !nonFiscalOpen);
			if (done)
			{
				fiscalOpen = true;
				documentNumber = journal.Next(credit ? "CreditNote" : "Invoice");
				journal.Write((credit ? "CREDIT NOTE #" : "INVOICE #") + documentNumber);
			}
			return done;
		}

		public bool AbrirCF(ref string customerName, ref string taxId, ref string copies, ref string p4, ref string p5, ref string p6, ref string p7)
		{
			return OpenDocument(false, customerName.Trim() + " " + taxId.Trim());
		}

		public bool AbrirCF_2(ref string customerName, ref string taxId, ref string documentType, ref string originDate, ref string originNumber, ref string originSerial)
		{
			return OpenDocument(true, customerName.Trim() + " " + taxId.Trim() + " REF " + originNumber + " " + originDate + " " + originSerial.Trim());
		}

		public bool Item(ref string description, ref string quantity, ref string price, ref string tax, ref short count)
		{
			return Command("ITEM " + quantity + " x " + price + " TAX " + tax + " " + description, fiscalOpen);
		}

		public bool ItemDev(ref string description, ref string quantity, ref string price, ref string tax, ref short count)
		{
			return Command("RETURN ITEM " + quantity + " x " + price + " TAX " + tax + " " + description, fiscalOpen);
		}

		public bool ItemDesc(ref string description, ref string amount, ref string tax)
		{
			return Command("DISCOUNT " + amount + " TAX " + tax + " " + description, fiscalOpen);
		}

		public bool DescuentoCF(ref string description, ref string total, ref string p3, ref string p4, ref string p5)
		{
			return Command("DISCOUNT " + total + " " + description, fiscalOpen);
		}

		public bool SubTotal()
		{
			return Command("SUBTOTAL", fiscalOpen);
		}

		public bool PagoCF(ref string description, ref string amount, ref short paymentIndex)
		{
			return Command("PAYMENT " + paymentIndex + " " + description + " " + amount, fiscalOpen);
		}

		public bool CerrarCF()
		{
			bool done = Command("CLOSE #" + documentNumber, fiscalOpen);
			fiscalOpen &= !done;
			return done;
		}

		public bool InformacionCF()
		{
			NumeroDoc = documentNumber;
			return open;
		}

		public bool ReimpresionMA(ref short documentType, ref short copies, ref string number)
		{
			return Command("REPRINT TYPE " + documentType + " #" + number, !fiscalOpen && !nonFiscalOpen);
		}

		/// <summary>"X" prints the X report, "Z" the Z report (daily close).</summary>
		public bool CierreDiario(ref string kind)
		{
			bool done = Command(kind + " REPORT", !fiscalOpen && !nonFiscalOpen);
			if (done && kind == "Z")
			{
				journal.Write("Z REPORT #" + journal.Next("Z"));
			}
			return done;
		}
	}
}
