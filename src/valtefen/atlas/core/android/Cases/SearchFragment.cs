/*
 * Searches items by the text in the page's edit field; the button reruns Load, which refills the
 * inherited list from the search result's items.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AtlasService;
using Augenatlas.lib.Model;
using valtefen.atlas.android15.phone;

namespace valtefen.atlas.core.android.Cases
{
  public class SearchFragment : ItemListFragment
  {
    public SearchFragment() : base(Resource.Layout.SearchFragment, Resource.Id.searchFragmentListView)
    {
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      var view = base.OnCreateView(inflater, container, savedInstanceState);
      view.FindViewById<Button>(Resource.Id.searchFragmentSearchButton).Click += (s, e) => Load();
      return view;
    }

    protected override AItem[] LoadItems()
    {
      var text = View.FindViewById<EditText>(Resource.Id.searchFragmentEditText).Text;
      // Blank or whitespace text skips the search; that null, or a null from Call or its result,
      // ends as an empty list in the base class.
      return string.IsNullOrWhiteSpace(text) ? null : Call(() => XAtlasModel.Instance.Search(text))?.Items;
    }
  }
}
