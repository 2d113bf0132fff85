/*
 * Column value kinds; Varchar and Int share String's and Int32's values.
 */
namespace FenviNia
{
  internal enum DataType
  {
    String,
    Int32,
    Decimal,
    DateTime,
    Varchar = String,
    Int = Int32
  }
}
