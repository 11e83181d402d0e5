/*
 * Lists the favourites from LocalAtlasModel, mapping each to an AItem with only id, Icd10,
 * headline and date set, which is all the inherited rows and click handler read.
 */
using System.Linq;
using AtlasService;
using com.evrevio.augenatlas.logic.Model;
using valtefen.atlas.android15.phone;

namespace valtefen.atlas.core.android.Cases
{
  public class FavouritesFragment : ItemListFragment
  {
    public FavouritesFragment() : base(Resource.Layout.FavouritesFragment, Resource.Id.listViewFavo)
    {
    }

    protected override AItem[] LoadItems() => LocalAtlasModel.Instance.GetFavourites()
      .Select(f => new AItem { Id = f.ItemId, Icd10 = f.Icd10, Headline = f.Headline, Date = f.Date }).ToArray();
  }
}
