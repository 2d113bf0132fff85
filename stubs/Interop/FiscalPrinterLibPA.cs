// Stand-in for FiscalPrinterLibPA, the HASAR fiscal printer control for Panama (HASAR_PAClass and its enums). The
// device keeps what it is sent in its journal (see FiscalJournal), numbers tickets and credit notes as they close,
// works out the subtotal from the items it was given, and sets its error flags (raising its events) when a command
// comes that its state does not allow.
using System;
using StandIns;

namespace FiscalPrinterLibPA
{
	public enum ModelosDeImpresoras { FiscalPR_IIE, FiscalP1120 }

	public enum DocumentosFiscales { TiqueteFiscal, NotaDeCredito }

	public enum TiposDeIdentificador { AccionRegistrada }

	public enum TiposDeOperacion { Abrir }

	public enum TiposDeCodigoDeBarras { CODE128 }

	public enum MediosDePago { ODS, DIVISA, DESC, A2, DK }

	public enum TiposDeOperacionesMediosDePago { Cerrar }

	public delegate void StatusEventHandler(int flags);

	public class HASAR_PAClass
	{
		private readonly FiscalJournal journal = new FiscalJournal("HASAR");
		private bool started;
		private bool fiscalOpen;
		private bool creditNote;
		private decimal total;

		public event StatusEventHandler ErrorImpresora;
		public event StatusEventHandler ErrorFiscal;
		public event StatusEventHandler ImpresoraNoResponde;

		public int Puerto;
		public ModelosDeImpresoras Modelo;
		public bool DescripcionesLargas;
		public bool HuboErrorFiscal;
		public bool HuboErrorMecanico;
		public bool HuboFaltaPapel;

		public int UltimaFactura
		{
			get { return journal.Last("Invoice"); }
		}

		public int UltimaNotaCredito
		{
			get { return journal.Last("CreditNote"); }
		}

		/// <summary>Journals a command; false (and the flags and events) when the printer is not started or the
		/// fiscal state does not allow it.</summary>
		private bool Command(string text, bool allowed)
		{
			HuboErrorFiscal = HuboErrorMecanico = HuboFaltaPapel = false;
			if (!started)
			{
				HuboErrorMecanico = true;
				if (ErrorImpresora != null) ErrorImpresora(1);
				return false;
			}
			if (!allowed)
			{
				HuboErrorFiscal = true;
				journal.Write("REFUSED " + text);
				if (ErrorFiscal != null) ErrorFiscal(1);
				return false;
			}
			journal.Write(text);
			return true;
		}

		/// <summary>
		/// Any nonzero flags give one fixed message, whereas the real control describes the
		/// particular status bits that are set.
		/// </summary>
		public string DescripcionStatusImpresor(int flags)
		{
			return flags == 0 ? "" : "Impresora fuera de línea";
		}

		public string DescripcionStatusFiscal(int flags)
		{
			return flags == 0 ? "" : "Comando no válido en el estado fiscal actual";
		}

		/// <summary>
		/// Only a port number of zero or below counts as no answer, and no serial port is opened;
		/// the real control fails whenever no printer responds on the given port.
		/// </summary>
		public void Comenzar()
		{
			if (Puerto <= 0)
			{
				if (ImpresoraNoResponde != null) ImpresoraNoResponde(1);
				throw new InvalidOperationException("Impresora no responde en el puerto " + Puerto);
			}
			started = true;
			journal.Write("PORT OPEN COM" + Puerto + " " + Modelo);
		}

		public void Finalizar()
		{
			Command("PORT CLOSE", true);
			started = false;
		}

		public void TratarDeCancelarTodo()
		{
			if (Command(fiscalOpen ? "CANCEL DOCUMENT" : "CANCEL", true))
			{
				fiscalOpen = false;
			}
		}

		public void AbrirGavetaDeDinero()
		{
			Command("DRAWER OPEN", true);
		}

		public void AbrirComprobanteNoFiscal(TiposDeIdentificador kind)
		{
			Command("NON-FISCAL OPEN", !fiscalOpen);
		}

		public void ImprimirTextoNoFiscal(string text)
		{
			Command("NON-FISCAL TEXT " + text, !fiscalOpen);
		}

		public void CerrarComprobanteNoFiscal(TiposDeOperacion operation)
		{
			Command("NON-FISCAL CLOSE", !fiscalOpen);
		}

		public void set_DatosAdicionalesComprador(int line, string text)
		{
			Command("CUSTOMER LINE " + line + " " + text, !fiscalOpen);
		}

		public void ImprimirCodigoDeBarras(TiposDeCodigoDeBarras kind, string data, bool showNumbers)
		{
			Command("BARCODE " + kind + " " + data, true);
		}

