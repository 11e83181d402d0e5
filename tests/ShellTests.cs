/*
 * Checks the shell around the pages: the drawer opened on first start only, the subscription gate
 * on drawer rows, and how back and home toggle the drawer and title.
 */
using AndroidHost;

public class ShellTests : AppTest
{
  [Fact]
  public void FirstStartOpensTheDrawerOnlyOnce()
  {
    Start();
    Assert.Equal("Latest", Title);
    Assert.Equal(1, Crumbs);
    Assert.Equal(new[] { "Latest", "Index", "Favourites", "Search", "Recommend", "Subscription", "Settings", "Imprint" }, Texts("menuText"));
    // Splitting on a marker that occurs twice gives three parts, so Length - 1 counts the two
    // occurrences.
    Assert.Equal(2, Screen.Split("x - View").Length - 1);
    Host.Stop();
    Start();
    Assert.DoesNotContain("left_drawer", Screen);
  }

  [Fact]
  public void DrawerOpensPagesAndTheGateSendsTheRestToSubscription()
  {
    Start();
    // Each tuple holds the tapped row, the expected title and the row marked afterwards; gated
    // rows 2, 3, 4 and 8 land on Subscription, row 7.
    foreach (var (row, title, marked) in new[] { (6, "Recommend", 6), (7, "Subscription", 7), (9, "Imprint", 9), (0, "Latest", 0),
      (2, "Subscription", 7), (4, "Subscription", 7), (3, "Subscription", 7), (8, "Subscription", 7) })
    {
      Do($"tap left_drawer {row}");
      Assert.Equal(title, Title);
      Assert.Equal(1, Crumbs);
      Assert.DoesNotContain("left_drawer", Screen);
      Do("home");
      Assert.Contains($"[{marked}]* ", Screen);
    }
    var before = Screen;
    // Row 1 opens nothing, so the screen stays unchanged.
    Do("tap left_drawer 1");
    Assert.Equal(before, Screen);
  }

  [Fact]
  public void BackTogglesTheDrawerAndTwoQuickBacksLeave()
  {
    Start();
    Do("back");
    Assert.DoesNotContain("left_drawer", Screen);
    // The first back closes the drawer; after the 600 wait the next back reopens it, and the
    // immediate third back exits.
    Do("wait 600", "back");
    Assert.Contains("left_drawer", Screen);
    Do("back");
    Assert.Null(Host.Current);
  }

  [Fact]
  public void HomeTogglesTheDrawerAndTheTitle()
  {
    Start();
    // The drawer is open on first start, so two homes close and reopen it; while it is open the
    // title is "Onjoph".
    Do("home", "home");
    Assert.Equal("Onjoph", Title);
    Assert.Contains("left_drawer", Screen);
    Do("home");
    Assert.Equal("Latest", Title);
    Assert.DoesNotContain("left_drawer", Screen);
  }
}
