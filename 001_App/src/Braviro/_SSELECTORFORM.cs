namespace Braviro
{
    /// <summary>
    /// All three axes start at 0 in a default instance.
    /// </summary>
    struct buttonAxis
    {
        internal int AxisX , AxisY , AxisZ;
    }
    enum ButtonSlot
    {
        Slot1,Slot2,Slot3 , Slot4 , Slot5 ,Slot6
    }
    enum Direction
    {
        North, East , South , West
    }
}
