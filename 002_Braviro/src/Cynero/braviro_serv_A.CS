using System;
using System.Collections.Generic;

using FenviNia;
using Iris;

namespace Cynero
{

    class ReceiptPrinterService : HasarPrinterDriver
    {
        private string printerCode = "";

        internal ReceiptPrinterService():base(true) { }


        internal override void Reset() { }

        internal override bool EjectPaper() { return true; }

        internal override void OpenDrawer() { }

        internal override string GetTaxRateLabel(int value) { return ""; }

        internal override bool IsBuffered() { return true; }

        internal override string GetPrinterCode() { return printerCode; }

        internal override bool OpenPrinter2()
        {

            return SendFiscalCommand("OpenNonFiscalReceipt", "D");

        }

        internal override void ForwardLine(string p)
        {

            SendFiscalCommand("PrintNonFiscalText", p);

        }

        internal override void PrintDocument()
        {
            SendFiscalCommand("CloseNonFiscalReceipt","N");
        }

        internal bool SendRawCommand(params string[] strs)
        {

            if (strs.Length == 0) { return true; }
            if (strs[0] == "") { return true; }

            string cadena_final = AppHelpers.JoinWith(strs, "\u001c");

            HasarDriver.Enviar(cadena_final);
            return CheckFiscalStatus();


        }

        internal bool SendFiscalCommand(params string[] strs)
        {

            if (strs.Length == 0) { return true; }
            if (strs[0] == "") { return true; }

            string cadena_final = "@" + AppHelpers.JoinWith(strs, "|");

            AppHelpers.ReportMessage(cadena_final, true);

            HasarDriver.Enviar(cadena_final);
            return CheckFiscalStatus();


        }

        internal override bool PrintHeader(string type, string clientID, string clientName, string clientAddress, DateTime fecha, string rezonSocialFiscal, string rucFiscal, bool IsCreditDoc, bool isCCF)
        {
            return base.PrintHeader(type, clientID, clientName, clientAddress, fecha, rezonSocialFiscal, rucFiscal, IsCreditDoc, isCCF);
        }

        internal override bool PrintItem(string cod, string[] Nm, List<string> series, decimal Price, decimal pDesc, decimal quantDev, string CodImpIva, decimal alicuota, string pDescDesc)
        {


            for (int i = 2; i < 10; i++)
            {
                if (!AppHelpers.IsNullOrEmpty(Nm[i])) { Nm[1] += Nm[i]; }

            }

            if (series.Count != 0)
            {
                Nm[1] += "SERIES: ";
            
                foreach (string ser in series) { Nm[1] += ser+";"; }
            }

            if (pDesc != 0) { Nm[1] += "DESCUENTO: " + ReportService.FormatMoney(pDesc); }


            return SendRawCommand("B", Nm[1], formatQtyDoc(quantDev * 1000), formatQtyDoc(100 * Math.Round(Price - pDesc / quantDev, 4)), formatQtyDoc(alicuota * 100), "M", "", "", "");
        }//FIN MTD

        private string formatQtyDoc(decimal val)
        {

            return string.Format("{0:0}", val);

        }

        internal override decimal WriteTotals(decimal discountTotal, decimal SubtotalFinalSinDesc_vacio, decimal pDescGlobal, decimal pSubtotalPreDescuento, bool help, decimal pAlicuota)
        {

            return base.WriteTotals(discountTotal, SubtotalFinalSinDesc_vacio, pDescGlobal, pSubtotalPreDescuento, help, pAlicuota);

        }//fin crear globaldescuentos

        internal override bool AddPayment(ReceiptPrinterBase.PaymentMethod hf, string serieFiscal, decimal FinalAmount)
        {
            return base.AddPayment(hf, serieFiscal, FinalAmount);
        }

        internal override bool CloseDocument()
        {
            return base.CloseDocument();
        }

        internal override bool ReprintDocument(ReceiptPrinterBase.PrintMode mode, string text)
        {

            AppHelpers.ShowOrDeferMessage("", true);

            return true;
        }

    }//FIN CLASS




