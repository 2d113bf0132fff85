namespace FenviNia
{
  internal enum DataType
  {
    String,
    Int32,
    Decimal,
    DateTime
  }
}
