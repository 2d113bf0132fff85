namespace Norletia
{
    // The editor MainForm.ApplyModeLayout shows: each configuration button names the tab it opens.
    enum PanelKind
    {
        PromoSettings,
        tbPronsta,
        tbTaxes,
        tbPrinters,
        tbOption,
        tbUnits,
        tbGrid,
        tbComboLok,
        tbComboRog,
        Promos = tbPronsta,
        PromoList = tbTaxes,
        Commands = tbPrinters,
        DiscountSettings = tbOption,
        Borders = tbUnits,
        CommandLayout = tbGrid,
        CommandSettings = tbComboLok,
        BorderOptions = tbComboRog
    }
}
