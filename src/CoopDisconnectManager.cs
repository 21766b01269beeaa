/*
 * Shows why a co-op session ended and sends the player on. Start reads the reason key stored
 * through DataPass, falls back to a default key, and displays that key's text from the panel
 * content table; the button goes to the scene read from SceneToLoad.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;

public class CoopDisconnectManager : MonoBehaviour {

	public Text txtReason;

        private SceneName nextScene = SceneName.GameHall;

        public CoopDisconnectManager()
        {
   
        }

	void Start(){
		string reason = string.Empty;
		if (!DataPass.GetParameter(SceneLoadingSystem.COOP_DISCONNECT_REASON, out reason,false))
		{
			reason = "CoopDis_DefaultError";
		}
                DataPass.GetParameter(SceneLoadingSystem.SceneToLoad, out nextScene, false);
		txtReason.text = PanelContentExcelManager.GetContentText(reason);
	}

        public void onClick_GoToGameHall()
        {
            // Only GameHall and StartingSceneNew lead anywhere; any other value makes the click do
            // nothing.
            if (nextScene == SceneName.GameHall)
            {
                ChangeSceneHelper.gotoUIGameHall();
            }
            else if (nextScene == SceneName.StartingSceneNew)
            {
                ChangeSceneHelper.gotoStartingScene();
            }

        }
}
