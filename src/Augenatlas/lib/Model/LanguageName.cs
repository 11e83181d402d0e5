/*
 * Selectable languages; each value's name is sent as the service language string.
 */
namespace Augenatlas.lib.Model
{
  public enum LanguageName
  {
    German,
    English
  }
}
