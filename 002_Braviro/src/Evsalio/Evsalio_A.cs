namespace Evsalio
{
       enum ZoneKind
        {
                       Indoor,
                       Outdoor,
            Bar
        }

    enum TableShape
    {
        Round,
        Square
    }
}
