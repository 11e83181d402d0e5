/*
 * User settings kept as a single SQLite row whose key defaults to 1.
 */
using SQLite;

namespace Augenatlas.lib.Model
{
  public class ASettings
  {
    [PrimaryKey]
    public int Id { get; set; } = 1;
    public LanguageName Language { get; set; } = LanguageName.English;
    public bool PushNotifications { get; set; } = true;
  }
}
