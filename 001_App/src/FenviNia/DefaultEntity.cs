/*
 * Memberless TypedLookupItem subtype; PersistentEntity passes it as TEnum for non-reference
 * fields.
 */
using System.Data.Common;

namespace FenviNia
{
    class DefaultEntity : TypedLookupItem<DefaultEntity> { }
}
