/*
 * Holds two kinds of fiscal printer driver. TfhkaDriverBase adapts FiscalPrinterBase to a
 * TfhkaNet.IF.TfhkaCommon driver that OpenPort builds through the subclass's CreateDriver. The DO,
 * VE and PA subclasses keep a typed reference to that same object to read their own status data,
 * cache it until ResetStatusCache, and set their prefixes and payment codes in ConfigureModel.
 * HasarPrinterDriver derives from ReceiptPrinterBase directly and calls methods on a HASAR_PAClass
 * object instead of sending command strings. Its event handlers and CheckFiscalStatus feed
 * StatusText and StatusOk, which decide each step's result.
 */
using System;
using System.Collections.Generic;
using FiscalPrinterLibPA;

namespace Cynero
{
	internal abstract class TfhkaDriverBase : FiscalPrinterBase
	{
		/// <summary>
		/// Created in OpenPort; the subclasses' typed fields point at this same object.
		/// </summary>
		protected TfhkaNet.IF.TfhkaCommon Driver;

		internal abstract TfhkaNet.IF.TfhkaCommon CreateDriver();

		internal override void Reset()
		{
		}

		/// <summary>
		/// CreateDriver runs first, so the subclass can store its typed reference and any model
		/// code before the port opens.
		/// </summary>
		internal override bool OpenPort(string port)
		{
			this.Driver = this.CreateDriver();
			this.IsOffline = false;
			this.Driver.OpenFpCtrl(port);
			return this.Driver.CheckFPrinter();
		}

		internal override string GetPrinterCode()
		{
			return this.Driver.GetPrinterStatus().PrinterErrorDescription;
		}

		internal override void OpenDrawer()
		{
			this.SendCommand("0");
			this.Driver.CheckDrawer();
		}

		internal override bool SendCommand(string command)
		{
			if (command == "")
			{
				return true;
			}
			return this.Driver.SendCmd(command);
		}

		/// <summary>
		/// When the printer reports an error, waits up to 20 polls 250 ms apart (about 5 seconds)
		/// for the error code to return to 0. It then closes the port whether or not that happened.
		/// </summary>
		internal override void ClosePort()
		{
			int errorCode = this.Driver.GetPrinterStatus().PrinterErrorCode;
			if (errorCode != 0)
			{
				for (int i = 0; i < 20; i++)
				{
					int currentCode = this.Driver.GetPrinterStatus().PrinterErrorCode;
					if (currentCode == 0)
					{
						System.Threading.Thread.Sleep(250);
						break;
					}
					System.Threading.Thread.Sleep(250);
				}
			}
			this.Driver.CloseFpCtrl();
		}
	}

	internal class TfhkaDoDriver : TfhkaDriverBase
	{
		private TfhkaNet.IF.DO.Tfhka DoDriver;

		private TfhkaNet.IF.DO.S1PrinterData DoStatus;

		internal override void OpenDrawer()
		{
			this.SendCommand("0");
			((TfhkaNet.IF.TfhkaCommon)this.DoDriver).CheckDrawer();
		}

		internal override TfhkaNet.IF.TfhkaCommon CreateDriver()
		{
			// ModelCode "0" makes BuildLegacyItemCommand use the plain item layout for every
			// document mode on this model.
			this.ModelCode = "0";
			return this.DoDriver = new TfhkaNet.IF.DO.Tfhka();
		}

		internal override void ResetStatusCache()
		{
			this.DoStatus = null;
		}

		/// <summary>
		/// Both document-number fields return LastFiscalTransactionNumber, so invoices and credit
		/// notes read the same counter.
		/// </summary>
		internal override object ReadStatusField(Cynero.PrintMode field)
		{
			if (this.DoStatus == null)
			{
				this.DoStatus = this.DoDriver.GetS1PrinterData();
			}
			if (field == Cynero.PrintMode.LastCreditNoteNumber)
			{
				return this.DoStatus.LastFiscalTransactionNumber;
			}
			if (field == Cynero.PrintMode.LastInvoiceNumber)
			{
				return this.DoStatus.LastFiscalTransactionNumber;
			}
			if (field == Cynero.PrintMode.MachineNumber)
			{
				return this.DoStatus.RegisteredMachineNumber;
			}
			if (field == Cynero.PrintMode.TaxId)
			{
				return this.DoStatus.RNC;
			}
			return "";
		}

