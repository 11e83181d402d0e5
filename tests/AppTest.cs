/*
 * Base for the UI tests. Its static constructor runs once: it points HttpClient's default proxy at
 * Url and starts the service replacement there, so the app's requests reach it. Each test instance
 * gets its own temporary data directory, which Start hands to Host and Dispose deletes after
 * stopping Host. Host, the proxy and the server are all static, so tests run one at a time.
 */
extern alias server;
using System.Net;
using System.Text.RegularExpressions;
using Android.Widget;
using AndroidHost;
using Microsoft.AspNetCore.Builder;
using valtefen.atlas.android15.phone;
using Xamarin.InAppBilling;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the app in the Android stand-in, with the service's replacement as the app's HTTP proxy.
public abstract class AppTest : IDisposable
{
  protected const string Url = "http://127.0.0.1:5097";
  static readonly WebApplication Server;
  readonly string data = Path.Combine(Path.GetTempPath(), "atlas-test-" + Guid.NewGuid());

  static AppTest()
  {
    HttpClient.DefaultProxy = new WebProxy(Url);
    Server = server::Server.Start(Url);
  }

  protected static server::AtlasServiceImpl Service => (server::AtlasServiceImpl)Server.Services.GetService(typeof(server::AtlasServiceImpl));
  protected static string Screen => Host.Screen();
  protected static int Crumbs => Host.Find<LinearLayout>("breadCrumbList").ChildCount;
  protected static string Title => Regex.Match(Screen, "^title: (.*) \\(").Groups[1].Value;
  /// <summary>
  /// A screen line such as itemCell_headline TextView "Retinal detachment" yields Retinal
  /// detachment for the id itemCell_headline.
  /// </summary>
  protected static List<string> Texts(string id) => Regex.Matches(Screen, id + " \\w+ \"(.*)\"").Select(m => m.Groups[1].Value).ToList();
  protected void Start(string activity = null) => Host.Start(typeof(MainActivity).Assembly, data, activity);
  protected static void Do(params string[] commands) { foreach (var c in commands) Host.Exec(c); }

  protected static void Own(string product, DateTime bought) =>
    InAppBillingHandler.AddOwnedPurchase(new Purchase { ProductId = product, PurchaseTime = new DateTimeOffset(bought).ToUnixTimeMilliseconds() });

  protected void StartSubscribed()
  {
    Start();
    Own(DefaultSettings.AndroidJahresaboProductKey, DateTime.UtcNow);
  }

  public void Dispose()
  {
    Host.Stop();
    Directory.Delete(data, true);
  }
}
