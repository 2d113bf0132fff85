namespace Documents
{
    // How a Venezuelan sale is paid for its tax: not chosen yet, mixed, or electronic (card only, with
    // the reduced rates).
    enum PriceMode
    {
        Nothing,
        Mixed,
        Electronic,
        Standard = Mixed,
        Retail = Electronic,
        CardOnly = Electronic
    }
}
