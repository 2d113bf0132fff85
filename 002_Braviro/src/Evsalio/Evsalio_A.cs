namespace Evsalio
{
       enum ZoneKind
        {
                       Indoor,
                       Outdoor,
            Bar,
            // How a sale is opened from the map: the table itself, for invoicing, or for its payment.
            Open = Indoor,
            Tables = Open,
            cvu = Open,
            Default = Open,
            Invoice = Outdoor,
            Payment = Bar,
            PedidoEspera = Payment
        }

    enum TableShape
    {
        Round,
        Square,
        // The axis a map coordinate is scaled on.
        Horizontal = Round,
        X = Horizontal,
        Vertical = Square,
        Y = Vertical
    }
}
