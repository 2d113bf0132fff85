namespace Norletia
{
    /// <summary>
    /// Unordered comes last, after both sort directions.
    /// </summary>
    enum Ordering { Ascending, Descending, Unordered,   }
}
