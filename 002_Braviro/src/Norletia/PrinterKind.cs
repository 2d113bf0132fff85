namespace Norletia
{
    // The tip setting (configPropina, the index of the tip choice) as MainForm.GetTipType reads it;
    // ServiceItem is the service charged as an item.
    enum PrinterKind
    {
        None,
        Included,
        Suggested,
        Service,
        ServiceItem
    }
}
