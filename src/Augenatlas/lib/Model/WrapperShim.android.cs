/*
 * Supplies the Android bodies of the partial Init hooks of ServerSyncLib and XAtlasModel, filling
 * the device ID, the platform name and the app ID from constants in DefaultSettings.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Augenatlas.lib.Model;
using Augenatlas.lib.Model.DB;
using valtefen.atlas.android15.phone;

namespace Augenatlas.lib.Model
{
    partial class ServerSyncLib
    {
        partial void Init()
        {
            this.DeviceID = DefaultSettings.Device;
            this.DevicePlatform = "Android";
        }        
    }

    partial class XAtlasModel
    {
        partial void Init()
        {
            this.AppID = DefaultSettings.appID;
     
        }
    }
}
