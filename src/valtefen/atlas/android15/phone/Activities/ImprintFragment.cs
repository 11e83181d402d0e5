/*
 * Shows the imprint.html file packaged with the app in a web view.
 */
using Android.OS;
using Android.Views;
using Android.Webkit;

namespace valtefen.atlas.android15.phone.Activities
{
  public class ImprintFragment : VGCommonFragment
  {
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      var view = inflater.Inflate(Resource.Layout.ImprintFragment, container, false);
      view.FindViewById<WebView>(Resource.Id.imprintFragmentWebView).LoadUrl("file:///android_asset/imprint.html");
      return view;
    }
  }
}
