/*
 * Destroys each non-null GameObject in a list through UI_PrefabLoader and empties that same list.
 * Given null, it returns a new empty list, so callers must use the return value.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListTool : MonoBehaviour
{
    public static List<GameObject> resetList(List<GameObject> list)
    {
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    UI_PrefabLoader.DestroyGameObject(list[i].gameObject);
                }
            }
            // Clearing the same instance means other references to this list also see it emptied.
            list.Clear();
        }
        else
        {
            list = new List<GameObject>();
        }
        return list;
    }
}
