/*
 * Names two setting kinds, language and push, with fixed values 0 and 1.
 */
namespace valtefen.atlas.android15.phone
{
    public enum SettingType
    {
        Language = 0,
        Push = 1
    }
}
