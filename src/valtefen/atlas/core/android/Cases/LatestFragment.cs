/*
 * Lists the latest items from XAtlasModel in the inherited item list; a null from Call shows an
 * empty list.
 */
using AtlasService;
using Augenatlas.lib.Model;
using valtefen.atlas.android15.phone;

namespace valtefen.atlas.core.android.Cases
{
  public class LatestFragment : ItemListFragment
  {
    public LatestFragment() : base(Resource.Layout.LatestFragment, Resource.Id.listViewLatest)
    {
    }

    protected override AItem[] LoadItems() => Call(() => XAtlasModel.Instance.GetLatestItems());
  }
}
