/*
 * One drawer menu entry whose title is found by destination: the destination's position in
 * TitleOrder selects the string at that same position in navigationNames.
 */
using System;

namespace valtefen.atlas.android15.phone.Activities
{
    public class BurgerMenuItem
    {
        // The order of the titles in BurgerMenuArray.
        private static readonly AppNavigationDestination[] TitleOrder =
        {
            AppNavigationDestination.E1_Latest, AppNavigationDestination.E1_Index, AppNavigationDestination.E1_Suche,
            AppNavigationDestination.E1_Favoriten, AppNavigationDestination.E1_Weiterempfehlen, AppNavigationDestination.E1_Abonement,
            AppNavigationDestination.E1_Einstellungen, AppNavigationDestination.E1_Impressum
        };

        public BurgerMenuItem(int icon, BurgerMenuItemType type, AppNavigationDestination navigationDestination, string[] navigationNames)
        {
            Icon = icon;
            Type = type;
            NavigationDestination = navigationDestination;
            var index = Array.IndexOf(TitleOrder, navigationDestination);
            // A destination missing from TitleOrder gets a null title; for example E1_Suche sits
            // at index 2 and takes navigationNames[2].
            Text = index < 0 ? null : navigationNames[index];
        }

        public int Icon { get; }
        public BurgerMenuItemType Type { get; }
        public AppNavigationDestination NavigationDestination { get; }
        public string Text { get; }
    }
}
