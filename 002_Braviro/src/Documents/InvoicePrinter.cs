/*
 * Runs the print sequence for a finished order document, either on the calling thread or on a new
 * STA thread. The static isPrinting and waitForSubmit flags are set when the constructor runs and
 * cleared at the end of Run. For an open document, Run gets a correlative number, stamps it on the
 * template and the pending query set, and prints the fiscal invoice. It then enqueues "END" and
 * flushes the pending queries. After that, it prints any Saint-format reports enabled in settings
 * through the native ImprimirRPT call. Closed documents skip the correlative and fiscal steps and
 * go through the account-cut path instead.
 */
using System;
using System.Runtime.InteropServices;   // necesario para acceder a DLL
using System.Windows.Forms;
using System.Threading;


using Cynero;
using FenviNia;


namespace Documents
{
	class InvoicePrinter
	{
		OrderDocument document;

		/// <summary>
		/// Static, so it is shared by every instance. The constructor sets it true before Run
		/// starts, and Run resets it as its last steps.
		/// </summary>
		internal static bool isPrinting = false;
		internal static bool waitForSubmit = false;

		/// <summary>
		/// The report filter is passed as text: a comma-separated list of field names, a matching
		/// list of quoted values, and an operator.
		/// </summary>
		[DllImport("prnReports.dll", CharSet = CharSet.Ansi)]
		public static extern int ImprimirRPT(String CnxST, String sIsGenRep, String sFormatName, String sPrinter, String sCopy, String sfldnames, String sfldvalues, String sOperadores, String sDevice);

		[DllImport("prnReports.dll", CharSet = CharSet.Ansi)]
		public static extern String VerificarUsuario(String sConecction, String User);

		[DllImport("prnReports.dll", CharSet = CharSet.Ansi)]
		public static extern String VerificarDatos(String sConecction);

		/// <summary>
		/// In compact mode only the printer configuration is printed. A cancelled document prints
		/// its printer configuration and then still goes on to the pre-account print.
		/// </summary>
		void PrintAccountCut(OrderDocument doc)
		{
			if (Iris.ReportService.IsCompactMode)
			{
				doc.Config.PrintPrinters();
				return;
			}

			if (doc.IsCancelled)
				doc.Config.PrintPrinters();

			FiscalPrinter.PrintPreAccount(doc);
		}

		/// <summary>
		/// Null-guarded because Run calls this for every open document after a successful fiscal
		/// print.
		/// </summary>
		void CloseConfig(OrderDocument doc)
		{
			if (doc.Config != null)
				doc.Config.PrintPrinters();
		}

		/// <summary>
		/// Returns true both when printing is skipped and when it succeeds. It returns false only
		/// when FiscalPrinter.PrintInvoice fails.
		/// </summary>
		static bool PrintFiscal(OrderDocument doc, string reportName)
		{
			// A report name is set for a non-sales document, so the Saint report takes the place
			// of the fiscal invoice.
			if (reportName != "" && !doc.IsSalesKind())
				return true;

			if (doc.IsSalesKind() && doc.HeldAmount <= 0)
				return true;

			if (doc.BalanceDue == 0 && !doc.IsPrintable)
				return true;

			if (!FiscalPrinter.PrintInvoice(doc))
			{
				// On failure the message is shown or deferred, and the last pending query set is
				// dropped, so those queries are not flushed with the document.
				AppHelpers.ShowOrDeferMessage("", true);
				PendingQueryCache.RemoveLastSet();
				return false;
			}

			if (doc.HeldAmount > 0)
			{
				// A held amount gets a second fiscal print after a three-second pause. The result
				// of that second print is not checked.
				Thread.Sleep(3 * 1000);
				FiscalPrinter.PrintInvoice(doc);
			}

			return true;
		}

		/// <summary>
		/// With runInThread false, Run executes inline and blocks the caller until printing ends.
		/// The worker thread is set to STA so that Windows Forms calls can run on it.
		/// </summary>
		internal InvoicePrinter(OrderDocument doc, bool _waitForSubmit, bool runInThread)
		{
			this.document = doc;
			isPrinting = true;
			waitForSubmit = _waitForSubmit;

			if (runInThread)
			{
				Thread thread = new Thread(new ThreadStart(Run));
				thread.SetApartmentState(ApartmentState.STA);
				thread.Start();
			}
			else
			{
				Run();
			}
		}

