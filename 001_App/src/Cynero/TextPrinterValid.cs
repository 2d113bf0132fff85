/*
 * Pairs a printer item with the text printed for it.
 */
namespace Cynero
{
    struct TextPrinterValid
    {
        public PrinterItem cmd;
        public string Text;
    }
}