    /// <summary>
    /// Implementacion de Fiscal Epson
    /// </summary>
    class EpsonFiscalPrinter : ReceiptPrinterBase
    {

        EpsonFPHostControlX.EpsonFPHostControlClass fp;

        internal EpsonFiscalPrinter()
        {
            fp = new EpsonFPHostControlX.EpsonFPHostControlClass();
        }

        internal override void Reset() { }

        internal override string GetPrinterCode() { return ""; }

        internal override void OpenDrawer()
        {
            fp.AddDataField((char)7 + "" + (char)7);
            fp.AddDataField((char)0 + "" + (char)1);
            fp.SendCommand();
        }

        internal override string GetTaxRateLabel(int value) { return value.ToString(); }

        internal override bool IsBuffered()
        {
            fp.AddDataField((char)10 + "" + (char)7);
            fp.AddDataField((char)0 + "" + (char)1);
            fp.SendCommand();

            return true;
        }

        internal override bool OpenPrinter2()
        {

            fp.AddDataField((char)14 + "" + (char)1);
            fp.AddDataField((char)0 + "" + (char)0);
            return true;


        }

        internal override void ForwardLine(string p)
        {

            fp.AddDataField((char)14 + "" + (char)2);
            fp.AddDataField((char)0 + "" + (char)0);
            fp.AddDataField("");


        }


        internal override void PrintDocument()
        {

            fp.AddDataField((char)14 + "" + (char)6);
            fp.AddDataField((char)0 + "" + (char)0);
            fp.SendCommand();

            return;


        }//Fin mtd

        internal override bool IsReady(string clvFiscal)
        {
            try
            {

                fp.CommPort = (EpsonFPHostControlX.TxCommPort)ushort.Parse(clvFiscal.Replace("COM", ""));
                fp.BaudRate = EpsonFPHostControlX.TxBaudRate.br9600;

                return fp.OpenPort();
            }
            catch (Exception) { return false; }

        }//fin metodo


        internal override string GetSerialNumber()
        {

            fp.AddDataField((char)0 + "" + (char)5);
            fp.AddDataField((char)0 + "" + (char)0);
            fp.SendCommand();
            return fp.GetExtraField(1);
        }

        internal override bool PrintHeader(string type, string clientID, string clientName, string clientAddress, DateTime fecha, string rezonSocialFiscal, string rucFiscal, bool IsCreditDoc, bool isCCF)
        {

            #region Encabezado y datos cliente
            fp.AddDataField((char)10 + "" + (char)1);
            fp.AddDataField((char)0 + "" + (char)0);
            fp.AddDataField(type);
            fp.AddDataField("");
            fp.AddDataField("");

            fp.AddDataField(clientID);
            fp.AddDataField("");
            fp.AddDataField("");
            fp.AddDataField("");
            fp.AddDataField("");
            fp.AddDataField("");
            fp.AddDataField(rezonSocialFiscal);
            fp.AddDataField(clientAddress);
            fp.AddDataField(fecha.ToString("dd//MM//yyyy"));
            fp.AddDataField(fecha.ToString("hh:mm"));
            #endregion

            return fp.SendCommand();


        }

        internal override void WriteLine(string tt)
        {

            fp.AddDataField((char)10 + "" + (char)10);
            fp.AddDataField((char)0 + "" + (char)0);
            fp.AddDataField(tt);

            fp.SendCommand();
        }

        internal override bool PrintItem(string cod, string[] Nm, List<string> series, decimal Price, decimal pDesc, decimal quantDev, string CodImpIva, decimal alicuota, string pDescDesc)
        {

            fp.AddDataField((char)10 + "" + (char)2);
            fp.AddDataField((char)0 + "" + (char)0);

            string extraDesc = "";
            Price -= pDesc / quantDev;

            for (int i = 2; i <= 9; i++)
            {
                if (Nm[i] != "") { extraDesc += " " + Nm[i]; }
            }




            foreach (string ser in series)
            {
                extraDesc += ser + ";";
            
            }

            List<string> flCadena = AppHelpers.SplitIntoChunks(extraDesc, 30);

            for (int add = 0; add < 4; add++) { flCadena.Add(""); }

            fp.AddDataField(flCadena[0]);
            fp.AddDataField(flCadena[1]);
            fp.AddDataField(flCadena[2]);
            fp.AddDataField(flCadena[3]);
            fp.AddDataField(cod + " " + Nm[1]);
            fp.AddDataField(((int)Math.Round(Price * 100000)).ToString());
            fp.AddDataField(((int)Math.Round(quantDev * 100000)).ToString());
            fp.AddDataField(FormatTaxRate(alicuota) ?? "");
            return fp.SendCommand();
        }//FIN MTD

