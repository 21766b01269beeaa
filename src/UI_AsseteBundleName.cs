using System;
using System.Collections.Generic;

/// <summary>
/// The asset bundles that hold the UI pictures, named by their bundle file name without the
/// ".unity3d" extension. GetAllNames lists every one, for loading them all before the game hall.
/// </summary>
public static class UI_AsseteBundleName
{
	public enum Name
	{
		UI_AB_PlayerIcon,
		UI_AB_Stamp,
		UI_AB_StagePicture,
		UI_AB_GuildBuilding,
		UI_AB_ChapterBG,
		UI_AB_MonsterPicture,
		UI_AB_HeroIcon,
		UI_AB_Item,
		UI_AB_Equipment,
		UI_AB_HeroSkill,
		UI_AB_OtherPicture,
		UI_AB_Decoration,
		UI_AB_Material
	}

	public static string GetName(Name name)
	{
		return name.ToString();
	}

	public static Dictionary<Name, string> GetAllNames()
	{
		Dictionary<Name, string> names = new Dictionary<Name, string>();
		foreach (Name name in Enum.GetValues(typeof(Name)))
		{
			names.Add(name, GetName(name));
		}
		return names;
	}
}
