// Stands in for the Android system that loads the app: starts activities, inflates the app's XML resources,
// runs the main looper's queue on a clock that moves only by `wait`, delivers broadcasts, starts services,
// answers GCM registration requests, and runs the commands of the runner and the tests.
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace AndroidHost;

public static class Host
{
  static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
  static readonly List<(long due, Action a)> queue = new();
  static Assembly app;
  static Type r;
  static string res;
  public static string Data { get; private set; }
  public static string PackageName { get; private set; }
  public static long Now { get; private set; }
  public static readonly List<string> Output = new();
  public static readonly List<Activity> Activities = new();
  public static readonly Dictionary<int, Notification> Notifications = new();
  internal static readonly List<(BroadcastReceiver r, IntentFilter f)> Receivers = new();
  internal static Dictionary<string, string> Strings = new();
  internal static Dictionary<string, string[]> Arrays = new();
  internal static ISharedPreferences Prefs;
  public static Activity Current => Activities.LastOrDefault();

  public static void Start(Assembly appAssembly, string data, string activity = null)
  {
    app = appAssembly;
    Data = Directory.CreateDirectory(data).FullName;
    r = app.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
    res = Path.Combine(AppContext.BaseDirectory, "Resources");
    PackageName = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root.Attribute("package").Value;
    foreach (var l in new System.Collections.IList[] { queue, Output, Activities, Receivers }) l.Clear();
    Notifications.Clear();
    Xamarin.InAppBilling.InAppBillingHandler.owned.Clear();
    Now = 0;
    var values = Directory.GetFiles(Path.Combine(res, "values"), "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements()).ToList();
    Strings = values.Where(e => e.Name == "string").ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
    Arrays = values.Where(e => e.Name == "string-array").ToDictionary(e => (string)e.Attribute("name"), e => e.Elements().Select(i => i.Value).ToArray());
    Prefs = new Prefs();
    Application.Context = new Application();
    var type = activity == null ? app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true) : AppType(activity);
    StartActivity(new Intent(Application.Context, type));
    RunDue();
  }

  public static void Stop() { while (Current != null) Finish(Current); }

  public static void Log(string line) { Output.Add(line); Console.WriteLine(line); }

  static Type AppType(string name) => app.GetTypes().FirstOrDefault(t => t.Name == name);

  public static int Res(string kind, string name) => (int)r.GetNestedType(kind).GetField(name).GetValue(null);

  public static string Name(string kind, int id) =>
    r.GetNestedType(kind).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name;

  internal static View Inflate(int layout, Context c) =>
    Build(XDocument.Load(Path.Combine(res, "layout", Name("Layout", layout) + ".axml")).Root, c);

  static View Build(XElement e, Context c)
  {
    var tag = e.Name.LocalName;
    var type = typeof(View).Assembly.GetTypes().Concat(app.GetTypes()).First(t => typeof(View).IsAssignableFrom(t) &&
      (tag.Contains('.') ? string.Equals(t.FullName, tag, StringComparison.OrdinalIgnoreCase) : t.Name == tag));
    var v = (View)Activator.CreateInstance(type, c);
    string Attr(string name) => (string)e.Attribute(A + name);
    if (Attr("id") is string id) v.Id = Res("Id", id[(id.IndexOf('/') + 1)..]);
    if (Attr("text") is string text && v is TextView tv) tv.Text = text.StartsWith("@string/") ? Strings[text[8..]] : text;
    if (Attr("visibility") is string vis) v.Visibility = Enum.Parse<ViewStates>(vis, true);
    foreach (var child in e.Elements()) ((ViewGroup)v).AddView(Build(child, c));
    return v;
  }

  internal static void InflateMenu(int menu, Menu into) =>
    into.Items.AddRange(XDocument.Load(Path.Combine(res, "menu", Name("Menu", menu) + ".xml")).Root.Elements().Select(i =>
      new Android.Views.MenuItem(Res("Id", ((string)i.Attribute(A + "id")).Split('/')[1]), (string)i.Attribute(A + "title"))));

  internal static void Post(Action a, long delay) => queue.Add((Now + delay, a));
  internal static void Remove(Action a) => queue.RemoveAll(q => q.a == a);

  public static void RunDue()
  {
    while (queue.Where(q => q.due <= Now).OrderBy(q => q.due).FirstOrDefault() is { a: not null } next)
    {
      queue.Remove(next);
      next.a();
    }
  }

  internal static void StartActivity(Intent i)
  {
    // An intent naming no class is only logged; Android would look for a matching activity and
    // throw ActivityNotFoundException if none exists.
    if (i.Component == null) { Log("external: " + i); return; }
    Current?.Pause();
    var a = (Activity)Activator.CreateInstance(i.Component);
    a.Intent = i;
    Activities.Add(a);
    a.Create();
  }

  internal static void Finish(Activity a)
  {
    if (!Activities.Remove(a)) return;
    a.Destroy();
    Log("finished: " + a.GetType().Name);
    Current?.Resume();
  }

