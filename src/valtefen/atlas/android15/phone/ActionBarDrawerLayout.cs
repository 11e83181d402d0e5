/*
 * Extends the support-library ActionBarDrawerToggle so that drawer open and close callbacks are
 * also raised as C# events. Each override first invokes the matching event, if it has a
 * subscriber, with an ActionBarDrawerEventArgs carrying the drawer view. It then calls the base
 * implementation, so the toggle keeps its normal behavior.
 */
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

namespace valtefen.atlas.android15.phone
{
    public class ActionBarDrawerEventArgs : System.EventArgs
    {
        public Android.Views.View DrawerView { get; set; }
    }

    public class MyActionBarDrawerToggle : Android.Support.V4.App.ActionBarDrawerToggle
    {
        public MyActionBarDrawerToggle(Activity activity, Android.Support.V4.Widget.DrawerLayout drawerLayout, int drawerImageRes, int openDrawerContentDescRes, int closeDrawerContentDescRes)
            : base(activity, drawerLayout, drawerImageRes, openDrawerContentDescRes, closeDrawerContentDescRes)
        {
        }

        public event ActionBarDrawerChangedEventHandler DrawerClosed;
        public event ActionBarDrawerChangedEventHandler DrawerOpened;

        public override void OnDrawerClosed(Android.Views.View drawerView)
        {
            // Subscribers run before the base toggle handling, so whatever the base call changes
            // has not happened yet when they see the event.
            DrawerClosed?.Invoke(this, new ActionBarDrawerEventArgs { DrawerView = drawerView });
            base.OnDrawerClosed(drawerView);
        }

        public override void OnDrawerOpened(Android.Views.View drawerView)
        {
            DrawerOpened?.Invoke(this, new ActionBarDrawerEventArgs { DrawerView = drawerView });
            base.OnDrawerOpened(drawerView);
        }
    }
}
