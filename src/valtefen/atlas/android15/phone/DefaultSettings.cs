/*
 * Holds compile-time constants for the Android build: a service endpoint, the app and device
 * identifiers read by the model Init hooks, the push sender key read by GCMIntentService.Register,
 * and store product data.
 */
namespace valtefen.atlas.android15.phone
{
    public static class DefaultSettings
    {
        public const string ServiceEndpoint = "http://atlassvc.example/AtlasService.svc/soap";
        public const string appID = "com.evrevio.augenatlas.android";
        public const string Device = "com.evrevio.augenatlas.android";
        public const string AndroidPushSenderKey = "YOUR_GCM_SENDER_ID";
        public const string AndroidStorePublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
        public const string AndroidJahresaboProductKey = "com.evrevio.augenatlas.android.jahresabo";
    }
}
