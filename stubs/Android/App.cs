// Stands in for Android.App: application, activities with their lifecycle, fragments and their back stack,
// services, notifications and the manifest attributes.
using System.Reflection;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using AndroidHost;

namespace Android.App
{
  [AttributeUsage(AttributeTargets.Class)]
  public class ActivityAttribute : Attribute
  {
    public string Label { get; set; }
    public bool MainLauncher { get; set; }
  }

  [AttributeUsage(AttributeTargets.Class)]
  public class ServiceAttribute : Attribute { }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class IntentFilterAttribute : Attribute
  {
    public IntentFilterAttribute(string[] actions) => Actions = actions;
    public string[] Actions { get; }
    public string[] Categories { get; set; }
  }

  public enum Result { Canceled = 0, Ok = -1 }

  public class Application : Context
  {
    public static Context Context { get; internal set; }
  }

  public class ActionBar : Java.Lang.Object
  {
    public string Title { get; set; }
    public void SetDisplayHomeAsUpEnabled(bool b) { }
    public void SetHomeButtonEnabled(bool b) { }
  }

  public class Activity : Context
  {
    internal View Content;
    internal bool Resumed;
    public Activity()
    {
      FragmentManager = new FragmentManager(this);
      Title = GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
    }
    public Intent Intent { get; internal set; }
    public string Title { get; set; }
    public ActionBar ActionBar { get; } = new();
    public FragmentManager FragmentManager { get; }
    public LayoutInflater LayoutInflater => new(this);
    public MenuInflater MenuInflater => new();
    public void SetContentView(int layout) => Content = Host.Inflate(layout, this);
    public View FindViewById(int id) => Content?.FindViewById(id);
    public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
    protected virtual void OnCreate(Bundle state) { }
    protected virtual void OnStart() { }
    protected virtual void OnPostCreate(Bundle state) { }
    protected virtual void OnResume() { }
    protected virtual void OnPause() { }
    protected virtual void OnDestroy() { }
    public virtual void OnBackPressed() { if (!FragmentManager.PopBackStackImmediate()) Finish(); }
    public virtual void OnConfigurationChanged(Configuration c) { }
    public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
    public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
    /// <summary>
    /// Does nothing here, while Android rebuilds the menu and calls OnPrepareOptionsMenu again;
    /// here the menu is built afresh whenever the host reads it.
    /// </summary>
    public void InvalidateOptionsMenu() { }
    public void Finish() => Host.Finish(this);

    internal void Create() { OnCreate(null); OnStart(); OnPostCreate(null); Resume(); }
    internal void Resume() { OnResume(); Resumed = true; foreach (var f in FragmentManager.Shown.Values) f.Resume(); }
    internal void Pause() { foreach (var f in FragmentManager.Shown.Values) f.Pause(); Resumed = false; OnPause(); }
    internal void Destroy() { if (Resumed) Pause(); OnDestroy(); }
  }

  public class Fragment : Java.Lang.Object
  {
    bool created, resumed;
    internal bool HasMenu;
    public Bundle Arguments { get; set; }
    public Activity Activity { get; private set; }
    public View View { get; private set; }
    public FragmentManager FragmentManager => Activity.FragmentManager;
    public string GetString(int id) => Activity.GetString(id);
    public void StartActivity(Intent i) => Activity.StartActivity(i);
    public void SetHasOptionsMenu(bool b) => HasMenu = b;
    public virtual void OnCreate(Bundle state) { }
    public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle state) => null;
    public virtual void OnResume() { }
    public virtual void OnPause() { }
    public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
    public virtual void OnPrepareOptionsMenu(IMenu menu) { }
    public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

