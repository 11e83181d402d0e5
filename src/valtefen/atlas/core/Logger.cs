/*
 * Logs text at debug priority under the tag "atlas" plus the level, e.g. atlas2.
 */
namespace valtefen.atlas.core
{
  public static class Logger
  {
    public static void WriteLine(string text, int level)
    {
      Android.Util.Log.Debug("atlas" + level, text);
    }
  }
}
