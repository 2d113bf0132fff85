using System;


namespace Cynero
{
    // The status fields a fiscal driver reads from its printer (FiscalPrinterBase.ReadStatusField).
    enum PrintMode
    {
        LastInvoiceNumber,
        LastCreditNoteNumber,
        MachineNumber,
        TaxId
    }

    internal struct TextPrinterValid
    {
        public PrinterEntry cmd;
        public string Text;
    }


}
