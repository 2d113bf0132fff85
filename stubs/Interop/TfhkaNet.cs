// Stand-in for TfhkaNet, The Factory HKA's .NET library for its fiscal printers (TfhkaNet.IF.TfhkaCommon and the
// per-country Tfhka classes of TfhkaNet.IF.DO, .VE and .PA with their S1PrinterData). The device takes the HKA
// command strings the program sends, keeps them in its journal (see FiscalJournal) and numbers each fiscal document
// once it is paid; the S1 status answers the last numbers it gave. TfhkaDevice is also used by the TFHKADIR stand-in.
using StandIns;

namespace StandIns
{
	/// <summary>An HKA fiscal printer: interprets the command strings of its protocol.</summary>
	internal sealed class TfhkaDevice
	{
		private readonly FiscalJournal journal;
		private string port;
		private bool open;
		private bool documentOpen;
		private bool creditNote;
		private bool paid;

		internal TfhkaDevice(string model)
		{
			journal = new FiscalJournal(model);
		}

		internal bool IsOpen
		{
			get { return open; }
		}

		internal bool Open(string port)
		{
			this.port = port;
			open = !string.IsNullOrEmpty(port);
			journal.Write(open ? "PORT OPEN " + port : "NO PORT");
			return open;
		}

		internal void Close()
		{
			FinishDocument();
			if (open)
			{
				journal.Write("PORT CLOSE");
			}
			open = false;
		}

		private void BeginDocument()
		{
			FinishDocument();
			if (!documentOpen)
			{
				documentOpen = true;
				journal.Write("OPEN " + (creditNote ? "CREDIT NOTE" : "INVOICE"));
			}
		}

		/// <summary>A paid document is closed and numbered when the status is read or the next one starts.</summary>
		internal void FinishDocument()
		{
			if (documentOpen && paid)
			{
				int number = journal.Next(creditNote ? "CreditNote" : "Invoice");
				journal.Next("Transaction");
				journal.Write("CLOSE " + (creditNote ? "CREDIT NOTE" : "INVOICE") + " #" + number);
				documentOpen = false;
				paid = false;
				creditNote = false;
			}
		}

		internal bool Send(string command)
		{
			if (!open)
			{
				return false;
			}
			if (command.Length == 0)
			{
				return true;
			}
			char first = command[0];
			if (command == "0")
			{
				journal.Write("DRAWER OPEN");
			}
			else if (command == "7")
			{
				journal.Write(documentOpen ? "CANCEL DOCUMENT" : "CANCEL");
				documentOpen = paid = creditNote = false;
			}
			else if (command.StartsWith("I0X"))
			{
				FinishDocument();
				journal.Write("X REPORT");
			}
			else if (command.StartsWith("I0Z"))
			{
				FinishDocument();
				journal.Write("Z REPORT #" + journal.Next("Z"));
			}
			else if (command == "800")
			{
				FinishDocument();
				journal.Write("NON-FISCAL OPEN");
			}
			else if (command.StartsWith("810"))
			{
				journal.Write("NON-FISCAL CLOSE");
			}
			else if (command.StartsWith("80") && command.Length >= 3)
			{
				journal.Write("NON-FISCAL TEXT " + command.Substring(3));
			}
			else if (first == 'i' || first == 'j')
			{
				// Customer, reference and header lines of the next document; a reference invoice makes it a credit note.
				if (command.StartsWith("iF") || command.StartsWith("jF"))
				{
					creditNote = true;
				}
				BeginDocument();
				journal.Write("HEADER " + command);
			}
			else if (command == "/2")
			{
				creditNote = true;
				journal.Write("COMMAND " + command);
			}
			else if (first == ' ' || first == '!' || first == '"' || first == '#' || (first == 'd' && command.Length > 1 && char.IsDigit(command[1])))
			{
				if (first == 'd' && !documentOpen)
				{
					creditNote = true;
				}
				BeginDocument();
				journal.Write("ITEM " + command);
			}
			else if ((first == '1' || first == '2') && command.Length >= 3 && char.IsDigit(command[1]) && char.IsDigit(command[2]))
			{
				paid |= documentOpen;
				journal.Write("PAYMENT " + command);
			}
			else if (first == '@')
			{
				journal.Write("TEXT " + command.Substring(1));
			}
			else if (command == "3")
			{
				journal.Write("SUBTOTAL");
			}
			else if (first == 'q' || first == 'p')
			{
				journal.Write("DISCOUNT " + command);
			}
			else if (first == 'y')
			{
				journal.Write("BARCODE " + command.Substring(1));
			}
			else if (first == 'R')
			{
				journal.Write("REPRINT " + command);
			}
			else
			{
				journal.Write("COMMAND " + command);
			}
			return true;
		}