    internal void Attach(Activity a, ViewGroup container)
    {
      Activity = a;
      if (!created) { created = true; OnCreate(null); }
      View = OnCreateView(a.LayoutInflater, container, null);
      if (View != null) container.AddView(View);
      if (a.Resumed) Resume();
    }
    internal void Resume() { if (!resumed) { resumed = true; OnResume(); } }
    internal void Pause() { if (resumed) { resumed = false; OnPause(); } }
    internal void Detach() { Pause(); View = null; }
  }

  public class FragmentManager : Java.Lang.Object
  {
    public interface IOnBackStackChangedListener { void OnBackStackChanged(); }
    public interface IBackStackEntry { string BreadCrumbTitleFormatted { get; } }

    readonly Activity activity;
    readonly List<FragmentTransaction> stack = new();
    readonly List<IOnBackStackChangedListener> listeners = new();
    readonly List<Action> pending = new();
    internal readonly Dictionary<int, Fragment> Shown = new();
    internal FragmentManager(Activity a) => activity = a;
    public int BackStackEntryCount => stack.Count;
    public IBackStackEntry GetBackStackEntryAt(int i) => stack[i];
    public FragmentTransaction BeginTransaction() => new(this);
    public void AddOnBackStackChangedListener(IOnBackStackChangedListener l) => listeners.Add(l);
    public void RemoveOnBackStackChangedListener(IOnBackStackChangedListener l) => listeners.Remove(l);
    public void PopBackStack() => Enqueue(() => Pop());
    public bool PopBackStackImmediate() { ExecutePendingTransactions(); return Pop(); }

    public bool ExecutePendingTransactions()
    {
      var any = pending.Count > 0;
      while (pending.Count > 0) { var a = pending[0]; pending.RemoveAt(0); a(); }
      return any;
    }

    internal void Enqueue(Action a) { pending.Add(a); Host.Post(() => ExecutePendingTransactions(), 0); }

    internal void Run(FragmentTransaction t)
    {
      t.Old = Shown.GetValueOrDefault(t.Container);
      Show(t.Container, t.Fragment);
      if (!t.Back) return;
      stack.Add(t);
      Changed();
    }

    bool Pop()
    {
      if (stack.Count == 0) return false;
      var t = stack[^1];
      stack.RemoveAt(stack.Count - 1);
      Show(t.Container, t.Old);
      Changed();
      return true;
    }

    void Show(int container, Fragment f)
    {
      if (Shown.Remove(container, out var old)) old.Detach();
      var g = activity.FindViewById<ViewGroup>(container);
      g.RemoveAllViews();
      if (f == null) return;
      Shown[container] = f;
      f.Attach(activity, g);
    }

    void Changed() { foreach (var l in listeners.ToList()) l.OnBackStackChanged(); }
  }

  public class FragmentTransaction : Java.Lang.Object, FragmentManager.IBackStackEntry
  {
    readonly FragmentManager fm;
    internal int Container;
    internal Fragment Fragment, Old;
    internal bool Back;
    internal FragmentTransaction(FragmentManager fm) => this.fm = fm;
    public string BreadCrumbTitleFormatted { get; private set; }
    public FragmentTransaction SetBreadCrumbTitle(string t) { BreadCrumbTitleFormatted = t; return this; }
    /// <summary>
    /// Ignores the animations, which Android plays on enter, exit and pop.
    /// </summary>
    public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
    /// <summary>
    /// The name is dropped here; Android keeps it on the back stack entry.
    /// </summary>
    public FragmentTransaction AddToBackStack(string name) { Back = true; return this; }
    public FragmentTransaction Replace(int container, Fragment f, string tag) { Container = container; Fragment = f; return this; }
    public FragmentTransaction Replace(int container, Fragment f) => Replace(container, f, null);
    /// <summary>
    /// Always returns 0; Android returns the back stack entry's id, or a negative number when
    /// AddToBackStack was not called.
    /// </summary>
    public int Commit() { fm.Enqueue(() => fm.Run(this)); return 0; }
  }

  public class Service : Context { }

  public abstract class IntentService : Service
  {
    protected abstract void OnHandleIntent(Intent intent);
    internal void Handle(Intent i) => OnHandleIntent(i);
  }

  [Flags] public enum PendingIntentFlags { UpdateCurrent = 134217728 }
  [Flags] public enum NotificationDefaults { All = -1 }

  public class PendingIntent : Java.Lang.Object
  {
    Intent intent;
    public static PendingIntent GetActivity(Context c, int code, Intent i, PendingIntentFlags f) => new() { intent = i };
    /// <summary>
    /// Keeps the intent just as GetActivity does, so Send starts it as an activity rather than
    /// broadcasting it as Android does; code and flags are ignored in both.
    /// </summary>
    public static PendingIntent GetBroadcast(Context c, int code, Intent i, PendingIntentFlags f) => new() { intent = i };
    public void Send() => Host.StartActivity(intent);
  }

  public class Notification : Java.Lang.Object
  {
    public PendingIntent ContentIntent;
    internal string Title, Text;

    public class Builder : Java.Lang.Object
    {
      readonly Notification n = new();
      public Builder(Context c) { }
      /// <summary>
      /// Ignored here, as are the icon and defaults below; on Android auto-cancel removes the
      /// notification when it is tapped.
      /// </summary>
      public Builder SetAutoCancel(bool b) => this;
      public Builder SetContentIntent(PendingIntent p) { n.ContentIntent = p; return this; }
      public Builder SetContentTitle(string t) { n.Title = t; return this; }
      public Builder SetContentText(string t) { n.Text = t; return this; }
      public Builder SetSmallIcon(int icon) => this;
      public Builder SetDefaults(NotificationDefaults d) => this;
      public Notification Notification => new() { ContentIntent = n.ContentIntent, Title = n.Title, Text = n.Text };
    }
  }

  public class NotificationManager : Java.Lang.Object
  {
    /// <summary>
    /// Keeps the notification by id, replacing an earlier one with that id, and logs its title and
    /// text; nothing is displayed.
    /// </summary>
    public void Notify(int id, Notification n)
    {
      Host.Notifications[id] = n;
      Host.Log($"notification: {n.Title} | {n.Text}");
    }
  }
}