		public void AbrirComprobanteFiscal(string name, string taxId, string referenceNumber, string referenceSerial, string referenceDate, string referenceTime, DocumentosFiscales kind)
		{
			if (Command("OPEN " + (kind == DocumentosFiscales.NotaDeCredito ? "CREDIT NOTE" : "INVOICE") + " " + name + " " + taxId + (kind == DocumentosFiscales.NotaDeCredito ? " REF " + referenceNumber + " " + referenceSerial + " " + referenceDate : ""), !fiscalOpen))
			{
				fiscalOpen = true;
				creditNote = kind == DocumentosFiscales.NotaDeCredito;
				total = 0;
			}
		}

		public void ImprimirTextoFiscal(string text)
		{
			Command("TEXT " + text, fiscalOpen);
		}

		public void ImprimirItem(string description, double quantity, double price, double taxRate, string extra)
		{
			if (Command("ITEM " + quantity + " x " + price + " IVA " + taxRate + "% " + description, fiscalOpen))
			{
				total += Math.Round((decimal)quantity * (decimal)price * (1 + (decimal)taxRate / 100), 2);
			}
		}

		public void DescuentoGeneral(string description, double percent, MediosDePago kind)
		{
			if (Command("DISCOUNT " + percent + "% " + description, fiscalOpen))
			{
				total -= Math.Round(total * (decimal)percent / 100, 2);
			}
		}

		/// <summary>Answers the amount to pay, in cents, in the last field.</summary>
		public void Subtotal(ref object p1, ref object p2, ref object p3, ref object p4, ref object p5, ref object p6, ref object p7, ref object p8, ref object p9, ref object p10, ref object p11, ref object p12, ref object p13, ref object amount)
		{
			// The other thirteen fields stay as passed, unlike the real control, which answers the
			// ticket's counts and totals in them.
			if (Command("SUBTOTAL " + total, fiscalOpen))
			{
				amount = (double)Math.Round(total * 100);
			}
		}

		public void ImprimirPago(string description, double amount, TiposDeOperacionesMediosDePago operation, MediosDePago kind)
		{
			Command("PAYMENT " + kind + " " + amount + " " + description, fiscalOpen);
		}

		public void CerrarComprobanteFiscal(TiposDeOperacion operation)
		{
			if (Command("CLOSE", fiscalOpen))
			{
				journal.Write("CLOSE " + (creditNote ? "CREDIT NOTE #" + journal.Next("CreditNote") : "INVOICE #" + journal.Next("Invoice")));
				fiscalOpen = false;
			}
		}

		/// <summary>
		/// None of the 46 fields is filled here, whereas the real control hands back the report's
		/// figures in them.
		/// </summary>
		public void ReporteX(ref object p1, ref object p2, ref object p3, ref object p4, ref object p5, ref object p6, ref object p7, ref object p8, ref object p9, ref object p10, ref object p11, ref object p12, ref object p13, ref object p14, ref object p15, ref object p16, ref object p17, ref object p18, ref object p19, ref object p20, ref object p21, ref object p22, ref object p23, ref object p24, ref object p25, ref object p26, ref object p27, ref object p28, ref object p29, ref object p30, ref object p31, ref object p32, ref object p33, ref object p34, ref object p35, ref object p36, ref object p37, ref object p38, ref object p39, ref object p40, ref object p41, ref object p42, ref object p43, ref object p44, ref object p45, ref object p46)
		{
			Command("X REPORT", !fiscalOpen);
		}

		/// <summary>
		/// Only the first field is set, to the new Z number from the journal counter; the rest stay
		/// as passed, where the real control answers the report's totals in them.
		/// </summary>
		public void ReporteZ(ref object p1, ref object p2, ref object p3, ref object p4, ref object p5, ref object p6, ref object p7, ref object p8, ref object p9, ref object p10, ref object p11, ref object p12, ref object p13, ref object p14, ref object p15, ref object p16, ref object p17, ref object p18, ref object p19, ref object p20, ref object p21, ref object p22, ref object p23, ref object p24, ref object p25, ref object p26, ref object p27, ref object p28, ref object p29, ref object p30, ref object p31, ref object p32, ref object p33, ref object p34, ref object p35, ref object p36, ref object p37, ref object p38, ref object p39, ref object p40, ref object p41, ref object p42, ref object p43, ref object p44, ref object p45, ref object p46)
		{
			if (Command("Z REPORT", !fiscalOpen))
			{
				p1 = journal.Next("Z");
				journal.Write("Z REPORT #" + p1);
			}
		}

		/// <summary>Initialisation data: the 6th field is the registered machine number; the taxpayer's name (1st) and
		/// tax id (4th) are not known to this stand-in and answer empty.</summary>
		public void ObtenerDatosDeInicializacion(ref object name, ref object p2, ref object p3, ref object taxId, ref object p5, ref object machineNumber, ref object p7, ref object p8, ref object p9, ref object p10, ref object p11)
		{
			name = "";
			taxId = "";
			machineNumber = journal.MachineNumber("COM" + Puerto);
		}

		public void Enviar(string command)
		{
			Command("COMMAND " + command, true);
		}
	}
}
