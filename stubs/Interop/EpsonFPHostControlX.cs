// Stand-in for EpsonFPHostControlX, Epson's host control for its fiscal printers (EpsonFPHostControlClass): a
// command is built field by field (the first field is the two-byte command code, the second its extension) and sent
// with SendCommand; GetExtraField reads the reply. The device keeps what it is sent in its journal (see FiscalJournal)
// and numbers each fiscal ticket as it closes. It does not learn a ticket's kind from the commands the program sends,
// so it keeps one ticket counter, which the machine data reply (0x080A) gives in fields 18 and 19; the 0x0005 reply
// gives the registered machine number in field 1.
using System.Collections.Generic;
using StandIns;

namespace EpsonFPHostControlX
{
	/// <summary>(TxCommPort)n is serial port COM n.</summary>
	public enum TxCommPort { }

	public enum TxBaudRate { br9600 }

	public class EpsonFPHostControlClass
	{
		private readonly FiscalJournal journal = new FiscalJournal("EPSON");
		private readonly List<string> fields = new List<string>();
		private readonly Dictionary<int, string> reply = new Dictionary<int, string>();
		private bool open;
		private bool fiscalOpen;
		private bool nonFiscalOpen;

		public TxCommPort CommPort;
		public TxBaudRate BaudRate;

		public bool OpenPort()
		{
			open = (int)CommPort > 0;
			journal.Write(open ? "PORT OPEN COM" + (int)CommPort : "NO PORT");
			return open;
		}

		public void ClosePort()
		{
			if (open)
			{
				journal.Write("PORT CLOSE");
			}
			open = false;
		}

		public void AddDataField(string field)
		{
			fields.Add(field);
		}

		public string GetExtraField(int number)
		{
			string value;
			return reply.TryGetValue(number, out value) ? value : "";
		}

		private string Field(int index)
		{
			return index < fields.Count ? fields[index] : "";
		}

		public bool SendCommand()
		{
			reply.Clear();
			if (!open)
			{
				journal.Write("REFUSED COMMAND " + string.Join("|", fields.ToArray()));
				fields.Clear();
				return false;
			}
			string code = Field(0);
			int command = code.Length == 2 ? code[0] * 256 + code[1] : -1;
			string text;
			bool allowed = true;
			switch (command)
			{
				case 0x0005:
					text = "MACHINE DATA";
					reply[1] = journal.MachineNumber("COM" + (int)CommPort);
					break;
				case 0x0707:
					text = "DRAWER OPEN";
					break;
				case 0x0A01:
					text = "OPEN TICKET " + Field(2) + " " + Field(5);
					allowed = !fiscalOpen && !nonFiscalOpen;
					fiscalOpen |= allowed;
					break;
				case 0x0A02:
					text = "ITEM " + Field(6) + " PRICE " + Field(7) + " QTY " + Field(8) + " TAX " + Field(9) + " " + (Field(2) + " " + Field(3) + " " + Field(4) + " " + Field(5)).Trim();
					allowed = fiscalOpen;
					break;
				case 0x0A04:
					text = "DISCOUNT " + Field(5) + " " + Field(6) + " TAX " + Field(7);
					allowed = fiscalOpen;
					break;
				case 0x0A05:
					text = "PAYMENT " + Field(2) + " " + Field(5);
					allowed = fiscalOpen;
					break;
				case 0x0A06:
					allowed = fiscalOpen;
					text = allowed ? "CLOSE TICKET #" + journal.Next("Ticket") : "CLOSE TICKET";
					fiscalOpen = false;
					break;
				case 0x0A07:
					text = fiscalOpen ? "CANCEL TICKET" : "CANCEL";
					fiscalOpen = false;
					break;
				case 0x0A0A:
					text = "TEXT " + Field(2);
					allowed = fiscalOpen;
					break;
				case 0x0E01:
					text = "NON-FISCAL OPEN";
					allowed = !fiscalOpen && !nonFiscalOpen;
					nonFiscalOpen |= allowed;
					break;
				case 0x0E02:
					text = "NON-FISCAL TEXT " + Field(2);
					allowed = nonFiscalOpen;
					break;
				case 0x0E06:
					text = "NON-FISCAL CLOSE";
					allowed = nonFiscalOpen;
					nonFiscalOpen = false;
					break;
				case 0x0801:
					allowed = !fiscalOpen && !nonFiscalOpen;
					text = allowed ? "Z REPORT #" + journal.Next("Z") : "Z REPORT";
					break;
				case 0x0802:
					text = "X REPORT";
					allowed = !fiscalOpen && !nonFiscalOpen;
					break;
				case 0x080A:
					text = "LAST TICKET";
					reply[18] = reply[19] = journal.Last("Ticket").ToString();
					break;
				default:
					text = "COMMAND " + string.Join("|", fields.ToArray());
					break;
			}
			fields.Clear();
			journal.Write((allowed ? "" : "REFUSED ") + text);
			return allowed;
		}
	}
}
