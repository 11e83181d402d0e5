/*
 * Base fragment for the app's pages. Each resume registers a new-content broadcast receiver, hooks
 * MainActivity's new-content and no-connection events when hosted there, and calls Load; OnPause
 * undoes these registrations. Subclasses override Load to fill their views and wrap service calls
 * in Call, which turns connection failures into a default result plus a no-connection event. Push
 * replaces the content frame and adds a back-stack entry, passing an optional integer argument.
 */
using System;
using System.ServiceModel;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using valtefen.atlas.android15.phone.Messaging;
using valtefen.atlas.core;

namespace valtefen.atlas.android15.phone
{
  public class VGCommonFragment : Fragment
  {
    private NewContentBroadcastReceiver _receiver;

    public override void OnResume()
    {
      base.OnResume();
      // OnPause unregisters the receiver created here, so OnResume and OnPause must stay paired.
      _receiver = new NewContentBroadcastReceiver(this);
      Activity.RegisterReceiver(_receiver, new IntentFilter(VGBundleIdentifierConstants.NewContentAction));
      if (Activity is MainActivity main)
      {
        main.OnNewContentEvent += Reload;
        main.OnNoConnectionEvent += NoConnection;
      }
      Load();
    }

    public override void OnPause()
    {
      Activity.UnregisterReceiver(_receiver);
      if (Activity is MainActivity main)
      {
        main.OnNewContentEvent -= Reload;
        main.OnNoConnectionEvent -= NoConnection;
      }
      base.OnPause();
    }

    public void OnNewContent()
    {
      if (Activity is MainActivity main) main.OnNewContent();
      else Load();
    }

    private void Reload(object sender, EventArgs e) => Load();

    private void NoConnection(object sender, EventArgs e) =>
      Toast.MakeText(Activity, "No connection to the atlas server.", ToastLength.Short).Show();

    protected virtual void Load()
    {
    }

    protected T Call<T>(Func<T> call)
    {
      try
      {
        return call();
      }
      catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
      {
        (Activity as MainActivity)?.OnNoConnection();
        // Reference-typed results come back as null, so callers need a fallback, as
        // RecommendFragment has.
        return default(T);
      }
    }

    protected int Argument(string key) => Arguments.GetInt(key);

    protected void Share(string text, string title)
    {
      var share = new Intent(Intent.ActionSend);
      share.SetType("text/plain");
      share.PutExtra(Intent.ExtraText, text);
      StartActivity(Intent.CreateChooser(share, title));
    }

    protected void Push(Fragment fragment, string title, string key = null, int id = 0)
    {
      var args = new Bundle();
      // With no key the bundle stays empty, and Argument on the new fragment would read 0 for any
      // key.
      if (key != null) args.PutInt(key, id);
      fragment.Arguments = args;
      FragmentManager.BeginTransaction()
          .SetBreadCrumbTitle(title)
          .AddToBackStack(null)
          .Replace(Resource.Id.content_frame, fragment)
          .Commit();
    }
  }
}