        internal void PrintDiscountLine(string cade, decimal discVal, int idx)
        {

            fp.AddDataField((char)10 + "" + (char)4);
            fp.AddDataField((char)0 + "" + (char)0);

            fp.AddDataField("");
            fp.AddDataField("");
            fp.AddDataField("");
            fp.AddDataField(cade);
            fp.AddDataField(((int)Math.Round(discVal * 100000)).ToString());
            fp.AddDataField(FormatTaxRate(idx) ?? "");

            fp.SendCommand();
        }


        internal override decimal WriteTotals(decimal discountTotal, decimal SubtotalFinalSinDesc_vacio, decimal pDescGlobal, decimal pSubtotalPreDescuento, bool help, decimal pAlicuota)
        {

            if (discountTotal != 0)
            {

                this.WriteLine(ReportService.PadText("", 39, "-"));


                for (int idx = 0; idx < 500; idx++)
                {

                    decimal valueDisc = Pricing.BaseAmounts[idx];
                    if (valueDisc != 0)
                    {

                        PrintDiscountLine("DESC GLOBAL " + idx, valueDisc, idx);
                    }//FIN SI EL DESCUENTO ES DIFERENTE DE 0
                }//FIN PARA CADA DESCUENTO

            }

            return 0;

        }//fin crear globaldescuentos

        internal override bool AddPayment(ReceiptPrinterBase.PaymentMethod method, string linea, decimal p2)
        {

            fp.AddDataField((char)10 + "" + (char)5);
            fp.AddDataField((char)0 + "" + (char)0);
            fp.AddDataField(linea);
            fp.AddDataField("");
            fp.AddDataField("");
            fp.AddDataField(((int)Math.Round(p2 * 10000)).ToString());

            return fp.SendCommand();
        }

        internal override bool CloseDocument()
        {

            fp.AddDataField((char)10 + "" + (char)6);
            fp.AddDataField((char)0 + "" + (char)1);

            fp.AddDataField(""); fp.AddDataField(""); fp.AddDataField(""); fp.AddDataField("");
            fp.AddDataField(""); fp.AddDataField("");
            bool retVal = fp.SendCommand();

            fp.AddDataField((char)8 + "" + (char)10);
            fp.AddDataField((char)0 + "" + (char)0);

            fp.SendCommand();

            if (Mode == ReceiptPrinterBase.PrintMode.CreditNote)
            {
                this.InvoiceNumber = fp.GetExtraField(18);
            }
            else
            {
                this.InvoiceNumber = fp.GetExtraField(19);
            }

            return retVal;
        }

        internal override bool EjectPaper() { return true; }

        
        internal override bool ReprintDocument(ReceiptPrinterBase.PrintMode mode, string text)
        {


            return true;
        }

        internal override bool ClosePrinter()
        {
            fp.ClosePort();
            return true;
        }

        internal override bool SupportsCut()
        {
            fp.AddDataField((char)8 + "" + (char)2);
            fp.AddDataField((char)0 + "" + (char)0);

            return fp.SendCommand();
        }

        internal override bool SupportsBarcode()
        {
            fp.AddDataField((char)8 + "" + (char)1);
            fp.AddDataField((char)0 + "" + (char)0);

            return fp.SendCommand();
        }

        internal override string GetTrailerText() { return ""; }

        internal override string GetSubtitle()
        {
            return "";
        }

    }//FIN CL


}//FIN NAMESPACE
