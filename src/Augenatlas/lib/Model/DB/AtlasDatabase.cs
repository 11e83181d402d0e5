/*
 * Opens atlas.db in the app's files folder and creates the settings, favourite and article tables
 * if missing; each caller disposes the returned connection.
 */
using System.IO;
using Android.App;
using com.evrevio.augenatlas.logic.Model.DB.DAO_IMPL;
using SQLite;

namespace Augenatlas.lib.Model.DB
{
  public static class AtlasDatabase
  {
    public static SQLiteConnection Open()
    {
      var db = new SQLiteConnection(Path.Combine(Application.Context.FilesDir.AbsolutePath, "atlas.db"));
      db.CreateTable<ASettings>();
      db.CreateTable<Favourite>();
      db.CreateTable<Article>();
      return db;
    }
  }
}
