/*
 * Local copy of a server article, replaced wholesale by ServerSyncLib.SyncArticles;
 * SelectAllActive returns only active rows and opens and closes its own connection.
 */
using System.Collections.Generic;
using Augenatlas.lib.Model.DB;
using SQLite;

namespace com.evrevio.augenatlas.logic.Model.DB.DAO_IMPL
{
  public class Article
  {
    [PrimaryKey]
    public int Id { get; set; }
    public string Heading { get; set; }
    public string ExamRoomResource { get; set; }
    public bool Active { get; set; }

    public static List<Article> SelectAllActive()
    {
      using (var db = AtlasDatabase.Open())
      {
        return db.Table<Article>().Where(a => a.Active).ToList();
      }
    }
  }
}
