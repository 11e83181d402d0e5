/*
 * A subclass passes its layout and list id and supplies LoadItems; Load keeps the result in
 * _items, which the adapter and the click handler both read.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AtlasService;
using valtefen.atlas.android15.phone;

namespace valtefen.atlas.core.android.Cases
{
  // A page listing items in ItemCellView rows; a row opens the item's detail.
  public abstract class ItemListFragment : VGCommonFragment
  {
    private readonly int _layout;
    private readonly int _listId;
    private AItem[] _items;

    protected ItemListFragment(int layout, int listId)
    {
      _layout = layout;
      _listId = listId;
    }

    /// <summary>
    /// Set by OnCreateView, so subclasses can use it only after the base OnCreateView has run, as
    /// CaseDetailFragment does.
    /// </summary>
    protected ListView List { get; private set; }

    protected abstract AItem[] LoadItems();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      var view = inflater.Inflate(_layout, container, false);
      List = view.FindViewById<ListView>(_listId);
      // Treats the clicked row id as an index into _items, relying on the adapter's ids being
      // positions.
      List.ItemClick += (s, e) => Push(new ItemDetailFragment(), _items[(int)e.Id].Headline, VGBundleIdentifierConstants.ItemId, _items[(int)e.Id].Id);
      return view;
    }

    protected override void Load()
    {
      // A null from LoadItems becomes an empty array, so rows and clicks never see null.
      _items = LoadItems() ?? new AItem[0];
      List.Adapter = new RowAdapter<AItem>(Activity, _items, item => Resource.Layout.ItemCellView, (row, item) =>
      {
        row.FindViewById<TextView>(Resource.Id.itemCell_icd).Text = item.Icd10;
        row.FindViewById<TextView>(Resource.Id.itemCell_headline).Text = item.Headline;
        row.FindViewById<TextView>(Resource.Id.itemCell_datum).Text = item.Date.ToString("yyyy-MM-dd");
      });
    }
  }
}
