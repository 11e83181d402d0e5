using Android.Content;
using Android.Content.Res;
using Android.Support.V4.View;
using Android.Util;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.App;
using Java.Lang;
using Java.Lang.Reflect;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace valtefen.atlas.android15.phone
{
    public delegate void ActionBarDrawerChangedEventHandler(object s, ActionBarDrawerEventArgs e);
}
