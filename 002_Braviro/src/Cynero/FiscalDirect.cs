/*
 * Adapts four fiscal receipt printer drivers (ZekaFPClass, the static BemaFI32 calls, VmaxComClass
 * and the AxVMAX ActiveX control) to the same set of ReceiptPrinterBase overrides. A caller opens
 * the connection with IsReady(port), opens a fiscal document with PrintHeader, sends items through
 * PrintItem and extra text through WriteLine, then calls WriteTotals, AddPayment and
 * CloseDocument, which stores the device's document number in InvoiceNumber. Separate non-fiscal
 * text goes through OpenPrinter2, ForwardLine and PrintDocument. The inherited Mode picks invoice
 * or credit-note handling, and each class turns its driver's status (errorCode 0, result 1,
 * V_EXITO, or a bool) into the returned bool. Some classes keep state between calls, so the call
 * order matters.
 */
using ZFPCOMLib;
using System.Collections.Generic;
using FiscalPrinterBematech;
using System;
using VmaxCom;

namespace Cynero
{

/// <summary>
/// Every override is a thin wrapper on one ZekaFPClass instance; success is judged afterwards from
/// the driver's errorCode, which the driver keeps from its last call.
/// </summary>
class ZekaPrinter
    :ReceiptPrinterBase
{
    ZekaFPClass printer;

    internal override void Reset()
    {
        
    }



    internal override void OpenDrawer()
    {
        printer.OpenTill();
    }

    internal override string GetPrinterCode()
    {
        return "";
    }

    internal ZekaPrinter()
    {
        printer = new ZekaFPClass();
    }

    internal override bool IsBuffered()
    {
        // Sends TerminateBon(0) and reports whether the driver's errorCode is 0 afterwards.
        printer.TerminateBon(0);
        return printer.errorCode == 0;
    }

    internal override bool OpenPrinter2()
    {
        // Opens text with OpenBon(1, "0000"); ForwardLine then prints through PrintText and
        // PrintDocument closes it with CloseBon.
        printer.OpenBon(1, "0000");
        return printer.errorCode == 0;
    }

    internal override void ForwardLine(string text)
    {
        printer.PrintText(text, 0);
    }

    internal override void PrintDocument()
    {
        printer.CloseBon();
    }

    internal override bool IsReady(string port)
    {
        // "COM3" becomes 3; a port string whose remainder isn't a number throws FormatException
        // before any driver call.
        ushort portNumber = ushort.Parse(port.Replace("COM", ""));
        printer.Setup(portNumber, 115200, 1, 1000);
        printer.OpenSerialPort();
        // Reading the factory number serves as the connection probe: the port counts as ready only
        // when that query leaves errorCode at 0.
        printer.GetFactoryNumber();
        return printer.errorCode == 0;
    }

    internal override string GetSerialNumber()
    {
        printer.GetFactoryNumber();
        // The number is requested twice, and the value returned by the second request is what the
        // method returns.
        return printer.GetFactoryNumber();

    }

    internal override bool PrintHeader(string customerName, string taxId, string taxIdSuffix, string originNumber, System.DateTime originDate, string originSerial, string address, bool openDrawer, bool copy)
    {
        if (openDrawer)
        {
            printer.OpenTillEx((sbyte)1);

        }

        string day1 = "";

        byte tipodoc;
        tipodoc = 1;
        if (Mode == PrintMode.CreditNote)
        {
            // Type 2 is used for credit notes and type 1 for everything else; only credit notes
            // pass an origin number and date.
            tipodoc = 02;

            // A year above 3000 has 2000 subtracted before formatting, so 3125 becomes 1125.
            if (originDate.Year > 3000)
            {
                originDate = new DateTime(originDate.Year - 2000, originDate.Month, originDate.Day);
            }


            day1 = originDate.ToString("dd-MM-yyyy");
        }
        else
        {
            originNumber = "";
        }

        // Worked cases: taxId "12" with suffix "5" gives "000-5"; its third character from the end
        // is '0', so "-00" is appended to make "000-5-00", which is then padded to width 23. taxId
        // "1234567" with suffix "89" gives "1234567-89", which already has '-' there and keeps its
        // form.
        if (taxId.Length < 3) { taxId = "000"; }
        taxId = taxId + "-" + taxIdSuffix;
        if (taxId.Substring(taxId.Length - 3, 1) != "-") taxId += "-00";
        if (taxId.Length < 23) taxId = Iris.ReportService.PadLeftText(taxId, 23);

        string catalog = "";

        printer.OpenReceipt(1, "0000", tipodoc, 0, customerName, "", catalog, taxId, originNumber, day1);

        // The text from GetErrorString isn't kept; success comes from errorCode alone.
        printer.GetErrorString(printer.errorCode, 0);

        return printer.errorCode == 0;
    }

    internal override void WriteLine(string text)
    {
        // Empty text prints nothing; otherwise the line width is set to 49 before every line.
        if (text == "")
            return;
        printer.SetLineWidth(49);
        printer.PrintText(text, 0);
    }

    internal override string GetTaxRateLabel(int index)
    {
        // Labels are numbers from 65 upward: index 1 gives "65", index 4 gives "68".
        return (64 + index).ToString();
    }

    internal override bool PrintItem(string code, string[] lines, List<string> serials, decimal price, decimal discount, decimal quantity, string unit, decimal taxRate, string note)
    {
        // A zero tax rate uses code 69; any other rate must format, through FormatTaxRate, to a
        // number from 0 to 255, or byte.Parse throws.
        byte tc = 69;


        if (taxRate != 0) tc = byte.Parse(FormatTaxRate(taxRate));
        string remaining = "";
        // lines needs at least 10 entries; entry 0 is ignored, and the non-empty entries 1 to 9
        // are joined with a trailing space each.
        for (int m = 1; m < 10; m++)
        {
            if (lines[m] != "")
                remaining += lines[m] + " ";

        }

        for (int m = 1; m <= 9; m++)
        {
            if (remaining == "")
                lines[m] = "";
            else
            {
                lines[m] = remaining;
                lines[m] = Iris.ReportService.CenterText(lines[m], 30);
                remaining = remaining.Replace(lines[m], "");
            }
        }

        printer.SellArticle(code, lines[1], lines[2], lines[3], lines[4], tc, 0, (double)price, (double)quantity, (double)(-((discount * 100) / (price * quantity))));
        printer.GetErrorString(printer.errorCode, 0);
        if (printer.errorCode == 0)
        {
            for (int m = 5; m <= 9; m++)
            {
                if (lines[m] != "")
                {
                    WriteLine(lines[m]);

                }
            }

            if (note != "")
            {
                WriteLine(note);

            }

            if (serials.Count != 0)
            {
                foreach (string serial in serials)
                {
                    WriteLine("SERIES: " + serial);

                }
            }

        }


        return printer.errorCode == 0;
    }

    internal override decimal WriteTotals(decimal discount, decimal netTotal, decimal taxTotal, decimal grandTotal, bool flag, decimal adjustment)
    {
        // The discount is sent as a negative amount to the intermediate sum; the returned value is
        // always 0.
        printer.CalcIntermediateSum(1, 1, 0, (double)-discount);

        return 0;
    }

    internal override bool AddPayment(ReceiptPrinterBase.PaymentMethod method, string reference, decimal amount)
    {

        // Cash and any method not listed map to type 0; Check and Debit both map to 2. The last
        // argument is 0 only for type 0.
        byte paymentType = 0;
        if (method == PaymentMethod.Card) { paymentType = 1; }
        if (method == PaymentMethod.Check) { paymentType = 2; }
        if (method == PaymentMethod.Credit) { paymentType = 3; }
        if (method == PaymentMethod.Debit) { paymentType = 2; }
        printer.PaymentEx((double)amount, paymentType, 0, 1, paymentType == 0 ? 0 : 1);
        return printer.errorCode == 0;
    }

    internal override bool CloseDocument()
    {
        string reply;

        printer.CloseBonInCash();
        // After closing, command "q" asks for counters. Its reply is split on ';': with a reply
        // "A;123;456;..." an invoice takes "123" and a credit note skips one more field and takes
        // "456".
        reply = printer.SendCommandDirect("q");

        reply = reply.Substring(reply.IndexOf(';') + 1);
        if (Mode == PrintMode.CreditNote) reply = reply.Substring(reply.IndexOf(';') + 1);

        // If the chosen field has no following ';', IndexOf gives -1 and Substring throws
        // ArgumentOutOfRangeException.
        reply = reply.Substring(0, reply.IndexOf(';'));

        // Parsing through uint drops leading zeros, so "000123" becomes "123"; a non-numeric field
        // throws.
        InvoiceNumber = uint.Parse(reply) + "";

        return printer.errorCode == 0;
    }

    internal override bool EjectPaper()
    {
        return printer.errorCode == 0;
    }

    internal override bool ReprintDocument(PrintMode mode, string number)
    {
        string command = "";

        // The number is put into the command text, so invoice 57 sends ":57;3" and credit note 57
        // sends ":57;5". FiscalCredit returns false after showing a message; any other mode sends
        // an empty command.
        if (mode == PrintMode.Invoice) command = ":NUMBER;3";
        if (mode == PrintMode.CreditNote) command = ":NUMBER;5";

        if (mode == PrintMode.FiscalCredit)
        {
            FenviNia.AppHelpers.ReportMessage("", true);
            return false;
        }

        command = command.Replace("NUMBER", number.ToString());

        printer.SendCommandDirect(command);
        return printer.errorCode == 0;
    }

    internal override bool ClosePrinter()
    {
        printer.CloseSerialPort();
        return printer.errorCode == 0;
    }

    internal override bool SupportsCut()
    {

        // Asks for a daily report with first argument 0; SupportsBarcode below does the same with
        // argument 1.
        printer.ReportDaily(0, 0);
        return printer.errorCode == 0;

    }

    internal override bool SupportsBarcode()
    {

        printer.ReportDaily(1, 0);
        return printer.errorCode == 0;

    }

    internal override string GetTrailerText()
    {

        // Returns the second ';'-separated field of the reply to command "j1", with the same
        // exception when no further ';' follows.
        string reply = printer.SendCommandDirect("j1");
        reply = reply.Substring(reply.IndexOf(';') + 1);
        reply = reply.Substring(0, reply.IndexOf(';'));
        return reply;
    }

    internal override string GetSubtitle()
    {
        return printer.GetTaxNumber();
    }



}



class BematechPrinter
    :ReceiptPrinterBase
{

    BemaFI32 bematech;
    /// <summary>
    /// Status of the last BemaFI32 call; 1 means success. EjectPaper and ReprintDocument return it
    /// without making a new call, so their result reflects whichever call ran before.
    /// </summary>
    int result;
    internal override void Reset()
    {
    }


    internal override void OpenDrawer()
    {
        BemaFI32.Bematech_FI_AccionaGaveta();
    }

    internal override string GetPrinterCode()
    {
        // Returns the driver's message field Err_Mensajes as the printer code.
        return BemaFI32.Err_Mensajes;
    }

    /// <summary>
    /// footerText collects WriteLine text for the closing call and is cleared by PrintHeader;
    /// reportPages holds the text of the report opened by OpenPrinter2.
    /// </summary>
    string footerText = "";
    List<string> reportPages = new List<string>();

    internal BematechPrinter()
    {
        bematech = new BemaFI32();

    }

    internal override bool IsBuffered()
    {

        // Reports success when the cancel call AnulaCupon returns 1.
        return BemaFI32.Bematech_FI_AnulaCupon() == 1;


    }

    /// <summary>
    /// Only starts a new empty page in memory and always returns true; nothing reaches the printer
    /// until PrintDocument.
    /// </summary>
    internal override bool OpenPrinter2()
    {
        // abrir un reporte gerencial, o pila de datos que se recibe

        reportPages.Add("");

        return true;




    }

    internal override void ForwardLine(string text)
    {
        //imprimir línea, se debe guardar en el gerencial


        var chunks = FenviNia.AppHelpers.SplitIntoChunks(text, 618);
        // Needs OpenPrinter2 first, since an empty list makes reportPages[Count - 1] throw. Text
        // is cut into chunks of at most 618 characters, and a chunk that would push the last page
        // past 618 starts a new page: a page of 600 characters plus a 30-character chunk gives
        // 630, so the chunk starts page two.
        foreach (string chunk in chunks)
        {

            if ((reportPages[reportPages.Count - 1] + chunk).Length > 618)
            {
                reportPages.Add("");
            }

            reportPages[reportPages.Count - 1] += chunk;

        }







    }

    internal override void PrintDocument()
    {
        //Confirmar impresión del reporte gerencial
        foreach (string page in reportPages)
        {
            // Each stored page is printed and its report closed before the next page, then the
            // list is emptied for the next report.
            BemaFI32.Bematech_FI_ImprimeInformeGerencialMFD(page);
            BemaFI32.Bematech_FI_CierraInformeGerencial();
        }


        reportPages.Clear();
    }

    internal override bool IsReady(string port)
    {
        // The port argument isn't used; the driver opens its serial port itself.
        result = BemaFI32.Bematech_FI_AbrePuertaSerial();
        BemaFI32.Analisa_RetornoImpresora();



        return result == 1;
    }

    internal override string GetSerialNumber()
    {

        // The driver fills a 21-character buffer passed by ref; null characters are removed and
        // the result trimmed.
        string serial = new string(' ', 21);

        result = BemaFI32.Bematech_FI_NumeroSerie(ref serial);
        serial = serial.Replace("\0", "").Trim();
        BemaFI32.Analisa_RetornoImpresora();

        return serial;
    }

    internal override bool PrintHeader(string customerName, string taxId, string taxIdSuffix, string originNumber, System.DateTime originDate, string originSerial, string address, bool openDrawer, bool copy)
    {
        if (openDrawer)
        {
            BemaFI32.Bematech_FI_AccionaGaveta();
            BemaFI32.Analisa_RetornoImpresora();
        }



        // An empty origin number becomes "1", because the credit-note path runs int.Parse on it; a
        // non-numeric value still throws.
        if (originNumber == "")
        {
            originNumber = "1";
        }

        footerText = "";


        // The tax id is cut to 18 characters. Only Invoice mode opens a sale document; every other
        // mode opens a credit note.
        if (taxId.Length > 18) { taxId = taxId.Substring(0, 18); }
        if (Mode == PrintMode.Invoice)
        {
            result = BemaFI32.Bematech_FI_AbreComprobanteDeVentaEx(taxId, customerName, "");
        }
        else
        {
            // The origin date is sent in parts, with each part formatted by FormatNumber at width
            // 2, the year's third and fourth digits, and the origin number formatted at width 6. A
            // year of fewer than four digits makes Substring(2, 2) throw.
            result = BemaFI32.Bematech_FI_AbreNotaDeCredito(customerName, originSerial, taxId, Iris.ReportService.FormatNumber(originDate.Day, 2), Iris.ReportService.FormatNumber(originDate.Month, 2), originDate.Year.ToString().Substring(2, 2), Iris.ReportService.FormatNumber(originDate.Hour, 2), Iris.ReportService.FormatNumber(originDate.Minute, 2), Iris.ReportService.FormatNumber(originDate.Second, 2), Iris.ReportService.FormatNumber(int.Parse(originNumber), 6), " ");
        }

        BemaFI32.Analisa_RetornoImpresora();

        return result == 1;
    }

    internal override void WriteLine(string text)
    {
        // Text made up only of '-', '.' and spaces, including empty text, is dropped; other text
        // is added to the footer followed by "; ".
        if (text.Replace("-", "").Replace(".", "").Replace(" ", "") == "")
            return;
        footerText += text + "; ";
    }

    internal override string GetTaxRateLabel(int index)
    {
        return "";
    }

    internal override bool PrintItem(string code, string[] lines, List<string> serials, decimal price, decimal discount, decimal quantity, string unit, decimal taxRate, string note)
    {

        string taxCode = "";

        // A zero rate uses "FF"; otherwise the rate is cut to an integer, formatted at width 2 and
        // followed by "00", so 12.5 becomes "12" followed by "00".
        if (taxRate == 0)
            taxCode = "FF";
        else
            taxCode = Iris.ReportService.FormatNumber((int)taxRate, 2) + "00";

        string description = "";

        for (int i = 1; i < 10; i++)
        {
            if (lines[i] != "")
                description += lines[i] + " ";
        }

        if (serials.Count != 0)
        {
            foreach (string serial in serials)
            {
                description += serial;

            }
        }

        description = Iris.ReportService.CenterText(description, 200);

        // The long description is sent before the article, and its status is overwritten by the
        // sale call, so only the sale decides the result.
        result = BemaFI32.Bematech_FI_ExtenderDescripcionArticulo(description);


        code = Iris.ReportService.CenterText(code, 12);
        result = BemaFI32.Bematech_FI_VendeArticulo(code, " ", taxCode, "F", Iris.ReportService.FormatMoneyPlain(quantity), 2, Iris.ReportService.FormatMoney(price), "$", Iris.ReportService.FormatAmountShort(discount));
        BemaFI32.Analisa_RetornoImpresora();




        return result == 1;
    }

    internal override decimal WriteTotals(decimal discount, decimal netTotal, decimal taxTotal, decimal grandTotal, bool flag, decimal adjustment)
    {
        // A '.' in the formatted discount is replaced by ',' before it is sent.
        string discountText = Iris.ReportService.FormatMoney(discount).Replace(".", ",");
        result = BemaFI32.Bematech_FI_IniciaCierreCupon("D", "$", discountText);
        BemaFI32.Analisa_RetornoImpresora();
        return 0;
    }

    internal override bool AddPayment(ReceiptPrinterBase.PaymentMethod method, string reference, decimal amount)
    {
        string amountText = Iris.ReportService.FormatMoney(amount).Replace(".", ",");



        // A subtotal is requested on every payment; in credit-note mode the method then returns
        // true without sending the payment.
        BemaFI32.Bematech_FI_SubTotalizaCuponMFD();
        // Cash, and any method not listed, is sent as "Efectivo".
        string methodName = "Efectivo";
        if (method == PaymentMethod.Check) methodName = "Cheque";
        if (method == PaymentMethod.Card) methodName = "Tarjeta";
        if (method == PaymentMethod.Credit) methodName = "Crédito";
        if (method == PaymentMethod.Debit) methodName = "T. Debito";
        if (Mode == PrintMode.CreditNote) return true;



        result = BemaFI32.Bematech_FI_EfectuaFormaPago(methodName, amountText);

        BemaFI32.Analisa_RetornoImpresora();


        return result == 1;
    }

    internal override bool CloseDocument()
    {
        // Each pass halves runs of spaces, so a run of 4 becomes 2 and then 1; 20 passes reduce
        // runs far longer than any footer line.
        for (int i = 0; i < 20; i++)
        {
            footerText = footerText.Replace("  ", " ");
        }

        footerText = FenviNia.AppHelpers.RemoveControlChars(footerText);
        // With barcode data set, the footer is centered to width 285 before closing.
        if (BarcodeData != "") { footerText = Iris.ReportService.CenterText(footerText, 285); }
        int barcodeHeight;
        barcodeHeight = 250;
        // When no barcode data is set, "00" is sent with height 1 instead of height 250.
        if (BarcodeData == "")
        {
            BarcodeData = "00";
            barcodeHeight = 1;
        }
        if (BarcodeData != "")
        {
            result = BemaFI32.Bematech_FI_FinalizaCierreCuponCodigoBarrasMFD(footerText, "CODE128", BarcodeData, barcodeHeight, 1, 2, 0, 5, 4, 5);
        }
        else
        {
            result = BemaFI32.Bematech_FI_CierraCupon("H", "D", "$", "0000", "0000", footerText);
        }
        // Barcode data is cleared so the next document doesn't reuse it.
        BarcodeData = "";
        // Invoices read the fiscal receipt number and credit notes read the credit-note counter,
        // both into a 6-character buffer; uint.Parse drops leading zeros and throws on a blank
        // buffer.
        string number = new string(' ', 6);
        if (Mode == PrintMode.Invoice)
        {

            result = BemaFI32.Bematech_FI_NumeroComprobanteFiscal(ref number);
        }
        else
        {
            result = BemaFI32.Bematech_FI_ContadorNotaDeCreditoMFD(ref number);
        }

        BemaFI32.Analisa_RetornoImpresora();
        InvoiceNumber = uint.Parse(number.Trim()) + "";

        return result == 1;
    }

    internal override bool EjectPaper()
    {
        return result == 1;
    }

    internal override bool ReprintDocument(PrintMode mode, string number)
    {

        // Shows a message and sends nothing to the printer.
        FenviNia.AppHelpers.ReportMessage("", true);


        return result == 1;
    }

    internal override bool ClosePrinter()
    {
        result = BemaFI32.Bematech_FI_CierraPuertaSerial();
        return result == 1;
    }

    internal override bool SupportsCut()
    {
        // SupportsCut runs LecturaX and SupportsBarcode runs ReduccionZ, each returning true when
        // the driver returns 1.
        result = BemaFI32.Bematech_FI_LecturaX();

        return result == 1;
    }

    internal override bool SupportsBarcode()
    {
        result = BemaFI32.Bematech_FI_ReduccionZ("", "");
        return result == 1;
    }

    internal override string GetTrailerText()
    {
        return "";
    }

    internal override string GetSubtitle()
    {

        // The 21-character buffer is returned as filled, without trimming.
        string taxNumber = new string(' ', 21);

        result = BemaFI32.Bematech_FI_CNPJMFD(ref taxNumber);
        BemaFI32.Analisa_RetornoImpresora();
        return taxNumber;
    }



}



class VmaxPrinter
    :ReceiptPrinterBase
{

    /// <summary>
    /// Status codes from VmaxComClass calls. Some methods also accept 8 (ERROR_PAPEL) as success,
    /// while others accept only V_EXITO.
    /// </summary>
    const uint V_EXITO = 0;
    const uint ERROR_PAPEL = 8;

    VmaxComClass vmax;

    internal override void Reset()
    {

    }

    internal override void OpenDrawer()
    {
        vmax.AbrirCajonDinero(1);
    }


    internal override string GetPrinterCode()
    {
        return "";
    }

    internal VmaxPrinter()
    {
        vmax = new VmaxComClass();
    }

    internal override bool IsBuffered()
    {
        // Reports success when CancelarCF returns V_EXITO.
        return vmax.CancelarCF() == V_EXITO;
    }

    internal override bool OpenPrinter2()
    {

        uint status = vmax.AbrirCNF();
        // AbrirCNF opens text that ForwardLine fills and PrintDocument closes; a status of 8 still
        // counts as opened.
        return status == V_EXITO || status == ERROR_PAPEL;
    }

    internal override void ForwardLine(string text)
    {

        vmax.LineaCNF(text, 0, 0, 39, 1);

    }

    internal override void PrintDocument()
    {

        vmax.CerrarCNF();

    }

    internal override bool IsReady(string port)
    {
        // "COM4" opens port 4 at 9600 baud.
        ushort portNumber = ushort.Parse(port.Replace("COM", ""));

        uint status = vmax.AbrirPuerto(portNumber, 9600);
        return status == V_EXITO;

    }

    internal override string GetSerialNumber()
    {



        vmax.ObtenerDatosSerializacion();
        string serial = vmax.RetornoObtenerDatosSerializacion.sSerialFiscal;

        // A null serial becomes "" so Trim can't throw.
        if (!((serial != null)))
        {
            serial = "";
        }

        serial = serial.Trim();

        return serial;

    }

    internal override bool PrintHeader(string customerName, string taxId, string taxIdSuffix, string originNumber, System.DateTime originDate, string originSerial, string address, bool openDrawer, bool copy)
    {
        // Abrir cajón
        if (openDrawer)
        {
            // The drawer is opened with argument 0 here, while OpenDrawer uses 1.
            vmax.AbrirCajonDinero(0);
        }

        ushort tipodoc = 0;
        if (Mode == PrintMode.CreditNote)
        {
            tipodoc = 1;
        }

        // Every text field is fitted to a fixed width, padded when short and cut when long:
        // customer name 100, origin serial 13, tax id 20, origin number 8.
        string dateDoc = originDate.ToString("ddMMyyyy");

        if (customerName.Length < 100)
        {
            customerName = Iris.ReportService.PadText(customerName, 100, " ");
        }
        else
        {
            customerName = customerName.Substring(0, 100);
        }

        if (originSerial.Length < 13)
        {
            originSerial = Iris.ReportService.PadLeftText(originSerial, 13);
        }
        else
        {
            originSerial = originSerial.Substring(0, 13);
        }

        if (taxId.Length < 20)
        {
            taxId = Iris.ReportService.PadLeftText(taxId, 20);
        }
        else
        {
            taxId = taxId.Substring(0, 20);
        }

        if (originNumber.Length < 8)
        {
            originNumber = Iris.ReportService.PadRightText(originNumber, 8);
        }
        else
        {
            originNumber = originNumber.Substring(0, 8);
        }

        ushort nroCorrelativa = 0;
        // A tax id suffix that isn't a ushort leaves nroCorrelativa at 0.
        ushort.TryParse(taxIdSuffix, out nroCorrelativa);
        uint a = vmax.AbrirCF(Convert.ToByte(tipodoc), "0000", "0000", customerName, taxId, nroCorrelativa, originNumber, dateDoc, originSerial,0);
        return a == V_EXITO;

    }

    internal override void WriteLine(string text)
    {
        vmax.ComentarioCF(text,0,0,0,0);
    }

    internal override string GetTaxRateLabel(int index)
    {
        return "";
    }

    internal override bool PrintItem(string code, string[] lines, List<string> serials, decimal price, decimal discount, decimal quantity, string unit, decimal taxRate, string note)
    {
        // The tax slot index comes from FindTaxRateIndex and is cast to a byte.
        byte fr = (byte)FindTaxRateIndex(taxRate);

        // Quantity and price are sent in thousandths: quantity 1.5 becomes 1500 and price 2.349
        // becomes 2349. The cast drops further decimals, and a negative value throws
        // OverflowException.
        uint a = vmax.ItemCF(0, lines[1], code, (uint)( quantity * 1000), "unid", (uint)(price * 1000), fr,"3","3");


        if (discount != 0)
        {
           // A nonzero discount becomes a second item of type 2 with quantity 1000 and the
           // discount as price; its status doesn't affect the result.
           vmax.ItemCF(2, "DESCUENTO", code, 1000, "unid", (uint)(discount * 1000), fr, "3", "3");
        }

        if (a == V_EXITO)
        {
            for (int i = 2; i <= 9; i++)
            {
                if (lines[i] != "")
                {
                    WriteLine(lines[i]);
                }
            }
        }

        if (serials.Count != 0)
        {
            foreach (string serial in serials)
            {
                WriteLine("SERIES: " + serial);
            }
        }

        if (note != "")
        {
            WriteLine(note);
        }
        return a == V_EXITO || a == ERROR_PAPEL;
    }

    internal override decimal WriteTotals(decimal discount, decimal netTotal, decimal taxTotal, decimal grandTotal, bool flag, decimal adjustment)
    {

        ushort desc = 0;
        // The global discount is sent as a percentage in hundredths: discount 10 with net 90 gives
        // 10 / 100 = 0.1, then 10.00, then 1000. A zero net plus discount throws
        // DivideByZeroException.
        desc = (ushort)(Math.Round((discount / (netTotal + discount)) * 100, 2) * 100);
        if (desc != 0)
        {
            vmax.DescuentoCF(0, "Desc. Global", desc);
        }

        // The subtotal is requested whether or not a discount was sent.
        vmax.SubtotalCF(1);

        return 0;
    }

    internal override bool AddPayment(ReceiptPrinterBase.PaymentMethod method, string reference, decimal amount)
    {
        ushort ind = 0;
        string msg = "";

        // Any method not listed is sent with index 0 and an empty label.
        if (method == PaymentMethod.Cash) { msg = "Efectivo"; ind = 0; }
        if (method == PaymentMethod.Check) { msg = "Cheque"; ind = 3; }
        if (method == PaymentMethod.Card) { msg = "Tarjeta"; ind = 2; }
        if (method == PaymentMethod.Credit) { msg = "Crédito"; ind = 7; }
        if (method == PaymentMethod.Debit) { msg = "Debito"; ind = 2; }


        // The amount is sent in cents, rounded to even: 12.345 becomes 1234.5 and then 1234.
        uint a = vmax.PagoCF(1, ind, msg, (uint)Math.Round(amount * 100));



        return a == V_EXITO || a == ERROR_PAPEL;
    }

    internal override bool CloseDocument()
    {
        try
        {
            // Document information is read before CerrarCF, and any exception is swallowed. If the
            // number can't be read, InvoiceNumber keeps its previous value.
            vmax.InformacionCF();
        }
        catch
        {

        }

        try
        {

            InvoiceNumber = vmax.RetornoDatosMaestroTransacciones.uiNumeroDocumento + "";
        }
        catch
        {

        }

        uint a = vmax.CerrarCF();


        return a == V_EXITO;
    }

    internal override bool EjectPaper()
    {
        var status = vmax.ExpulsarPapel();

        return status == V_EXITO;


    }

    internal override bool ReprintDocument(PrintMode mode, string number)
    {

        // Document types: invoice 0, credit note 1, FiscalCredit 4; any other mode stays 0.
        byte tipoDoc = 0;


        if (mode == PrintMode.Invoice) { tipoDoc = 0; }
        if (mode == PrintMode.CreditNote) { tipoDoc = 1; }

        if (mode == PrintMode.FiscalCredit)
        {
            tipoDoc = 4;
        }

        uint nroCopias = 0;


        // The number text is parsed into nroCopias, which is 0 when parsing fails, and passed as
        // the third argument.
        uint.TryParse(number, out nroCopias);
        uint cmd = vmax.BusquedaReimpresionMa(1, tipoDoc, nroCopias);

        return cmd == V_EXITO;

    }

    internal override bool ClosePrinter()
    {

        uint status = vmax.CerrarPuerto();
        return status == V_EXITO;
    }

    internal override bool SupportsCut()
    {

        // SupportsCut runs ReporteX and SupportsBarcode runs ReporteZ; both accept status 8.
        uint status = vmax.ReporteX();
        return status == V_EXITO || status == ERROR_PAPEL;

    }

    internal override bool SupportsBarcode()
    {
        uint status = vmax.ReporteZ();
        return status == V_EXITO || status == ERROR_PAPEL;

    }

    internal override string GetTrailerText()
    {

        // GetTrailerText and GetSubtitle each query the fiscal data again and return one field of
        // the reply.
        vmax.ObtenerDatosFiscalizacion();
        return vmax.RetornoObtenerDatosFiscalizacion.sRazonSocialContribuyente;

    }

    internal override string GetSubtitle()
    {

        vmax.ObtenerDatosFiscalizacion();
        return vmax.RetornoObtenerDatosFiscalizacion.sRucDistribuidor;

    }
}




class AxVmaxPrinter
    :ReceiptPrinterBase
{
    /// <summary>
    /// ActiveX control wrapper; its methods return bool or set properties instead of status codes.
    /// </summary>
    AxVMAXOCX.AxVMAX axVmax;

    internal override void Reset()
    {

    }

    internal override string GetPrinterCode()
    {
        return "";
    }

    internal override void OpenDrawer()
    {
        short drawerResult = 0;

        axVmax.AbrirGavetaDinero(ref drawerResult);
    }

    internal AxVmaxPrinter()
    {
        axVmax = new AxVMAXOCX.AxVMAX();

        // The control's state is loaded from the embedded serialized blob between BeginInit and
        // EndInit, and the control is placed inside a new Label before EndInit.
        axVmax.BeginInit();
        axVmax.Enabled = true;
        System.IO.MemoryStream oms = new System.IO.MemoryStream(System.Convert.FromBase64String("AAEAAAD/////AQAAAAAAAAAMAgAAAFdTeXN0ZW0uV2luZG93cy5Gb3JtcywgVmVyc2lvbj0yLjAuMC4wLCBDdWx0dXJlPW5ldXRyYWwsIFB1YmxpY0tleVRva2VuPWI3N2E1YzU2MTkzNGUwODkFAQAAACFTeXN0ZW0uV2luZG93cy5Gb3Jtcy5BeEhvc3QrU3RhdGUBAAAABERhdGEHAgIAAAAJAwAAAA8DAAAAXQAAAAIBAAAAAQAAAAAAAAAAAAAAAEgAAACTsgAASAAAAAMACAAL8ldHIAAAAF8AZQB4AHQAZQBuAHQAeAB6BQAAAwAIAAryV0fg////XwBlAHgAdABlAG4AdAB5AEUFAAAL"));

        ((System.Windows.Forms.AxHost)axVmax).OcxState = new System.Windows.Forms.AxHost.State(oms, 1, false, null);

        System.Windows.Forms.Label lbl = new System.Windows.Forms.Label();

        lbl.Controls.Add(axVmax);
        axVmax.EndInit();
    }

    internal override bool OpenPrinter2()
    {
        return axVmax.AbrirDNF();

    }

    internal override void ForwardLine(string text)
    {

        axVmax.TextoDNF(ref text);

    }

    internal override void PrintDocument()
    {

        axVmax.CerrarDNF();

    }

    internal override bool IsBuffered()
    {
        return axVmax.CancelaCF();


    }

    internal override bool IsReady(string port)
    {

        short portNumber = short.Parse(port.Replace("COM", ""));
        // The port number is set as a property before AbrirPuerto. The port counts as ready only
        // when a serial number can be read, and any exception returns false.
        axVmax.NPuerto = portNumber;
        
        try 
        {            
            axVmax.AbrirPuerto() ;
            return GetSerialNumber()!="";
        }
        catch {
            return false;
        }

    }

    internal override string GetSerialNumber()
    {
        try
        {
            // Returns s_serial only when ObtDatosSerializacion reports success; a false result or
            // any exception gives "".
            if (axVmax.ObtDatosSerializacion())
            {
                return axVmax.s_serial;
            }
        }
        catch
        {
        }

        return "";

    }

    internal override bool PrintHeader(string customerName, string taxId, string taxIdSuffix, string originNumber, System.DateTime originDate, string originSerial, string address, bool openDrawer, bool copy)
    {

        short drawerResult = 0;
        if (openDrawer)
        {
            axVmax.AbrirGavetaDinero(ref drawerResult);

        }

        byte tipodoc = 0;

        if (Mode == PrintMode.CreditNote)
        {
            tipodoc = 1;          
        }


        // Customer, origin serial and tax id are centered to widths 100, 13 and 20, and the origin
        // number is padded to 8.
        customerName = Iris.ReportService.CenterText(customerName, 100);
        originSerial = Iris.ReportService.CenterText(originSerial, 13);
        taxId = Iris.ReportService.CenterText(taxId, 20);
        originNumber = Iris.ReportService.PadRightText(originNumber, 8);

        string documentType = "D";
        string copies = "1";
        string empty = "";
        string dateText= originDate.ToString("ddMMyyyy");
        string originText = originNumber;

        bool a;

        // These two control properties are set to "1" before either open call.
        axVmax.NPuertoVisor = "1";
        axVmax.NAutoGaveta  = "1";
        // Invoices open with copies "1" and one empty string passed by ref in five places; credit
        // notes open through AbrirCF_2 with type "D", the origin date as ddMMyyyy, the origin
        // number and the serial.
        if (tipodoc == 0)
            a = axVmax.AbrirCF(ref customerName, ref taxId, ref copies, ref empty, ref empty, ref empty, ref empty);
        else
            a = axVmax.AbrirCF_2( ref customerName,ref taxId, ref documentType, ref dateText, ref originText, ref originSerial);

        return a;

    }

    internal override void WriteLine(string text)
    {
        axVmax.TextoDNF(ref text);

    }

    internal override string GetTaxRateLabel(int index)
    {
        // Index 1 gives "G", 2 and 3 give "R", anything else gives "E".
        if (index == 1) return "G";
        if (index == 2) return "R";
        if (index == 3) return "R";

        return "E";
    }

    internal override bool PrintItem(string code, string[] lines, List<string> serials, decimal price, decimal discount, decimal quantity, string unit, decimal taxRate, string note)
    {

        string taxCode = FormatTaxRate(taxRate);
        // The item code is placed in front of the first description line and also starts the
        // discount label.
        lines[1] = code + " "+ lines[1];
        string discountLabel = code + " DESCUENTO ";

        String quantityText = Iris.ReportService.FormatAmount(quantity);
        string priceText = Iris.ReportService.FormatAmountShort(price);
        string discountText = Iris.ReportService.FormatAmountShort(discount);

        short itemCount = 1;

        bool a;


        // Invoice mode sells with Item, and every other mode uses ItemDev.
        if (Mode == PrintMode.Invoice)
        {
            a= axVmax.Item(ref lines[1], ref quantityText, ref priceText, ref taxCode, ref itemCount);
        }
        else
        {
            a = axVmax.ItemDev(ref lines[1], ref quantityText, ref priceText, ref taxCode, ref itemCount);
        }


        if (discount != 0)
        {

            // A nonzero discount overwrites the item's result with the discount call's result, so
            // the extra lines and the return value then depend on ItemDesc.
            a = axVmax.ItemDesc(ref discountLabel, ref discountText, ref taxCode);
        }

        if (a)
        {
            for (int i = 2; i <= 9; i++)
            {
                if (lines[i] != "")
                {
                    WriteLine(lines[i]);

                }
            }
        }

        if (serials.Count != 0)
        {
            foreach (string serial in serials)
            {
                WriteLine("SERIES: " + serial);

            }
        }


        if (note != "")
        {
            WriteLine(note);
        }

        return a;
    }

    internal override decimal WriteTotals(decimal discount, decimal netTotal, decimal taxTotal, decimal grandTotal, bool flag, decimal adjustment)
    {


        string ds = "Desc. Global";
        // Three entries of Pricing.BaseAmounts, at indexes 0, 120 and 80, are formatted in
        // hundredths for the discount call, which runs only when the discount is nonzero.
        string td = FormatAmount(Pricing.BaseAmounts[0]);
        string s1 = FormatAmount(Pricing.BaseAmounts[120]);
        string v = FormatAmount(Pricing.BaseAmounts[80]);
        string p = FormatAmount(0);

        if (discount != 0)
        {

            axVmax.DescuentoCF(ref ds, ref td, ref s1, ref v, ref p);
        }

        axVmax.SubTotal();

        return 0;
    }

    string FormatScaled(decimal value, long decimals)
    {
        // Scales by 10^decimals and truncates: 12.345 with 2 decimals becomes 1234.5, then 1234.
        // The digits are then passed to PadRightText at width 3.
        long nValor = (long)(Math.Truncate(value * (decimal)Math.Pow(10, (int)decimals)));
        return Iris.ReportService.PadRightText(nValor + "", 3);
    }

    string FormatAmount(decimal value)
    {
        return FormatScaled(value, 2);

    }

    internal override bool AddPayment(ReceiptPrinterBase.PaymentMethod method, string reference, decimal amount)
    {
        short ind = 0;
        string msg = "";

        // Unlike VmaxPrinter, cash uses index 1 here; any method not listed is sent with index 0
        // and an empty label.
        if (method == PaymentMethod.Cash) { msg = "Efectivo"; ind = 1; }
        if (method == PaymentMethod.Check) { msg = "Cheque"; ind = 3; }
        if (method == PaymentMethod.Card) { msg = "Tarjeta"; ind = 2; }
        if (method == PaymentMethod.Credit) { msg = "Crédito"; ind = 7; }
        if (method == PaymentMethod.Debit) { msg = "Débito"; ind = 2; }

        string t = Iris.ReportService.FormatAmountShort(amount);

        bool a = axVmax.PagoCF(ref msg, ref t, ref ind);

        return a;
    }

    internal override bool CloseDocument()
    {
        // The document number is read after closing: InformacionCF is called twice with a 250 ms
        // pause between, then NumeroDoc is read, and success is judged by InvoiceNumber not being
        // empty.
        axVmax.CerrarCF();

        axVmax.InformacionCF();
        System.Threading.Thread.Sleep(250);
        axVmax.InformacionCF();
        InvoiceNumber = axVmax.NumeroDoc + "";


        return InvoiceNumber != "";
    }

    internal override bool EjectPaper()
    {
        return true;

    }

    internal override bool ReprintDocument(PrintMode mode, string number)
    {

        // Document types: invoice 0, credit note 1, FiscalCredit 2. The copy count is always 0,
        // and the number is padded to 8.
        short tipodoc = 0;


        if (mode == PrintMode.Invoice) { tipodoc = 0; }
        if (mode == PrintMode.CreditNote) { tipodoc = 1; }

        if (mode == PrintMode.FiscalCredit)
        {
            tipodoc = 2;
        }

        short ncopias = 0;

        
        string numberText = Iris.ReportService.PadRightText( number , 8);
        bool a= axVmax.ReimpresionMA(ref tipodoc, ref ncopias, ref  numberText);

        return a;
    }

    internal override bool ClosePrinter()
    {

        axVmax.CerrarPuerto();
        return true;
    }

    internal override bool SupportsCut()
    {


        // SupportsCut runs CierreDiario with "X" and SupportsBarcode runs it with "Z", returning
        // the control's bool.
        string mm = "X";
        return axVmax.CierreDiario(ref mm);


    }

    internal override bool SupportsBarcode()
    {

        string mm = "Z";
        return axVmax.CierreDiario(ref mm);
    }

    internal override string GetTrailerText()
    {

        // Fiscal data is requested on each call; GetTrailerText returns s_RazonSocial and
        // GetSubtitle returns s_Rif, or "" when the request fails.
        if (axVmax.ObtDatosFisc()) return axVmax.s_RazonSocial;
        return "";

    }

    internal override string GetSubtitle()
    {
        if (axVmax.ObtDatosFisc()) return axVmax.s_Rif;
        return "";

    }
}

}
