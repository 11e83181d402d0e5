/*
 * Shows one case, looked up by the CaseId argument: its headline and description fill a header
 * view placed above the item list, and the case's items become the list rows.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AtlasService;
using Augenatlas.lib.Model;
using valtefen.atlas.android15.phone;

namespace valtefen.atlas.core.android.Cases
{
  public class CaseDetailFragment : ItemListFragment
  {
    private View _header;

    public CaseDetailFragment() : base(Resource.Layout.CaseDetailFragment, Resource.Id.listViewCaseItems)
    {
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      var view = base.OnCreateView(inflater, container, savedInstanceState);
      _header = inflater.Inflate(Resource.Layout.CaseDetailFragmentHeader, null, false);
      List.AddHeaderView(_header);
      return view;
    }

    protected override AItem[] LoadItems()
    {
      var c = Call(() => XAtlasModel.Instance.GetCase(Argument(VGBundleIdentifierConstants.CaseId)));
      // When Call gives no case, the header keeps its inflated texts and the base class shows an
      // empty list.
      if (c == null) return null;
      _header.FindViewById<TextView>(Resource.Id.caseDet_headline).Text = c.Headline;
      _header.FindViewById<TextView>(Resource.Id.caseDet_description).Text = c.Description;
      return c.Items;
    }
  }
}
