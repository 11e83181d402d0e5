/*
 * Base screen with the navigation drawer, drawer search and a content frame that subclasses fill
 * by overriding Page. OnCreate reinitialises XAtlasModel with the saved language and refreshes
 * local articles when the server is reachable. It then builds the drawer and adds the hit and case
 * result lists beside the content frame. Search text changes query the service and show items in
 * the hit list and cases in the recommend list. Choosing an article in the drawer shows its
 * heading and resource text in the frame.
 */
using System.ServiceModel;
using Android.App;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Augenatlas.lib.Model;
using com.evrevio.augenatlas.logic.Model;
using com.evrevio.augenatlas.logic.Model.DB.DAO_IMPL;
using com.evrevio.augenatlas.logic.Model.Helpers;

namespace valtefen.atlas.android15.phone.Activities
{
  [Activity(Label = "Onjoph")]
  public class AtlasActivity : Activity
  {
    private DrawerLayout _drawer;
    private ListView _drawerList;
    private MyActionBarDrawerToggle _drawerToggle;
    private RecommendListView _recommend;
    private HitListView _hits;
    private EditText _searchText;

    protected virtual Fragment Page => null;

    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
      // This runs on every activity creation, so each screen replaces XAtlasModel.Instance using
      // the language from the stored settings.
      XAtlasModel.Init(DefaultSettings.appID, DefaultSettings.ServiceEndpoint, LocalAtlasModel.Instance.GetSettings().Language.ToString());
      try
      {
        XAtlasModel.Instance.SyncArticles();
      }
      catch (CommunicationException)
      {
        // Offline the drawer shows the articles of the last sync.
      }

      SetContentView(Resource.Layout.Main);
      _drawer = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
      _drawerList = FindViewById<ListView>(Resource.Id.left_drawer);
      _drawerToggle = new MyActionBarDrawerToggle(this, _drawer, Resource.Drawable.ic_drawer_light_wide, Resource.String.DrawerOpen, Resource.String.DrawerClose);
      _drawer.SetDrawerListener(_drawerToggle);

      // The result lists are added to the frame's parent, so ClosePopover's RemoveAllViews on the
      // frame leaves them in place.
      var page = (ViewGroup)FindViewById(Resource.Id.content_frame).Parent;
      page.AddView(_hits = new HitListView(this));
      page.AddView(_recommend = new RecommendListView(this));

      var items = BurgerMenu.Construct(this, _drawer, _drawerList, Resources.GetDrawable(Resource.Drawable.ic_drawer_light));
      _drawerList.Adapter = new RowAdapter<BurgerMenuItemObject>(this, items, null, null) { RowView = DrawerView, Enabled = i => i.type != BurgerMenuItemType.Separator };
      // items is indexed by the clicked position, so the adapter rows and this list must keep the
      // same order.
      _drawerList.ItemClick += (s, e) => items[e.Position].click();

      if (Page != null) FragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, Page).Commit();
    }

    private View DrawerView(int position, View convertView, ViewGroup parent)
    {
      // GetDrawerView can swap in a new EditText through ref; comparing with the saved reference
      // attaches the search handler once for each new box.
      var searchText = _searchText;
      var density = BurgerMenu.GetDensity();
      var view = BurgerMenu.GetDrawerView(position, convertView, parent, (int)(48 * density), _recommend, _hits, density, Constants.FLOAT_ZERO, ref _searchText, this);
      if (_searchText != searchText) _searchText.TextChanged += (s, e) => Search(((EditText)s).Text);
      return view;
    }

    private void Search(string text)
    {
      // Blank or whitespace input returns early and leaves the last results on screen.
      if (string.IsNullOrWhiteSpace(text)) return;
      try
      {
        var result = XAtlasModel.Instance.Search(text);
        _hits.Show(result.Items);
        _recommend.Show(result.Cases);
      }
      catch (CommunicationException)
      {
        Toast.MakeText(this, "No connection to the atlas server.", ToastLength.Short).Show();
      }
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      return _drawerToggle.OnOptionsItemSelected(item);
    }

    public void ClosePopover()
    {
      _drawer.CloseDrawer(_drawerList);
    }

    public void ClosePopover(int articleNumber)
    {
      ClosePopover();
      // articleNumber counts from 1 over the active articles in the order the query returns them;
      // 1 picks index 0.
      var article = Article.SelectAllActive()[articleNumber - 1];
      var frame = FindViewById<FrameLayout>(Resource.Id.content_frame);
      frame.RemoveAllViews();
      frame.AddView(new TextView(this) { Text = article.Heading });
      frame.AddView(new TextView(this) { Text = article.ExamRoomResource });
      ActionBar.Title = article.Heading;
    }
  }
}
