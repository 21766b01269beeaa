/*
 * Shows four tutorial and story flags as a T/F string. On click, it moves the player's tutorial
 * display flag to the next value in a fixed cycle, stores it on the player record and sends it to
 * the server. It then refreshes the text and, when present, the tutorial UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialModeDisplay : MonoBehaviour {

    public UnityEngine.UI.Text txt;

    void Start()
    {
        changeText();
    }

    void Update()
    {

    }

    void changeText()
    {
        string s = string.Empty;
        // The order is first tutorial, battle tutorial, UI tutorial, then story. For example,
        // "TFFT" means the first tutorial and story flags are set.
        s += (DataManager.Instance.isShowFirstTutorial)? "T": "F";
        s += (DataManager.Instance.isShowBattleTutorial)? "T": "F";;
        s += (DataManager.Instance.isShowUITutorial)? "T": "F";;
        s += (DataManager.Instance.isShowStory)? "T": "F";;
        txt.text = s;
    }

    public void onClick()
    {
        UnityEngine.Debug.Log("Tutorail change onclick");
        
        List<int> l = new List<int>(){
            (int)DataManager.Tutorial_Type.UI_TUTORIAL,
            (int)DataManager.Tutorial_Type.TUTORIAL,  
            (int)DataManager.Tutorial_Type.TUTORIAL_BAR,
            (int)DataManager.Tutorial_Type.END
        };
        var nowV = DataManager.Instance.GetPlayerData.playerDBEntity.tutorialDisplayFlag;
        var index = l.IndexOf(nowV);
        // Steps to the next value and wraps, so END goes back to UI_TUTORIAL. A value not in the
        // list gives index -1, and (1 - 1 + 4) % 4 = 0 also picks the first entry.
        var indexNext = l[ (1 + index + l.Count) % l.Count];
        DataManager.Instance.GetPlayerData.playerDBEntity.tutorialDisplayFlag = indexNext;
        
        var req = new Dorvimex.Game.Photon.Operations.ChangeTutorialFlagRequest(indexNext);
        DorvimexPhotonClientWrapper.Instance.SendRequest(req, false);

        changeText();

        // The tutorial UI is reinitialised only when one exists in the current scene.
        if (TutorialUIManager.Instance != null)
            TutorialUIManager.Instance.init();
    }
}
