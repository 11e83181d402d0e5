/*
 * Drives the app through scripted taps, typing, back, home and menu commands and checks the texts
 * each page shows: the index drill-down with its breadcrumb, search, favourites across restarts,
 * the recommend intents, settings and the imprint. StartSubscribed is used wherever a gated page
 * is opened (Index, Search, Favourites, Settings); Recommend and Imprint open after a plain Start.
 */
using AndroidHost;

public class PagesTests : AppTest
{
  [Fact]
  public void IndexDrillsDownToTheItemAndBackUp()
  {
    StartSubscribed();
    Do("tap left_drawer 2");
    // Drawer row 2 is Index, whose top level lists two folders; each tap on row 0 goes one level
    // deeper: folder, subfolder, case list, case detail.
    Assert.Equal(new[] { "Anterior segment", "Retina" }, Texts("folderCell_Text"));
    Do("tap listViewIndex 0");
    Assert.Equal(new[] { "Cornea" }, Texts("folderCell_Text"));
    Do("tap listViewIndex 0");
    Assert.Equal(new[] { "Corneal ulcer" }, Texts("caseCell_Text"));
    Do("tap listViewIndex 0");
    Assert.Equal(new[] { "Corneal ulcer" }, Texts("caseDet_headline"));
    Do("tap listViewCaseItems 2");
    // The breadcrumb holds one caption per level, so the five captions show the path from Index
    // down to the opened item.
    Assert.Equal(new[] { "Index", "Anterior segment", "Cornea", "Corneal ulcer", "Corneal ulcer, fluorescein" }, Texts("BCseparatorCaption"));
    // Each back pops one level, so two backs drop the case and item captions and leave three.
    Do("back", "back");
    Assert.Equal(new[] { "Index", "Anterior segment", "Cornea" }, Texts("BCseparatorCaption"));
  }

  [Fact]
  public void SearchListsTheHitsOfItsWordOnly()
  {
    StartSubscribed();
    Do("tap left_drawer 4", "type searchFragmentEditText ulcer", "tap searchFragmentSearchButton");
    Assert.Equal(new[] { "Corneal ulcer, slit lamp", "Corneal ulcer, fluorescein" }, Texts("itemCell_headline"));
    Do("tap searchFragmentListView 1");
    Assert.Equal("Corneal ulcer, fluorescein", Texts("itemDet_headline").Single());
    Do("back", "type searchFragmentEditText glaucoma", "tap searchFragmentSearchButton");
    Assert.Empty(Texts("itemCell_headline"));
    // A search for an empty word after a search with hits must clear the list rather than keep the
    // old hits.
    Do("type searchFragmentEditText ulcer", "tap searchFragmentSearchButton", "type searchFragmentEditText ", "tap searchFragmentSearchButton");
    Assert.Empty(Texts("itemCell_headline"));
  }

  [Fact]
  public void FavouritesKeepMarkedItemsAcrossStarts()
  {
    StartSubscribed();
    // Row 1 of Latest is marked as favourite; stopping and restarting the host checks that the
    // mark is stored, not just held in memory.
    Do("tap listViewLatest 1", "menu actionbar_OnFavorite");
    Host.Stop();
    StartSubscribed();
    // After the restart the drawer is closed, so home opens it before row 3 (Favourites) is
    // tapped.
    Do("home", "tap left_drawer 3");
    Assert.Equal(new[] { "Corneal ulcer, fluorescein" }, Texts("itemCell_headline"));
    // Unmarking and going back must leave the favourites list empty.
    Do("tap listViewFavo 0", "menu actionbar_OffFavorite", "back");
    Assert.Empty(Texts("itemCell_headline"));
  }

  [Fact]
  public void RecommendOpensTheStoreAndTheShareSheet()
  {
    Start();
    Do("tap left_drawer 6");
    Assert.Equal(new[] { "Rate the app", "", "Tell a friend" }, Texts("recommendCell_Title"));
    Do("tap listViewRecommend 0", "tap listViewRecommend 1", "tap listViewRecommend 2");
    // Three taps record only two external lines, so the middle row starts no external activity.
    Assert.Equal(new[] { "external: android.intent.action.VIEW market://details?id=valtefen.atlas.android15.phone",
      "external: android.intent.action.CHOOSER android.intent.extra.INTENT=[android.intent.action.SEND type=[text/plain] android.intent.extra.TEXT=[Have a look at this eye atlas app]] title=[Tell a friend]" },
      Host.Output.Where(l => l.StartsWith("external")));
  }

  [Fact]
  public void SettingsChangeTheLanguageAndKeepThePushSwitch()
  {
    StartSubscribed();
    Do("tap left_drawer 8");
    Assert.Equal(new[] { "English" }, Texts("settingsCell_Value"));
    // Picking language row 0 switches the value to German, and the Latest list then shows German
    // headlines.
    Do("tap listViewSettings 0", "tap listViewSettingsLanguageSelect 0");
    Assert.Equal(new[] { "German" }, Texts("settingsCell_Value"));
    // The push switch is turned off here; the restart checks that it still reads "[off]".
    Do("tap settingsCell_PushSwitch", "home", "tap left_drawer 0");
    Assert.Equal("Makulaödem, OCT", Texts("itemCell_headline")[0]);
    Host.Stop();
    StartSubscribed();
    Do("home", "tap left_drawer 8");
    Assert.Equal(new[] { "[off]" }, Texts("settingsCell_PushSwitch"));
  }

  [Fact]
  public void ImprintShowsItsText()
  {
    Start();
    Do("tap left_drawer 9");
    Assert.StartsWith("Imprint Eye atlas of findings", Texts("imprintFragmentWebView").Single());
  }
}
