/*
 * Holds a tax amount together with its ItemStyle and tax code, all set through the constructor.
 */
using System.Data.Common;
using Norletia;
using System.Data.SqlClient;


namespace Documents
{
    class ItemTax
    {
        internal decimal Amount;
        internal ItemStyle Style;
        internal string TaxCode;


        internal ItemTax(ItemStyle _style, string _tarcode, decimal amount)
        {
            this.Style = _style;
            this.Amount = amount;
            this.TaxCode = _tarcode;
        }
    }
}
