/*
 * Hero picker. init fills gridObj with one SingleSelectHeroBtn per allowed hero id and passes each
 * a flag from the computed id set. Clicking a button hides the picker and hands the stored panel
 * and the chosen id to the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using System;
using Dorvimex.Game.Utilities;

public class FakeSelectHeroUI : MonoBehaviour
{
    public GameObject gridObj;
    public GameObject prefab;

    FakeHeroPanel curHeroPanel;
    Action<FakeHeroPanel, int> callback;

    public void init(FakeHeroPanel curHeroPanel, Action<FakeHeroPanel, int> callback)
    {
        this.curHeroPanel = curHeroPanel;
        this.callback = callback;

        // Starts from every allowed id and removes each one held by a panel in this side's teams,
        // leaving the free ids. The current panel's own hero is then added back, so its id is
        // flagged too.
        HashSet<int> alreadySelectedHeroId = new HashSet<int>(GameDefinitions.Instance.fakeData_AllowHeroID);
        List<SummitPVPHeroTeam> summitPvpHeroTeams = null;
        if (curHeroPanel.isAlly)
        {
            summitPvpHeroTeams = SummitPVPDataPrepare.Instance.allyHeroTeam;
        }
        else
        {
            summitPvpHeroTeams = SummitPVPDataPrepare.Instance.enemyHeroTeam;
        }

        foreach (SummitPVPHeroTeam heroteam in summitPvpHeroTeams)
            foreach(FakeHeroPanel panel in heroteam.heroes)
        { 
            if (alreadySelectedHeroId.Contains( panel.heroData.heroId)) {
                alreadySelectedHeroId.Remove(panel.heroData.heroId);
            } 
        
        }

        if (!alreadySelectedHeroId.Contains(curHeroPanel.heroData.heroId)) {
            alreadySelectedHeroId.Add(curHeroPanel.heroData.heroId);
        }

        // Existing children are destroyed first, so repeated init calls do not pile up buttons.
        foreach (Transform childTF in this.gridObj.transform)
        {
            GameObject.Destroy(childTF.gameObject);
        }

        foreach (int heroid in GameDefinitions.Instance.fakeData_AllowHeroID)
        {
            GameObject go = GameObject.Instantiate(prefab);
            go.transform.SetParent(gridObj.transform);
            go.transform.localScale = Vector3.one;
            go.GetComponent<SingleSelectHeroBtn>().setData(heroid, onClick_SingleBtn, alreadySelectedHeroId.Contains(heroid));
        }
    }

    void onClick_SingleBtn(int heroId)
    {
        this.gameObject.SetActive(false);
        if (this.callback != null)
        {
            this.callback(this.curHeroPanel, heroId);
        }
    }
}
