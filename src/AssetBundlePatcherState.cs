/// <summary>
/// Patcher stages in listed order; the three error members come first, taking implicit values 0 to
/// 2, so NotActive is 3.
/// </summary>
public enum AssetBundlePatcherState
{
    Error_NoServerList,
    Error_LoginDisconnet,
    Error_AssetBundle,
    NotActive,
// Start
    Start,
    OldVersionLoaded,
    ServerListLoading,
    ServerListLoaded,
    NewAssetBundleStartLoad,
    NewAssetBundleLoading,
    ExcelDataStartLoad,
    ExcelDataLoading,
    Done,
    OfflineStart,
    OfflineLoadAssetBundles,
}