  internal static void StartService(Intent i)
  {
    // Runs the service's OnHandleIntent at once on the caller's thread; Android's IntentService
    // queues it on a worker thread.
    if (i.Component != null) ((IntentService)Activator.CreateInstance(i.Component)).Handle(i);
    else if (i.Action == "com.google.android.c2dm.intent.REGISTER")
      Post(() => Broadcast(new Intent("com.google.android.c2dm.intent.REGISTRATION").PutExtra("registration_id", Guid.NewGuid().ToString("N"))), 0);
    else Log("external service: " + i);
  }

  /// <summary>
  /// Delivers at once, in order, on the caller's thread and with no permission check; Android
  /// delivers broadcasts asynchronously.
  /// </summary>
  internal static void Broadcast(Intent i)
  {
    foreach (var (receiver, filter) in Receivers.ToList())
      if (filter.Action == i.Action) receiver.OnReceive(Application.Context, i);
    foreach (var t in app.GetTypes().Where(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(i.Action))))
      ((BroadcastReceiver)Activator.CreateInstance(t)).OnReceive(Application.Context, i);
  }

  static IEnumerable<Fragment> MenuFragments(Activity a) => a.FragmentManager.Shown.Values.Where(f => f.HasMenu);

  static Menu BuildMenu(Activity a)
  {
    var m = new Menu();
    a.OnCreateOptionsMenu(m);
    // Each fragment's OnPrepareOptionsMenu runs right after its own OnCreateOptionsMenu; Android
    // runs all creates before any prepare.
    foreach (var f in MenuFragments(a)) { f.OnCreateOptionsMenu(m, a.MenuInflater); f.OnPrepareOptionsMenu(m); }
    return m;
  }

  static IEnumerable<View> Shown(View v) =>
    v.Visibility == ViewStates.Visible ? v.ShownChildren.SelectMany(Shown).Prepend(v) : [];

  static void Print(View v, int depth, string mark, StringBuilder sb)
  {
    if (v.Visibility != ViewStates.Visible) return;
    sb.Append($"{new string(' ', depth * 2)}{mark}{Name("Id", v.Id) ?? "-"} {v.GetType().Name}");
    sb.AppendLine(v.Describe() is string s ? $" \"{s}\"" : "");
    if (v is ListView l)
      for (var i = 0; i < l.Rows.Count; i++)
        Print(l.Rows[i], depth + 1, $"[{i}]{(l.CheckedItemPosition == i ? "*" : "")}{(l.Enabled(i) ? "" : "x")} ", sb);
    else foreach (var c in v.ShownChildren) Print(c, depth + 1, "", sb);
  }

  public static string Screen()
  {
    var a = Current;
    var sb = new StringBuilder($"title: {a.ActionBar.Title ?? a.Title} ({a.GetType().Name})\n");
    foreach (var m in BuildMenu(a).Items.Where(m => m.IsVisible)) sb.AppendLine($"menu: {Name("Id", m.ItemId)} \"{m.TitleFormatted}\"");
    Print(a.Content, 0, "", sb);
    return sb.ToString();
  }

  public static T Find<T>(string id) where T : View
  {
    var value = Res("Id", id);
    return Shown(Current.Content).OfType<T>().FirstOrDefault(v => v.Id == value);
  }

  public static void Exec(string line)
  {
    var w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) return;
    Log("> " + line.Trim());
    var a = Current;
    if (a == null && w[0] != "start") { Log("no activity"); return; }
    switch (w[0])
    {
      case "screen": Log(Screen().TrimEnd()); break;
      case "tap" when Find<View>(w[1]) is View v:
        if (v is ListView l && w.Length > 2) l.TapRow(int.Parse(w[2])); else v.Tap();
        break;
      case "type" when Find<TextView>(w[1]) is TextView t: t.Text = w.Length > 2 ? w[2] : ""; break;
      // The home item goes to the activity only, while the menu command below also tries shown
      // fragments, as Android does for every options item.
      case "home": a.OnOptionsItemSelected(new Android.Views.MenuItem(Android.Resource.Id.Home, "home")); break;
      case "menu" when BuildMenu(a).FindItem(Res("Id", w[1])) is IMenuItem item:
        if (!a.OnOptionsItemSelected(item)) MenuFragments(a).Any(f => f.OnOptionsItemSelected(item));
        break;
      case "back": a.OnBackPressed(); break;
      case "wait": Now += long.Parse(w[1]); break;
      case "broadcast":
        var i = new Intent(w[1]);
        foreach (Match m in Regex.Matches(w.Length > 2 ? w[2] : "", @"(\S+)=(.*?)(?=\s+\S+=|$)")) i.PutExtra(m.Groups[1].Value, m.Groups[2].Value);
        Broadcast(i);
        break;
      case "start" when AppType(w[1]) is Type t: StartActivity(new Intent(Application.Context, t)); break;
      default: Log("cannot: " + line); break;
    }
    RunDue();
    if (Current != a && Current != null) Log("activity: " + Current.GetType().Name);
  }
}
