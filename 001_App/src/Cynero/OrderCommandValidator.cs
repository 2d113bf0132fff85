/*
 * Reads per-item command settings from the data store: a copy count, a web flag, and which
 * printers apply to an id. Each lookup only matches names in validItems, which the base
 * constructor loads.
 */
using System.Collections.Generic;
using Norletia;
using FenviNia;

namespace Cynero {
	class OrderCommandValidator: ItemValidatorBase {

		internal const string CommandObjectName="COMANOBJ";
		internal const string CopiesCommandTable="COPIASCOMANDAS";
		internal const string WebCommandTable="WEBCOMANDAS";

		public OrderCommandValidator() : base (CommandObjectName, "BraviroComan") {

		}

		internal int GetCopies(string item_code) {
			foreach(string it in validItems){
				if (it==item_code) {
					// Takes the first matching record; codes not in validItems give 0.
					return FindRecordsByName(CopiesCommandTable, it)[0].ParseValue();
				}
			}
			return 0;
		}


		internal bool IsWebCommand(string item_code) {
			foreach(string it in validItems) {
				if (it==item_code) {
					return FindRecordsByName(WebCommandTable, it)[0].Value == "X";
				}
			}
			return false;
		}

		internal List<TextPrinterValid> BuildPrinterList(List<PrinterItem> tabla, string id){

			List<TextPrinterValid> commandXPPostByComanda = new List<TextPrinterValid>();

			foreach(string it in this.validItems) {
				if (RunItemRule(it,id)) {
					// Added even when no printer matches, with cmd left unset.
					TextPrinterValid printer = new TextPrinterValid();
					printer.Text=it;
					PrinterItem comanLine = PrinterItem.FindByName(tabla,it);
					if (comanLine!=null){
						printer.cmd= comanLine;
					}
					commandXPPostByComanda.Add(printer);
				}
			}

			return commandXPPostByComanda;


		}
	}
}
