/*
 * Lists the server's recommendations and acts on a tap. Store rows open the app's store page, and
 * other rows open the share chooser with the recommendation's text and title. Rows are fetched
 * again on each resume through Load, and Spacer rows are shown but disabled.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Augenatlas.lib.Model;

namespace valtefen.atlas.android15.phone.Activities
{
  public class RecommendFragment : VGCommonFragment
  {
    private ListView _list;
    private List<Recommendation> _rows;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      var view = inflater.Inflate(Resource.Layout.RecommendFragment, container, false);
      _list = view.FindViewById<ListView>(Resource.Id.listViewRecommend);
      // e.Id is the row position, because RowAdapter uses positions as ids, so it can index _rows
      // directly.
      _list.ItemClick += (s, e) => Open(_rows[(int)e.Id]);
      return view;
    }

    protected override void Load()
    {
      // A failed call returns null through Call, and the fallback empty array turns that into an
      // empty list instead of an exception.
      _rows = (Call(() => XAtlasModel.Instance.GetRecommendations()) ?? new AtlasService.ARecommendation[0])
        .Select(r => new Recommendation(r, (RecommendType)r.Type)).ToList();
      _list.Adapter = new RowAdapter<Recommendation>(Activity, _rows, r => Resource.Layout.RecommendCellView,
        (view, r) => view.FindViewById<TextView>(Resource.Id.recommendCell_Title).Text = r.ARecommendation.Title)
      {
        Enabled = r => r.Type != RecommendType.Spacer
      };
    }

    private void Open(Recommendation recommendation)
    {
      if (recommendation.Type == RecommendType.Store)
      {
        StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + Activity.PackageName)));
        return;
      }
      Share(recommendation.ARecommendation.Text, recommendation.ARecommendation.Title);
    }
  }
}
