using System;


namespace Cynero
{
    enum PrintMode
    {
        Standard=0,
        Draft,
        Double,
        Wide
    }

    internal struct TextPrinterValid
    {
        public PrinterEntry cmd;
        public string Text;
    }


}
