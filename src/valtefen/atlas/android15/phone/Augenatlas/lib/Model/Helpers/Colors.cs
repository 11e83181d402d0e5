/*
 * Fixed RGB colours for the top bar and the menu item backgrounds.
 */
using Android.Graphics;

namespace valtefen.atlas.android15.phone.Augenatlas.lib.Model.Helpers
{
  public static class Colors
  {
    public static readonly Color TopBarColor = Color.Rgb(0x1f, 0x3a, 0x5f);
    public static readonly Color MenuItemBackgroundColor = Color.Rgb(0xf2, 0xf2, 0xf2);
  }
}
