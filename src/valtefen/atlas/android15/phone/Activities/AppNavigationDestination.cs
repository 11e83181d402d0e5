/*
 * Lists the app's navigation targets with explicit numeric values; BurgerMenu switches on three of
 * them.
 */
namespace valtefen.atlas.android15.phone.Activities
{
    public enum AppNavigationDestination
    {
        NoNavigation = 666,
        E1_Latest = 11,
        E1_Index = 22,
        E1_Suche = 33,
        E1_Favoriten = 44,
        E1_Weiterempfehlen = 55,
        E1_Abonement = 66,
        E1_Einstellungen = 77,
        E1_Impressum = 88,
        E2_ItemDetail = 222
    }
}