		internal override void ConfigureModel(string printerOption, bool isCreditNote, bool alternateDocument)
		{
			// The fast-food setting picks the last digit of ModelCommand: "PJ3200" when on,
			// "PJ3201" when off. Turning it off also sets SuppressTips.
			bool fastFood = Norletia.MainForm.IsSettingEnabled(Norletia.MainForm.ConfigFastFoodKey);
			if (!fastFood)
			{
				this.SuppressTips = true;
			}
			this.ModelCommand = "PJ320" + (fastFood ? "0" : "1");
			this.RecordPrefix = "iR0";
			this.ReceiptPrefix = "iS0";
			this.TotalPrefix = "iF0";
			this.ItemPrefix = "i0";
			// "F" plus the caller's printer option is sent at the end of PrintHeader.
			this.FiscalHeaderCommand = "F" + printerOption;
			// With tenfold amounts, discounts are sent multiplied by 10 or with a trailing "0".
			this.UsesTenfoldAmounts = true;
			// The credit-note check comes first, so alternateDocument only matters for other
			// documents. Each branch pairs the PreCommand sent at close with the suffix sent
			// before the first item.
			if (isCreditNote)
			{
				this.PreCommand = "3";
				this.PendingSuffix = "/2";
			}
			else if (alternateDocument)
			{
				this.PreCommand = "102";
				this.PendingSuffix = "/1";
			}
			else
			{
				this.PreCommand = "101";
				this.PendingSuffix = "/0";
			}
			// CreditPaymentCode is not set here, so credit payments send whatever it already
			// holds, which is 0 on a new instance.
			this.PostCommand = "199";
			this.UsesAlternateFormat = false;
			this.CashPaymentCode = 1;
			this.CardPaymentCode = 2;
			this.TransferPaymentCode = 3;
			this.CheckPaymentCode = 7;
		}
	}

	internal class TfhkaVeDriver : TfhkaDriverBase
	{
		private TfhkaNet.IF.VE.Tfhka VeDriver;

		private TfhkaNet.IF.VE.S1PrinterData VeStatus;

		internal override TfhkaNet.IF.TfhkaCommon CreateDriver()
		{
			return this.VeDriver = new TfhkaNet.IF.VE.Tfhka();
		}

		internal override void ResetStatusCache()
		{
			this.VeStatus = null;
		}

		internal override object ReadStatusField(Cynero.PrintMode field)
		{
			if (this.VeStatus == null)
			{
				// Makes up to two attempts and ignores exceptions. If both fail, the cache stays
				// null and the next call tries again.
				for (int i = 0; i < 2; i++)
				{
					try
					{
						this.VeStatus = this.VeDriver.GetS1PrinterData();
						if (this.VeStatus != null)
						{
							break;
						}
					}
					catch
					{
					}
				}
			}
			if (field == Cynero.PrintMode.LastCreditNoteNumber)
			{
				return this.VeStatus.LastCreditNoteNumber;
			}
			if (field == Cynero.PrintMode.LastInvoiceNumber)
			{
				return this.VeStatus.LastInvoiceNumber;
			}
			if (field == Cynero.PrintMode.MachineNumber)
			{
				return this.VeStatus.RegisteredMachineNumber;
			}
			if (field == Cynero.PrintMode.TaxId)
			{
				return this.VeStatus.RIF;
			}
			return "";
		}

