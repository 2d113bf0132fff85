// Stand-in for FiscalPrinterBematech, the wrapper of Bematech's BemaFI32.dll for its fiscal printers (class BemaFI32,
// static calls). The device keeps what it is sent in its journal (see FiscalJournal), gives each receipt or credit
// note its number when it opens and answers the counters from that. Calls return 1 when done, 0 when the port is not
// open and -2 when the state does not allow them; Analisa_RetornoImpresora puts the last one's meaning in
// Err_Mensajes. Like BemaFI32.dll, which takes its port from its own configuration, the device opens on COM1.
using StandIns;

namespace FiscalPrinterBematech
{
	public class BemaFI32
	{
		private static readonly FiscalJournal journal = new FiscalJournal("BEMATECH");
		private static bool open;
		private static bool receiptOpen;
		private static bool reportOpen;
		private static int lastResult = 1;

		public static string Err_Mensajes = "";

		private static int Command(string text, bool allowed)
		{
			lastResult = !open ? 0 : allowed ? 1 : -2;
			journal.Write((lastResult == 1 ? "" : "REFUSED ") + text);
			return lastResult;
		}

		public static int Analisa_RetornoImpresora()
		{
			Err_Mensajes = lastResult == 1 ? "" : lastResult == 0 ? "Error de comunicación" : "Comando no permitido en este estado";
			return lastResult;
		}

		public static int Bematech_FI_AbrePuertaSerial()
		{
			open = true;
			return Command("PORT OPEN COM1", true);
		}

		public static int Bematech_FI_CierraPuertaSerial()
		{
			int result = Command("PORT CLOSE", true);
			open = false;
			return result;
		}

		public static int Bematech_FI_NumeroSerie(ref string serial)
		{
			serial = open ? journal.MachineNumber("COM1") : "";
			return lastResult = open ? 1 : 0;
		}

		/// <summary>
		/// The tax number always comes back empty here, whereas the real printer answers the
		/// taxpayer number it is registered with.
		/// </summary>
		public static int Bematech_FI_CNPJMFD(ref string taxNumber)
		{
			taxNumber = "";
			return lastResult = open ? 1 : 0;
		}

		public static int Bematech_FI_AccionaGaveta()
		{
			return Command("DRAWER OPEN", true);
		}

		public static int Bematech_FI_AnulaCupon()
		{
			int result = Command(receiptOpen ? "CANCEL DOCUMENT" : "CANCEL", true);
			receiptOpen &= result != 1;
			return result;
		}

		public static int Bematech_FI_ImprimeInformeGerencialMFD(string text)
		{
			int result = Command("NON-FISCAL TEXT " + text, !receiptOpen);
			reportOpen |= result == 1;
			return result;
		}

		public static int Bematech_FI_CierraInformeGerencial()
		{
			int result = Command("NON-FISCAL CLOSE", reportOpen);
			reportOpen &= result != 1;
			return result;
		}

		private static int OpenReceipt(bool credit, string text)
		{
			int result = Command("OPEN " + (credit ? "CREDIT NOTE " : "INVOICE ") + text, !receiptOpen && !reportOpen);
			if (result == 1)
			{
				receiptOpen = true;
				journal.Write((credit ? "CREDIT NOTE #" : "INVOICE #") + journal.Next(credit ? "CreditNote" : "Invoice"));
			}
			return result;
		}

		public static int Bematech_FI_AbreComprobanteDeVentaEx(string taxId, string customerName, string address)
		{
			return OpenReceipt(false, customerName + " " + taxId);
		}

		public static int Bematech_FI_AbreNotaDeCredito(string customerName, string originSerial, string taxId, string day, string month, string year, string hour, string minute, string second, string originNumber, string reason)
		{
			return OpenReceipt(true, customerName + " " + taxId + " REF " + originNumber + " " + originSerial + " " + day + "/" + month + "/" + year);
		}

		public static int Bematech_FI_ExtenderDescripcionArticulo(string description)
		{
			return Command("ITEM TEXT " + description, receiptOpen);
		}

		public static int Bematech_FI_VendeArticulo(string code, string description, string tax, string quantityType, string quantity, int decimals, string price, string discountType, string discount)
		{
			return Command("ITEM " + code.Trim() + " " + quantity + " x " + price + " TAX " + tax + " DISCOUNT " + discount + " " + description.Trim(), receiptOpen);
		}

		/// <summary>
		/// Only the amount reaches the journal, and discountOrSurcharge and kind are ignored, so a
		/// surcharge is written as a discount; the real printer applies whichever of the two it is
		/// told.
		/// </summary>
		public static int Bematech_FI_IniciaCierreCupon(string discountOrSurcharge, string kind, string amount)
		{
			return Command("SUBTOTAL DISCOUNT " + amount, receiptOpen);
		}

		public static int Bematech_FI_SubTotalizaCuponMFD()
		{
			return Command("SUBTOTAL", receiptOpen);
		}

		public static int Bematech_FI_EfectuaFormaPago(string method, string amount)
		{
			return Command("PAYMENT " + method + " " + amount, receiptOpen);
		}

		private static int CloseReceipt(string footer)
		{
			int result = Command("CLOSE " + footer, receiptOpen);
			receiptOpen &= result != 1;
			return result;
		}

		/// <summary>
		/// The barcode height, width, position, font, margin, correction and columns are ignored
		/// here, while the real printer lays out the printed barcode with them.
		/// </summary>
		public static int Bematech_FI_FinalizaCierreCuponCodigoBarrasMFD(string footer, string barcodeType, string barcode, int height, int width, int position, int font, int margin, int correction, int columns)
		{
			return CloseReceipt(footer + " BARCODE " + barcodeType + " " + barcode);
		}

		public static int Bematech_FI_CierraCupon(string p1, string p2, string p3, string p4, string p5, string footer)
		{
			return CloseReceipt(footer);
		}

		public static int Bematech_FI_NumeroComprobanteFiscal(ref string number)
		{
			number = journal.Last("Invoice").ToString("000000");
			return lastResult = open ? 1 : 0;
		}

		public static int Bematech_FI_ContadorNotaDeCreditoMFD(ref string number)
		{
			number = journal.Last("CreditNote").ToString("000000");
			return lastResult = open ? 1 : 0;
		}

		public static int Bematech_FI_LecturaX()
		{
			return Command("X REPORT", !receiptOpen && !reportOpen);
		}

		public static int Bematech_FI_ReduccionZ(string date, string time)
		{
			int result = Command("Z REPORT", !receiptOpen && !reportOpen);
			if (result == 1)
			{
				journal.Write("Z REPORT #" + journal.Next("Z"));
			}
			return result;
		}
	}
}
