/*
 * Prints sales documents through a native report library after their pending database work has
 * run. The constructor stores the document, raises the static IsPrinting flag and runs
 * printerThread either inline or on a new STA thread. printerThread chooses a report format from
 * configuration flags, gets a document number for unlocked documents, flushes PendingSqlCache,
 * then calls PrintDoc once per copy for the matching document type. IsPrinting and WaitForSubmit
 * are static, so they are shared by every instance; printerThread clears them only when it
 * finishes.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using Norletia;
using FenviNia;

namespace App.Invoicing
{
    class ReportPrinter
    {
        private OrderDocument DocCur;
        internal static bool IsPrinting;
        internal static bool WaitForSubmit;

        [DllImport("prnReports.dll", CharSet = CharSet.Ansi)]
        public static extern int ImprimirRPT(string CnxST, string sIsGenRep,
                                                    string sFormatName,
                                                    string sPrinter,
                                                    string sCopy,
                                                    string sfldnames, string sfldvalues, string sOperadores, string sDevice);

        [DllImport("prnReports.dll", CharSet = CharSet.Ansi)]
        public static extern string VerificarUsuario(string sConecction, string User);

        [DllImport("prnReports.dll", CharSet = CharSet.Ansi)]
        public static extern string VerificarDatos(string sConecction);

        private static bool actualizaDatos(OrderDocument m_F, string format)
        {
            return true;
        }
        private void Protocolo(OrderDocument m_F)
        {
        }
        private void MontoPorMedio(OrderDocument m_F)
        {
           
        }

        /// <summary>
        /// When _forceThread is false the whole print runs on the caller's thread, so the
        /// constructor returns only after printing is done.
        /// </summary>
        internal ReportPrinter(OrderDocument F, bool _waitForSubmit, bool _forceThread)
        {
            this.DocCur = F;
            IsPrinting = true;
            WaitForSubmit = _waitForSubmit;
            if (_forceThread)
            {
                Thread th = new Thread(printerThread);
                // este comando hace que el thread se comporte como un objeto de UI en lugar de un thread
                //de asincronizacion de uso generico
                th.SetApartmentState(ApartmentState.STA);
                th.Start();
            }
            else
                printerThread();
        }

        private void printerThread()
        {
            OrderDocument F = DocCur;
            AppHelpers.DeferMessages = true;
            AppHelpers.UseDotDecimalCulture();
            string format = "";
            // A format is chosen only when configuration enables it. The invoice flag covers
            // documents whose prefixSuffix is not FactPV, and the FactBoleta flag covers FactPV
            // ones. An empty format later skips the A and B reports.
            if (ConfigForm.GetFlag("saintFmtFactura") == true)
                if (F.prefixSuffix != "FactPV")
                    format = "Factura";

            if ((ConfigForm.GetFlag("saintFmtFactBoleta") == true) && (F.prefixSuffix == "FactPV"))
                format = "Factura";
            string Tipo;
            //No guart Correlativo para cortes
            if (F.isLocked == true) //Adelanto
            {
                if (ConfigForm.GetFlag("saintFmtCorteCta") == false) //Si existe el Formato de Saint para el corte, no se emite el formato antiguo
                {
                    Protocolo(F);
                }
            }
            else
            {
                Tipo = F.GetPrinterName();
                // A number is fetched when none is loaded or blh() returns false. The assignment
                // inside the condition stores the result in docLoaded. An empty result is only
                // logged, and the document stays without a number.
                if (F.docLoaded == "" || (F.blh() == false))
                {
                    if ((F.docLoaded = PendingSqlCache.FetchCorrelative(Tipo)) == "")
                        AppHelpers.AppendTimelineEntry("No se pudo obtener Correlativo Tipo " + Tipo);
                }
                if (F.docLoaded != "")
                {
                    F.paymentBook.bwb(F.codeType, F.docLoaded);
                    PendingSqlCache.MarkQuerySet(F.docLoaded);
                }

                // A false result sets isNewDoc to false, which skips every report below. Otherwise
                // an END entry is queued before MontoPorMedio runs.
                if (actualizaDatos(F, format) == false)
                {
                    F.isNewDoc = false;
                }
                else
                {
                    PendingSqlCache.Enqueue("END", false);
                    MontoPorMedio(F);
                }
            }
            // Pending SQL runs for locked and unlocked documents alike, and always before any
            // report prints. The second argument is false only for prepaid documents.
            PendingSqlCache.ExecutePending(F.environment.bdt, (F.IsPrepaidType() == false));

            if (F.isNewDoc)
            {
                if (F.isLocked == false)
                {
                    if (format != "")
                    {
                        if (F.codeType == "A")
                        {
                            // For FactPV documents the format becomes Boleta, and the FactBoleta
                            // settings supply the copy count and the printer.
                            if (F.prefixSuffix == "FactPV")
                                format = "Boleta";
                            // The loop runs from 0 through the configured copy count inclusive, so
                            // a setting of 1 prints twice and 0 prints once. Each call asks the
                            // library for a single copy.
                            for (int i = 0; i <= ConfigForm.GetIntSetting(((F.prefixSuffix == "FactPV") ? "saintFmtFactBoleta" : "saintFmtFactura")+"Copias"); i++)
                                PrintDoc(format, F.docLoaded, "A", F.prefixSuffix == "FactPV", (F.prefixSuffix == "FactPV")?ConfigForm.sd("saintFmtFactBoletaPrinter"):ConfigForm.sd("saintFmtFacturaPrinter"));
                        }

                        if (F.codeType == "B")
                            for (int i = 0; i <= ConfigForm.GetIntSetting("saintFmtFacturaCopias"); i++)
                                PrintDoc("Devolucion factura", F.docLoaded, "B", false, ConfigForm.sd("saintFmtFacturaPrinter"));
                    }

                    if ((ConfigForm.GetFlag("saintFmtPedido") == true) && (F.codeType == "E"))
                        for (int i = 0; i <= ConfigForm.GetIntSetting("saintFmtPedidoCopias"); i++)
                            PrintDoc("Pedido", F.docLoaded, "E", false, ConfigForm.sd("saintFmtPedidoPrinter"));

                    if ((ConfigForm.GetFlag("saintFmtPresupuesto") == true) && (F.codeType == "F"))
                        for (int i = 0; i <= ConfigForm.GetIntSetting("saintFmtPresupuestoCopias"); i++)
                            PrintDoc("Presupuesto", F.docLoaded, "F", false, ConfigForm.sd("saintFmtPresupuestoPrinter"));
                }
                else if (F.isPrinted == false && ConfigForm.GetFlag("saintFmtCorteCta") == true && F.codeType == "A")
                    for (int i = 0; i <= ConfigForm.GetIntSetting("saintFmtCorteCtaCopias"); i++) // El formato anterior de Corte en cuenta se ponía en el E, en secuencia
                        PrintDoc("Corte Cta", F.docLoaded, "E", false, ConfigForm.sd("saintFmtCorteCtaPrinter"));
            }

            NorletiaCur.ReleaseThreadPointer();

            // The flags are reset last, after the thread pointer is released, so code waiting on
            // IsPrinting resumes only once all printing has finished.
            IsPrinting = false;
            WaitForSubmit = false;
            AppHelpers.DeferMessages = false;

        }

        /// <summary>
        /// Filters the report on Tipofac = TipoDocumento and NumeroD = Numero. GenRep is "0", or
        /// "2" for a boleta, and the device is Screen when preview is enabled. Any exception is
        /// shown or deferred as a message and is not propagated.
        /// </summary>
        private void PrintDoc(string Tipo, string Numero, string TipoDocumento, bool EsBoleta, string impresora)
        {
            try 
            {
                string ConnString = ConfigForm.sd("ConnectionString");
                string GenRep = EsBoleta == false ? "0" : "2";
                string Formato = Tipo;
                string Device = impresora;
                string Copias = "1";
                string FldNames = "Tipofac,NumeroD";
                // Single quotes in the number are doubled, and a null number becomes empty. For
                // example, type A with number 12'3 gives 'A','12''3'.
                string FldValues = "'" + TipoDocumento + "','" + (Numero ?? "").Replace("'", "''") + "'";
                string Operadores = "=";

                ImprimirRPT(ConnString, GenRep, Formato, Device, Copias, FldNames, FldValues, Operadores,
                                ConfigForm.GetFlag("saintFmtPreview") == true ? "Screen" : "Printer");
            }
            catch(Exception pEx)
            {
                AppHelpers.ShowOrDeferMessage("Error al imprimir reporte Saint: " + pEx.Message,true);
            }
        }
    }
}
