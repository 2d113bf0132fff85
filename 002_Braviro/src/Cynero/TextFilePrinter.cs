using System;

namespace Cynero
{
    class TextFilePrinter : ReceiptPrinter
    {
        System.IO.StreamWriter writer;
        internal TextFilePrinter()
            : base()
        {
       
        }

        internal override bool InitializeDocument()
        {
            // CreateText truncates any existing Cynero.Print.txt in the application folder, so each
            // document replaces the previous one.
            this.writer = System.IO.File.CreateText(AppDomain.CurrentDomain.BaseDirectory + "Cynero.Print.txt");
            return true;
        }

        internal override bool PrintCopies()
        {
            this.writer.Close();
            return true;
        }

        internal override void WriteLine(string text)
        {
            this.writer.WriteLine(text);
        }
    }
}
