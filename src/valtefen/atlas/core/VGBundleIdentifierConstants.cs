/*
 * Shared string constants; ItemId, CaseId and FolderId key the id that a list page hands to the
 * page it opens.
 */
namespace valtefen.atlas.core
{
  public static class VGBundleIdentifierConstants
  {
    public const string PREF__APP_OPENED_BEFORE = "PREF__APP_OPENED_BEFORE";
    public const string AppNavigationDestination = "AppNavigationDestination";
    public const string ItemId = "ItemId";
    public const string CaseId = "CaseId";
    public const string FolderId = "FolderId";
    public const string NewContentAction = "valtefen.atlas.android15.phone.NEW_CONTENT";
  }
}
