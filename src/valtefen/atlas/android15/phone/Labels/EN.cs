/*
 * English drawer titles; each constant's name matches an AppNavigationDestination member used in
 * the drawer's title order.
 */
namespace valtefen.atlas.android15.phone.Labels
{
  public static class EN
  {
    public const string E1_Latest = "Latest";
    public const string E1_Index = "Index";
    public const string E1_Suche = "Search";
    public const string E1_Favoriten = "Favourites";
    public const string E1_Impressum = "Imprint";
    public const string E1_Abonement = "Subscription";
    public const string E1_Einstellungen = "Settings";
    public const string E1_Weiterempfehlen = "Recommend";
  }
}