		internal override void ConfigureModel(string printerOption, bool isCreditNote, bool alternateDocument)
		{
			this.RecordPrefix = "iR0";
			this.ReceiptPrefix = "iS0";
			this.ItemPrefix = "i0";
			this.TotalPrefix = "iF0";
			// Uses the short quantity format. No ModelCommand, FiscalHeaderCommand or
			// CreditPaymentCode is set here, so those keep their prior values.
			this.UsesAlternateFormat = true;
			this.CashPaymentCode = 1;
			this.CardPaymentCode = 7;
			this.TransferPaymentCode = 13;
			this.CheckPaymentCode = 16;
		}
	}

	internal class TfhkaPaDriver : TfhkaDriverBase
	{
		private TfhkaNet.IF.PA.Tfhka PaDriver;

		private TfhkaNet.IF.PA.S1PrinterData PaStatus;

		internal override TfhkaNet.IF.TfhkaCommon CreateDriver()
		{
			return this.PaDriver = new TfhkaNet.IF.PA.Tfhka();
		}

		internal override void ResetStatusCache()
		{
			this.PaStatus = null;
		}

		internal override object ReadStatusField(Cynero.PrintMode field)
		{
			// Uses the same two-attempt load as the VE driver.
			if (this.PaStatus == null)
			{
				for (int i = 0; i < 2; i++)
				{
					try
					{
						this.PaStatus = this.PaDriver.GetS1PrinterData();
						if (this.PaStatus != null)
						{
							break;
						}
					}
					catch
					{
					}
				}
			}
			if (field == Cynero.PrintMode.LastCreditNoteNumber)
			{
				return this.PaStatus.LastCreditNoteNumber;
			}
			if (field == Cynero.PrintMode.LastInvoiceNumber)
			{
				return this.PaStatus.LastInvoiceNumber;
			}
			if (field == Cynero.PrintMode.MachineNumber)
			{
				return this.PaStatus.RegisteredMachineNumber;
			}
			if (field == Cynero.PrintMode.TaxId)
			{
				return this.PaStatus.RUC;
			}
			return "";
		}

		internal override void ConfigureModel(string printerOption, bool isCreditNote, bool alternateDocument)
		{
			// Uses the same prefixes and payment codes as LegacyTfhkaGenericDriver.
			this.RecordPrefix = "jR";
			this.ReceiptPrefix = "jS";
			this.ItemPrefix = "j";
			this.TotalPrefix = "jF";
			this.UsesAlternateFormat = true;
			this.CashPaymentCode = 1;
			this.CardPaymentCode = 5;
			this.TransferPaymentCode = 9;
			this.CheckPaymentCode = 16;
			this.CreditPaymentCode = 12;
		}
	}

	internal class HasarPrinterDriver : ReceiptPrinterBase
	{
		/// <summary>
		/// true drives the PR II E model ("Hasar"), false the 1120. The control's status events add
		/// to StatusText, which GetPrinterCode reports.
		/// </summary>
		internal HasarPrinterDriver(bool modelPrIIE)
		{
			this.HasarDriver = new FiscalPrinterLibPA.HASAR_PAClass();
			this.PrinterModel = modelPrIIE ? ModelosDeImpresoras.FiscalPR_IIE : ModelosDeImpresoras.FiscalP1120;
			this.HasarDriver.ErrorImpresora += this.OnPrinterStatus;
			this.HasarDriver.ErrorFiscal += this.OnFiscalStatus;
			this.HasarDriver.ImpresoraNoResponde += this.OnNoResponse;
		}

		internal override void Reset()
		{
		}

		internal override void OpenDrawer()
		{
			this.HasarDriver.AbrirGavetaDeDinero();
		}

		internal override string GetTaxRateLabel(int index)
		{
			return "";
		}

		internal override bool IsBuffered()
		{
			// Asks the control to cancel whatever is open and always reports true. IsReady calls
			// it after starting the connection.
			this.HasarDriver.TratarDeCancelarTodo();
			return true;
		}

		private void OnPrinterStatus(int code)
		{
			this.StatusText = this.StatusText + this.HasarDriver.DescripcionStatusImpresor(code) + "; ";
			this.StatusOk = false;
		}

		private void OnFiscalStatus(int code)
		{
			this.StatusText = this.StatusText + this.HasarDriver.DescripcionStatusFiscal(code) + "; ";
			this.StatusOk = false;
		}

