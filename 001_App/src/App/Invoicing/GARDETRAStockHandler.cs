/*
 * Turns an order document's lines into queued SQL that adjusts stock tables, and gives a
 * per-product availability lookup built on a product catalog. StockUpdater2 walks each line, or
 * each of its variants, and enqueues a zero-stock row insert, then committed-quantity, batch or
 * stored-procedure updates chosen by document type and line flags. StockUpdater2 only queues
 * statements and runs none itself. DocumentManager registers itself as the invoice data's Config,
 * loads an optional alternate-depot map, creates the serial ledger and catalog, and sets the
 * shared OrderDocument.searchMask.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using FenviNia;
using Norletia;

namespace App.Invoicing {

	class StockUpdater2 {
		internal OrderDocument document;
		public StockUpdater2(OrderDocument _curDoc){
			document=_curDoc;
		}
		
		internal void ApplyStockMovements(){
			if (!document.AffectsStock()) return;
			// Sign for every relative update below: "-" by default, "+" for type "B" or
			// reverse-sign documents. The type "A"/"C" decrements further down ignore it.
			string actioA = document.codeType!="B" && !document.HasReverseSigns() ?"-":"+";
			foreach(InvoiceLine curReng in document.items) {
				List<InvoiceLine> curRengList=new List<InvoiceLine>();
				if (curReng.Variants!=null)
					curRengList.AddRange(curReng.Variants);
				else curRengList.Add(curReng);
				foreach (InvoiceLine curAux in curRengList) {
					// Invariant culture keeps a dot decimal separator in the SQL. A plain line
					// uses its own quantity; a variant multiplies parent by variant quantity, so 2
					// and 3 give "6".
					string cuanti=((curAux==curReng)?curAux.Quantity:curReng.Quantity*curAux.Quantity).ToString(System.Globalization.CultureInfo.InvariantCulture);
					// Queued before any UPDATE on the same product and location, and with false as
					// second argument, unlike the later statements.
					PendingSqlCache.Enqueue("INSERT INTO SAEXIS (CodProd, CodUbic, Existen) VALUES ("
								+ AppHelpers.SqlQuote(curAux.ProductCode) + ", " + AppHelpers.SqlQuote(curAux.Header) + ", 0)", false);
					if (curAux.IsReportable) {
						if (document.codeType=="E") {
							if(curAux.Variants==null) {
								if (curAux.IsByUnit){
									PendingSqlCache.Enqueue("UPDATE SAEXIS set UnidCom=(UnidCom" + actioA + cuanti
										+ ") WHERE CodProd=" + AppHelpers.SqlQuote(curAux.ProductCode)
										+ " AND CodUbic=" + AppHelpers.SqlQuote(curAux.Header), true);
								}
								else {
									PendingSqlCache.Enqueue("UPDATE SAEXIS set CantCom=(CantCom" + actioA + cuanti
										+ ") WHERE CodProd=" + AppHelpers.SqlQuote(curAux.ProductCode)
										+ " AND CodUbic=" + AppHelpers.SqlQuote(curAux.Header), true);
								}
							}
							if(curAux.Template==null && !curAux.IsByUnit){
								PendingSqlCache.Enqueue("UPDATE SAPROD set Compro=(Compro" + actioA + cuanti
									+ ") WHERE CodProd=" + AppHelpers.SqlQuote(curAux.ProductCode), true);
							}
						}
						else if(curAux.TierIndex!=-1){
							if (curAux.IsByUnit) {
								PendingSqlCache.Enqueue("UPDATE SALOTE set Cantidad=" + curAux.Record.Batches[curAux.TierIndex].Unidades1.ToString(System.Globalization.CultureInfo.InvariantCulture)
									+ ", CantidadU=" + curAux.Record.Batches[curAux.TierIndex].Unidades2.ToString(System.Globalization.CultureInfo.InvariantCulture)
									+ "  WHERE NroUnico=" + curAux.Record.Batches[curAux.TierIndex].NroUnico, true);
							}
							else {
								PendingSqlCache.Enqueue("UPDATE SALOTE set Cantidad=(Cantidad" + actioA + cuanti
									+ ") WHERE NroUnico=" + curAux.Record.Batches[curAux.TierIndex].NroUnico, true);
							}
						}
						else {
							// The Replace chain folds actioA and the quantity's own sign into one
							// number with no plus sign: "-" with "5" gives "-5", "-" with "-3"
							// gives "--3", then "+3", then "3", and "+" with "-2" gives "-2".
							PendingSqlCache.Enqueue("EXEC TR_ADM_UPDATE_EXISTENCIAS " + AppHelpers.SqlQuote(curAux.ProductCode)
							     + ", " + AppHelpers.SqlQuote(curAux.Header)
							     + ","
							     + (actioA + cuanti).ToString().Replace("--", "+").Replace("+-", "-").Replace("++","").Replace("+","")
							     + ","+(curAux.IsByUnit?"1":"0")
							     + ","+AppHelpers.SqlQuote(DateTime.Now.ToString("yyyy-MM-dd"))
							    , true);
						}
					}
					// Runs for types "A" and "C" whether or not the line is reportable, and always
					// subtracts.
					if (document.codeType=="A" || document.codeType=="C") {
						if (curAux.IsPrintable) {
							if (curAux.IsByUnit) {
								PendingSqlCache.Enqueue("UPDATE SAEXIS set UnidCom=(UnidCom-" + cuanti
									+ ") WHERE CodProd=" + AppHelpers.SqlQuote(curAux.ProductCode)
									+ " AND CodUbic=" + AppHelpers.SqlQuote(curAux.Header), true);
							}
							else {
								PendingSqlCache.Enqueue("UPDATE SAEXIS set CantCom=(CantCom-" + cuanti
									+ ") WHERE CodProd=" + AppHelpers.SqlQuote(curAux.ProductCode)
									+ " AND CodUbic=" + AppHelpers.SqlQuote(curAux.Header), true);
								PendingSqlCache.Enqueue("UPDATE SAPROD set Compro=(Compro-" + cuanti
									+ ") WHERE CodProd=" + AppHelpers.SqlQuote(curAux.ProductCode), true);
							}
						}
					}
				}
			}
		}
		
		
	}
	class DocumentManager {

		internal ProductCatalog itemRepository;
		internal SerialLedger serialCache;
		internal InvoiceData session;
		internal bool serialsEnabled=false;
		internal List<StockItem> itemList = new List<StockItem>();


		internal Dictionary<string, string> altDepotByProduct = new Dictionary<string, string>();


        /// <summary>
        /// Config points here before the catalog receives this instance. searchMask is static, so
        /// each new DocumentManager overwrites it for every OrderDocument.
        /// </summary>
        public DocumentManager(InvoiceData invoiceData, DbConnection db, bool seriales2, string ubicSerials, int cantidadmod) {
			invoiceData.Config = this;
			serialsEnabled=seriales2;
			session=invoiceData;
			mSetInternalLinks(db);
			serialCache = new SerialLedger(db, ubicSerials);

            itemRepository = new ProductCatalog(db, this, seriales2, ubicSerials, cantidadmod, false);

			
			OrderDocument.searchMask=(int)AppHelpers.GetFirstRow(db, "SELECT  s.ValueInt FROM SACORRELSIS s  WITH (NOLOCK) WHERE FieldName = 'LenCorrel'")["ValueInt"];

		}

		
		private void mSetInternalLinks(DbConnection db){
			mSetInternalLinksAlt(db);
		}
		
		
		private void mSetInternalLinksAlt(DbConnection db){
			DataTable tblSel=null;
			string query="SELECT s.CodProd, s.NumDeposito FROM SAPROD_01 s WITH (NOLOCK)";
			if (ConfigForm.GetFlag("useAltDepo")){
				tblSel=AppHelpers.QueryTable(db,query);
				if (tblSel!=null) {
					foreach(DataRow row in tblSel.Rows) {
						string altDepo=row["NumDeposito"].ToString();
						// Empty NumDeposito rows are skipped; a repeated CodProd makes
						// Dictionary.Add throw ArgumentException.
						if(altDepo!="") altDepotByProduct.Add(row["CodProd"].ToString(), altDepo);
					}

				}
			}

		}



		/// <summary>
		/// Returns the CalculateAvailable figure. -999999 means no result: product not found,
		/// Barcode "Serv", or hasAliasCf reported.
		/// </summary>
		internal decimal GetProductPrice(OrderDocument doc, string codprod, bool symbolConsolidation) {
			StockItem prod = itemRepository.FindProduct(codprod, symbolConsolidation);
			if (prod == null) return -999999;

			if(prod.Barcode=="Serv") return -999999;
			if (symbolConsolidation && prod.ProductLines != null) {
				foreach(ProductPricing curProd in prod.ProductLines ) {
					curProd.Product=itemRepository.FindProduct(curProd.Product.ProductCode,true);
				}
			}

			bool hasAliasCf;
			decimal exist = prod.CalculateAvailable(doc, false, out hasAliasCf, -1);
			if (hasAliasCf) return -999999;
			return exist;

		}
	}

 }
