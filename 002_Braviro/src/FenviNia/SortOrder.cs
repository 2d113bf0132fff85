namespace FenviNia {
    internal enum SortOrder
    {
        First=0,
        Second,
        Third,
        Fourth,
        Fifth,
        // The date grouping of a report column, and how ColumnSpec prints its dates.
        None = First,
        NONE = None,
        ByDay = Second,
        LONG_DATE = ByDay,
        ByWeek = Third,
        WEEK_DATE = ByWeek,
        ByMonth = Fourth,
        NUM_DATE = ByMonth
    }
}
