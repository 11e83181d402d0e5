/*
 * Hosts the app's main screen: a navigation drawer whose menu entries each swap one root fragment
 * into the content frame, plus a breadcrumb strip that mirrors the fragment back stack. On
 * creation the model is set up, the menu is built and, on a fresh start, the latest-content screen
 * is shown. Drawer clicks pass through a subscription gate before SelectItem, which pops the stack
 * and lets NewFragment commit a new root entry. The back-stack listener keeps _breadCrumbItems in
 * step with the stack, and UpdateBreadCrumbChildViews redraws the strip from that list once
 * OnStart has looked up its views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.Res;
using Android.Preferences;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Android.Content;
using valtefen.atlas.android15.phone.Messaging;
using Android.OS;
using valtefen.atlas.core.android.Cases;
using Augenatlas.lib.Model;
using valtefen.atlas.android15.phone.Activities;
using valtefen.atlas.core;
using Log = Android.Util.Log;
using valtefen.atlas.core.android.Files.Helper;
using Object = Java.Lang.Object;
using com.evrevio.augenatlas.logic.Model;

namespace valtefen.atlas.android15.phone
{
  [Activity(Label = "Onjoph", MainLauncher = true)]
  public class MainActivity : Activity, FragmentManager.IOnBackStackChangedListener
  {
    /// <summary>
    /// Destinations a drawer click may open without an active subscription; a click on any other
    /// destination is sent to the subscription screen instead when no subscription is active.
    /// </summary>
    private List<AppNavigationDestination> _allowedDestinationsWithoutAbo =
                new [] { AppNavigationDestination.E1_Abonement, AppNavigationDestination.E1_Impressum, AppNavigationDestination.E1_Latest, AppNavigationDestination.E1_Weiterempfehlen, AppNavigationDestination.NoNavigation }
            .ToList();

    #region Bread Crumb
    /// <summary>
    /// Looked up in OnStart; while it is still null, UpdateBreadCrumbChildViews draws nothing.
    /// </summary>
    private LinearLayout _breadcrumbListView;
    private HorizontalScrollView _breadCrumbScroller;

    /// <summary>
    /// Looks the scroller up by id on each call instead of using the field, so it works once the
    /// content view is set, even before OnStart.
    /// </summary>
    public void HideBreadcrumbs()
    {
      FindViewById(Resource.Id.breadCrumbScroller).Visibility = ViewStates.Gone;
    }
    public void ShowBreadcrumbs()
    {
      FindViewById(Resource.Id.breadCrumbScroller).Visibility = ViewStates.Visible;
    }

    /// <summary>
    /// The views are fetched here, after OnCreate has filled _breadCrumbItems from the restored
    /// back stack, so the first redraw shows the whole trail.
    /// </summary>
    protected override void OnStart()
    {
      Logger.WriteLine("OnStart called...", 1);
      _breadcrumbListView = FindViewById<LinearLayout>(Resource.Id.breadCrumbList);
      _breadCrumbScroller = FindViewById<HorizontalScrollView>(Resource.Id.breadCrumbScroller);
      UpdateBreadCrumbChildViews();
      base.OnStart();
    }
    #endregion
    #region IModel Methods
    /// <summary>
    /// Starts the shared model with the app id, the service endpoint and the stored language;
    /// OnCreate calls it first, before anything else it does.
    /// </summary>
    private void Init(ASettings settings)
    {
      XAtlasModel.Init(DefaultSettings.appID, DefaultSettings.ServiceEndpoint, settings.Language.ToString());
    }
    #endregion
    #region VGBreadCrumbDelegate Implementation
    /// <summary>
    /// Cancels a pending reset of the double-back flag and clears the flag here, because the flag
    /// is static and would otherwise carry over to the next instance; the listener is removed so
    /// this activity gets no further stack changes.
    /// </summary>
    protected override void OnDestroy()
    {
      if (_handler != null)
      {
        _handler.RemoveCallbacks(ResetBackPressedState);
      }
      _backAlreadyPressed = false;
      mFragmentManager.RemoveOnBackStackChangedListener(this);
      base.OnDestroy();
    }

    /// <summary>
    /// One entry per back-stack entry, oldest first, kept in step by OnBackStackChanged and read by
    /// UpdateBreadCrumbChildViews.
    /// </summary>
    private List<FragmentManager.IBackStackEntry> _breadCrumbItems =
            new List<FragmentManager.IBackStackEntry>();
    /// <summary>
    /// Back-stack count seen at the last change; comparing it with the new count tells a pop from a
    /// push.
    /// </summary>
    int _lastCount = 0;

    /// <summary>
    /// Example: with _lastCount 3 and a new count of 2, the entry at index 2 (the last one) is
    /// removed; with a new count of 4, the entry at index 3 is appended. An empty stack clears the
    /// list.
    /// </summary>
    public void OnBackStackChanged()
    {
      int curr = mFragmentManager.BackStackEntryCount - 1;
      if (curr < 0)
      {
        _lastCount = 0;
        _breadCrumbItems.Clear();
        return;
      }

      if (mFragmentManager.BackStackEntryCount < _lastCount)
      {
        // If the removal throws, the error is only logged and the list is left as it was.
        try
        {
          _breadCrumbItems.RemoveAt(mFragmentManager.BackStackEntryCount);
        }
        catch (System.Exception ex)
        {
          Console.WriteLine("Exception in VGBreadCrumb:OnBackStackChanged() : " + ex.Message);
        }
      }
      else
      {
        _breadCrumbItems.Add(mFragmentManager.GetBackStackEntryAt(curr));
      }

      // Stored before the redraw so the next change is compared with this count.
      _lastCount = mFragmentManager.BackStackEntryCount;
      UpdateBreadCrumbChildViews();
    }
    #endregion

    /// <summary>
    /// Rebuilds the strip from scratch: every child view is removed, then one inflated item is
    /// added per entry, captioned with that entry's breadcrumb title.
    /// </summary>
    private void UpdateBreadCrumbChildViews()
    {
      if (_breadcrumbListView == null) return;

      _breadcrumbListView.RemoveViews(0, _breadcrumbListView.ChildCount);

      _breadCrumbItems.Each((x, n) =>
      {
        var view = LayoutInflater.Inflate(Resource.Layout.BreadCrumbItem, null, false);

        // An item that fails to bind or add is logged and left out; the remaining items are still
        // added.
        try
        {
          view.FindViewById<TextView>(Resource.Id.BCseparatorCaption).Text =
                        x.BreadCrumbTitleFormatted.ToString();

          // The first item hides its separator icon, so separators appear only between items.
          if (n == 0)
          {
            view.FindViewById<TextView>(Resource.Id.BCseparatorIcon).Visibility = ViewStates.Gone;
          }

          _breadcrumbListView.AddView(view);
        }
        catch (System.Exception ex)
        {
          Console.WriteLine("Exception in UpdateBreadCrumbChildViews: " + ex.Message);
        }
      });
    }

    /// <summary>
    /// _drawerTitle keeps the activity title from creation and is shown while the drawer is open;
    /// _title holds the current screen's name and is restored when the drawer closes.
    /// </summary>
    private string _drawerTitle;
    private string _title;
    private DrawerLayout _drawer;
    private MyActionBarDrawerToggle _drawerToggle;
    private ListView _drawerList;
    private List<BurgerMenuItem> _burgerMenuItems;

    #region Event
    public event EventHandler OnNewContentEvent;
    internal void OnNewContent()
    {
      OnNewContentEvent(this, new EventArgs());
    }

    public event EventHandler OnNoConnectionEvent;
    internal void OnNoConnection()
    {
      OnNoConnectionEvent(this, new EventArgs());
    }
    #endregion
    /// <summary>
    /// Set in OnCreate and used by every navigation and breadcrumb method afterwards.
    /// </summary>
    private FragmentManager mFragmentManager;

    protected override void OnCreate(Bundle savedInstanceState)
    {
      Init(LocalAtlasModel.Instance.GetSettings());
      GCMIntentService.Register(this);
      var navigationNames = Resources.GetStringArray(Resource.Array.BurgerMenuArray);

      // The list order sets the drawer rows, and SelectItem uses an item's index in this list to
      // check its row; each item receives the whole menu name array.
      _burgerMenuItems = new List<BurgerMenuItem>
                {
                    new BurgerMenuItem(
                        Resource.Drawable.tab_new,
                        BurgerMenuItemType.MenuItem,
                        AppNavigationDestination.E1_Latest,
                        navigationNames),
                    new BurgerMenuItem(
                        0, 
                        BurgerMenuItemType.Separator,
                        AppNavigationDestination.NoNavigation,
                        navigationNames),
                    new BurgerMenuItem(
                        Resource.Drawable.tab_index,
                        BurgerMenuItemType.MenuItem,
                        AppNavigationDestination.E1_Index,
                        navigationNames),
                    new BurgerMenuItem(
                        Resource.Drawable.tab_favorites,
                        BurgerMenuItemType.MenuItem,
                        AppNavigationDestination.E1_Favoriten,
                        navigationNames),
                    new BurgerMenuItem(
                        Resource.Drawable.tab_search,
                        BurgerMenuItemType.MenuItem,
                        AppNavigationDestination.E1_Suche,
                        navigationNames),
                    new BurgerMenuItem(
                        0, 
                        BurgerMenuItemType.Separator,
                        AppNavigationDestination.NoNavigation,
                        navigationNames),
                    new BurgerMenuItem(
                        Resource.Drawable.tab_recommend,
                        BurgerMenuItemType.MenuItem,
                        AppNavigationDestination.E1_Weiterempfehlen,
                        navigationNames),
                    new BurgerMenuItem(
                        Resource.Drawable.tab_Abo,
                        BurgerMenuItemType.MenuItem,
                        AppNavigationDestination.E1_Abonement,
                        navigationNames),
                    new BurgerMenuItem(
                        Resource.Drawable.tab_settings,
                        BurgerMenuItemType.MenuItem,
                        AppNavigationDestination.E1_Einstellungen,
                        navigationNames),
                    new BurgerMenuItem(
                        Resource.Drawable.tab_info,
                        BurgerMenuItemType.MenuItem,
                        AppNavigationDestination.E1_Impressum,
                        navigationNames),
                };

      SetContentView(Resource.Layout.Main);

      _title = _drawerTitle = Title;
      _drawer = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
      _drawerList = FindViewById<ListView>(Resource.Id.left_drawer);

      _drawer.SetDrawerShadow(Resource.Drawable.drawer_shadow_dark, (int)GravityFlags.Center);

      _drawerList.Adapter = new BurgerMenuListAdapter(this, _burgerMenuItems);
      _drawerList.ItemClick += (sender, args) =>
      {
        // The clicked row's id is read as its destination.
        var destination = (AppNavigationDestination)args.Id;
        // The subscription check runs only for destinations outside the allowed list; for example
        // a click on search without an active subscription opens the subscription screen.
        if (!_allowedDestinationsWithoutAbo.Contains(destination) && !CheckForAndroidSubscription())
        {
          destination = AppNavigationDestination.E1_Abonement;
        }

        SelectItem(destination);
      };

      ActionBar.SetDisplayHomeAsUpEnabled(true);
      ActionBar.SetHomeButtonEnabled(true);

      // The toggle links the action bar's home button to the drawer and swaps the action bar title
      // when the drawer opens or closes.
      _drawerToggle = new MyActionBarDrawerToggle(this, _drawer, Resource.Drawable.ic_drawer_light_wide, Resource.String.DrawerOpen, Resource.String.DrawerClose);
      _drawerToggle.DrawerClosed += (o, eventArgs) =>
      {
        ActionBar.Title = _title;
        InvalidateOptionsMenu();
      };
      _drawerToggle.DrawerOpened += (o, eventArgs) =>
      {
        ActionBar.Title = _drawerTitle;
        InvalidateOptionsMenu();
      };
      _drawer.SetDrawerListener(_drawerToggle);

      // Must be set before the SelectItem call below, which uses it.
      mFragmentManager = FragmentManager;

      //Ensure we have a fragment on startup
      if (savedInstanceState == null)
      {
        SelectItem(AppNavigationDestination.E1_Latest);
      }

      var prefs = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
      var previouslyStarted = prefs.GetBoolean(VGBundleIdentifierConstants.PREF__APP_OPENED_BEFORE, false);
      // On the very first launch the drawer is opened to show the menu. The flag is then stored so
      // later launches skip this. It comes after SelectItem, which closes the drawer.
      if (!previouslyStarted)
      {
        _drawer.OpenDrawer(_drawerList);
        prefs.Edit().PutBoolean(VGBundleIdentifierConstants.PREF__APP_OPENED_BEFORE, true).Apply();
      }

      base.OnCreate(savedInstanceState);

      // The trail is rebuilt from the back stack that base.OnCreate restored. Only after that is the
      // listener attached, so these entries are not added twice.
      for (int n = 0; n < mFragmentManager.BackStackEntryCount; n++)
      {
        var entry = mFragmentManager.GetBackStackEntryAt(n);
        _breadCrumbItems.Add(entry);
      }

      mFragmentManager.AddOnBackStackChangedListener(this);
    }

    /// <summary>
    /// Static, so shared by all instances; set by the first back press at the root and cleared
    /// again 500 ms later.
    /// </summary>
    private static bool _backAlreadyPressed = false;
    private static readonly Action ResetBackPressedState = () => _backAlreadyPressed = false;
    /// <summary>
    /// Created on the thread that constructs the activity, where the delayed reset then runs.
    /// </summary>
    private Handler _handler = new Handler();
    /// <summary>
    /// Returns whether a subscription is active; when the cached end field is empty, a restore of
    /// the subscription is started before the model is asked.
    /// </summary>
    private bool CheckForAndroidSubscription()
    {
      var databaseStatus = XPUserDefaults.StringForKey("SubscriptionENDSField");
      if (string.IsNullOrEmpty(databaseStatus))
      {
        AbonementFragment.RestoreSubscription(this);
      }
      var subscriptionStatus = XAtlasModel.Instance.IsSubscriptionActive();

      if (!subscriptionStatus) // nur wenn es kein Abo gibt, den Cache löschen - dann werden, im Wlan, die Status frisch aus der DB gezogen
      {
        XPUserDefaults.SetString("SubscriptionENDSField", "");
      }

      return subscriptionStatus;
    }

    /// <summary>
    /// Pops the top entry at once, then lets NewFragment replace the content; the menu item is
    /// found with Single, so the destination must match exactly one menu item or the call throws.
    /// </summary>
    public void SelectItem(AppNavigationDestination navigationDestination)
    {
      //Remove any other fragments
      mFragmentManager.PopBackStackImmediate();
      NewFragment(navigationDestination);

      var burgerMenuItem =
                _burgerMenuItems.Where(e => e.NavigationDestination == navigationDestination).Single();

      ActionBar.Title = _title = burgerMenuItem.Text;
      _drawerList.SetItemChecked(_burgerMenuItems.IndexOf(burgerMenuItem), true);
      _drawer.CloseDrawer(_drawerList);

    }

    /// <summary>
    /// Example: with two stacked fragments the platform pops one; at the root a first press toggles
    /// the drawer and a second press within 500 ms finishes the activity.
    /// </summary>
    public override void OnBackPressed()
    {
      //Control fragment stack
      if (mFragmentManager.BackStackEntryCount > 1)
      {
        base.OnBackPressed();
        return;
      }

      if (_backAlreadyPressed)
      {
        Finish();
        return;
      }

      _backAlreadyPressed = true;

      if (!_drawer.IsDrawerOpen(_drawerList))
      {
        _drawer.OpenDrawer(_drawerList);
      }
      else
      {
        _drawer.CloseDrawer(_drawerList);
      }

      _handler.PostDelayed(ResetBackPressedState, 500);
    }

    /// <summary>
    /// Syncs the drawer indicator once the restored drawer state is in place.
    /// </summary>
    protected override void OnPostCreate(Bundle savedInstanceState)
    {
      base.OnPostCreate(savedInstanceState);
      _drawerToggle.SyncState();
    }

    public override void OnConfigurationChanged(Configuration newConfig)
    {
      base.OnConfigurationChanged(newConfig);
      _drawerToggle.OnConfigurationChanged(newConfig);
    }

    /// <summary>
    /// Only the drawer toggle's home button is handled here; every other item returns false.
    /// </summary>
    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      if (_drawerToggle.OnOptionsItemSelected(item))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// PopBackStack only queues a pop, so BackStackEntryCount does not drop inside the loop and one
    /// pop is queued per current entry.
    /// </summary>
    public void ClearBackstack()
    {
      for (int n = 0; n < mFragmentManager.BackStackEntryCount; n++)
      {
        mFragmentManager.PopBackStack();
      }
    }

    /// <summary>
    /// Creates the root fragment for a destination and commits it as the only back-stack entry,
    /// titled from the menu name array.
    /// </summary>
    private void NewFragment(AppNavigationDestination navigationDestination)
    {
      var titles = Resources.GetStringArray(Resource.Array.BurgerMenuArray);
      Fragment fragment = null;
      string title = "";

      // Title indexes follow the menu name array, not the order of the cases: favourites uses
      // index 3 and recommend uses index 4.
      switch (navigationDestination)
      {
        #region new tab
        case (AppNavigationDestination.E1_Latest):
          {
            fragment = new LatestFragment();
            title = titles[0];
            break;
          }
        #endregion
        #region index tab
        case (AppNavigationDestination.E1_Index):
          {
            fragment = new IndexFragment();
            title = titles[1];
            break;
          }
        #endregion
        #region search tab
        case (AppNavigationDestination.E1_Suche):
          {
            fragment = new SearchFragment();
            title = titles[2];
            break;
          }
        #endregion
        #region empfehlen tab
        case (AppNavigationDestination.E1_Weiterempfehlen):
          {
            fragment = new RecommendFragment();
            title = titles[4];
            break;
          }
        #endregion
        #region favorites tab
        case (AppNavigationDestination.E1_Favoriten):
          {
            fragment = new FavouritesFragment();
            title = titles[3];
            break;
          }
        #endregion
        #region settings tab
        case (AppNavigationDestination.E1_Einstellungen):
          {
            fragment = new SettingsFragment();
            title = titles[6];
            break;
          }
        #endregion
        #region info tab
        case (AppNavigationDestination.E1_Impressum):
          {
            fragment = new ImprintFragment();
            title = titles[7];
            break;
          }
        #endregion
        #region abonement tab
        case (AppNavigationDestination.E1_Abonement):
          {
            fragment = new AbonementFragment();
            title = titles[5];
            break;
          }
        #endregion
        // Separator rows carry no destination, so nothing changes.
        case (AppNavigationDestination.NoNavigation):
          {
            return;
          }
        // An unhandled destination shows a toast and leaves fragment null, so nothing is
        // committed.
        default:
          Toast.MakeText(this, "Navigation Error - Not implemented AppNavigationDestination", ToastLength.Short).Show();
          break;
      }

      if (fragment != null)
      {
        // Queues removal of the earlier entries before the new one is added.
        ClearBackstack();

        // Bundling
        var args = new Bundle();
        // The destination reaches the fragment as an int in its arguments.
        args.PutInt(VGBundleIdentifierConstants.AppNavigationDestination, navigationDestination.ToInt());
        fragment.Arguments = args;

        // The commit runs later; once it does, OnBackStackChanged appends this entry and its
        // breadcrumb title to the trail. The fragment is tagged "root" and replaces whatever the
        // content frame holds.
        mFragmentManager.BeginTransaction()
            .SetBreadCrumbTitle(title)
            .SetCustomAnimations(Resource.Animator.SlideIn, Resource.Animator.SlideOut, Resource.Animator.SlideOutRev, Resource.Animator.SlideInRev)
            .AddToBackStack(null)
            .Replace(Resource.Id.content_frame, fragment, "root")
            .Commit();
      }
    }
  }
}
