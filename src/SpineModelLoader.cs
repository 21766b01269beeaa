/*
 * Loads a character prefab by asset name from the fixed "Spine_Fox.unity3d" bundle, using the
 * character-model path plus ".prefab".
 */
using UnityEngine;

public class SpineModelLoader 
{
	public const string PREFAB_FILENAME_EXTENSION = ".prefab";

    public static GameObject LoadCharacter(string asset)
    {
		GameObject temp = DorvimexAssetBundleReader.LoadAsset<GameObject>(asset,DirectLoadPath.CharacterModel + PREFAB_FILENAME_EXTENSION,"Spine_Fox.unity3d");
		return temp;
	}
};
