/*
 * Asset bundle preload categories: none, an image loader, or main decoration and character assets.
 */
namespace Dorvimex.Game.Utilities
{
    public enum AssetBundlePreloadType
    {
        None,

        ImageLoader,

        MainAsset_Decoration,
        MainAsset_Character
    }

}
