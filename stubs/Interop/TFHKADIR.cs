// Stand-in for TFHKADIR, The Factory HKA's older library for its Panama fiscal printers (class Tfhka opened on a
// port, its printer status and its S1 status block). Commands go to the same HKA device as the TfhkaNet stand-in:
// they are kept in the journal (see FiscalJournal) and the S1 status answers the document numbers it gave.
using StandIns;

namespace TFHKADIR
{
	public class PrinterStatus
	{
		public int PrinterStatusCode;
		public string PrinterErrorDescription;
	}

	public class S1Estado
	{
		private readonly TfhkaDevice device;

		internal S1Estado(TfhkaDevice device)
		{
			this.device = device;
		}

		public int getLastInvoiceNumber()
		{
			return device.LastInvoice;
		}

		public int getLastNCNumber()
		{
			return device.LastCreditNote;
		}

		public string getRegisteredMachineNumber()
		{
			return device.MachineNumber;
		}

		public string getRUC()
		{
			return "";
		}
	}

	public class Tfhka
	{
		private readonly TfhkaDevice device = new TfhkaDevice("TFHKA");

		public S1Estado S1Estado1;

		public Tfhka(string port)
		{
			device.Open(port);
		}

		public bool CheckFprinter()
		{
			return device.IsOpen;
		}

		public PrinterStatus getPrinterStatus()
		{
			// 4: ready for fiscal and non-fiscal documents.
			return new PrinterStatus { PrinterStatusCode = 4, PrinterErrorDescription = device.IsOpen ? "No error" : "Port not open" };
		}

		public void getS1PrinterData()
		{
			S1Estado1 = new S1Estado(device);
		}

		public bool SendCmd(string command)
		{
			return device.Send(command);
		}

		public void CloseFpctrl()
		{
			device.Close();
		}
	}
}
