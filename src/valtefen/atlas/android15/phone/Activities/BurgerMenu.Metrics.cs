/*
 * Display scale for the drawer: GetDensity returns pixels per dp, so a density of 2 turns the 48
 * dp row height into 96 px.
 */
using Android.App;

namespace valtefen.atlas.android15.phone.Activities
{
    public partial class BurgerMenu
    {
        // Width of the drawer in dp.
        private static readonly float drawerWidth = 320f;

        public static float GetDensity()
        {
            return Application.Context.Resources.DisplayMetrics.Density;
        }
    }
}
