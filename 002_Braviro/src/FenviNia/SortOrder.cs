namespace FenviNia {
    internal enum SortOrder
    {
        First=0,
        Second,
        Third,
        Fourth,
        Fifth
    }
}
