// Stand-in for VmaxCom, the COM library of Vmax fiscal printers for Panama (VmaxComClass). The device keeps what it
// is sent in its journal (see FiscalJournal), gives each fiscal document its number when it opens, and answers its
// data blocks (serial data, the open document's data) from that. Every call answers 0 (V_EXITO) when it succeeded,
// 1 when the port is not open and 2 when the state does not allow it.
using StandIns;

namespace VmaxCom
{
	public class DatosSerializacion
	{
		public string sSerialFiscal;
	}

	public class DatosMaestroTransacciones
	{
		public uint uiNumeroDocumento;
	}

	public class DatosFiscalizacion
	{
		public string sRazonSocialContribuyente = "";
		public string sRucDistribuidor = "";
	}

	public class VmaxComClass
	{
		private readonly FiscalJournal journal = new FiscalJournal("VMAX");
		private int port;
		private bool fiscalOpen;
		private bool nonFiscalOpen;
		private uint documentNumber;

		public DatosSerializacion RetornoObtenerDatosSerializacion;
		public DatosMaestroTransacciones RetornoDatosMaestroTransacciones;
		public DatosFiscalizacion RetornoObtenerDatosFiscalizacion;

		private uint Command(string text, bool allowed)
		{
			uint result = port == 0 ? 1u : allowed ? 0u : 2u;
			journal.Write((result == 0 ? "" : "REFUSED ") + text);
			return result;
		}

		/// <summary>
		/// The baud rate is ignored in this stub, and any port number above zero opens; the real
		/// library opens the serial link to the printer at the rate given.
		/// </summary>
		public uint AbrirPuerto(int port, int baudRate)
		{
			this.port = port;
			return Command("PORT OPEN COM" + port, port > 0);
		}

		public uint CerrarPuerto()
		{
			uint result = Command("PORT CLOSE", true);
			port = 0;
			return result;
		}

		public uint AbrirCajonDinero(int drawer)
		{
			return Command("DRAWER OPEN " + drawer, true);
		}

		public uint CancelarCF()
		{
			uint result = Command(fiscalOpen ? "CANCEL DOCUMENT" : "CANCEL", true);
			if (result == 0)
			{
				fiscalOpen = false;
			}
			return result;
		}

		public uint AbrirCNF()
		{
			uint result = Command("NON-FISCAL OPEN", !fiscalOpen && !nonFiscalOpen);
			nonFiscalOpen |= result == 0;
			return result;
		}

		public uint LineaCNF(string text, int font, int bold, int width, int lines)
		{
			return Command("NON-FISCAL TEXT " + text, nonFiscalOpen);
		}

		public uint CerrarCNF()
		{
			uint result = Command("NON-FISCAL CLOSE", nonFiscalOpen);
			nonFiscalOpen &= result != 0;
			return result;
		}

		public uint ObtenerDatosSerializacion()
		{
			RetornoObtenerDatosSerializacion = new DatosSerializacion { sSerialFiscal = port == 0 ? null : journal.MachineNumber("COM" + port) };
			return port == 0 ? 1u : 0u;
		}

		public uint ObtenerDatosFiscalizacion()
		{
			RetornoObtenerDatosFiscalizacion = new DatosFiscalizacion();
			return port == 0 ? 1u : 0u;
		}

		/// <summary>Document type 0 opens an invoice, 1 a credit note, which takes its number here.</summary>
		public uint AbrirCF(int documentType, string password, string supervisor, string customerName, string taxId, int correlative, string originNumber, string originDate, string originSerial, int copies)
		{
			bool credit = documentType == 1;
			uint result = Command("OPEN " + (credit ? "CREDIT NOTE " : "INVOICE ") + customerName.Trim() + " " + taxId.Trim() + (credit ? " REF " + originNumber + " " + originDate + " " + originSerial.Trim() : ""), !fiscalOpen && !nonFiscalOpen);
			if (result == 0)
			{
				fiscalOpen = true;
				documentNumber = (uint)journal.Next(credit ? "CreditNote" : "Invoice");
				journal.Write((credit ? "CREDIT NOTE #" : "INVOICE #") + documentNumber);
			}
			return result;
		}

		public uint ComentarioCF(string text, int font, int bold, int width, int lines)
		{
			return Command("TEXT " + text, fiscalOpen);
		}

		/// <summary>Quantity and price come in thousandths; kind 0 is a sale, 2 a discount.</summary>
		public uint ItemCF(int kind, string description, string code, uint quantity, string unit, uint price, int taxIndex, string quantityDecimals, string priceDecimals)
		{
			return Command((kind == 2 ? "DISCOUNT " : "ITEM ") + code + " " + quantity / 1000m + " " + unit + " x " + price / 1000m + " TAX " + taxIndex + " " + description, fiscalOpen);
		}

		public uint DescuentoCF(int kind, string description, int hundredthsOfPercent)
		{
			return Command("DISCOUNT " + hundredthsOfPercent / 100m + "% " + description, fiscalOpen);
		}

		public uint SubtotalCF(int print)
		{
			return Command("SUBTOTAL", fiscalOpen);
		}

		/// <summary>The amount comes in cents.</summary>
		public uint PagoCF(int kind, int paymentIndex, string description, uint amount)
		{
			return Command("PAYMENT " + paymentIndex + " " + description + " " + amount / 100m, fiscalOpen);
		}

		public uint InformacionCF()
		{
			RetornoDatosMaestroTransacciones = new DatosMaestroTransacciones { uiNumeroDocumento = documentNumber };
			return port == 0 ? 1u : 0u;
		}

		public uint CerrarCF()
		{
			uint result = Command("CLOSE #" + documentNumber, fiscalOpen);
			fiscalOpen &= result != 0;
			return result;
		}

		public uint ExpulsarPapel()
		{
			return Command("EJECT PAPER", true);
		}

		public uint BusquedaReimpresionMa(int kind, int documentType, uint number)
		{
			return Command("REPRINT TYPE " + documentType + " #" + number, !fiscalOpen && !nonFiscalOpen);
		}

		public uint ReporteX()
		{
			return Command("X REPORT", !fiscalOpen && !nonFiscalOpen);
		}

		public uint ReporteZ()
		{
			uint result = Command("Z REPORT", !fiscalOpen && !nonFiscalOpen);
			if (result == 0)
			{
				journal.Write("Z REPORT #" + journal.Next("Z"));
			}
			return result;
		}
	}
}