		void Run()
		{
			// Declarar variables locales
			OrderDocument curDoc = this.document;
			// Messages raised while printing are deferred rather than shown; this is turned back
			// off at the end of Run.
			AppHelpers.DeferMessages = true;

			AppHelpers.SetInvariantCulture();

			// Facturas / NC / Devoluciones 
			// determina e imprime repostes

			string reportName = "";

			// Imprimi Boleta/Factura si fue indicado en prefs
			if (Norletia.MainForm.IsSettingEnabled("saintFmtFactura")
				&& curDoc.PrintSuffix != "FactPV")
				reportName = "Factura";

			// The two settings checks test opposite values of PrintSuffix, so at most one of them
			// applies to a given document.
			if (Norletia.MainForm.IsSettingEnabled("saintFmtFactBoleta")
				&& curDoc.PrintSuffix == "FactPV")
				reportName = "Factura";

			// For a closed document, the account cut is printed here only when the Saint "Corte
			// Cta" report is disabled. Otherwise the Saint report is printed further down.
			if (curDoc.IsClosed)
			{
				if (!Norletia.MainForm.IsSettingEnabled("saintFmtCorteCta"))
					PrintAccountCut(curDoc);
			}
			else
			{
				// Obtiene tipo de correlativo
				string ss = curDoc.GetPrinterName();

				// Si es un reimpresion no vuelve a generar correlativo
				if (curDoc.LoadedDocument == "" || !curDoc.IsTicketKind())
					if ((curDoc.LoadedDocument = PendingQueryCache.LoadCorrelative(ss)) == "")
						AppHelpers.LogToTimeline("No se pudo obtener Correlativo Tipo " + ss);

				// When no correlative could be obtained, the template and the query set are left
				// unnamed, but fiscal printing still goes ahead.
				if (curDoc.LoadedDocument != "")
				{
					curDoc.Template.SetDocumentPrefix(curDoc.CodeType, curDoc.LoadedDocument);
					PendingQueryCache.NameCurrentSet(curDoc.LoadedDocument);
				}

				// A failed fiscal print marks the document inactive, which skips every report
				// below. The pending flush still runs.
				if (!PrintFiscal(curDoc, reportName))
				{
					curDoc.IsActive = false;
				}
				else
				{
					// Finalizar la transaccion
					PendingQueryCache.Enqueue("END", false);

					CloseConfig(curDoc);
				}

			}

			// Runs for both closed and open documents.
			PendingQueryCache.FlushPending(curDoc.Context.Payments, !curDoc.IsSalesKind());

			if (curDoc.IsActive)
				if (curDoc.IsClosed == false)
				{
					if (reportName != "")
					{
						if (curDoc.CodeType == "A")
						{
							if (curDoc.PrintSuffix == "FactPV") reportName = "Boleta";

							// The loop runs copies + 1 times. A setting of 0 prints once, and a
							// setting of 2 prints three times. FactPV documents switch to the
							// "Boleta" report, with boleta format flag "2" and the boleta printer.
							for (int j = 0; j <= Norletia.MainForm.ReadIntSettingOrZero((curDoc.PrintSuffix == "FactPV" ? "saintFmtFactBoleta" : "saintFmtFactura") + "Copias"); j++)
								PrintSaintReport(reportName, curDoc.LoadedDocument, "A", curDoc.PrintSuffix == "FactPV",
									curDoc.PrintSuffix == "FactPV" ? Norletia.MainForm.ReadConfigValue("saintFmtFactBoletaPrinter") : Norletia.MainForm.ReadConfigValue("saintFmtFacturaPrinter"));
						}

						// Returns (type "B") reuse the invoice copy count and invoice printer.
						if (curDoc.CodeType == "B")
						{
							for (int j = 0; j <= Norletia.MainForm.ReadIntSettingOrZero("saintFmtFacturaCopias"); j++)
								PrintSaintReport("Devolucion factura", curDoc.LoadedDocument, "B", false,
									Norletia.MainForm.ReadConfigValue("saintFmtFacturaPrinter"));
						}
					}

					if (Norletia.MainForm.IsSettingEnabled("saintFmtPedido")
						&& curDoc.CodeType == "E")
						for (int j = 0; j <= Norletia.MainForm.ReadIntSettingOrZero("saintFmtPedidoCopias"); j++)
							PrintSaintReport("Pedido", curDoc.LoadedDocument, "E", false, Norletia.MainForm.ReadConfigValue("saintFmtPedidoPrinter"));

					if (Norletia.MainForm.IsSettingEnabled("saintFmtPresupuesto")
						&& curDoc.CodeType == "F")
						for (int j = 0; j <= Norletia.MainForm.ReadIntSettingOrZero("saintFmtPresupuestoCopias"); j++)
							PrintSaintReport("Presupuesto", curDoc.LoadedDocument, "F", false, Norletia.MainForm.ReadConfigValue("saintFmtPresupuestoPrinter"));
				}
				else
				{
					// The account cut report is printed only for closed, non-cancelled type "A"
					// documents, and it passes "E" as the document type in the filter.
					if (curDoc.IsCancelled == false)
						if (Norletia.MainForm.IsSettingEnabled("saintFmtCorteCta") && curDoc.CodeType == "A")
							for (int j = 0; j <= Norletia.MainForm.ReadIntSettingOrZero("saintFmtCorteCtaCopias"); j++)
								PrintSaintReport("Corte Cta", curDoc.LoadedDocument, "E", false, Norletia.MainForm.ReadConfigValue("saintFmtCorteCtaPrinter"));
				}

			Norletia.NorletiaCur.ReleaseThreadPointer();
			isPrinting = false;
			waitForSubmit = false;
			AppHelpers.DeferMessages = false;

		}

		/// <summary>
		/// Prints one copy per call. Single quotes in the document number are doubled, so O'1 with
		/// type A becomes the value list 'A','O''1'. A null number is treated as empty. The output
		/// goes to "Screen" when preview is enabled. Any exception is reported as a message instead
		/// of being thrown.
		/// </summary>
		void PrintSaintReport(string reportName, string docNum, string docType, bool boletaFormat, string printerName)
		{
			try
			{
				ImprimirRPT(Norletia.MainForm.ReadConfigValue("ConnectionString"), boletaFormat ? "2" : "0", reportName, printerName, "1", 
					"Tipofac,NumeroD", "'" + docType + "','" + (docNum ?? "").Replace("'", "''") + "'", "=", 
					Norletia.MainForm.IsSettingEnabled("saintFmtPreview") ? "Screen" : "Printer");
			}
			catch (System.Exception ex)
			{
				AppHelpers.ShowOrDeferMessage("Error al imprimir reporte Saint: " + ex.Message, true);
			}
		}
	}
}
