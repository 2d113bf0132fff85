/*
 * The four corners of a rectangle, with TopLeft as 0.
 */
#pragma     warning disable    1591
#pragma     warning disable  3016
namespace PolimniaRounded
{
    enum CornerKind
    {
        TopLeft, TopRight, BottomLeft, BottomRight
    };
}
