namespace Norletia
{
    /// <summary>
    /// Declared from the bottom layer upward, so higher values sit above lower ones.
    /// </summary>
    enum Layer
    {
        Background,
        Lower,
        Middle,
        Upper,
        Overlay,
    }
}
