/*
 * Holds the app-wide service facade. Init builds a new instance from the app id, service URL and
 * language and replaces Instance. The forwarding methods pass that stored language to every
 * service call. Subscription state comes from a round-trip date string that AbonementFragment
 * writes. Push registration reports its outcome through a callback instead of throwing on
 * communication failures.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using AtlasService;
using valtefen.atlas.core;

namespace Augenatlas.lib.Model
{
  public partial class XAtlasModel
  {
    public static XAtlasModel Instance { get; private set; }
    public string AppID { get; set; }
    public string Language { get; private set; }
    public ServerSyncLib Sync { get; private set; }

    private XAtlasModel(string appId, string serviceUrl, string language)
    {
      AppID = appId;
      Language = language;
      Sync = new ServerSyncLib(serviceUrl);
      Init();
    }

    partial void Init();

    public static void Init(string appId, string serviceUrl, string language)
    {
      Instance = new XAtlasModel(appId, serviceUrl, language);
    }

    public DateTime? SubscriptionEnd()
    {
      // Yields null when the key is missing or cannot be parsed; RoundtripKind keeps the UTC
      // marker of an "o"-formatted string, so the value stays UTC.
      return DateTime.TryParse(XPUserDefaults.StringForKey("SubscriptionENDSField"), CultureInfo.InvariantCulture,
        DateTimeStyles.RoundtripKind, out var end) ? end : (DateTime?)null;
    }

    public bool IsSubscriptionActive()
    {
      // A null end makes the lifted comparison false, so with no stored date the subscription
      // counts as inactive.
      return SubscriptionEnd() > DateTime.Now;
    }

    public void RegisterPushNotificationDevice(string registrationId, Action<bool> callback)
    {
      bool registered;
      try
      {
        // Each Service read builds a new channel, so this call does not depend on an earlier
        // faulted one.
        registered = Sync.Service.RegisterPushDevice(AppID, Sync.DeviceID, Sync.DevicePlatform, registrationId);
      }
      catch (CommunicationException)
      {
        registered = false;
      }
      callback?.Invoke(registered);
    }

    public AItem[] GetLatestItems() => Sync.Service.GetLatestItems(Language);
    public AIndex GetIndex(int folderId) => Sync.Service.GetIndex(folderId, Language);
    public ACase GetCase(int caseId) => Sync.Service.GetCase(caseId, Language);
    public AItem GetItem(int itemId) => Sync.Service.GetItem(itemId, Language);
    public ASearchResult Search(string text) => Sync.Service.Search(text, Language);
    public ARecommendation[] GetRecommendations() => Sync.Service.GetRecommendations(Language);
    public void SyncArticles() => Sync.SyncArticles(Language);
  }
}
