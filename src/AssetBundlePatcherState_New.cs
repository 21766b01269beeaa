/// <summary>
/// Patcher stages with explicit codes: every error is negative, NotActive is 0, and progress stages
/// rise in groups of ten up to Done at 100. Within a group, the loading value sits one below its
/// loaded value, for example ServerListLoading 30 and ServerListLoaded 31.
/// </summary>
public enum AssetBundlePatcherState_New
{
    ERROR_GameVersionData = -1,
    ERROR_GameVersionMajor = -2,
    ERROR_ABVersion = -3,
    ERROR_AssetBundle = -4,
    ERROR_ServerList = -5,
    ERROR_Announcement = -6,
    ERROR_OutOfTime = -7,
    NotActive = 0,
    Start = 10,
    LocalDataLoaded = 20,
    ServerListLoading = 30,
    ServerListLoaded = 31,
    AnnouncementLoading = 40,
	AnnouncementLoaded = 41,
    GameVersionDataLoading = 50,
    GameVersionDataLoaded = 51,
    ABVersionDataLoading = 60,
    ABVersionDataLoaded = 61,
    ExcelDataLoading = 70,
    ExcelDataLoaded = 71,
    ExcelDataParsing = 72,
    AssetBundleStartLoading = 80,
    AssetBundleLoading = 81,
    AssetBundleLoadingDoneOne = 82,
    AssetBundleLoaded = 83,
    Done = 100,
}
