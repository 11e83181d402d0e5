/*
 * Drawer search list for matching items, showing each item's headline in an item cell.
 */
using Android.App;
using AtlasService;

namespace valtefen.atlas.android15.phone.Activities
{
  public class HitListView : SearchResultListView<AItem>
  {
    public HitListView(Activity owner) : base(owner, Resource.Layout.ItemCellView, Resource.Id.itemCell_headline, i => i.Headline)
    {
    }
  }
}
