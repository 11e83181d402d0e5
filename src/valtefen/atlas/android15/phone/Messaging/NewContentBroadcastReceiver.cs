/*
 * Receives broadcasts and, ignoring the intent's contents, calls OnNewContent on the fragment it
 * was built with.
 */
using Android.Content;

namespace valtefen.atlas.android15.phone.Messaging
{
  [BroadcastReceiver]
  public class NewContentBroadcastReceiver : BroadcastReceiver
  {
    private VGCommonFragment frag;

    public NewContentBroadcastReceiver()
    {
    }

    /// <summary>
    /// Binds the receiver to the fragment it notifies.
    /// </summary>
    public NewContentBroadcastReceiver(VGCommonFragment fragment)
    {
      frag = fragment;
    }

    public override void OnReceive(Context context, Intent intent)
    {
      frag.OnNewContent();
    }
  }
}
