/*
 * Processes push intents in the background. Receivers call the static RunIntentInService, which
 * lazily creates one shared partial wake lock under LOCK, acquires it and starts this
 * IntentService with the same intent. OnHandleIntent then dispatches registration results and
 * incoming messages, releasing the lock in finally so each acquire gets a release even when
 * handling throws. Registration IDs are saved to shared preferences and passed to XAtlasModel.
 * Incoming messages, when push notifications are enabled in the local settings, produce a
 * notification and a new-content broadcast through a static Handler.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Net;
using Android.Preferences;
using Android.Util;
using Android.Widget;

namespace valtefen.atlas.android15.phone
{
    [Service]
    public class GCMIntentService : IntentService
    {
        /// <summary>
        /// One wake lock is shared by every start of the service. It is reference counted by
        /// default, so each Acquire in RunIntentInService needs the matching Release in
        /// OnHandleIntent.
        /// </summary>
        private static PowerManager.WakeLock sWakeLock;
        private static object LOCK = new object();

        public static void RunIntentInService(Context context, Intent intent)
        {
            // The lock only guards lazy creation, so concurrent callers cannot create two wake
            // locks; Acquire happens outside it.
            lock (LOCK)
            {
                if (sWakeLock == null)
                {
                    var pm = PowerManager.FromContext(context);
                    sWakeLock = pm.NewWakeLock(WakeLockFlags.Partial, "My WakeLock Tag");
                }
            }

            sWakeLock.Acquire();
            // Redirects the incoming intent, with its action and extras, to this service class, so
            // OnHandleIntent sees the original action.
            intent.SetClass(context, typeof(GCMIntentService));
            context.StartService(intent);
        }

        protected override void OnHandleIntent(Intent intent)
        {
            try
            {

                var context = ApplicationContext;
                string action = intent.Action;

                // Any other action, such as boot completed or retry, is not handled and only leads
                // to the wake lock release.
                if (action.Equals("com.google.android.c2dm.intent.REGISTRATION"))
                {
                    HandleRegistration(context, intent);
                }
                else if (action.Equals("com.google.android.c2dm.intent.RECEIVE"))
                {
                    HandleMessage(context, intent);
                }
                
            }
            finally
            {
                lock (LOCK)
                {
                    if (sWakeLock != null)
                    {
                        sWakeLock.Release();
                    }
                }
            }
        }

        /// <summary>
        /// This handler is bound to the looper of the thread that first initializes the class. Work
        /// posted to it leaves the IntentService worker thread.
        /// </summary>
        private static Handler handler = new Handler();
        /// <summary>
        /// The builder is static and shared, so each notification overwrites the settings of the
        /// previous one before it is built.
        /// </summary>
        private static Notification.Builder builder = new Notification.Builder(Android.App.Application.Context);
        private static NotificationManager notificationManager = Android.App.Application.Context.GetSystemService(
                                                                      Context.NotificationService) as NotificationManager;

        #region Handle Registration

        private void HandleRegistration(Context context, Intent intent)
        {
            bool success = GotRegistrationID(intent);
            String registration = intent.GetStringExtra("registration_id");
            String error = intent.GetStringExtra("error");
            String unregistered = intent.GetStringExtra("unregistered");

            // A registration ID takes priority: it is stored and sent to the model, and any error
            // extra is then ignored. With neither an ID nor an error, the intent does nothing.
            if (registration != null)
            {
                //Save string in shared preferences
                ISharedPreferences myPrefs = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
                ISharedPreferencesEditor prefsEditor = myPrefs.Edit();
                prefsEditor.PutString("registration_id", intent.GetStringExtra("registration_id"));
                prefsEditor.Commit();

                global::Augenatlas.lib.Model.XAtlasModel.Instance.RegisterPushNotificationDevice(registration, null);
                return;
            }
            if (error != null)
            {
                CheckErrors(error);
                return;
            }
        }

        #endregion

        #region Handle Message

        private void HandleMessage(Context context, Intent intent)
        {
            // Messages are dropped without output when the push notification setting is off.
            if (global::com.evrevio.augenatlas.logic.Model.LocalAtlasModel.Instance.GetSettings().PushNotifications)
            {
                String msg = intent.GetStringExtra("message");
                Console.WriteLine("Received Message: " + msg);

                // The notification and the NewContentAction broadcast are posted to the handler
                // rather than run on the worker thread.
                handler.Post(new Action(()=>{
                    BuildAndNotifyNotification("There are new entries!", msg);
                    context.SendBroadcast(new Intent(valtefen.atlas.core.VGBundleIdentifierConstants.NewContentAction));
                }));
            }
        }

        private void BuildAndNotifyNotification(string title, string text)
        {
            // Auto-cancel removes the notification when it is tapped, and the tap opens
            // MainActivity through the PendingIntent from GetMainActivity. Default sound,
            // vibration and lights are requested.
            builder.SetAutoCancel(true)
                   .SetContentIntent(this.GetMainActivity())
                   .SetContentTitle(title)
                   .SetContentText(text)
                   .SetSmallIcon(Resource.Drawable.Icon)
                   .SetDefaults(NotificationDefaults.All);

            // The hash of a fresh GUID serves as the notification id, so each message gets its own
            // entry rather than replacing the previous one, barring a hash collision.
            Guid notificationId = Guid.NewGuid();

            // Build the notification:
            Notification notification = builder.Notification;

            notificationManager.Notify(notificationId.GetHashCode(), notification);

        }
        #endregion

        #region Check Errors
        /// <summary>
        /// Three error codes show a toast; the other listed codes and any unknown code are ignored
        /// without output.
        /// </summary>
        private void CheckErrors(string error)
        {
            switch (error)
            {
                case "SERVICE_NOT_AVAILABLE":
                    this.PostToast("A server error occurred! Push-Service not available.");
                    break;
                case "ACCOUNT_MISSING":
                    this.PostToast("There is no Google account on the device!");
                    break;
                case "AUTHENTICATION_FAILED":
                    this.PostToast("Authenthication failed! Please check your Google-Account.");
                    break;
                case "INVALID_SENDER":
                case "PHONE_REGISTRATION_ERROR":
                case "INVALID_PARAMETERS":
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Posts to the static handler so the toast is shown off the worker thread, using this
        /// service as its context.
        /// </summary>
        private void PostToast(String text)
        {
            handler.Post(new Action(() =>
            {
                Toast.MakeText(this, text, ToastLength.Short).Show();
            }));
        }
        #endregion

        /// <summary>
        /// With request code 0 and flags 0, repeated calls return the existing PendingIntent for an
        /// equal intent. NewTask is required to start an activity from a non-activity context.
        /// </summary>
        private PendingIntent GetMainActivity()
        {
            Intent mainActivityIntent = new Intent(Android.App.Application.Context, typeof(MainActivity));
            mainActivityIntent.SetFlags(ActivityFlags.NewTask);
            PendingIntent pendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, 0, mainActivityIntent, 0);
            return pendingIntent;
        }
        private void StartMainActivity()
        {
            Intent mainActivityIntent = new Intent(Android.App.Application.Context, typeof(MainActivity));
            mainActivityIntent.SetFlags(ActivityFlags.NewTask);
            StartActivity(mainActivityIntent);
        }
        /// <summary>
        /// Builds a PendingIntent whose back stack is MainActivity's declared parent chain followed
        /// by MainActivity. UpdateCurrent replaces the extras of an existing matching
        /// PendingIntent.
        /// </summary>
        private PendingIntent GetMainActivityIntent()
        {
            Intent mainActivityIntent = new Intent(Android.App.Application.Context, typeof(MainActivity));
            mainActivityIntent.SetFlags(ActivityFlags.NewTask);
            Android.Support.V4.App.TaskStackBuilder stackBuilder = Android.Support.V4.App.TaskStackBuilder.Create(Android.App.Application.Context);
            // Adds the back stack for the Intent (but not the Intent itself)
            stackBuilder.AddParentStack(Java.Lang.Class.FromType(typeof(MainActivity)));
            stackBuilder.AddNextIntent(mainActivityIntent);
            // Gets a PendingIntent containing the entire back stack
            PendingIntent myPendingIntent = stackBuilder.GetPendingIntent(0, (int)PendingIntentFlags.UpdateCurrent);
            return myPendingIntent;
        }

        #region Help-Methods

        /// <summary>
        /// This helper and the two below each log their extra when it is present and report whether
        /// it was found.
        /// </summary>
        private bool GotRegistrationID(Intent intent)
        {
            String extra = intent.GetStringExtra("registration_id");

            if (extra != null)
            {
                System.Console.WriteLine("Received Registration-ID: " + extra);
                return true;
            }

            return false;
        }

        private bool GotErrorMessage(Intent intent)
        {
            String extra = intent.GetStringExtra("error");

            if (extra != null)
            {
                System.Console.WriteLine("Received Error-Message: " + extra);
                return true;
            }

            return false;
        }
        private bool GotUnregisteredMessage(Intent intent)
        {
            String extra = intent.GetStringExtra("unregistered");

            if (extra != null)
            {
                System.Console.WriteLine("Received Unregistered-Message: " + extra);
                return true;
            }

            return false;
        }
        #endregion		

        /// <summary>
        /// Asks the registration service for an ID for the configured sender, with the "app" extra,
        /// a broadcast PendingIntent, identifying this package. The result returns as a
        /// REGISTRATION broadcast to GCMBroadcastReceiver.
        /// </summary>
        public static void Register(Context context)
        {
            Intent regIntent = new Intent("com.google.android.c2dm.intent.REGISTER");
            regIntent.PutExtra("app", PendingIntent.GetBroadcast(context, 0, new Intent(), 0));
            regIntent.PutExtra("sender", DefaultSettings.AndroidPushSenderKey);
            context.StartService(regIntent);
        }

        /// <summary>
        /// Sends the matching unregister request for this package; unlike Register, it passes no
        /// sender.
        /// </summary>
        void DEBUG_UNREGISTER()
        {
            Intent unregIntent = new Intent("com.google.android.c2dm.intent.UNREGISTER");
            unregIntent.PutExtra("app", PendingIntent.GetBroadcast(Android.App.Application.Context, 0, new Intent(), 0));
            Android.App.Application.Context.StartService(unregIntent);
        }        
    }
}
