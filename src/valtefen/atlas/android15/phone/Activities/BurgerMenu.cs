/*
 * Builds and renders the rows of the app's navigation drawer. Construct assembles an ordered list
 * of menu items, separators and one search bar from the active articles and fixed entries, stores
 * it in the static mydataset array and returns it. GetDrawerView then indexes that same array by
 * list position to create or reuse a view for each row. Construct must therefore run before any
 * row is drawn, and positions must match the returned array. Each BurgerMenuItemObject carries its
 * click as an Action that either closes the popover on the owning activity or starts a separate
 * activity through ShowMenuPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Augenatlas.lib.Model;
using com.evrevio.augenatlas.logic.Model;
using Android.Support.V4.Widget;
using Android.Graphics.Drawables;
using valtefen.atlas.android15.phone.Model;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using com.evrevio.augenatlas.logic.Model.DB.DAO_IMPL;
using valtefen.atlas.android15.phone.Labels;
using valtefen.atlas.android15.phone.Activities;
using valtefen.atlas.android15.phone.Augenatlas.lib.Model.Helpers;
using com.evrevio.augenatlas.logic.Model.Helpers;
using Android.Views.InputMethods;
using Android.App;
using Android.Content;

namespace valtefen.atlas.android15.phone.Activities
{
    public partial class BurgerMenu
    {
        /// <summary>
        /// Construct writes this array and GetDrawerView reads it. Because it is static, it holds
        /// the rows of the most recent Construct call for every caller.
        /// </summary>
        static BurgerMenuItemObject[] mydataset;

        public static BurgerMenuItemObject[] Construct(AtlasActivity owner, DrawerLayout drawerLayout, ListView drawerList, Drawable burgerIcon)
        {
            // Active articles become numbered menu rows, placed between the first entry and the
            // fixed entries.
            List<Article> articleEntries = Article.SelectAllActive();
            int nCount = 0;
            List<BurgerMenuItemObject> items = new List<BurgerMenuItemObject>();

            // Row 0 is always this entry; when GetDrawerView creates a new view at position 0, it
            // gives that view the top bar color and no left indent.
            items.Add(new BurgerMenuItemObject(BurgerMenuItemType.MenuItem, Labels.EN.E1_Latest, burgerIcon, () => { owner.ClosePopover(); }));

            //articles
            foreach (Article a in articleEntries)
            {
                nCount++;
                // Copies the counter into a per-iteration local so each closure keeps its own
                // number. The first article passes 1, the second passes 2, and so on, while nCount
                // itself ends at the article count.
                int indexcount = nCount;
                BurgerMenuItemObject o = new BurgerMenuItemObject(BurgerMenuItemType.MenuItem, a.Heading, burgerIcon, () => { owner.ClosePopover(indexcount); });
                o.examroomResource = a.ExamRoomResource;
                items.Add(o);
            }
            // The separator after the article rows is added only when at least one article exists,
            // so an empty article list leaves no separator right after the first entry.
            if (articleEntries.Count > 0)
            {
                items.Add(new BurgerMenuItemObject(BurgerMenuItemType.Separator, null, null, () => { }));
            }
            
            //constant entries
            items.Add(new BurgerMenuItemObject(BurgerMenuItemType.MenuItem, Labels.EN.E1_Index, burgerIcon, () => { owner.ClosePopover(); }));
            // The search row has an empty click action; its behavior lives in the view that
            // GetDrawerView's SearchBar case builds.
            items.Add(new BurgerMenuItemObject(BurgerMenuItemType.SearchBar, Labels.EN.E1_Suche, burgerIcon, () => {  }));
            items.Add(new BurgerMenuItemObject(BurgerMenuItemType.MenuItem, Labels.EN.E1_Favoriten, burgerIcon, () => { owner.ClosePopover(); }));
            items.Add(new BurgerMenuItemObject(BurgerMenuItemType.MenuItem, Labels.EN.E1_Impressum, burgerIcon, () => { owner.ClosePopover(); }));
            items.Add(new BurgerMenuItemObject(BurgerMenuItemType.Separator, null, null, () => { }));
            // These three entries start separate activities through ShowMenuPage instead of
            // closing the popover.
            items.Add(new BurgerMenuItemObject(BurgerMenuItemType.MenuItem, Labels.EN.E1_Abonement, burgerIcon, () => {ShowMenuPage(owner, AppNavigationDestination.E1_Abonement); }));
            items.Add(new BurgerMenuItemObject(BurgerMenuItemType.MenuItem, Labels.EN.E1_Einstellungen, burgerIcon, () => { ShowMenuPage(owner, AppNavigationDestination.E1_Einstellungen); }));

            items.Add(new BurgerMenuItemObject(BurgerMenuItemType.Separator, null, null, () => { }));
            items.Add(new BurgerMenuItemObject(BurgerMenuItemType.MenuItem, Labels.EN.E1_Weiterempfehlen, burgerIcon, () => { ShowMenuPage(owner, AppNavigationDestination.E1_Weiterempfehlen); }));

            items.Add(new BurgerMenuItemObject(BurgerMenuItemType.Separator, null, null, () => { }));
            // The last row has no title and no icon but still closes the popover when clicked.
            items.Add(new BurgerMenuItemObject(BurgerMenuItemType.MenuItem, null, null, () => { owner.ClosePopover(); }));


            // Assigns the static dataset and returns the same array, so callers and GetDrawerView
            // share one instance. The row count is 12 plus the number of articles, plus 1 when
            // there is at least one article. Example: two articles give 1 + 2 + 1 + 4 + 1 + 2 + 1
            // + 1 + 1 + 1 = 15 rows, and no articles give 12.
            return mydataset = items.ToArray<BurgerMenuItemObject>();
        }

        /// <summary>
        /// Maps a destination to its activity; a destination without a case here does nothing.
        /// ClearTop with SingleTop brings an existing instance of that activity to the front and
        /// drops the activities above it, instead of stacking a duplicate.
        /// </summary>
        private static void ShowMenuPage(AtlasActivity owner, AppNavigationDestination nav)
        {
            switch (nav)
            {
                case AppNavigationDestination.E1_Abonement:
                    Intent subscriptionIntent = new Intent(Global.AppContext, typeof(E1AbonementActivity));
                    subscriptionIntent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    owner.StartActivity(subscriptionIntent);

                    break;
                case AppNavigationDestination.E1_Einstellungen:
                    Intent settingsIntent = new Intent(Global.AppContext, typeof(E1EinstellungenActivity));
                    settingsIntent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    owner.StartActivity(settingsIntent);
                    break;
                case AppNavigationDestination.E1_Weiterempfehlen:
                    Intent recommendIntent = new Intent(Global.AppContext, typeof(E1WeiterempfehlenActivity));
                    recommendIntent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    owner.StartActivity(recommendIntent);
                    break;
            }
        }

        /// <summary>
        /// Returns the view for a row of mydataset, reusing convertView when the lookup of id 2, 3
        /// or 4 (by row type) finds a view, and building a fresh one otherwise. For the search row
        /// it also writes the row's EditText to the caller through the ref searchText parameter.
        /// </summary>
        public static View GetDrawerView(int position, View convertView, ViewGroup parent, int topItemHeight, RecommendListView lV_recommend, HitListView lV_hits, float density, float swipeVelocity, ref EditText searchText, AtlasActivity activity)
        {
            BurgerMenuItemObject m = mydataset[position];
            switch (m.type)
            {
                case BurgerMenuItemType.MenuItem:                    
                    TextView textView = null;

                    if (convertView == null || (convertView.FindViewById(2) == null))
                    {
                        textView = new TextView(Android.App.Application.Context);
                        convertView = textView;
                        
                        // Only a new first row gets the top bar color; every new row then gets
                        // topItemHeight as its height.
                        if (position == 0)
                        {
                            textView.SetHeight(topItemHeight);
                            textView.SetMaxHeight(topItemHeight);
                            textView.SetBackgroundColor(Colors.TopBarColor);
                        }                        
                        textView.SetHeight(topItemHeight);
                        
                    }
                    else
                    {

                        textView = convertView as TextView;
                        
                    }
                    textView.Text = m.title;
                    // Rows after the first get a left indent of five sixteenths of the drawer
                    // width in pixels, with the integer division done before the multiply.
                    // Example: drawerWidth 320 at density 2 gives 640 / 16 * 5 = 200 pixels.
                    if (position != 0)
                        textView.SetPadding((int)(drawerWidth * density) / 16 * 5, 0, 0, 0);

                    break;
                case BurgerMenuItemType.Separator:                    
                    View separatorView = null;
                    // Separators are plain empty Views; nothing here sets their size or color.
                    if (convertView == null || (convertView.FindViewById(3) == null))
                    {
                        separatorView = new View(Android.App.Application.Context);  
                        
                        convertView = separatorView;
                    }
                    else
                    {
                        separatorView = convertView;

                    }

                    break;
                case BurgerMenuItemType.SearchBar:
                    SearchBarViewHolder newHolder = null;
                    RelativeLayout wrapperLayout =null;
                    // A new search row is built only when convertView is missing or lacks id 4.
                    // This branch wires the close button once, while the shared block below only
                    // resets the row's look and text.
                    if (convertView == null || convertView.FindViewById(4) == null)
                    {
                        convertView = Geometry.SearchEntryBarLayout(new SearchBarViewHolder(string.Empty), Android.App.Application.Context.PackageName, Android.App.Application.Context);
                        wrapperLayout = convertView as RelativeLayout;
                        convertView.SetBackgroundColor(Colors.MenuItemBackgroundColor);

                        RelativeLayout topView = (RelativeLayout)convertView.FindViewById(valtefen.atlas.android15.phone.Resource.Id.rv_topBarSearch);
                        topView.SetBackgroundColor(Colors.MenuItemBackgroundColor);
                        
                        // Relies on the layout helper leaving a SearchBarViewHolder in the top
                        // view's Tag, which gives access to the text field and the close button.
                        newHolder = (SearchBarViewHolder)topView.Tag;
                        searchText = newHolder.searchText;

                        ImageButton ic_cs = newHolder.imageButton_CloseSearch;
                        ic_cs.SetImageDrawable(Geometry.Resize(GetDensity(), swipeVelocity, Android.App.Application.Context.Resources.GetDrawable(valtefen.atlas.android15.phone.Resource.Drawable.ic_cs)));
                        ic_cs.Focusable = true;
                        // The touch handler is attached only when the row is created. A reused row
                        // keeps this handler and the lists, activity and swipeVelocity captured on
                        // its first creation.
                        ic_cs.Touch += delegate(object sender, View.TouchEventArgs e)
                        {
                            // When swipeVelocity equals Constants.FLOAT_ZERO, any touch action
                            // closes the search. Otherwise only finger-up closes it, and other
                            // actions such as down swap in the ic_cs_c image.
                            if (swipeVelocity == Constants.FLOAT_ZERO || e.Event.Action == MotionEventActions.Up)
                            {
                                
                                // Closing resets both result lists, hides the text field's parent
                                // layout, hides the soft keyboard for the field's window and
                                // clears the entered text.
                                lV_recommend.CloseSearch();

                                lV_hits.CloseSearch();
                                (newHolder.searchText.Parent as LinearLayout).Visibility = ViewStates.Gone;
                                InputMethodManager imm = (InputMethodManager)activity.GetSystemService(Android.Content.Context.InputMethodService);
                                imm.HideSoftInputFromWindow(newHolder.searchText.WindowToken, 0);
                                newHolder.searchText.Text = string.Empty;
                               
                            }
                            else
                            {
                                ic_cs.SetImageDrawable(Geometry.Resize(GetDensity(), swipeVelocity, Android.App.Application.Context.Resources.GetDrawable(valtefen.atlas.android15.phone.Resource.Drawable.ic_cs_c)));

                            }
                        };
                        // Places the button at the drawer's right edge, inset by 20% of the top
                        // item height, and that same 20% below the top. Example: drawerWidth 320,
                        // density 2, topItemHeight 100 and intrinsic width 48 give X = 640 - 20 -
                        // 48 = 572 and Y = 20.
                        ic_cs.SetX(drawerWidth * density - (int)(topItemHeight * 0.2) - ic_cs.Drawable.IntrinsicWidth); //right side of the width-toppadding


                        ic_cs.SetY((int)(topItemHeight * 0.2)); //topspace                

                    }
                    else
                    {
                        wrapperLayout = convertView as RelativeLayout;
                        
                    }
                    // Runs for both new and reused rows, so the background, button image and
                    // position are refreshed and the search text is cleared each time the row is
                    // drawn. searchText is then reassigned from the wrapper's own text field.
                    if (wrapperLayout != null)
                    {
                        wrapperLayout.SetBackgroundColor(Colors.MenuItemBackgroundColor);
                        RelativeLayout topView = (RelativeLayout)wrapperLayout.FindViewById(valtefen.atlas.android15.phone.Resource.Id.rv_topBarSearch);
                        if (topView != null)
                        {
                            topView.SetBackgroundColor(Colors.MenuItemBackgroundColor);
                            SearchBarViewHolder reusedHolder = (SearchBarViewHolder)topView.Tag;
                            ImageButton ic_cs = reusedHolder.imageButton_CloseSearch;
                            ic_cs.SetImageDrawable(Geometry.Resize(GetDensity(), swipeVelocity, activity.Resources.GetDrawable(valtefen.atlas.android15.phone.Resource.Drawable.ic_cs)));
                            ic_cs.SetX(drawerWidth * density - (int)(topItemHeight * 0.2) - ic_cs.Drawable.IntrinsicWidth); //right side of the width-toppadding                            
                            ic_cs.SetY((int)(topItemHeight * 0.2)); //topspace  
                            reusedHolder.searchText.Text = string.Empty;
                           
                        }

                        searchText = (wrapperLayout.FindViewById(valtefen.atlas.android15.phone.Resource.Id.suchl_topBarSearchBoxWrapper) as LinearLayout).FindViewById(valtefen.atlas.android15.phone.Resource.Id.SearchViewText) as EditText;
                        
                    }

                    // The search row returns from inside the switch and skips the shared return
                    // below.
                    return wrapperLayout;
            }

            return convertView;
        }
    }

    /// <summary>
    /// Holds one drawer row: its kind, title, icon and click action, plus navigation data.
    /// Construct fills examroomResource for article rows, and both constructors set chapterID to
    /// -1.
    /// </summary>
    public class BurgerMenuItemObject
    {
        public BurgerMenuItemType type;
        public string title;
        public Drawable icon;
        public string navigateTo;
        public int chapterID;
        public string examroomResource;
        public Action click;

        /// <summary>
        /// Always creates a MenuItem row with a navigation target string; the other constructor
        /// takes the type as a parameter and leaves navigateTo null.
        /// </summary>
        public BurgerMenuItemObject(Android.Graphics.Drawables.Drawable icon, string title, string navigateTo, Action click)
        {
            this.type = BurgerMenuItemType.MenuItem;
            this.title = title;
            this.icon = icon;
            this.navigateTo = navigateTo;
            this.chapterID = -1;
            this.click = click;
        }

        public BurgerMenuItemObject(BurgerMenuItemType type, string title, Android.Graphics.Drawables.Drawable icon, Action click)
        {
            this.type = type;
            this.title = title;
            this.icon = icon;
            this.navigateTo = null;
            this.chapterID = -1;
            this.click = click;
        }
    }

    /// <summary>
    /// Selects which kind of view GetDrawerView builds for a row.
    /// </summary>
    public enum BurgerMenuItemType
    {
        MenuItem,
        Separator,
        SearchBar
    }
}
