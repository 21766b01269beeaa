/*
 * Tracks the chain counter and its countdown. SetChain records highs, restarts the countdown for
 * the new chain length and drives the Animator. Update drains the time and updates timeBar; when
 * time runs out it clears the chain and halves energy. Pause and Resume freeze the drain, and the
 * drain speed is kept in PlayerPrefs as an offset from 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChainTextController : MonoBehaviour
{
    public Animator mAnimator;
    public Text mText;
    public BarControl timeBar;
    private static ChainTextController mInstance;
    public static ChainTextController Instance
    {
        get { return mInstance; }
    }

    private int nowChain;
    public int Chain { get { return nowChain; } }
    private float restChainTime;
    private float chainTimeDecreaseSpeed = 1f;

    private bool isDecrease=true;

    private void Awake()
    {
        mInstance = this;
        AddChainSpeedByValue(PlayerPrefs.GetFloat("ChainSpeed", 0f));
    }

    public void SetChain(int chain)
    {
        // Returning here keeps a repeated reset from retriggering the ChainChange animation.
        if (chain == 0 && nowChain == 0)
        {
            return;
        }
        nowChain = chain;
        BattleStarManager.Instance.setRecordAsMax(StarRecordType.ChainCombo, nowChain);
        BattleContorller.Instance.MaxChain = chain <= BattleContorller.Instance.MaxChain ? BattleContorller.Instance.MaxChain : chain;
        restChainTime = IngameRatio.GetChainTime(nowChain);
        float atkRatio = IngameRatio.GetChainAtkRatio(nowChain);
        if (nowChain > 0)
        {
            mText.text = nowChain+" Chain! "+(atkRatio*100f).ToString("F0")+"%";
        }
        else
        {
            nowChain = 0;
        }
        mAnimator.SetInteger("Chain", nowChain);
        mAnimator.SetTrigger("ChainChange");
    }

    /// <summary>
    /// Sends the chain change to one player, whose copy runs AddChain on its own counter.
    /// </summary>
    public void AddPunChain(int chainDiff, PhotonPlayer player){
        GetComponent<PhotonView>().RPC("AddChain", player, chainDiff);
    }

    [PunRPC]
    public void AddChain(int chainDiff)
    {
        SetChain(nowChain + chainDiff);
    }

    public void RefreshChain()
    {
        SetChain(nowChain);
    }

    public void Pause()
    {
        isDecrease = false;
    }

    public void Resume()
    {
        isDecrease = true;
    }

    void Update()
    {
        if (nowChain <= 0)
        {
            nowChain = 0;
            restChainTime = 0;
        }
        else
        {
            if (restChainTime > 0 && isDecrease)
            {
                // The bar shows remaining time as a fraction of the full time allowed for the
                // current chain.
                timeBar.SetBarValue(restChainTime / IngameRatio.GetChainTime(nowChain));
                restChainTime -= Time.deltaTime* chainTimeDecreaseSpeed;
                if (restChainTime <= 0)
                {
                    restChainTime = 0;
                    SetChain(0);
                    EnergyBarController.Instance.MultiplyNowEnergy(0.5f);
                }
            }
        }
	
    }

    public void AddChainSpeedByValue(float value)
    {
        chainTimeDecreaseSpeed += value;
        // The stored value is the offset before the clamp to 0. Awake adds it to the starting 1,
        // so a stored 0.5 gives a speed of 1.5.
        PlayerPrefs.SetFloat("ChainSpeed", chainTimeDecreaseSpeed-1);
        if (chainTimeDecreaseSpeed < 0)
        {
            chainTimeDecreaseSpeed = 0f;
        }
        BattleContorller.Instance.ChangeChainDecreaseSpeed(chainTimeDecreaseSpeed);
    }
}
