using Documents;
using System.Windows.Forms;
using Braviro;

namespace Evsalio
{
    /// <summary>
    /// Clase para poder poner atributos/características a los controles que me mandan a replicar agrupados...
    /// </summary>
    internal class FiscalItem
    {
        internal AliasEntry Product;
        internal MemberState Tariff;
        /// <summary>
        /// -1 lies outside any list index, so an unset Index or Position differs from slot 0.
        /// </summary>
        internal int Index = -1;
        internal ZoneKind Payment;
        internal string Description = "";
        internal int Position = -1;
    }
}