		internal int LastInvoice
		{
			get { FinishDocument(); return journal.Last("Invoice"); }
		}

		internal int LastCreditNote
		{
			get { FinishDocument(); return journal.Last("CreditNote"); }
		}

		internal int LastTransaction
		{
			get { FinishDocument(); return journal.Last("Transaction"); }
		}

		internal string MachineNumber
		{
			get { return journal.MachineNumber(port); }
		}
	}
}

namespace TfhkaNet.IF
{
	public class PrinterStatus
	{
		public int PrinterStatusCode;
		public int PrinterErrorCode;
		public string PrinterErrorDescription;

		internal PrinterStatus(TfhkaDevice device)
		{
			// 4: ready for fiscal and non-fiscal documents.
			PrinterStatusCode = 4;
			// The status code stays 4 whatever the device's state, and the error reflects only
			// whether a port was opened, where the library reads both from the printer.
			PrinterErrorCode = device.IsOpen ? 0 : 1;
			PrinterErrorDescription = device.IsOpen ? "No error" : "Port not open";
		}
	}

	public abstract class TfhkaCommon
	{
		internal readonly TfhkaDevice Device;

		internal TfhkaCommon(string model)
		{
			Device = new TfhkaDevice(model);
		}

		public bool OpenFpCtrl(string port)
		{
			return Device.Open(port);
		}

		public bool CheckFPrinter()
		{
			return Device.IsOpen;
		}

		public PrinterStatus GetPrinterStatus()
		{
			return new PrinterStatus(Device);
		}

		/// <summary>
		/// Answers whether the port is open rather than the drawer's state, which the library asks
		/// the printer for.
		/// </summary>
		public bool CheckDrawer()
		{
			return Device.IsOpen;
		}

		public bool SendCmd(string command)
		{
			// Any command while the port is open returns true, unknown ones included, so a
			// rejection by the printer is never reported.
			return Device.Send(command);
		}

		public void CloseFpCtrl()
		{
			Device.Close();
		}
	}
}

namespace TfhkaNet.IF.DO
{
	public class S1PrinterData
	{
		public int LastFiscalTransactionNumber;
		public string RegisteredMachineNumber;
		/// <summary>
		/// RNC stays empty, as do RIF and RUC in the VE and PA classes below, where the library
		/// fills them from the printer's S1 reply.
		/// </summary>
		public string RNC = "";
	}

	public class Tfhka : TfhkaNet.IF.TfhkaCommon
	{
		public Tfhka() : base("TFHKA-DO") { }

		public S1PrinterData GetS1PrinterData()
		{
			return new S1PrinterData { LastFiscalTransactionNumber = Device.LastTransaction, RegisteredMachineNumber = Device.MachineNumber };
		}
	}
}

namespace TfhkaNet.IF.VE
{
	public class S1PrinterData
	{
		public int LastInvoiceNumber;
		public int LastCreditNoteNumber;
		public string RegisteredMachineNumber;
		public string RIF = "";
	}

	public class Tfhka : TfhkaNet.IF.TfhkaCommon
	{
		public Tfhka() : base("TFHKA-VE") { }

		public S1PrinterData GetS1PrinterData()
		{
			return new S1PrinterData { LastInvoiceNumber = Device.LastInvoice, LastCreditNoteNumber = Device.LastCreditNote, RegisteredMachineNumber = Device.MachineNumber };
		}
	}
}

namespace TfhkaNet.IF.PA
{
	public class S1PrinterData
	{
		public int LastInvoiceNumber;
		public int LastCreditNoteNumber;
		public string RegisteredMachineNumber;
		public string RUC = "";
	}

	public class Tfhka : TfhkaNet.IF.TfhkaCommon
	{
		public Tfhka() : base("TFHKA-PA") { }

		public S1PrinterData GetS1PrinterData()
		{
			return new S1PrinterData { LastInvoiceNumber = Device.LastInvoice, LastCreditNoteNumber = Device.LastCreditNote, RegisteredMachineNumber = Device.MachineNumber };
		}
	}
}
