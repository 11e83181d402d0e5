/*
 * Receives push registration, message and retry broadcasts for this package's category, accepting
 * them only from senders that hold the C2DM send permission. It passes each intent to
 * GCMIntentService.RunIntentInService and then reports an OK result. The service handles the
 * registration and receive actions, while a retry intent matches neither branch.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Net;
using Android.Util;
using Android.Widget;

namespace valtefen.atlas.android15.phone
{
    //Must mimic the google intent paths exactly!
    [IntentFilter(new string[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new[] { "valtefen.atlas.android15.phone" })]
    [IntentFilter(new string[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new[] { "valtefen.atlas.android15.phone" })]
    [IntentFilter(new string[] { "com.google.android.gcm.intent.RETRY" }, Categories = new[] { "valtefen.atlas.android15.phone" })]
    [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
    public class GCMBroadcastReceiver : BroadcastReceiver
    {
        private const string TAG = "PushHandlerBroadcastReceiver";

        public override void OnReceive(Context context, Intent intent)
        {
            GCMIntentService.RunIntentInService(context, intent);
            SetResult(Result.Ok, null, null);
        }
    }
}
