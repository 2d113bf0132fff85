// Stand-in for ZFPCOMLib, the COM library of Tremol (Zeka FP) fiscal printers (ZekaFPClass). The device keeps what it
// is sent in its journal (see FiscalJournal), numbers receipts and credit notes as they close and answers its status
// through errorCode and the "q" (last document numbers) and "j1" (machine data) direct commands.
using StandIns;

namespace ZFPCOMLib
{
	public class ZekaFPClass
	{
		private readonly FiscalJournal journal = new FiscalJournal("TREMOL");
		private int port;
		private bool open;
		private bool fiscalOpen;
		private bool nonFiscalOpen;
		private bool creditNote;

		/// <summary>0 after a command that succeeded; 1 when the port is not open; 2 when the state did not allow it.</summary>
		public int errorCode;

		private bool Command(string text, bool allowed)
		{
			errorCode = !open ? 1 : !allowed ? 2 : 0;
			journal.Write((errorCode == 0 ? "" : "REFUSED ") + text);
			return errorCode == 0;
		}

		/// <summary>
		/// In this stub Setup only keeps the port number and ignores the baud rate, retries and
		/// timeout; the real library uses them for the serial link that OpenSerialPort opens.
		/// </summary>
		public void Setup(int port, int baudRate, int retries, int timeout)
		{
			this.port = port;
		}

		public void OpenSerialPort()
		{
			open = port > 0;
			errorCode = open ? 0 : 1;
			journal.Write(open ? "PORT OPEN COM" + port : "NO PORT");
		}

		public void CloseSerialPort()
		{
			Command("PORT CLOSE", true);
			open = false;
		}

		public string GetErrorString(int code, int language)
		{
			return code == 0 ? "" : code == 1 ? "Puerto no abierto" : "Comando no permitido en este estado";
		}

		public string GetFactoryNumber()
		{
			errorCode = open ? 0 : 1;
			return open ? journal.MachineNumber("COM" + port) : "";
		}

		public string GetTaxNumber()
		{
			errorCode = open ? 0 : 1;
			return "";
		}

		public void OpenTill()
		{
			Command("DRAWER OPEN", true);
		}

		public void OpenTillEx(int pulse)
		{
			Command("DRAWER OPEN", true);
		}

		public void TerminateBon(int mode)
		{
			if (Command(fiscalOpen || nonFiscalOpen ? "CANCEL DOCUMENT" : "CANCEL", true))
			{
				fiscalOpen = nonFiscalOpen = false;
			}
		}

		public void OpenBon(int operatorNumber, string password)
		{
			if (Command("NON-FISCAL OPEN", !fiscalOpen && !nonFiscalOpen))
			{
				nonFiscalOpen = true;
			}
		}

		public void SetLineWidth(int width)
		{
		}

		public void PrintText(string text, int attributes)
		{
			Command((nonFiscalOpen ? "NON-FISCAL TEXT " : "TEXT ") + text, fiscalOpen || nonFiscalOpen);
		}

		public void CloseBon()
		{
			if (Command("NON-FISCAL CLOSE", nonFiscalOpen))
			{
				nonFiscalOpen = false;
			}
		}

		public void OpenReceipt(int operatorNumber, string password, int documentType, int printType, string customerName, string customerAddress, string catalog, string taxId, string originNumber, string originDate)
		{
			if (Command("OPEN " + (documentType == 2 ? "CREDIT NOTE" : "INVOICE") + " " + customerName + " " + taxId + (documentType == 2 ? " REF " + originNumber + " " + originDate : ""), !fiscalOpen && !nonFiscalOpen))
			{
				fiscalOpen = true;
				creditNote = documentType == 2;
			}
		}

		public void SellArticle(string code, string line1, string line2, string line3, string line4, int taxGroup, int department, double price, double quantity, double discountPercent)
		{
			Command("ITEM " + code + " " + quantity + " x " + price + " TAX " + taxGroup + (discountPercent != 0 ? " DISCOUNT " + discountPercent + "%" : "") + " " + (line1 + " " + line2 + " " + line3 + " " + line4).Trim(), fiscalOpen);
		}

		public void CalcIntermediateSum(int print, int display, int percent, double discount)
		{
			Command("SUBTOTAL" + (discount != 0 ? " DISCOUNT " + discount : ""), fiscalOpen);
		}

		public void PaymentEx(double amount, int paymentType, int change, int exact, int noChange)
		{
			Command("PAYMENT " + paymentType + " " + amount, fiscalOpen);
		}

		public void CloseBonInCash()
		{
			if (Command("CLOSE", fiscalOpen))
			{
				journal.Write("CLOSE " + (creditNote ? "CREDIT NOTE #" + journal.Next("CreditNote") : "INVOICE #" + journal.Next("Invoice")));
				fiscalOpen = false;
			}
		}

		public void ReportDaily(int zero, int mode)
		{
			if (Command(zero == 1 ? "Z REPORT" : "X REPORT", !fiscalOpen && !nonFiscalOpen) && zero == 1)
			{
				journal.Write("Z REPORT #" + journal.Next("Z"));
			}
		}

		/// <summary>Fields of a reply are separated by ';', the first being the error code.</summary>
		public string SendCommandDirect(string command)
		{
			if (!Command("COMMAND " + command, true))
			{
				return errorCode + ";";
			}
			if (command == "q")
			{
				return "0;" + journal.Last("Invoice") + ";" + journal.Last("CreditNote") + ";";
			}
			if (command == "j1")
			{
				return "0;" + journal.MachineNumber("COM" + port) + ";";
			}
			return "0;";
		}
	}
}
