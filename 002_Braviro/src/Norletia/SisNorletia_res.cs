/*
 * Defines the stored print job record in table SAREPRINTDOC_BRAVIRO. It holds a document code, a
 * reference to a document type and a text of unlimited length. It also declares the three named
 * document types that such a record can refer to.
 */
using System;
using System.Windows.Forms;
using System.Web.Services;
using System.Xml.Serialization;

namespace Norletia {
    class PrintJob : FenviNia.EntityBase<PrintJob> {
        internal FenviNia.StringHolder DocumentCode;
        internal FenviNia.EntityHolder<DocumentType> DocumentKind;
        internal FenviNia.StringHolder PrintableText;

        internal PrintJob(String code, DocumentType kind) {
            Initialize(code, kind);
        }
        public PrintJob() {
            Initialize("", null);
        }

        /// <summary>
        /// Both constructors call this method, so the table name and columns are defined in one
        /// place; the parameterless constructor passes an empty code and no type.
        /// </summary>
        private void Initialize(String code, DocumentType kind) {
            SetTableName("SAREPRINTDOC_BRAVIRO");
            DocumentCode = DefineText("CodeDocument", 24, true, code);
            DocumentKind = this.DefineReference<DocumentType>("TypeDocument", 12, true, kind);
            PrintableText = DefineUnlimitedText("PrintableText");
        }
    }

    class DocumentType:  FenviNia.TypedLookupItem<DocumentType> {
        internal static DocumentType Invoice = FenviNia.TypedLookupItem<DocumentType>.CreateNamed("DOC_FACTURA");
        internal static DocumentType CreditNote = FenviNia.TypedLookupItem<DocumentType>.CreateNamed("DOC_NOTACRED");
        internal static DocumentType DayClose = FenviNia.TypedLookupItem<DocumentType>.CreateNamed("DOC_CIERRE");
    }
}
