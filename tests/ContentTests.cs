/*
 * Checks content screens against the service replacement's data. The tests cover the Latest list
 * and an item's detail, favourites and sharing, and buying and restoring the yearly subscription
 * through the billing handler, including when that subscription counts as active. They also cover
 * the app with no reachable server and the reload after a new-content broadcast.
 */
using System.Net;
using Android.Widget;
using AndroidHost;
using com.evrevio.augenatlas.logic.Model;
using valtefen.atlas.android15.phone;
using valtefen.atlas.core;

public class ContentTests : AppTest
{
  [Fact]
  public void LatestOpensTheItemDetailAndBackReturns()
  {
    Start();
    Assert.Equal(new[] { "Macular edema, OCT", "Corneal ulcer, fluorescein", "Corneal ulcer, slit lamp", "Retinal detachment" }, Texts("itemCell_headline"));
    Do("tap listViewLatest 0");
    Assert.Equal(2, Crumbs);
    Assert.Equal(new[] { "H35.8 | 2024-04-02" }, Texts("itemDet_icd10"));
    Assert.Equal(new[] { "Macular edema, OCT" }, Texts("itemDet_headline"));
    Assert.Single(Texts("itemDet_description"));
    Assert.Equal(new[] { "© Eye Atlas" }, Texts("itemDet_copyright"));
    Assert.Equal(new[] { "image 1x1" }, Texts("zoomableImageView_Image"));
    Do("tap zoomableImageView_Image");
    Assert.Equal(new[] { "image 1x1 scaled 2" }, Texts("zoomableImageView_Image"));
    Do("back");
    Assert.Equal(1, Crumbs);
    Assert.Equal(4, Texts("itemCell_headline").Count);
  }

  [Fact]
  public void DetailMarksFavouritesAndShares()
  {
    Start();
    Do("tap listViewLatest 0");
    Assert.Contains("menu: actionbar_OnFavorite", Screen);
    Assert.DoesNotContain("actionbar_OffFavorite", Screen);
    Do("menu actionbar_OnFavorite");
    Assert.True(LocalAtlasModel.Instance.IsFavourite(1004));
    Assert.Contains("menu: actionbar_OffFavorite", Screen);
    Assert.DoesNotContain("actionbar_OnFavorite", Screen);
    Do("menu actionbar_OffFavorite", "menu actionbar_Share");
    Assert.False(LocalAtlasModel.Instance.IsFavourite(1004));
    // Sharing appears in Host.Output as a chooser intent that carries the headline with its ICD-10
    // code.
    Assert.Contains(Host.Output, l => l.StartsWith("external: android.intent.action.CHOOSER") && l.Contains("Macular edema, OCT (H35.8)"));
  }

  [Fact]
  public void SubscriptionStaysUnpaidUntilATestOwnsOne()
  {
    Start();
    Do("tap left_drawer 7", "tap abo_btnRL_BuyNew", "tap abo_btnRL_Restore");
    // With nothing owned, buying and restoring each end in a toast, and the restore button stays.
    Assert.Contains("toast: The subscription was not bought.", Host.Output);
    Assert.Contains("toast: No subscription was found.", Host.Output);
    Assert.Contains("abo_btnRL_Restore", Screen);
    Do("home", "tap left_drawer 2");
    Assert.Equal("Subscription", Title);
    Own(DefaultSettings.AndroidJahresaboProductKey, DateTime.UtcNow);
    Do("tap abo_btnRL_Restore");
    // Once a yearly purchase from now is owned, restoring shows an end date a year later and hides
    // the restore button. The drawer row that led to Subscription then opens Index.
    Assert.Equal(new[] { $"Your subscription runs until {DateTime.UtcNow.AddYears(1):yyyy-MM-dd}." }, Texts("abo_activeAbonementButton_SubTextView"));
    Assert.DoesNotContain("abo_btnRL_Restore", Screen);
    Do("home", "tap left_drawer 2");
    Assert.Equal("Index", Title);
  }

  [Fact]
  public void OnlyTheNewestOwnYearlySubscriptionCountsUntilItsYearEnds()
  {
    Start();
    Own(DefaultSettings.AndroidJahresaboProductKey, DateTime.UtcNow.AddYears(-2));
    Own("another.product", DateTime.UtcNow);
    Do("tap left_drawer 2");
    Assert.Equal("Subscription", Title);
    // Neither a yearly purchase two years old nor another product makes a subscription, so no end
    // date is stored.
    Assert.Equal("", XPUserDefaults.StringForKey("SubscriptionENDSField"));
    Own(DefaultSettings.AndroidJahresaboProductKey, DateTime.UtcNow.AddMonths(-11));
    Do("home", "tap left_drawer 2");
    Assert.Equal("Index", Title);
  }

  [Fact]
  public void WithoutTheServerLatestSaysSoAndTheAppGoesOn()
  {
    HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
    try
    {
      Start();
      Assert.Contains("toast: No connection to the atlas server.", Host.Output);
      Do("tap left_drawer 9");
      Assert.Equal("Imprint", Title);
    }
    finally
    {
      // The proxy is static and is set once for all tests, so it is put back even when an
      // assertion fails.
      HttpClient.DefaultProxy = new WebProxy(Url);
    }
  }

  [Fact]
  public void NewContentBroadcastReloadsLatest()
  {
    Start();
    var shown = Host.Find<ListView>("listViewLatest").Adapter;
    Do("broadcast " + VGBundleIdentifierConstants.NewContentAction);
    // The broadcast makes the Latest list get a new adapter instance.
    Assert.NotSame(shown, Host.Find<ListView>("listViewLatest").Adapter);
  }
}
