/*
 * Owns the channel factory for the atlas service and copies the server's article list into the
 * local database. Callers reach the service through Service, which builds a new channel on each
 * read. DeviceID and DevicePlatform are read by push registration, so they need to be set before
 * it runs.
 */
using System.Linq;
using System.ServiceModel;
using AtlasService;
using Augenatlas.lib.Model.DB;
using com.evrevio.augenatlas.logic.Model.DB.DAO_IMPL;

namespace Augenatlas.lib.Model
{
  public partial class ServerSyncLib
  {
    private readonly ChannelFactory<IAtlasService> _factory;

    public ServerSyncLib(string serviceUrl)
    {
      // 1 << 24 is 16,777,216 bytes, the largest response this client accepts.
      _factory = new ChannelFactory<IAtlasService>(new BasicHttpBinding { MaxReceivedMessageSize = 1 << 24 }, new EndpointAddress(serviceUrl));
      Init();
    }

    partial void Init();

    public string DeviceID { get; set; }
    public string DevicePlatform { get; set; }

    // A channel that failed once stays faulted, so every call gets a fresh one.
    public IAtlasService Service => _factory.CreateChannel();

    public void SyncArticles(string language)
    {
      var articles = Service.GetArticles(language).Select(a =>
        new Article { Id = a.Id, Heading = a.Heading, ExamRoomResource = a.ExamRoomResource, Active = a.Active }).ToList();
      using (var db = AtlasDatabase.Open())
      {
        // Delete and insert share one transaction, so a failed insert leaves the previous article
        // list in place.
        db.RunInTransaction(() =>
        {
          db.DeleteAll<Article>();
          db.InsertAll(articles);
        });
      }
    }
  }
}
