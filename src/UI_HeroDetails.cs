/*
 * PlayWithEquipment plays a rank-up effect by cloning an equipment UI group. It copies each
 * child's anchored position and size from the original's first child onto the clone, then places
 * the clone at the original's position under the given parent. Finally it plays the
 * RankUpAnimation state on the clone's first child.
 */
using UnityEngine;
using Dorvimex.Game.Entity;

public class HeroRaiseAnimation
{ 
}

public class HeroRankUpAnimation
{
    public static void PlayWithEquipment(GameObject Equipments, GameObject Parent)
    {
        if (Equipments == null || Parent == null) { return; }

        GameObject temp    = GameObject.Instantiate(Equipments);
        GameObject current = Equipments.transform.GetChild(0).gameObject;
        GameObject replace = temp.transform.GetChild(0).gameObject;

        for (int i = 0; i < current.transform.childCount; i++) {
            var old = current.transform.GetChild(i).GetComponent<RectTransform>();
            var rep = replace.transform.GetChild(i).GetComponent<RectTransform>();
            rep.anchoredPosition = old.anchoredPosition;
            rep.sizeDelta = old.sizeDelta;
        }

        temp.GetComponent<RectTransform>().position = Equipments.GetComponent<RectTransform>().position;

        temp.transform.SetParent(Parent.transform);
        // Scale is reset after SetParent, because SetParent keeps the world transform by default
        // and can leave a local scale that is not one.
        temp.GetComponent<RectTransform>().localScale = Vector3.one;

        Animator startAni = replace.GetComponent<Animator>();
        if (startAni != null)
        {
            startAni.enabled = true;
            startAni.Play("RankUpAnimation");
        }

    }
}
