namespace FenviNia
{
    enum Priority
    {
        Low,
        Normal,
        High
    }

    enum Phase
    {
        Initial,
        Middle,
        Final,
        Last
    }
}
