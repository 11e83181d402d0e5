using Android.App;
using AtlasService;

namespace valtefen.atlas.android15.phone.Activities
{
  /// <summary>
  /// Drawer search list for matching cases, showing each case's headline in a case cell.
  /// </summary>
  public class RecommendListView : SearchResultListView<ACase>
  {
    public RecommendListView(Activity owner) : base(owner, Resource.Layout.CaseCellView, Resource.Id.caseCell_Text, c => c.Headline)
    {
    }
  }
}
