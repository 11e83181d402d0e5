/*
 * Holds the drawer search box, its close button and the text to prefill it with;
 * Geometry.SearchEntryBarLayout creates and stores the views.
 */
using Android.Widget;

namespace valtefen.atlas.android15.phone.Augenatlas.lib.Model.Helpers
{
  public class SearchBarViewHolder
  {
    public EditText searchText;
    public ImageButton imageButton_CloseSearch;
    public string text;

    public SearchBarViewHolder(string text)
    {
      this.text = text;
    }
  }
}
