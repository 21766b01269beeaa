/*
 * Emote stamp bar for co-op fights. Init builds one button per loaded stamp, once. A click
 * broadcasts the stamp over Photon so it shows on the local player's character slot, and all
 * buttons stay disabled for cdTime seconds afterwards. Outside co-op mode the object destroys
 * itself in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CoopEmoteStampUIController : MonoBehaviour
{
    public GameObject stampPrefab;
    public Transform grid;
    public float cdTime=2;
    private static CoopEmoteStampUIController _instance;
    private float nowCD;
    private List<Button> buttonList = new List<Button>();
    public static CoopEmoteStampUIController Instance { get { return _instance; } }
    private bool isInit;

    private int secondInfoIndex;

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    private void Start()
    {
        if (BattleContorller.Instance == null || BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.CoopFight)
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        if (nowCD > 0)
        {
            nowCD -= Time.deltaTime;
            if (nowCD <= 0)
            {
                nowCD = 0;
                SetAllStampActive(true);
            }
        }
    }

    public void Init()
    {
        if (!isInit)
        {
            isInit = true;
            var stampDict = ImageLoader.LoadAllEmoteStamp();
            foreach (var item in stampDict)
            {
                GameObject stamp;
                {
                    stamp = Instantiate(stampPrefab);
                    stamp.GetComponent<Image>().sprite = item.Value;
                    // Copying the key into a local on each pass gives each listener its own stamp
                    // name.
                    string stampName = item.Key;
                    stamp.GetComponent<Button>().onClick.AddListener(() =>
                    {
                    
                        OnStampClick(stampName);
                        
                    });
                }
                
                stamp.transform.SetParent(grid);
                // SetParent keeps world scale by default, so local scale is reset to one after
                // reparenting.
                stamp.transform.localScale=Vector3.one;
                buttonList.Add(stamp.GetComponent<Button>());
            }

            // Index of the character owned by the local player, which receivers use to pick an
            // info area; FindIndex gives -1 when none matches.
            secondInfoIndex = BattleContorller.Instance.CharaList.FindIndex(c => c.GetComponent<PhotonView>().ownerId == PhotonNetwork.player.ID);
        }
    }

    public void OnStampClick(string stampName)
    {
        // AllBuffered also delivers the call to players who join later.
        GetComponent<PhotonView>().RPC("ShowStampOnCharacter", PhotonTargets.AllBuffered, secondInfoIndex, stampName);
        nowCD = cdTime;
        SetAllStampActive(false);
    }

    [PunRPC]
    public void ShowStampOnCharacter(int target, string stampName)
    {
        BattleContorller.Instance.allyIconInfoArea.m_infoAreas[target].ShowStamp(stampName);
    }

    private void SetAllStampActive(bool isActive)
    {
        foreach (var item in buttonList)
        {
            item.interactable = isActive;
        }
    }
}
