/*
 * Returns the menu captions in the current interface language; each method passes the Spanish text
 * first and the English text second to LanguageSelector.Localize.
 */
using Polimnia;

namespace Norletia
{
    /// <summary>
    /// A new caption needs both variants in the same Spanish-then-English order as the others.
    /// </summary>
    static class MenuCaptions
    {
        internal static string ConnectionSuccessText()
        {
            return LanguageSelector.Localize("Conexión Exitosa", "Successful Connection");
        }

        internal static string DiscountsText()
        {
            return LanguageSelector.Localize("Descuentos", "Discounts");
        }

        internal static string OrdersText()
        {
            return LanguageSelector.Localize("Comandas", "Orders");
        }

        internal static string DishesText()
        {
            return LanguageSelector.Localize("Platos", "Dishes");
        }

        internal static string CombosText()
        {
            return LanguageSelector.Localize("Combos", "Combos");
        }

        internal static string ComboDetailsText()
        {
            return LanguageSelector.Localize("Detalles del Combo", "Combo Details");
        }

        internal static string PromoText()
        {
            return LanguageSelector.Localize("Promo", "Promo");
        }

        internal static string SpecialText()
        {
            return LanguageSelector.Localize("Especiales", "Special");
        }

        internal static string PromoInstancesText()
        {
            return LanguageSelector.Localize("Promo x Instancias", "Promo x Instances");
        }

        internal static string AdditionsText()
        {
            return LanguageSelector.Localize("Adicionales", "Additions");
        }
    }
}
