// Stands in for the Xamarin.InAppBilling component (Google Play billing), which can't be had here.
// It answers unpaid: no purchase is owned and a purchase flow ends with none. Only a test's own call
// to AddOwnedPurchase gives an owned purchase.
using Android.App;
using AndroidHost;

namespace Xamarin.InAppBilling
{
  public class Resource
  {
    public class String { public static int library_name; }
  }

  public static class ItemType { public const string Subscription = "subs"; }

  public class Purchase
  {
    public string ProductId { get; set; }
    public long PurchaseTime { get; set; }
  }

  public class InAppBillingHandler
  {
    internal static readonly List<Purchase> owned = new();
    public static void AddOwnedPurchase(Purchase p) => owned.Add(p);
    public event Action OnUserCanceled;
    public IList<Purchase> GetPurchases(string itemType) => owned.ToList();

    public void BuyProduct(string productId, string itemType, string payload)
    {
      Host.Log($"billing: no payment for {productId}");
      OnUserCanceled?.Invoke();
    }
  }

  public class InAppBillingServiceConnection
  {
    public InAppBillingServiceConnection(Activity activity, string publicKey) { }
    public InAppBillingHandler BillingHandler { get; private set; }

    public void Connect() => BillingHandler = new InAppBillingHandler();

    public void Disconnect() => BillingHandler = null;
  }
}
