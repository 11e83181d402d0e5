using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace valtefen.atlas.android15.phone.Augenatlas.lib.Model.Helpers
{
  public static class Geometry
  {
    // The drawer's search row: a wrapper around the top bar, whose tag is the holder, with the text box
    // and its close button.
    public static View SearchEntryBarLayout(SearchBarViewHolder holder, string packageName, Context context)
    {
      holder.searchText = new EditText(context) { Id = Resource.Id.SearchViewText, Text = holder.text };
      holder.imageButton_CloseSearch = new ImageButton(context) { Id = Resource.Id.ic_cs };
      var box = new LinearLayout(context) { Id = Resource.Id.suchl_topBarSearchBoxWrapper };
      box.AddView(holder.searchText);
      var top = new RelativeLayout(context) { Id = Resource.Id.rv_topBarSearch, Tag = holder };
      top.AddView(box);
      top.AddView(holder.imageButton_CloseSearch);
      var wrapper = new RelativeLayout(context) { Id = 4 };
      wrapper.AddView(top);
      return wrapper;
    }

    public static Drawable Resize(float density, float swipeVelocity, Drawable drawable)
    {
      return drawable;
    }
  }
}
