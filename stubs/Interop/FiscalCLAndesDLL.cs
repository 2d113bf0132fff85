// Stand-in for FiscalCLAndesDLL, the library of CLAndes (Sewoo) fiscal printers for Panama (CLANDESClass1). The
// device keeps what it is sent in its journal (see FiscalJournal), gives each fiscal document its number when it
// opens (counter 75) and answers its fiscal data (field 3: the registered machine number). Calls return 0 when done,
// 1 when the port is not open and 2 when the state does not allow them.
using StandIns;

namespace FiscalCLAndesDLL
{
	public class CLANDESClass1
	{
		private readonly FiscalJournal journal = new FiscalJournal("CLANDES");
		private string port;
		private bool fiscalOpen;
		private bool nonFiscalOpen;
		private int documentNumber;

		private int Command(string text, bool allowed)
		{
			int result = port == null ? 1 : allowed ? 0 : 2;
			journal.Write((result == 0 ? "" : "REFUSED ") + text);
			return result;
		}

		public int abrirpuerto(string port)
		{
			this.port = string.IsNullOrEmpty(port) ? null : port;
			return Command("PORT OPEN " + port, true);
		}

		public int cerrarpuerto()
		{
			int result = Command("PORT CLOSE", true);
			port = null;
			return result;
		}

		public int abrircajondedinero()
		{
			return Command("DRAWER OPEN", true);
		}

		public int cancelarcf()
		{
			int result = Command(fiscalOpen ? "CANCEL DOCUMENT" : "CANCEL", true);
			fiscalOpen &= result != 0;
			return result;
		}

		public int abrircnf()
		{
			int result = Command("NON-FISCAL OPEN", !fiscalOpen && !nonFiscalOpen);
			nonFiscalOpen |= result == 0;
			return result;
		}

		public int lineacnf(string text)
		{
			return Command("NON-FISCAL TEXT " + text, nonFiscalOpen);
		}

		public int cerrarcnf()
		{
			int result = Command("NON-FISCAL CLOSE", nonFiscalOpen);
			nonFiscalOpen &= result != 0;
			return result;
		}

		public int cortarpapel()
		{
			return Command("CUT PAPER", true);
		}

		/// <summary>Document type 0 opens an invoice, 1 a credit note, which takes its number here.</summary>
		public int abrircf(int documentType, string customerName, string customerId, string originNumber, string date, string originSerial)
		{
			bool credit = documentType == 1;
			int result = Command("OPEN " + (credit ? "CREDIT NOTE " : "INVOICE ") + customerName + " " + customerId.Trim() + (credit ? " REF " + originNumber + " " + date + " " + originSerial : ""), !fiscalOpen && !nonFiscalOpen);
			if (result == 0)
			{
				fiscalOpen = true;
				documentNumber = journal.Next(credit ? "CreditNote" : "Invoice");
				journal.Write((credit ? "CREDIT NOTE #" : "INVOICE #") + documentNumber);
			}
			return result;
		}

		public int comentariocf(string text)
		{
			return Command("TEXT " + text, fiscalOpen);
		}

		/// <summary>Item type "2" is a discount line.</summary>
		public int itemcf(string code, string description, string price, string quantity, string itemType, string taxRate)
		{
			return Command((itemType == "2" ? "DISCOUNT " : "ITEM ") + code + " " + quantity + " x " + price + " TAX " + taxRate + " " + description.Trim(), fiscalOpen);
		}

		public int pagocf(string kind, string paymentCode, string description, string amount)
		{
			return Command("PAYMENT " + paymentCode + " " + description + " " + amount, fiscalOpen);
		}

		public int cerrarcf()
		{
			int result = Command("CLOSE #" + documentNumber, fiscalOpen);
			fiscalOpen &= result != 0;
			return result;
		}

		/// <summary>Counter 75 is the number of the open (or last) fiscal document.</summary>
		public string contadores(int counter)
		{
			return counter == 75 ? documentNumber.ToString() : "0";
		}

		public int expulsar_papel()
		{
			return Command("EJECT PAPER", true);
		}

		public int reimpresiondedocumentos(int documentType, uint number)
		{
			return Command("REPRINT TYPE " + documentType + " #" + number, !fiscalOpen && !nonFiscalOpen);
		}

		public int reportex()
		{
			return Command("X REPORT", !fiscalOpen && !nonFiscalOpen);
		}

		public int reportez()
		{
			int result = Command("Z REPORT", !fiscalOpen && !nonFiscalOpen);
			if (result == 0)
			{
				journal.Write("Z REPORT #" + journal.Next("Z"));
			}
			return result;
		}

		/// <summary>Field 3 is the registered machine number; the taxpayer's data (fields 0 and 2) are not known to this
		/// stand-in and answer empty.</summary>
		public string ObtenerDatosFiscalizacion(int field)
		{
			return field == 3 && port != null ? journal.MachineNumber(port) : "";
		}
	}
}
