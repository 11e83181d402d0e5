/*
 * Stores and reads strings in the default shared preferences, reached through the application
 * context so callers need no Context.
 */
using Android.App;
using Android.Preferences;

namespace valtefen.atlas.core
{
  public static class XPUserDefaults
  {
    public static string StringForKey(string key)
    {
      // A key that was never set gives null.
      return PreferenceManager.GetDefaultSharedPreferences(Application.Context).GetString(key, null);
    }

    public static void SetString(string key, string value)
    {
      PreferenceManager.GetDefaultSharedPreferences(Application.Context).Edit().PutString(key, value).Apply();
    }
  }
}
