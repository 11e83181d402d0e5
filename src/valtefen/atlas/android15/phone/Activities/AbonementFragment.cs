/*
 * Shows whether a subscription is active and lets the user buy or restore one through in-app
 * billing. RestoreSubscription asks the store for owned subscriptions and takes the newest
 * purchase of the configured product. It stores the purchase time plus one year as a round-trip
 * UTC string under the key XAtlasModel reads. Load then shows either the valid or the invalid view
 * from that stored date. Both buttons rerun Load after restoring, so the page reflects whatever
 * end date is now cached.
 */
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Augenatlas.lib.Model;
using valtefen.atlas.core;
using Xamarin.InAppBilling;

namespace valtefen.atlas.android15.phone.Activities
{
  public class AbonementFragment : VGCommonFragment
  {
    private View _view;

    // Caches the end of the newest owned yearly subscription; false when none is owned.
    public static bool RestoreSubscription(Activity activity)
    {
      var connection = new InAppBillingServiceConnection(activity, DefaultSettings.AndroidStorePublicKey);
      connection.Connect();
      var purchase = connection.BillingHandler.GetPurchases(ItemType.Subscription)
        .Where(p => p.ProductId == DefaultSettings.AndroidJahresaboProductKey)
        .OrderByDescending(p => p.PurchaseTime)
        .FirstOrDefault();
      connection.Disconnect();
      // With no matching purchase nothing is written, so an end date cached earlier stays in
      // place.
      if (purchase == null) return false;
      // PurchaseTime is in Unix milliseconds; converting it and adding one year gives the cached
      // end.
      var end = DateTimeOffset.FromUnixTimeMilliseconds(purchase.PurchaseTime).AddYears(1).UtcDateTime;
      XPUserDefaults.SetString("SubscriptionENDSField", end.ToString("o"));
      return true;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      _view = inflater.Inflate(Resource.Layout.AbonementFragment, container, false);
      _view.FindViewById<Button>(Resource.Id.abo_btnRL_BuyNew).Click += (s, e) => Buy();
      _view.FindViewById<Button>(Resource.Id.abo_btnRL_Restore).Click += (s, e) =>
      {
        if (!RestoreSubscription(Activity)) Message("No subscription was found.");
        Load();
      };
      return _view;
    }

    private void Buy()
    {
      var connection = new InAppBillingServiceConnection(Activity, DefaultSettings.AndroidStorePublicKey);
      connection.Connect();
      connection.BillingHandler.OnUserCanceled += () => Message("The subscription was not bought.");
      connection.BillingHandler.BuyProduct(DefaultSettings.AndroidJahresaboProductKey, ItemType.Subscription, DefaultSettings.appID);
      connection.Disconnect();
      RestoreSubscription(Activity);
      Load();
    }

    private void Message(string text) => Toast.MakeText(Activity, text, ToastLength.Short).Show();

    protected override void Load()
    {
      var active = XAtlasModel.Instance.IsSubscriptionActive();
      // The invalid and valid views are set opposite to each other, so exactly one of them is
      // visible.
      _view.FindViewById(Resource.Id.invalidAboView).Visibility = active ? ViewStates.Gone : ViewStates.Visible;
      _view.FindViewById(Resource.Id.validAboView).Visibility = active ? ViewStates.Visible : ViewStates.Gone;
      // SubscriptionEnd cannot be null here, because an active subscription requires a stored end
      // date.
      if (active)
        _view.FindViewById<TextView>(Resource.Id.abo_activeAbonementButton_SubTextView).Text =
          string.Format(GetString(Resource.String.abo_activeAbonementButton_SubText), XAtlasModel.Instance.SubscriptionEnd().Value.ToString("yyyy-MM-dd"));
    }
  }
}
