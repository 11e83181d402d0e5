// Stands in for Android.Views: the view tree, inflation from the app's layouts, options menus, touch events.
using Android.Content;
using Android.Graphics;
using AndroidHost;

namespace Android.Views
{
  public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
  [Flags] public enum GravityFlags { Center = 17 }
  public enum MotionEventActions { Down = 0, Up = 1 }

  public class MotionEvent : Java.Lang.Object
  {
    public MotionEvent(MotionEventActions a) => Action = a;
    public MotionEventActions Action { get; }
  }

  public class View : Java.Lang.Object
  {
    public View(Context c) => Context = c;
    public Context Context { get; }
    public int Id { get; set; }
    public ViewStates Visibility { get; set; }
    public object Tag { get; set; }
    public ViewGroup Parent { get; internal set; }
    public bool Focusable { get; set; }
    public float ScaleX { get; set; } = 1;
    public float ScaleY { get; set; } = 1;
    /// <summary>
    /// WindowToken is always null here, whereas Android gives an attached view its window's token.
    /// </summary>
    public Android.OS.IBinder WindowToken => null;
    public event EventHandler Click;
    public event EventHandler<TouchEventArgs> Touch;
    public void SetBackgroundColor(Color c) { }
    public void SetPadding(int l, int t, int r, int b) { }
    public void SetX(float x) { }
    public void SetY(float y) { }
    public View FindViewById(int id) => Id == id ? this : Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
    public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

    internal virtual IEnumerable<View> Children => [];
    internal virtual IEnumerable<View> ShownChildren => Children;
    internal virtual string Describe() => null;
    internal virtual void Tap()
    {
      Touch?.Invoke(this, new TouchEventArgs(false, new MotionEvent(MotionEventActions.Down)));
      Touch?.Invoke(this, new TouchEventArgs(false, new MotionEvent(MotionEventActions.Up)));
      Click?.Invoke(this, EventArgs.Empty);
    }

    public class TouchEventArgs : EventArgs
    {
      public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
      public bool Handled { get; set; }
      public MotionEvent Event { get; }
    }
  }

  public class ViewGroup : View
  {
    readonly List<View> children = new();
    public ViewGroup(Context c) : base(c) { }
    public int ChildCount => children.Count;
    public View GetChildAt(int i) => children[i];
    public void AddView(View v) { children.Add(v); v.Parent = this; }
    /// <summary>
    /// Neither removal clears the removed views' Parent, whereas Android's ViewGroup resets it to
    /// null.
    /// </summary>
    public void RemoveViews(int start, int count) => children.RemoveRange(start, count);
    public void RemoveAllViews() => children.Clear();
    internal override IEnumerable<View> Children => children;
  }

  public class LayoutInflater : Java.Lang.Object
  {
    readonly Context context;
    public LayoutInflater(Context c) => context = c;
    /// <summary>
    /// Returns the inflated view even when attach is true, whereas Android returns root in that
    /// case.
    /// </summary>
    public View Inflate(int layout, ViewGroup root, bool attach)
    {
      var v = Host.Inflate(layout, context);
      if (attach) root.AddView(v);
      return v;
    }
  }

  public interface IMenuItem
  {
    int ItemId { get; }
    string TitleFormatted { get; }
    bool IsVisible { get; }
    IMenuItem SetVisible(bool visible);
  }

  public interface IMenu
  {
    IMenuItem FindItem(int id);
  }

  class MenuItem : IMenuItem
  {
    public MenuItem(int id, string title) { ItemId = id; TitleFormatted = title; }
    public int ItemId { get; }
    public string TitleFormatted { get; }
    public bool IsVisible { get; private set; } = true;
    public IMenuItem SetVisible(bool v) { IsVisible = v; return this; }
  }

  class Menu : IMenu
  {
    internal readonly List<IMenuItem> Items = new();
    public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
  }

  public class MenuInflater : Java.Lang.Object
  {
    public void Inflate(int menu, IMenu into) => Host.InflateMenu(menu, (Menu)into);
  }
}
