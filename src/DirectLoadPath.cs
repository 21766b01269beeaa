/*
 * Path templates under Assets/Media, each with a {0} slot where an asset name goes when the string
 * is formatted. Most point into UI/DIRECTLOAD subfolders by content type; ChapterBG points into
 * DontPackTexture and CharacterModel into Ingame/Character/UI. Every member is a static readonly
 * string.
 */
using UnityEngine;

public class DirectLoadPath
{
    /// <summary>
    /// Has no instance state; the paths are used through the class name.
    /// </summary>
    public DirectLoadPath()
    {
    }

    public static readonly string HeroIcon = "Assets/Media/UI/DIRECTLOAD/HeroIcon/{0}";
    public static readonly string HeroAttributeType = "Assets/Media/UI/DIRECTLOAD/HeroAttributeType/{0}";
    public static readonly string HeroFrame = "Assets/Media/UI/DIRECTLOAD/HeroFrame/{0}";
    public static readonly string HeroSkill = "Assets/Media/UI/DIRECTLOAD/HeroSkill/{0}";

    public static readonly string Item = "Assets/Media/UI/DIRECTLOAD/Item/{0}";
    public static readonly string Equipment = "Assets/Media/UI/DIRECTLOAD/Equipment/{0}";
    public static readonly string StagePicture = "Assets/Media/UI/DIRECTLOAD/StagePicture/{0}";
    public static readonly string ChapterSnapShot = "Assets/Media/UI/DIRECTLOAD/ChapterSnapShot/{0}";
    public static readonly string PlayerIcon = "Assets/Media/UI/DIRECTLOAD/PlayerIcon/{0}";
    public static readonly string MonsterPicture = "Assets/Media/UI/DIRECTLOAD/MonsterPicture/{0}";
    public static readonly string ImageMaterial = "Assets/Media/UI/DIRECTLOAD/Material/{0}";
    public static readonly string OtherPicture = "Assets/Media/UI/DIRECTLOAD/OtherPicture/{0}";
    public static readonly string StoryPicture = "Assets/Media/UI/DIRECTLOAD/StoryPicture/{0}";
    public static readonly string GuildBuilding = "Assets/Media/UI/DIRECTLOAD/GuildBuilding/{0}";
    public static readonly string DecorationPic = "Assets/Media/UI/DIRECTLOAD/Decoration/{0}";
    public static readonly string EmoteStampPic = "Assets/Media/UI/DIRECTLOAD/stamp/{0}";
    public static readonly string ChapterBG = "Assets/Media/UI/DontPackTexture/StageBackground/{0}";
    public static readonly string CharacterModel = "Assets/Media/Ingame/Character/UI/{0}";
    /// <summary>
    /// Uses the same folder as HeroIcon, so both formats give the same path for the same name.
    /// </summary>
    public static readonly string HeroAwakenEquip = "Assets/Media/UI/DIRECTLOAD/HeroIcon/{0}";
}
