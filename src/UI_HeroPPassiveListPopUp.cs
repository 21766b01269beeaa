/*
 * Lists the permanent passive skills of the player's heroes that have a star above zero. On show,
 * the grid is cleared and every matching skill is sorted by whether the hero's rank already
 * unlocks it. Unlocked entries are added first, then locked ones, each as one list item given its
 * hero and skill. The no-content label shows only when the scan found nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Entity;

public class UI_HeroPPassiveListPopUp :
    MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_HeroPPassiveListPopUp m_instance;

    //============================================================

    public GameObject Grid;
    public GameObject NoContentText;
    //============================================================

    public static UI_HeroPPassiveListPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroPPassiveListPopUp>();
            }
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }


    public override void RenewData()
    {
        base.RenewData();

        setScrollViewItem();
    }

    override protected void OnShow()
    {
        base.OnShow();

        RenewData();
    }

    override protected void OnHide()
    {
        base.OnHide();
    }


    //==
    public void BlackBackground_OnClick()
    {
        this.Hide();
    }

    //========================
    private void setScrollViewItem()
    {
        ClearGrid();

        bool hasAnyPassive = false;
        Dictionary<HeroSkillDBEntity, HeroDBEntity> passUnlock = new Dictionary<HeroSkillDBEntity, HeroDBEntity>();
        Dictionary<HeroSkillDBEntity, HeroDBEntity> passLock = new Dictionary<HeroSkillDBEntity, HeroDBEntity>();
        //== find all skills belong to permanent passive
        foreach (HeroDBEntity heroDB in DataManager.Instance.GetPlayerData.heroDictionary.Values)
        {
            // Heroes with star 0 are skipped entirely.
            if (heroDB.star > 0)
            {
                foreach (HeroSkillDBEntity skillDB in heroDB.getAllSkills(DataManager.Instance.GetPlayerData))
                {
                    // All three must hold: the skill is passive, it has passive data, and that
                    // data marks it permanent.
                    if (skillDB.excelData.isPassive &&
                        skillDB.excelData.passiveExcel != null &&
                        skillDB.excelData.passiveExcel.isPermanentPassive)
                    {
                        // Unlocking depends on the hero's current rank; locked skills are still
                        // listed, after the unlocked ones.
                        if (skillDB.excelData.isUnlock(heroDB.rank))
                        {
                            // Keyed by the skill entity; Dictionary.Add throws if the same skill
                            // object appears twice.
                            passUnlock.Add(skillDB, heroDB);
                        }
                        else
                        {
                            passLock.Add(skillDB, heroDB);
                        }
                        hasAnyPassive = true;
                    }
                }
            }
        }
        //===================

        NoContentText.SetActive(!hasAnyPassive);
        //== setting UI
        foreach (KeyValuePair<HeroSkillDBEntity, HeroDBEntity> kvp in passUnlock)
        {
            // Each entry loads one list prefab under Grid, passing this panel's type to the
            // loader.
            GameObject go = UI_PrefabLoader.Load(PrefabName.HeroPPassiveListPopUp_SItem, Grid, this.GetType());
            HeroPPassiveListPopUp_SItem sitem = go.GetComponent<HeroPPassiveListPopUp_SItem>();
            sitem.SetInformation(kvp.Value, kvp.Key);
        }

        // Locked skills are added only after every unlocked one, so they come later in the grid.
        foreach (KeyValuePair<HeroSkillDBEntity, HeroDBEntity> kvp in passLock)
        {
            GameObject go = UI_PrefabLoader.Load(PrefabName.HeroPPassiveListPopUp_SItem, Grid, this.GetType());
            HeroPPassiveListPopUp_SItem sitem = go.GetComponent<HeroPPassiveListPopUp_SItem>();
            sitem.SetInformation(kvp.Value, kvp.Key);
        }
    }

    public void ClearGrid()
    {
        // Does nothing when Grid is unassigned.
        if (Grid == null) return;
        DestroyAllChildGameObject(Grid);
    }
}
