/*
 * Selects Save's statements; InsertOrUpdate falls back to update when insert fails.
 */
namespace FenviNia
{
  internal enum SaveMode
  {
    InsertOnly,
    UpdateOnly,
    InsertOrUpdate
  }
}
