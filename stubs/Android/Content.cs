// Stands in for Android.Content and Android.Content.Res: contexts, intents, receivers, preferences, resources.
using System.Text.Json;
using Android.App;
using Android.Content.Res;
using Android.Views.InputMethods;
using AndroidHost;

namespace Android.Content
{
  public class Context : Java.Lang.Object
  {
    public const string NotificationService = "notification", InputMethodService = "input_method";
    public Context ApplicationContext => Application.Context;
    public Resources Resources => Resources.Instance;
    public string PackageName => Host.PackageName;
    public Java.IO.File FilesDir => new(Directory.CreateDirectory(Path.Combine(Host.Data, "files")).FullName);
    public string GetString(int id) => Resources.GetString(id);
    public void StartActivity(Intent i) => Host.StartActivity(i);
    public void StartService(Intent i) => Host.StartService(i);
    public void SendBroadcast(Intent i) => Host.Broadcast(i);
    public void RegisterReceiver(BroadcastReceiver r, IntentFilter f) => Host.Receivers.Add((r, f));
    public void UnregisterReceiver(BroadcastReceiver r) => Host.Receivers.RemoveAll(x => x.r == r);

    public Java.Lang.Object GetSystemService(string name) => name switch
    {
      NotificationService => new NotificationManager(),
      InputMethodService => new InputMethodManager(),
      _ => null
    };
  }

  [Flags] public enum ActivityFlags { NewTask = 0x10000000, SingleTop = 0x20000000, ClearTop = 0x4000000 }

  public class Intent : Java.Lang.Object
  {
    public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED", ActionSend = "android.intent.action.SEND",
      ActionView = "android.intent.action.VIEW", ExtraText = "android.intent.extra.TEXT";
    readonly Dictionary<string, object> extras = new();
    public Intent() { }
    public Intent(string action) => Action = action;
    public Intent(string action, Android.Net.Uri data) { Action = action; Data = data; }
    public Intent(Context c, Type t) => Component = t;
    public string Action { get; set; }
    public Android.Net.Uri Data { get; set; }
    internal Type Component { get; private set; }
    public Intent SetClass(Context c, Type t) { Component = t; return this; }
    /// <summary>
    /// Ignores the flags; Android stores them on the intent.
    /// </summary>
    public Intent SetFlags(ActivityFlags f) => this;
    /// <summary>
    /// Keeps the type as an extra named "type", unlike Android, which sets the intent's MIME type
    /// and clears its data.
    /// </summary>
    public Intent SetType(string t) { extras["type"] = t; return this; }
    public Intent PutExtra(string k, string v) { extras[k] = v; return this; }
    public Intent PutExtra(string k, Java.Lang.Object v) { extras[k] = v; return this; }
    public string GetStringExtra(string k) => extras.GetValueOrDefault(k) as string;
    public static Intent CreateChooser(Intent target, string title) =>
      new Intent("android.intent.action.CHOOSER").PutExtra("android.intent.extra.INTENT", target).PutExtra("title", title);
    public override string ToString() =>
      string.Join(" ", new[] { Action, Data?.ToString() }.Where(s => s != null).Concat(extras.Select(e => $"{e.Key}=[{e.Value}]")));
  }

  public class IntentFilter : Java.Lang.Object
  {
    public IntentFilter(string action) => Action = action;
    internal string Action { get; }
  }

  [AttributeUsage(AttributeTargets.Class)]
  public class BroadcastReceiverAttribute : Attribute
  {
    public string Permission { get; set; }
  }

  public abstract class BroadcastReceiver : Java.Lang.Object
  {
    public abstract void OnReceive(Context context, Intent intent);
    /// <summary>
    /// Ignores all three values; on Android they set the result of an ordered broadcast.
    /// </summary>
    public void SetResult(Result code, string data, Android.OS.Bundle extras) { }
  }

  public interface ISharedPreferencesEditor
  {
    ISharedPreferencesEditor PutBoolean(string k, bool v);
    ISharedPreferencesEditor PutString(string k, string v);
    void Apply();
    bool Commit();
  }

  public interface ISharedPreferences
  {
    bool GetBoolean(string k, bool d);
    string GetString(string k, string d);
    ISharedPreferencesEditor Edit();
  }

  class Prefs : ISharedPreferences, ISharedPreferencesEditor
  {
    static string File => Path.Combine(Host.Data, "prefs.json");
    readonly Dictionary<string, string> map = System.IO.File.Exists(File)
      ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new();
    public bool GetBoolean(string k, bool d) => map.TryGetValue(k, out var v) ? bool.Parse(v) : d;
    public string GetString(string k, string d) => map.GetValueOrDefault(k, d);
    /// <summary>
    /// Edits write straight into the shared map, so reads see changes before Apply or Commit,
    /// unlike Android.
    /// </summary>
    public ISharedPreferencesEditor Edit() => this;
    public ISharedPreferencesEditor PutBoolean(string k, bool v) { map[k] = v.ToString(); return this; }
    public ISharedPreferencesEditor PutString(string k, string v) { map[k] = v; return this; }
    /// <summary>
    /// Writes the file at once on the caller's thread; Android's Apply saves to disk in the
    /// background.
    /// </summary>
    public void Apply() => Commit();
    public bool Commit() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(map)); return true; }
  }
}

namespace Android.Content.Res
{
  using Android.Graphics.Drawables;

  public class Configuration : Java.Lang.Object { }

  public class DisplayMetrics : Java.Lang.Object
  {
    public float Density { get; } = 1f;
  }

  public class Resources : Java.Lang.Object
  {
    internal static readonly Resources Instance = new();
    public DisplayMetrics DisplayMetrics { get; } = new();
    public string GetString(int id) => Host.Strings[Host.Name("String", id)];
    public string[] GetStringArray(int id) => Host.Arrays[Host.Name("Array", id)];
    public Drawable GetDrawable(int id) => new Drawable();
  }
}
