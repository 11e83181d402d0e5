/*
 * A locally saved favourite, keyed by the server's item id.
 */
using System;
using SQLite;

namespace Augenatlas.lib.Model.DB
{
  public class Favourite
  {
    [PrimaryKey]
    public int ItemId { get; set; }
    public string Icd10 { get; set; }
    public string Headline { get; set; }
    public DateTime Date { get; set; }
  }
}
