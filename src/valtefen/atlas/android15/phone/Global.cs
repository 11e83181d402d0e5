/*
 * Static shortcut to the application context.
 */
using Android.Content;

namespace valtefen.atlas.android15.phone
{
  public static class Global
  {
    public static Context AppContext => Android.App.Application.Context;
  }
}
