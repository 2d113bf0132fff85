/*
 * Ties RecordFileBase to fixed keys: ObjectKey and a store name go to the base constructor, and
 * SelectedKey is only declared.
 */
using Documents;
using Norletia;
using FenviNia;
using System.Windows.Forms;

namespace Evsalio
{
    class ComandasStore : RecordFileBase
    {
        internal const string ObjectKey = "PEGASO_COMANDAS_OBJECT";
        internal const string SelectedKey = "COMANDASOBJ_SELECTED";

        internal ComandasStore()
            : base(ObjectKey, "PegasoComandas")
        {
        }
    }
}
