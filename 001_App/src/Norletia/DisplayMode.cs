namespace Norletia
{
    /// <summary>
    /// Declared from the smallest to the largest layout.
    /// </summary>
    enum DisplayMode
    {
        Compact,
        Normal,
        Expanded,



    }
}
