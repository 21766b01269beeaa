/*
 * Loads UI sprites from asset bundles and keeps them in one static cache, keyed by bundle name and
 * then by sprite name. The first request for a bundle reads its nine packer files through
 * DorvimexAssetBundleReader and indexes every sprite returned, and later requests only look up the
 * cache. Most typed helpers pick a path and bundle and go through LoadImage, and several first ask
 * GameplayPrefabHandler for a preloaded sprite. Chapter backgrounds and materials are read
 * straight from the reader without caching, and remote images are downloaded in a coroutine and
 * cached under the "WWW" key by URL.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class ImageLoader
{
	public const string ASSETBUNDLE_EXTENSION_NAME = ".unity3d";
	public const string IMAGE_FILENAME_EXTENSION = ".png";
	public const string MATERIAL_FILENAME_EXTENSION = ".mat";
	public const string IMAGE_PACKER_NAME = "packer";

    /// <summary>
    /// The outer key is a bundle name, or "WWW" for downloaded images, and the inner key is a
    /// sprite name or URL. An entry exists from the first request for a bundle, even if no sprites
    /// were found, and nothing here removes it.
    /// </summary>
    public static Dictionary<string, Dictionary<string, Sprite>> imageTable = new Dictionary<string, Dictionary<string, Sprite>>();

	/// <summary>
	/// Returns the cached sprite table of a bundle and fills it on first use. The dictionary
	/// returned is the cached one itself, so changes a caller makes to it stay in the cache.
	/// </summary>
	public static Dictionary<string, Sprite> LoadAllImageInPath(string directLoadPath, string bundleName)
    {
        if (!imageTable.ContainsKey(bundleName))
        {
            // The entry is added before loading, so no later call loads this bundle again, even if
            // this pass finds nothing.
            imageTable.Add(bundleName, new Dictionary<string, Sprite>());
			for (var i = 0; i < 9; i++) 
			{
				string packerName = IMAGE_PACKER_NAME + i;
				// The packer file name fills the path's {0}. For i = 3 that is "packer3.png", read
				// from a bundle such as "UI_AB_Stamp.unity3d".
				string FilePath = string.Format(directLoadPath, packerName + IMAGE_FILENAME_EXTENSION);
				string targetBundle = bundleName + ASSETBUNDLE_EXTENSION_NAME;
				List<Sprite> tempSprite = DorvimexAssetBundleReader.LoadAllAsset<Sprite>(FilePath, targetBundle);
				foreach (var item in tempSprite)
				{
					// When a sprite name occurs twice, the first one loaded is kept, so lower
					// packer numbers win.
					if (!imageTable[bundleName].ContainsKey(item.name))
					{
						imageTable[bundleName].Add(item.name, item);
					}
				}
			}
        }
        if (imageTable.ContainsKey(bundleName))
        {
            return imageTable[bundleName];
        }
        return new Dictionary<string, Sprite>();
    }

    /// <summary>
    /// Loads the whole bundle into the cache on the first call, exactly as LoadAllImageInPath does.
    /// A null or empty name, or a name absent from the bundle, gives null.
    /// </summary>
    public static Sprite LoadImage(string directLoadPath, string fileName, string bundleName)
    {
        if (!imageTable.ContainsKey(bundleName))
        {
            imageTable.Add(bundleName, new Dictionary<string, Sprite>());
			for (var i = 0; i < 9; i++) 
			{
				string packerName = IMAGE_PACKER_NAME + i;
				string FilePath = string.Format(directLoadPath, packerName + IMAGE_FILENAME_EXTENSION);
				string targetBundle = bundleName + ASSETBUNDLE_EXTENSION_NAME;
				List<Sprite> tempSprite = DorvimexAssetBundleReader.LoadAllAsset<Sprite>(FilePath, targetBundle);
				foreach (var item in tempSprite)
				{
					if (!imageTable[bundleName].ContainsKey(item.name))
					{
						imageTable[bundleName].Add(item.name, item);
					}
				}
			}
        }

        if (imageTable.ContainsKey(bundleName) && fileName != null && fileName != string.Empty && (imageTable[bundleName].ContainsKey(fileName)))
        {
            return imageTable[bundleName][fileName];
        }

        return null;
    }
	
	/// <summary>
	/// The table is the cached player-icon dictionary, so preloaded sprites added here remain
	/// available to later LoadImage calls. A bundle sprite with the same name keeps priority.
	/// </summary>
	public static Dictionary<string, Sprite> LoadAllPlayerIcon()
	{
		var table = LoadAllImageInPath(DirectLoadPath.PlayerIcon, UI_AsseteBundleName.Name.UI_AB_PlayerIcon.ToString());
        if(GameplayPrefabHandler.Instance != null)
        {
            List<Sprite> preloadSprites = GameplayPrefabHandler.Instance.charSpriteToPreload;
            if(preloadSprites != null)
            {
                foreach(Sprite item in preloadSprites)
			    {
				    if (!table.ContainsKey(item.name))
				    {
					    table.Add(item.name,item);
				    }
			    }
            }
        }
        return table;
	}
	
	public static Dictionary<string, Sprite> LoadAllEmoteStamp()
	{
		Dictionary<string, Sprite> table = LoadAllImageInPath(DirectLoadPath.EmoteStampPic, UI_AsseteBundleName.Name.UI_AB_Stamp.ToString());
		return table;
	}
	
	public static Sprite LoadEmoteStamp (string picName)
	{
		return LoadImage(DirectLoadPath.EmoteStampPic, picName, UI_AsseteBundleName.Name.UI_AB_Stamp.ToString());
	}

    /// <summary>
    /// A sprite preloaded by GameplayPrefabHandler wins, and the bundle is opened only when there
    /// is none or the handler does not exist.
    /// </summary>
    public static Sprite LoadPlayerIcon(string picName)
    {
        if(GameplayPrefabHandler.Instance != null)
        {
            Sprite preloadSprite = GameplayPrefabHandler.Instance.GetPreloadCharSprite(picName);
            if (preloadSprite != null)
            {
                return preloadSprite;
            }
        }
        return LoadImage(DirectLoadPath.PlayerIcon, picName, UI_AsseteBundleName.Name.UI_AB_PlayerIcon.ToString());
    }

    public static Sprite LoadStagePic(string picName)
    {
        return LoadImage(DirectLoadPath.StagePicture, picName, UI_AsseteBundleName.Name.UI_AB_StagePicture.ToString());
    }

    public static Sprite LoadGuildBuildingPic(string picName)
    {
        return LoadImage(DirectLoadPath.GuildBuilding, picName, UI_AsseteBundleName.Name.UI_AB_GuildBuilding.ToString());
    }

    /// <summary>
    /// Bypasses the cache. picName is the asset name, and picName plus ".png" fills the chapter
    /// path's {0}.
    /// </summary>
    public static Sprite LoadChapterBackground(string picName)
    {
        string finalPicName = string.Format(DirectLoadPath.ChapterBG, picName + IMAGE_FILENAME_EXTENSION);
        string finalBundleName = UI_AsseteBundleName.Name.UI_AB_ChapterBG.ToString() + ASSETBUNDLE_EXTENSION_NAME;
        return DorvimexAssetBundleReader.LoadAsset<Sprite>(picName, finalPicName, finalBundleName);
    }

    public static void LoadMonsterPictureAndFrame(string picName, string frameName, out Sprite picture, out Sprite frame)
    {
        picture = LoadMonsterPic(picName);
        frame = LoadMonsterFrame(frameName);
    }

    public static Sprite LoadMonsterPic(string picName)
    {
		return LoadImage(DirectLoadPath.MonsterPicture, picName, UI_AsseteBundleName.Name.UI_AB_MonsterPicture.ToString());
    }
	
	public static Sprite LoadMonsterFrame(string frameName)
    {
		return LoadImage(DirectLoadPath.HeroIcon, frameName, UI_AsseteBundleName.Name.UI_AB_HeroIcon.ToString());
    }
	
	public static void LoadHeroIconAndFrame(string iconName, string frameName, out Sprite picture, out Sprite frame)
    {
        picture = LoadHeroIcon(iconName);
        frame = LoadHeroFrame(frameName);
    }

    /// <summary>
    /// 缩略版的圆头像图
    /// </summary>
    public static Sprite LoadHeroIcon(string iconName)
    {
        if (GameplayPrefabHandler.Instance != null)
        {
            Sprite preloadSprite = GameplayPrefabHandler.Instance.GetPreloadHeroIconSprite(iconName);
            if (preloadSprite != null)
            {
                return preloadSprite;
            }
        }
        return LoadImage(DirectLoadPath.HeroIcon, iconName, UI_AsseteBundleName.Name.UI_AB_HeroIcon.ToString());
    }

    /// <summary>
    /// 装备加载获得觉醒外框图片
    /// </summary>
    public static Sprite LoadHeroAwakenEquip(int heroId, int tier)
    {
        // Builds names like "h12t3" for hero 12 at tier 3.
        string name = "h" + heroId + "t" + tier;
        return LoadImage(DirectLoadPath.HeroIcon, name, UI_AsseteBundleName.Name.UI_AB_HeroIcon.ToString());
    }

    /// <summary>
    /// 根据英雄星级 获得不同加载图片
    /// </summary>
    public static Sprite LoadHeroStar(int star, bool isLarge)
    {
        // The name is "StarL_" plus the star count, so 5 gives "StarL_5". It resolves through
        // LoadHeroIcon, so a preloaded sprite is checked first.
        if (isLarge)
        {
            return LoadHeroIcon("StarL_" + star);
        }
        else
        {
            return LoadHeroIcon("StarL_" + star);
        }
    }

    public static Sprite LoadHeroFrame(string frameName)
    {
		return LoadImage(DirectLoadPath.HeroIcon, frameName, UI_AsseteBundleName.Name.UI_AB_HeroIcon.ToString());
    }

    public static void LoadItemPicAandFrame(string picName, string frameName, out Sprite picture, out Sprite frame)
    {
        picture = LoadItemPic(picName);
        frame = LoadItemFrame(frameName);
    }

    public static Sprite LoadItemPic(string picName)
    {
		return LoadImage(DirectLoadPath.Item, picName, UI_AsseteBundleName.Name.UI_AB_Item.ToString());
    }

    public static Sprite LoadAttributeTypePic(string picName)
    {
        // Shares the item bundle's table, so an attribute picture and an item with the same name
        // resolve to the same sprite.
        return LoadImage(DirectLoadPath.Item, picName, UI_AsseteBundleName.Name.UI_AB_Item.ToString());
    }

    public static Sprite LoadItemFrame(string frameName)
    {
		return LoadImage(DirectLoadPath.Item, frameName, UI_AsseteBundleName.Name.UI_AB_Item.ToString());
    }

    public static void LoadEquipPicAandFrame(string picName, string frameName, out Sprite picture, out Sprite frame)
    {
        picture = LoadEquipPic(picName);
        frame = LoadEquipFrame(frameName);
    }

    public static Sprite LoadEquipPic(string picName)
    {
		return LoadImage(DirectLoadPath.Equipment, picName, UI_AsseteBundleName.Name.UI_AB_Equipment.ToString());
    }

    public static Sprite LoadEquipFrame(string frameName)
    {
        return LoadImage(DirectLoadPath.Equipment, frameName, UI_AsseteBundleName.Name.UI_AB_Equipment.ToString());
    }
	
    public static Sprite LoadSkillPicture(string picName)
	{
        if (GameplayPrefabHandler.Instance != null)
        {
            Sprite preloadSprite = GameplayPrefabHandler.Instance.GetPreloadSkillSprite(picName);
            if (preloadSprite != null)
            {
                return preloadSprite;
            }
        }
        return LoadImage(DirectLoadPath.HeroSkill, picName, UI_AsseteBundleName.Name.UI_AB_HeroSkill.ToString());
	}

    public static Sprite LoadOtherPic(string picName)
    {
		return LoadImage(DirectLoadPath.OtherPicture, picName, UI_AsseteBundleName.Name.UI_AB_OtherPicture.ToString());
    }
	
	public static Sprite LoadDecorationPic(string picName){
		return LoadImage(DirectLoadPath.DecorationPic, picName, UI_AsseteBundleName.Name.UI_AB_Decoration.ToString());
	}

    /// <summary>
    /// Both overloads look up the enum member name plus "Icon", so same-named AttributeType and
    /// ElementType members get the same sprite.
    /// </summary>
    public static Sprite LoadHeroAttributeIcon(Dorvimex.Game.Utilities.AttributeType attrType)
    {
		return LoadImage(DirectLoadPath.HeroIcon, attrType.ToString() + "Icon", UI_AsseteBundleName.Name.UI_AB_HeroIcon.ToString());
    }

    public static Sprite LoadHeroAttributeIcon(Dorvimex.Game.Utilities.ElementType attrType)
    {
		return LoadImage(DirectLoadPath.HeroIcon, attrType.ToString() + "Icon", UI_AsseteBundleName.Name.UI_AB_HeroIcon.ToString());
    }

    /// <summary>
    /// The rarity name is lowercased and given a size suffix, so a member named Rare gives
    /// "rarity_rare_l" or "rarity_rare_s".
    /// </summary>
    public static Sprite LoadHeroRarityIcon(Dorvimex.Game.Utilities.HeroRarity rarity, bool isLarge)
    {
		if (isLarge)
        {
            return LoadOtherPic(string.Format("rarity_{0}_l", rarity.ToString().ToLower()));
        }
        else
        {
            return LoadOtherPic(string.Format("rarity_{0}_s", rarity.ToString().ToLower()));
        }
    }

    public static Sprite LoadStageConditionIcon(string iconName)
    {
		return LoadImage(DirectLoadPath.HeroIcon, iconName + "Icon", UI_AsseteBundleName.Name.UI_AB_HeroIcon.ToString());
    }

	/// <summary>
	/// Not cached: each call reads the asset named after the enum member from the material path
	/// with ".mat" appended, not formatted.
	/// </summary>
	public static Material LoadMaterial(MaterialName matName)
	{
		Material returnMat = null;
		
		string prefabName = matName.ToString();
		
		returnMat = DorvimexAssetBundleReader.LoadAsset<Material>(prefabName, DirectLoadPath.ImageMaterial + MATERIAL_FILENAME_EXTENSION, 
																		UI_AsseteBundleName.GetName(UI_AsseteBundleName.Name.UI_AB_Material) + ASSETBUNDLE_EXTENSION_NAME);
		
		return returnMat;
	}

    /// <summary>
    /// 工具方法：给MonoBehaviour和指定图片控件，在WWW加载后设定初始图片
    /// </summary>
    /// <param name="mono">挂载载体</param>
    /// <param name="targetImage">目标图片</param>
    /// <param name="url">图片URL</param>
    public static void loadImageFromWWW(MonoBehaviour mono, Image targetImage, string url)
    {
        // The coroutine runs on the given MonoBehaviour, so it stops if that object is destroyed
        // or deactivated before the download finishes.
        mono.StartCoroutine(loadImageFromWWW(targetImage, url));
    }

    /// <summary>
    /// 工具方法：给指定图片控件，在WWW加载后设定初始图片
    /// </summary>
    /// <param name="targetImage">目标图片</param>
    /// <param name="url">图片URL</param>
    private static IEnumerator loadImageFromWWW(Image targetImage, string url)
    {
        if (!imageTable.ContainsKey("WWW"))
        {
            imageTable.Add("WWW", new Dictionary<string, Sprite>());
        }

        // A cached URL is applied at once, without a request.
        if (imageTable["WWW"].ContainsKey(url))
        {
            targetImage.sprite = imageTable["WWW"][url];
        }
        else
        {
            WWW www = new WWW(url);
            yield return www;
            // The 2x2 texture is a placeholder. LoadImage replaces its size and pixels with the
            // decoded image, or returns false if the bytes cannot be decoded.
            Texture2D wwwTexture = new Texture2D(2, 2);
            // On a network error or undecodable data, nothing is cached and the target keeps its
            // current sprite.
            if (string.IsNullOrEmpty(www.error) && wwwTexture.LoadImage(www.bytes))
            {
                Sprite wwwSprite = Sprite.Create(wwwTexture, new Rect(0, 0, wwwTexture.width, wwwTexture.height), new Vector2(0.5f, 0.5f));
                // This uses the indexer rather than Add, because a second overlapping download of
                // the same URL would otherwise throw here.
                imageTable["WWW"][url] = wwwSprite;
                targetImage.sprite = wwwSprite;
            }
        }
    }
};
