namespace Braviro
{
    /// <summary>
    /// All three axes start at 0 in a default instance.
    /// </summary>
    struct buttonAxis
    {
        internal int AxisX , AxisY , AxisZ;
    }
    // A touch button's colour: the index of its colour in ColorPalette.BrandColors (Slot1 keeps the default).
    enum ButtonKind
    {
        Slot1,Slot2,Slot3 , Slot4 , Slot5 ,Slot6,
        Default = Slot1, Standard = Slot1, Regular = Slot1, Item = Slot1, Product = Slot1, TextOnly = Slot1, Option = Slot1, ItemCancel = Slot1,
        Yellow = Slot2, Accent = Slot2,
        Folder = Slot3, DesiredWidth = Slot3,
        Action = Slot4, Adjustment = Slot4, Client = Slot4,
        Payment = Slot5, Finish = Slot5,
        Back = Slot6, Cancel = Slot6, ReturnButton = Slot6, Balloon = Slot6,
        Table = Slot1, Status = Slot1
    }
    // How opening a sale ended: go on, the window closed, the opening stopped, or try again.
    enum Direction
    {
        Proceed, Exit , Stop , Retry,
        None = Proceed, Closed = Exit, ExitButton = Exit, Cancelled = Stop, CancelButton = Stop, PassZero = Retry
    }
}
