/*
 * Reads and writes settings and favourites in the local SQLite database through one shared
 * instance, opening a new connection for each call.
 */
using System.Collections.Generic;
using AtlasService;
using Augenatlas.lib.Model;
using Augenatlas.lib.Model.DB;

namespace com.evrevio.augenatlas.logic.Model
{
  public partial class LocalAtlasModel
  {
    public static LocalAtlasModel Instance { get; } = new LocalAtlasModel();

    public ASettings GetSettings()
    {
      using (var db = AtlasDatabase.Open())
      {
        // With no stored row, the defaults (English, push on) are returned without being saved;
        // the first SaveSettings then inserts row 1.
        return db.Find<ASettings>(1) ?? new ASettings();
      }
    }

    public void SaveSettings(ASettings settings)
    {
      using (var db = AtlasDatabase.Open())
      {
        // While Id keeps its default of 1, this replaces the single settings row instead of adding
        // another.
        db.InsertOrReplace(settings);
      }
    }

    public List<Favourite> GetFavourites()
    {
      using (var db = AtlasDatabase.Open())
      {
        return db.Table<Favourite>().ToList();
      }
    }

    public bool IsFavourite(int itemId)
    {
      using (var db = AtlasDatabase.Open())
      {
        return db.Find<Favourite>(itemId) != null;
      }
    }

    public void SetFavourite(AItem item, bool favourite)
    {
      using (var db = AtlasDatabase.Open())
      {
        // Favouriting copies the fields shown in the favourites list so they can be listed without
        // the server; unfavouriting deletes by item id.
        if (favourite) db.InsertOrReplace(new Favourite { ItemId = item.Id, Icd10 = item.Icd10, Headline = item.Headline, Date = item.Date });
        else db.Delete<Favourite>(item.Id);
      }
    }
  }
}
