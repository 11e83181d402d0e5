// Stands in for small Android namespaces (OS, Util, Runtime, Net, Graphics, Preferences, Text, Webkit,
// input methods, the support library's helpers): only the members the app calls.
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Views;
using AndroidHost;

namespace Android
{
  public class Resource
  {
    public class Id { public const int Home = 16908332; }
  }
}

namespace Android.Runtime
{
  public static class ResourceIdManager
  {
    public static void UpdateIdValues() { }
  }
}

namespace Android.Util
{
  public static class Log
  {
    public static int Debug(string tag, string msg) { System.Diagnostics.Debug.WriteLine($"D/{tag}: {msg}"); return 0; }
  }
}

namespace Android.Content.PM
{
  [Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }
}

namespace Android.Net
{
  public class Uri : Java.Lang.Object
  {
    string s;
    public static Uri Parse(string s) => new Uri { s = s };
    public override string ToString() => s;
  }
}

namespace Android.OS
{
  public interface IBinder { }

  public class Bundle : Java.Lang.Object
  {
    readonly Dictionary<string, object> map = new();
    public void PutInt(string k, int v) => map[k] = v;
    /// <summary>
    /// GetInt on a key that holds a value other than an int throws InvalidCastException here,
    /// whereas Android's Bundle logs the mismatch and returns the default.
    /// </summary>
    public int GetInt(string k, int d = 0) => map.TryGetValue(k, out var v) ? (int)v : d;
  }

  public class Handler : Java.Lang.Object
  {
    public bool Post(Action a) { Host.Post(a, 0); return true; }
    public bool PostDelayed(Action a, long ms) { Host.Post(a, ms); return true; }
    public void RemoveCallbacks(Action a) => Host.Remove(a);
  }

  public enum WakeLockFlags { Partial = 1 }

  public class PowerManager : Java.Lang.Object
  {
    public static PowerManager FromContext(Context c) => new PowerManager();
    public WakeLock NewWakeLock(WakeLockFlags f, string tag) => new WakeLock(tag);

    public class WakeLock : Java.Lang.Object
    {
      readonly string tag;
      internal WakeLock(string tag) => this.tag = tag;
      public void Acquire() => Host.Log("wakelock: acquired " + tag);
      public void Release() => Host.Log("wakelock: released " + tag);
    }
  }
}

namespace Android.Graphics
{
  public struct Color
  {
    public int Argb;
    public static Color Rgb(int r, int g, int b) => new Color { Argb = (255 << 24) | (r << 16) | (g << 8) | b };
  }

  public class Bitmap : Java.Lang.Object
  {
    public int Width { get; init; }
    public int Height { get; init; }
  }

  public static class BitmapFactory
  {
    static int At(byte[] d, int i) => (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
    /// <summary>
    /// Reads only a PNG's size, the big-endian width and height at bytes 16 and 20, and ignores
    /// offset. Other data gives null, whereas Android also decodes JPEG, GIF and WebP, with their
    /// pixels.
    /// </summary>
    public static Bitmap DecodeByteArray(byte[] d, int offset, int length) =>
      length > 24 && d[1] == 'P' ? new Bitmap { Width = At(d, 16), Height = At(d, 20) } : null;
  }
}

namespace Android.Graphics.Drawables
{
  public class Drawable : Java.Lang.Object { public int IntrinsicWidth => -1; }
}

namespace Android.Preferences
{
  public static class PreferenceManager
  {
    public static ISharedPreferences GetDefaultSharedPreferences(Context c) => Host.Prefs;
  }
}

namespace Android.Text
{
  public class TextChangedEventArgs : EventArgs
  {
    public TextChangedEventArgs(string text) => Text = text;
    public IEnumerable<char> Text { get; }
  }
}

namespace Android.Webkit
{
  public class WebView : View
  {
    string text;
    public WebView(Context c) : base(c) { }
    public void LoadUrl(string url) =>
      text = Regex.Replace(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", url.Replace("file:///android_asset/", ""))), @"(\s*<[^>]*>\s*|\s)+", " ").Trim();
    internal override string Describe() => text;
  }
}

namespace Android.Views.InputMethods
{
  public enum HideSoftInputFlags { None = 0 }

  public class InputMethodManager : Java.Lang.Object
  {
    public bool HideSoftInputFromWindow(Android.OS.IBinder token, HideSoftInputFlags f) => true;
  }
}

namespace Android.Support.V4.View
{
  public static class GravityCompat { public const int Start = 8388611; }
}

namespace Android.Support.V4.App
{
  using Android.Support.V4.Widget;
  using View = Android.Views.View;

  public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
  {
    readonly DrawerLayout drawer;
    public ActionBarDrawerToggle(Activity a, DrawerLayout drawer, int icon, int open, int close) => this.drawer = drawer;
    public virtual void OnDrawerClosed(View v) { }
    public virtual void OnDrawerOpened(View v) { }
    public virtual void OnDrawerSlide(View v, float offset) { }
    public virtual void OnDrawerStateChanged(int state) { }
    public void SyncState() { }
    public void OnConfigurationChanged(Android.Content.Res.Configuration c) { }

    public bool OnOptionsItemSelected(IMenuItem item)
    {
      if (item.ItemId != Android.Resource.Id.Home) return false;
      drawer.Toggle();
      return true;
    }
  }

  public class TaskStackBuilder : Java.Lang.Object
  {
    Intent last;
    public static TaskStackBuilder Create(Context c) => new TaskStackBuilder();
    public TaskStackBuilder AddParentStack(Java.Lang.Class c) => this;
    public TaskStackBuilder AddNextIntent(Intent i) { last = i; return this; }
    /// <summary>
    /// Only the last intent added is wrapped and the flags are dropped, whereas Android's
    /// TaskStackBuilder builds the PendingIntent from every intent on the stack, parents included.
    /// </summary>
    public PendingIntent GetPendingIntent(int code, int flags) => PendingIntent.GetActivity(null, code, last, 0);
  }
}
