/*
 * Names three recommend entry kinds with fixed numeric values: spacer, store and share.
 */
namespace valtefen.atlas.android15.phone
{
    public enum RecommendType
    {
        Spacer = 0,
        Store = 1,
        Share = 2
    }
}