		private void OnNoResponse(int code)
		{
			this.StatusText += "Impresora No Responde; ";
			this.StatusOk = false;
		}

		internal override string GetPrinterCode()
		{
			return this.StatusText;
		}

		internal override bool OpenPrinter2()
		{
			this.HasarDriver.AbrirComprobanteNoFiscal(TiposDeIdentificador.AccionRegistrada);
			return true;
		}

		internal override void ForwardLine(string text)
		{
			this.HasarDriver.ImprimirTextoNoFiscal(text);
		}

		internal override void PrintDocument()
		{
			this.HasarDriver.CerrarComprobanteNoFiscal(TiposDeOperacion.Abrir);
		}

		internal override bool IsReady(string port)
		{
			bool result;
			try
			{
				ushort portNumber = 0;
				// The port name has "COM" removed and is parsed as a number; a name that does not
				// parse leaves port 0. Any exception while starting makes the method return false.
				ushort.TryParse(port.Replace("COM", ""), out portNumber);
				this.HasarDriver.Puerto = (int)portNumber;
				this.HasarDriver.Modelo = this.PrinterModel;
				this.HasarDriver.Comenzar();
				this.IsBuffered();
				result = true;
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		internal override string GetSerialNumber()
		{
			object unused = null;
			object value = null;
			// The serial number is the sixth by-reference output of ObtenerDatosDeInicializacion;
			// the other outputs are discarded.
			this.HasarDriver.ObtenerDatosDeInicializacion(ref unused, ref unused, ref unused, ref unused, ref unused, ref value, ref unused, ref unused, ref unused, ref unused, ref unused);
			return (string)value;
		}

		internal override bool PrintHeader(string customerName, string customerId, string extraInfo, string referenceNumber, DateTime referenceDate, string referenceSerial, string printerOption, bool openDrawer, bool alternateDocument)
		{
			if (openDrawer)
			{
				// Drawer failures are swallowed so the document still opens.
				try
				{
					this.OpenDrawer();
				}
				catch
				{
				}
			}
			this.SkipZeroLines = true;
			// StatusOk is reset for this document, while StatusText keeps its earlier contents.
			this.StatusOk = true;
			DocumentosFiscales documentosFiscales;
			if (this.Mode == ReceiptPrinterBase.PrintMode.CreditNote)
			{
				documentosFiscales = DocumentosFiscales.NotaDeCredito;
			}
			else
			{
				documentosFiscales = DocumentosFiscales.TiqueteFiscal;
			}
			int lineIndex = 1;
			// PrintLines are joined with "; " and cut into 45-character chunks, which fill
			// buyer-data slots 1 to 5. The break at 6 stops after the fifth, so 8 chunks still
			// fill only five slots.
			foreach (string chunk in FenviNia.AppHelpers.SplitIntoChunks(FenviNia.AppHelpers.JoinWith(this.PrintLines, "; "), 45))
			{
				this.HasarDriver.set_DatosAdicionalesComprador(lineIndex++, chunk);
				if (lineIndex == 6)
				{
					break;
				}
			}
			// An odd-length barcode gets a leading "0" to make its length even, so "12345" becomes
			// "012345". Anything longer than 32 characters after that is dropped. The barcode is
			// printed before the fiscal document is opened.
			if (this.BarcodeData.Length % 2 == 1)
			{
				this.BarcodeData = "0" + this.BarcodeData;
			}
			if (this.BarcodeData.Length > 32)
			{
				this.BarcodeData = "";
			}
			if (this.BarcodeData != "")
			{
				this.HasarDriver.ImprimirCodigoDeBarras(TiposDeCodigoDeBarras.CODE128, this.BarcodeData, Norletia.MainForm.IsSettingEnabled("showCBNumbers"));
			}
			// The reference date is passed twice, once formatted as dd/MM/yyyy and once as HH:mm.
			this.HasarDriver.AbrirComprobanteFiscal(customerName, customerId, referenceNumber, referenceSerial, referenceDate.ToString("dd/MM/yyyy"), referenceDate.ToString("HH:mm"), documentosFiscales);
			this.HasarDriver.DescripcionesLargas = true;
			this.LastMessage = "";
			return this.CheckFiscalStatus();
		}

		/// <summary>
		/// Free text lines are dropped by this driver; item text is folded into PrintItem instead.
		/// </summary>
		internal override void WriteLine(string text)
		{
		}

		internal override bool PrintItem(string code, string[] descriptionLines, List<string> serialNumbers, decimal unitPrice, decimal discount, decimal quantity, string unit, decimal taxRate, string note)
		{
			this.HasarDriver.DescripcionesLargas = true;
			for (int i = 2; i < 10; i++)
			{
				if (!FenviNia.AppHelpers.IsNullOrEmpty(descriptionLines[i]))
				{
					descriptionLines[1] = descriptionLines[1] + descriptionLines[i];
				}
			}
			if (serialNumbers.Count != 0)
			{
				descriptionLines[1] = descriptionLines[1] + "SERIES: ";
				foreach (string serial in serialNumbers)
				{
					descriptionLines[1] = descriptionLines[1] + serial + ";";
				}
			}
			if (discount != 0m)
			{
				descriptionLines[1] = descriptionLines[1] + "DESCUENTO: " + Iris.ReportService.FormatMoney(discount);
			}
			// lineCount starts at 1 and the loop stops when it reaches 5, so at most four
			// 36-character chunks are printed as fiscal text before the item.
			int lineCount = 1;
			if (this.HasarDriver.Modelo == ModelosDeImpresoras.FiscalPR_IIE)
			{
				// The unit price sent is unitPrice minus the discount per unit, rounded to 4
				// places: 10 with a discount of 2 over 4 units gives 9.5. quantity must be
				// non-zero, because decimal division by zero throws.
				this.HasarDriver.ImprimirItem(descriptionLines[1], (double)quantity, (double)Math.Round(unitPrice - discount / quantity, 4), (double)taxRate, null);
			}
			else
			{
				foreach (string chunk in FenviNia.AppHelpers.SplitIntoChunks(descriptionLines[1], 36))
				{
					this.HasarDriver.ImprimirTextoFiscal(chunk);
					lineCount++;
					if (lineCount == 5)
					{
						break;
					}
				}
				// On the other model, the item line carries the code as its description, since the
				// text was already printed above.
				this.HasarDriver.ImprimirItem(code, (double)quantity, (double)Math.Round(unitPrice - discount / quantity, 4), (double)taxRate, "");
			}
			return this.CheckFiscalStatus();
		}

		internal override decimal WriteTotals(decimal discount, decimal subtotal, decimal taxAmount, decimal total, bool roundTotal, decimal paidAmount)
		{
			object unused = null;
			object netTotal = 0;
			if (discount != 0m)
			{
				// The total discount is sent as a percentage of the pre-discount subtotal: a
				// discount of 10 with subtotal 90 gives 100 × 10 / 100 = 10.
				this.HasarDriver.DescuentoGeneral("DESCUENTO", (double)(100m * (discount / (subtotal + discount))), MediosDePago.ODS);
			}
			// Only the last by-reference output, the net total, is kept. On the FiscalPR_IIE model
			// it is divided by 100, so 12345 becomes 123.45; the other model returns 0.
			this.HasarDriver.Subtotal(ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref netTotal);
			decimal result;
			if (this.HasarDriver.Modelo == ModelosDeImpresoras.FiscalPR_IIE)
			{
				result = (decimal)((double)netTotal / 100.0);
			}
			else
			{
				result = 0m;
			}
			return result;
		}

		internal override bool AddPayment(ReceiptPrinterBase.PaymentMethod method, string description, decimal amount)
		{
			// Cash, and any method not listed, keeps ODS. The method always returns true.
			MediosDePago medios = MediosDePago.ODS;
			if (method == ReceiptPrinterBase.PaymentMethod.Card)
			{
				medios = MediosDePago.DIVISA;
			}
			if (method == ReceiptPrinterBase.PaymentMethod.Transfer)
			{
				medios = MediosDePago.DESC;
			}
			if (method == ReceiptPrinterBase.PaymentMethod.Check)
			{
				medios = MediosDePago.A2;
			}
			if (method == ReceiptPrinterBase.PaymentMethod.Credit)
			{
				medios = MediosDePago.DK;
			}
			this.HasarDriver.ImprimirPago(description, (double)amount, TiposDeOperacionesMediosDePago.Cerrar, medios);
			return true;
		}

		internal override bool CloseDocument()
		{
			// After closing, invoices read UltimaFactura, and every other mode reads
			// UltimaNotaCredito.
			this.HasarDriver.CerrarComprobanteFiscal(TiposDeOperacion.Abrir);
			if (this.Mode == ReceiptPrinterBase.PrintMode.Invoice)
			{
				this.InvoiceNumber = string.Concat(this.HasarDriver.UltimaFactura);
			}
			else
			{
				this.InvoiceNumber = string.Concat(this.HasarDriver.UltimaNotaCredito);
			}
			return true;
		}

		internal override bool EjectPaper()
		{
			return this.CheckFiscalStatus();
		}

		/// <summary>
		/// Appends a text for each error flag the control reports. It succeeds only when no flag is
		/// set and no status event has cleared StatusOk since PrintHeader.
		/// </summary>
		internal bool CheckFiscalStatus()
		{
			if (this.HasarDriver.HuboErrorFiscal)
			{
				this.StatusText += "Error Fiscal; ";
			}
			if (this.HasarDriver.HuboErrorMecanico)
			{
				this.StatusText += "Error Mecánico; ";
			}
			if (this.HasarDriver.HuboFaltaPapel)
			{
				this.StatusText += "Falta Papel; ";
			}
			return !this.HasarDriver.HuboErrorFiscal && !this.HasarDriver.HuboErrorMecanico && !this.HasarDriver.HuboFaltaPapel && this.StatusOk;
		}

		internal override bool ReprintDocument(ReceiptPrinterBase.PrintMode mode, string number)
		{
			// Sends nothing to the printer; it only shows the message and reports the status.
			FenviNia.AppHelpers.ShowOrDeferMessage("", true);
			return this.CheckFiscalStatus();
		}

		internal override bool ClosePrinter()
		{
			this.HasarDriver.Finalizar();
			return this.CheckFiscalStatus();
		}

		internal override bool SupportsCut()
		{
			object unused = null;
			// Runs the control's X report, discards every output, and reports the status.
			this.HasarDriver.ReporteX(ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused);
			return this.CheckFiscalStatus();
		}

		internal override bool SupportsBarcode()
		{
			object unused = null;
			// Runs the control's Z report, discards every output, and reports the status.
			this.HasarDriver.ReporteZ(ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused);
			return this.CheckFiscalStatus();
		}

		internal override string GetTrailerText()
		{
			object unused = null;
			object value = null;
			// Returns the first output of ObtenerDatosDeInicializacion.
			this.HasarDriver.ObtenerDatosDeInicializacion(ref value, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused);
			return (string)value;
		}

		internal override string GetSubtitle()
		{
			object unused = null;
			object value = null;
			// Returns the fourth output of ObtenerDatosDeInicializacion.
			this.HasarDriver.ObtenerDatosDeInicializacion(ref unused, ref unused, ref unused, ref value, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused, ref unused);
			return (string)value;
		}

		internal FiscalPrinterLibPA.HASAR_PAClass HasarDriver;

		private ModelosDeImpresoras PrinterModel;

		/// <summary>
		/// False on a new instance, so status checks report failure until PrintHeader sets it to
		/// true.
		/// </summary>
		private bool StatusOk;

		/// <summary>
		/// Starts as null. String concatenation treats null as empty, so the first event's text
		/// stands alone.
		/// </summary>
		private string StatusText;

		private string LastMessage;
	}
}
