using UnityEngine;

/// <summary>
/// Loads the content prefabs of the older ToolTip by name. ToolTip hands a replaced content back
/// with UI_PrefabLoader.DestroyGameObject, so the contents come from the same pool.
/// </summary>
public class ToolTipContent
{
    public static GameObject LoadContent(ToolTipContentName contentName)
    {
        return UI_PrefabLoader.Load(contentName.ToString());
    }
}
