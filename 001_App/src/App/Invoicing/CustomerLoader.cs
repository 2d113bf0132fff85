/*
 * Loads active customers from the SACLIE table into a dictionary keyed by customer code, building
 * one Customer2 per row. A full load replaces the dictionary. An onlyToday load only adds
 * customers whose FechaE falls on the server's current day and whose codes are not yet present, so
 * a full load must have run first to create the dictionary. The constructor registers the loader
 * as the Printer of the given InvoiceData. Another thread can set stopRequested to hold the loop
 * before each insert until the flag is cleared.
 */
namespace App.Invoicing {
    
    using FenviNia;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Threading;
    
    
    internal class CustomerLoader {
        
        internal System.Collections.Generic.Dictionary<string, Customer2> Customers;
        
        /// <summary>
        /// While true, LoadCustomers waits before each Add, polling every 100 ms; nothing in this
        /// class resets it.
        /// </summary>
        internal bool stopRequested = false;
        
        public CustomerLoader(InvoiceData invoiceData) {
            invoiceData.Printer = this;
        }
        
        internal void LoadCustomers(System.Data.Common.DbConnection connection, bool onlyToday, int defaultPrice) {
            // A full load starts a fresh dictionary and drops earlier entries, while an
            // incremental load keeps and extends the existing one.
            if ((onlyToday == false)) {
                this.Customers = new Dictionary<string, Customer2>();
            }
            // The onlyToday filter keeps rows with a non-null, non-zero FechaE whose day
            // difference from GETDATE() is zero.
            string query = ("SELECT s.CodClie as Code, s.Descrip as Name, s.DiasCred, (s.Direc1 + s.Direc2) as Direc, s.DirDomicilio," +
                    " s.CarnetDescuento, s.Telef, s.TipoPVP as Precio, s.TipoCli, s.Descto, s.ID3, s.Email, s.Saldo, s.EsCredito FR" +
                    "OM SACLIE s WITH (NOLOCK) WHERE s.Activo = 1 " + (onlyToday ? "AND ISNULL(s.FechaE, 0)!=0 AND DATEDIFF(DAY, s.FechaE, GETDATE()) = 0 " : ""));
            System.Data.DataTable table = AppHelpers.QueryTable(connection, query);
            // A null or empty result leaves Customers as it was, which is empty right after a full
            // load.
            if ((table == null)) {
                return;
            }
            if ((table.Rows.Count == 0)) {
                return;
            }
            System.Data.DataRow row;
            System.Collections.IEnumerator enumerator = table.Rows.GetEnumerator();
            try {
                for (
                ; enumerator.MoveNext(); ) {
                    {
                        row = ((System.Data.DataRow)(enumerator.Current));
                        string code = row["Code"].ToString();
                        // On an incremental load, codes already present are skipped, so the Add
                        // below cannot collide with earlier loads.
                        if (((onlyToday == false) 
                                    || (this.Customers.ContainsKey(code) == false))) {
                            string name = row["Name"].ToString();
                            string taxId = row["ID3"].ToString();
                            string email = row["Email"].ToString();
                            // The unboxing casts need TipoCli and CarnetDescuento to arrive as
                            // Int16, Descto as decimal and DiasCred as Int32, or an
                            // InvalidCastException is thrown; TipoCli 2 or 3 sets the special flag
                            // and 1 sets the type-one flag.
                            bool isSpecialType = (((short)(row["TipoCli"])) == 2) || (((short)(row["TipoCli"])) == 3);
                            bool isTypeOne = ((short)(row["TipoCli"])) == 1;
                            bool isCredit = row["EsCredito"].ToString() == "1";
                            // int.Parse throws if Precio is not a whole number in text form.
                            int price = int.Parse(row["Precio"].ToString());
                            decimal discount = ((decimal)(row["Descto"]));
                            string address = row["Direc"].ToString();
                            string homeAddress = row["DirDomicilio"].ToString();
                            bool hasDiscountCard = ((short)(row["CarnetDescuento"])) == 1;
                            string phone = row["Telef"].ToString();
                            int creditDays = ((int)(row["DiasCred"]));
                            // A zero price type falls back to the caller's default, e.g. Precio 0
                            // with defaultPrice 2 gives 2.
                            if ((price == 0)) {
                                price = defaultPrice;
                            }
                            while (this.stopRequested) {
                                Thread.Sleep(100);
                            }
                            // On a full load, a code repeated within the result set makes Add
                            // throw an ArgumentException.
                            this.Customers.Add(code, new Customer2(code, name, taxId, discount, isSpecialType, isTypeOne, price, isCredit, address, homeAddress, phone, email, creditDays, hasDiscountCard));
                        }
                    }
                }
            }
            finally {
                // Disposes the row enumerator if it supports IDisposable, even when a row
                // conversion throws.
                IDisposable disposable = (enumerator as IDisposable);
                if ((disposable != null)) {
                    disposable.Dispose();
                }
            }
        }
    }
}
