/*
 * Holds process-wide settings as static members: server and Photon endpoints, version and bundle
 * information file names, paths into packaged assets, and mutable fields that other code fills
 * with asset bundle state. DataServerAddress builds the bundle download address lazily from a
 * version text resource on first read and caches it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Dorvimex.Core.Utilities;

public class Config
{
    public const string SERVER_LIST_NAME = "_ServerList.txt";

    public static readonly string PKGUpdateUrl = "https://play.google.com/store/apps/details?id=com.dorvimex.SigilOfChaos";
    public static readonly string ServerAddress = "203.0.113.10";
    public static readonly string TestServerAddress = "203.0.113.11";
    public static bool TestServer = false;
    /// <summary>
    /// Both Photon addresses are built once, when the class is initialized, by appending port 5055;
    /// later changes to TestServer do not alter them.
    /// </summary>
    public static readonly string TestPhotonServerAddress = TestServerAddress + ":5055";
    public static readonly string PhotonServerAddress = ServerAddress + ":5055";

    private static string m_DataServerAddress = null;

    public static string DataServerAddressFormat = "https://storage.example/soc-assetbundle/V3_Taiwan/Version_{0}/{1}/";
    public static string DataServerPlatformText = "Android";

    /// <summary>
    /// On first read, loads the version resource, derives a bundle version from it and fills the
    /// format's placeholders with that number and the platform text; later reads return the cached
    /// string.
    /// </summary>
    public static string DataServerAddress
    {
        get
        {
            if (m_DataServerAddress == null)
            {
                int codeVersionInt;

                TextAsset codeVersionTextAsset = Resources.Load<TextAsset>("Param/" + DataServerPlatformText + "/" + GameVersionFileNameWithoutTxt);

                try
                {
                    // A missing resource makes .text throw a NullReferenceException and
                    // non-numeric text makes int.Parse throw; both are caught and give -1.
                    codeVersionInt = int.Parse(codeVersionTextAsset.text);
                }
                catch (System.Exception)
                {
                    codeVersionInt = -1;
                }

                // Integer division drops the last two digits: text "305" gives 3 and a
                // "Version_3/Android/" path; the -1 fallback gives 0 and "Version_0".
                int bundleVersionInt = codeVersionInt / 100;

                m_DataServerAddress = DataServerAddressFormat;
                // The field is set to the raw format first, so reading DataServerAddress inside
                // its own getter returns that format instead of recursing.
                m_DataServerAddress = string.Format(DataServerAddress, bundleVersionInt.ToString(), Config.DataServerPlatformText);
            }

            return m_DataServerAddress;
        }
    }
    public static string streamingAssetsPathWithDir = Path.Combine(Application.streamingAssetsPath, "AssetBundle");

    public static string StreamAddressForABLoad = Application.dataPath + "!assets";

    public static string StreamAddressForFile = "jar:file://" + Application.dataPath + "!assets";

    public static readonly string TestBundleVersionFileName = "TestBundleVersion";
    public static readonly string BundleVersionFileName = "BundleVersion";

    public static readonly string TestBundleInformationFileName = "TestBundleInformation";
    public static readonly string BundleInformationFileName = "BundleInformation";

    public static readonly string GameVersionFileName = "_Version_Game.txt";
    public static readonly string GameVersionFileNameWithoutTxt = "_Version_Game";

    public static readonly string AssetBundleVersonFileName = "_Version_AssetBundle.dat";

    public static DorvimexDeviceType DeviceType = DorvimexDeviceType.Android;

    public static bool NeedRefreshAssetBundle = false;

    public static Dictionary<string, UnityAssetBundleInformation> AssetBundleInformationOnDevice;

    public static int AssetBundleVersionOnDevice;

    public static Dictionary<string, UnityAssetBundleInformation> AssetBundlesToDownload;
}
