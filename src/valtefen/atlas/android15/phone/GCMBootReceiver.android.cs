/*
 * Forwards the boot-completed broadcast to GCMIntentService.RunIntentInService, which takes a wake
 * lock and starts the service. That action matches no branch there, so the service only releases
 * the lock.
 */
using Java.Lang;
using Android.App;
using Android.Runtime;
using Android.Content;

namespace valtefen.atlas.android15.phone
{
    [IntentFilter(new string[] { Intent.ActionBootCompleted })]
    [BroadcastReceiver]
    public class GCMBootReceiver : BroadcastReceiver
    {
        public override void OnReceive (Context context, Intent intent)
        {
            GCMIntentService.RunIntentInService (context, intent);
            SetResult (Result.Ok, null, null);
        }
    }
}
