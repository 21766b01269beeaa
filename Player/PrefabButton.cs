using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Player
{
    /// <summary>
    /// A prefab's button whose click calls a public handler of a component in the same prefab, as
    /// the prefab's saved onClick does (the Unity stand-in keeps no saved listeners: its copies of a
    /// prefab carry none). Its fields are copied with the prefab, the target pointed at the copy.
    /// </summary>
    public class PrefabButton : MonoBehaviour, IPointerClickHandler
    {
        public Component target;
        public string handler;

        public void OnPointerClick(PointerEventData eventData)
        {
            target.GetType().GetMethod(handler, BindingFlags.Public | BindingFlags.Instance, null, System.Type.EmptyTypes, null).Invoke(target, null);
        }
    }
}
