// Stands in for Android.Widget and the support library's DrawerLayout: text, images, switches, layouts,
// lists fed by adapters, toasts.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using AndroidHost;

namespace Android.Widget
{
  public class TextView : View
  {
    string text;
    public TextView(Context c) : base(c) { }
    public string Text
    {
      get => text;
      set { text = value; TextChanged?.Invoke(this, new TextChangedEventArgs(value)); }
    }
    public event EventHandler<TextChangedEventArgs> TextChanged;
    public void SetHeight(int h) { }
    public void SetMaxHeight(int h) { }
    internal override string Describe() => text;
  }

  public class EditText : TextView { public EditText(Context c) : base(c) { } }

  public class Button : TextView { public Button(Context c) : base(c) { } }

  public class CompoundButton : Button
  {
    bool on;
    public CompoundButton(Context c) : base(c) { }
    public bool Checked
    {
      get => on;
      set { if (on == value) return; on = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); }
    }
    public event EventHandler<CheckedChangeEventArgs> CheckedChange;
    internal override string Describe() => $"{Text} [{(on ? "on" : "off")}]".Trim();
    internal override void Tap() { Checked = !Checked; base.Tap(); }

    public class CheckedChangeEventArgs : EventArgs
    {
      public CheckedChangeEventArgs(bool isChecked) => IsChecked = isChecked;
      public bool IsChecked { get; }
    }
  }

  public class Switch : CompoundButton { public Switch(Context c) : base(c) { } }

  public class ImageView : View
  {
    string shown;
    public ImageView(Context c) : base(c) { }
    public Drawable Drawable { get; private set; }
    public void SetImageDrawable(Drawable d) => shown = (Drawable = d) == null ? null : "drawable";
    public void SetImageResource(int id) => shown = "drawable";
    public void SetImageBitmap(Bitmap b) => shown = b == null ? null : $"image {b.Width}x{b.Height}";
    internal override string Describe() => shown == null ? null : ScaleX == 1 ? shown : $"{shown} scaled {ScaleX}";
  }

  public class ImageButton : ImageView { public ImageButton(Context c) : base(c) { } }
  public class LinearLayout : ViewGroup { public LinearLayout(Context c) : base(c) { } }
  public class RelativeLayout : ViewGroup { public RelativeLayout(Context c) : base(c) { } }
  public class FrameLayout : ViewGroup { public FrameLayout(Context c) : base(c) { } }
  public class HorizontalScrollView : FrameLayout { public HorizontalScrollView(Context c) : base(c) { } }

  public abstract class BaseAdapter : Java.Lang.Object
  {
    internal Action Changed;
    public abstract int Count { get; }
    public abstract long GetItemId(int position);
    public abstract View GetView(int position, View convertView, ViewGroup parent);
    public virtual bool IsEnabled(int position) => true;
    public void NotifyDataSetChanged() => Changed?.Invoke();
  }

  public abstract class BaseAdapter<T> : BaseAdapter
  {
    public abstract T this[int position] { get; }
  }

  public class AdapterView : ViewGroup
  {
    public AdapterView(Context c) : base(c) { }

    public class ItemClickEventArgs : EventArgs
    {
      public ItemClickEventArgs(int position, long id) { Position = position; Id = id; }
      public int Position { get; }
      public long Id { get; }
    }
  }

  public class ListView : AdapterView
  {
    BaseAdapter adapter;
    List<View> rows;
    readonly List<View> headers = new();
    public ListView(Context c) : base(c) { }
    public event EventHandler<ItemClickEventArgs> ItemClick;
    public int CheckedItemPosition { get; private set; } = -1;
    /// <summary>
    /// Records the position whatever the choice mode, whereas Android ignores the call in choice
    /// mode none. Unchecking any row resets it to -1 here, while Android clears only a row that is
    /// checked.
    /// </summary>
    public void SetItemChecked(int position, bool value) => CheckedItemPosition = value ? position : -1;
    public void AddHeaderView(View v) { headers.Add(v); v.Parent = this; rows = null; }

    public BaseAdapter Adapter
    {
      get => adapter;
      set { adapter = value; rows = null; value.Changed = () => rows = null; }
    }

    /// <summary>
    /// Builds a view for every row at once, each with a null convertView, and keeps them until the
    /// adapter or headers change. Android builds only the visible rows and passes recycled views
    /// back.
    /// </summary>
    internal List<View> Rows => rows ??= headers.Concat(Enumerable.Range(0, adapter?.Count ?? 0)
      .Select(i => adapter.GetView(i, null, this))).ToList();
    internal bool Enabled(int row) => row >= headers.Count && adapter.IsEnabled(row - headers.Count);
    internal override IEnumerable<View> Children => Rows;

    internal void TapRow(int row)
    {
      if (Enabled(row)) ItemClick?.Invoke(this, new ItemClickEventArgs(row, adapter.GetItemId(row - headers.Count)));
    }
  }

  public enum ToastLength { Short = 0, Long = 1 }

  public class Toast : Java.Lang.Object
  {
    string text;
    public static Toast MakeText(Context c, string text, ToastLength l) => new() { text = text };
    public void Show() => Host.Log("toast: " + text);
  }
}

namespace Android.Support.V4.Widget
{
  using View = Android.Views.View;

  public class DrawerLayout : ViewGroup
  {
    public interface IDrawerListener
    {
      void OnDrawerClosed(View v);
      void OnDrawerOpened(View v);
      void OnDrawerSlide(View v, float offset);
      void OnDrawerStateChanged(int state);
    }

    IDrawerListener listener;
    bool open;
    public DrawerLayout(Context c) : base(c) { }
    public void SetDrawerListener(IDrawerListener l) => listener = l;
    public void SetDrawerShadow(int shadow, int gravity) { }
    public bool IsDrawerOpen(View drawer) => open;
    public void OpenDrawer(View drawer) => Set(drawer, true);
    public void CloseDrawer(View drawer) => Set(drawer, false);
    internal void Toggle() => Set(GetChildAt(1), !open);
    internal override IEnumerable<View> ShownChildren => open ? Children : Children.Take(1);

    /// <summary>
    /// The change is instant and only the opened or closed callback fires, whereas Android animates
    /// the drawer and also calls OnDrawerSlide and OnDrawerStateChanged.
    /// </summary>
    void Set(View drawer, bool value)
    {
      if (open == value) return;
      open = value;
      // Before the activity is first shown the drawer takes its state without telling the listener.
      if (!((Android.App.Activity)Context).Resumed) return;
      if (value) listener?.OnDrawerOpened(drawer); else listener?.OnDrawerClosed(drawer);
    }
  }
}
