/*
 * Drives the navigation drawer, which the "home" command opens, and checks the rows it lists,
 * where its rows lead, and how its search shows hits until the drawer is closed.
 */
using AndroidHost;

public class AtlasActivityTests : AppTest
{
  /// <summary>
  /// Matches either a TextView line, capturing its quoted text, a literal "x - View" line, or the
  /// search field's id. The first test keeps the capture when there is one and the whole match
  /// otherwise, which gives the expected list its "x - View" and "SearchViewText" entries.
  /// </summary>
  const string Drawer = "- TextView \"(.*)\"|x - View|SearchViewText";

  [Fact]
  public void DrawerListsActiveArticlesThenTheMenu()
  {
    Start("E1WeiterempfehlenActivity");
    Do("home");
    var rows = System.Text.RegularExpressions.Regex.Matches(Screen, Drawer).Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value);
    Assert.Equal(new[] { "Latest", "Examining the cornea", "x - View", "Index", "SearchViewText", "Favourites", "Imprint", "x - View",
      "Subscription", "Settings", "x - View", "Recommend", "x - View" }, rows);
    Assert.Contains("listViewRecommend", Screen);
  }

  [Fact]
  public void ArticleRowShowsTheArticleAndLatestClosesTheDrawer()
  {
    Start("E1AbonementActivity");
    Do("home", "tap left_drawer 1");
    Assert.Equal("Examining the cornea", Title);
    Assert.DoesNotContain("left_drawer", Screen);
    Do("home", "tap left_drawer 0");
    Assert.DoesNotContain("left_drawer", Screen);
  }

  [Fact]
  public void MenuRowsOpenTheirScreens()
  {
    Start("E1AbonementActivity");
    foreach (var (row, activity, view) in new[] { (9, "E1EinstellungenActivity", "listViewSettings"), (11, "E1WeiterempfehlenActivity", "listViewRecommend"), (8, "E1AbonementActivity", "invalidAboView") })
    {
      // Each pass opens the drawer again, because tapping a row closes it.
      Do("home", $"tap left_drawer {row}");
      Assert.Equal(activity, Host.Current.GetType().Name);
      Assert.Contains(view, Screen);
    }
  }

  [Fact]
  public void DrawerSearchListsHitsUntilClosed()
  {
    Start("E1AbonementActivity");
    Do("home", "type SearchViewText ulcer");
    Assert.Equal(new[] { "Corneal ulcer, slit lamp", "Corneal ulcer, fluorescein" }, Texts("itemCell_headline"));
    Assert.Equal(new[] { "Corneal ulcer" }, Texts("caseCell_Text"));
    Do("tap ic_cs");
    Assert.DoesNotContain("SearchViewText", Screen);
    Assert.Empty(Texts("itemCell_headline"));
    Assert.Empty(Texts("caseCell_Text"));
    Assert.Equal("", ((Android.Widget.EditText)Host.Current.FindViewById(valtefen.atlas.android15.phone.Resource.Id.SearchViewText)).Text);
  }
}
