/*
 * Shows one wave of a sweep result: the wave number, experience and gold counts with their icons,
 * and reward items parented into an upper and a lower grid. init sets the gold and exp icons once,
 * guarded by isInit, so setIndex, setExpAndMoney and Start can each call it in any order.
 */
using UnityEngine;
using UnityEngine.UI;

public class SweepResultGridSItem : ScrollViewSingleItem {
    public GameObject UpperGrid;
    public GameObject LowerGrid;
    public Text WaveCountLabel;

    public InGame.TextAnimationController expAnim;
    public InGame.SplitText expSplitTxt;
    public InGame.TextAnimationController goldAnim;
    public InGame.SplitText goldSplitTxt;
    public ItemObject goldObject;
    public ItemObject expObject;
    bool isInit = false;

    void init(){
        if(!isInit){
            isInit = true;
            goldObject.setItem(new Dorvimex.Game.Entity.ItemDBEntity(Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_GOLD_ID, 0, 0));
            expObject.setItem(new Dorvimex.Game.Entity.ItemDBEntity(Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_PLAYER_EXP_ID, 0, 0));
        }
    }

    public void AddToUpperGrid(GameObject sItem) {
        addToGrid(UpperGrid, sItem);
    }

    public void AddToLowerGrid(GameObject sItem) {
        addToGrid(LowerGrid, sItem);
    }

    void addToGrid(GameObject grid, GameObject sItem) {
        if (grid == null || sItem == null)
            return;

        // Passing false keeps the child's local position and scale relative to the grid instead of
        // preserving its world placement.
        sItem.transform.SetParent(grid.transform, false);
    }

    public void setIndex(int index) {
        init();
        m_Index = index;
        WaveCountLabel.text = index.ToString();
    }

    public void setExpAndMoney(int exp, int money) {
        init();
        // Each counter is set to zero and then to the target value. Update advances the animation
        // and split-text controllers every frame by Time.deltaTime and skips any that are
        // unassigned.
        expAnim.setTextValue(0);
        expAnim.setTextValue(exp);
        goldAnim.setTextValue(0);
        goldAnim.setTextValue(money);
    }

    void Awake() {

    }

    void Start() {
        init();
    }

    void Update() {
        if (expAnim != null)
            expAnim.SyncUpdate(Time.deltaTime);
        if (expSplitTxt != null)
            expSplitTxt.SyncUpdate(Time.deltaTime);
        if (goldAnim != null)
            goldAnim.SyncUpdate(Time.deltaTime);
        if (goldSplitTxt != null)
            goldSplitTxt.SyncUpdate(Time.deltaTime);
    }
}
