/*
 * A board cell component that passes pointer events to the shared ReGemController while it is
 * selectable. It tracks the gem it holds and hands gem enter, leave and recheck events to a
 * replaceable slot function. It also computes its centre from the grid's slot width and tests
 * whether its gem may extend a connect line. It can place or remove a gem directly and drives its
 * mask image and fog animation. init installs the default Normal_ReSlotFunc, stores the grid index
 * and scales the interactable area.
 */
using Dorvimex.Core.DataStructures;
using ProtoBuf;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 格子，有點資訊，有詳細資訊，各種系统都在这里。
/// Gem的格子.
/// </summary>
[ProtoContract]
public class ReGemGridSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler {
    /// <summary>
    /// 鼠标接进这个格子
    /// </summary>
    /// <param name="eventData"></param>
    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) {
        // When ableToSelect is false, all four pointer events are dropped without reaching the
        // controller.
        if (ableToSelect) {
            ReGemController.Instance.ReGemGridSlot_OnPointerEnter(this);
        }
    }

    /// <summary>
    /// 当鼠标离开这个格子
    /// </summary>
    /// <param name="eventData"></param>
    void IPointerExitHandler.OnPointerExit(PointerEventData eventData) {
        if (ableToSelect) {
            ReGemController.Instance.ReGemGridSlot_OnPointerExit(this);
        }
    }

    /// <summary>
    /// 当鼠标按在这个格子
    /// </summary>
    /// <param name="eventData"></param>
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData) {
        if (ableToSelect) {
            ReGemController.Instance.ReGemGridSlot_OnPointerDown(this);
        }
    }

    /// <summary>
    /// 鼠标从这个格子放开
    /// </summary>
    /// <param name="eventData"></param>
    void IPointerUpHandler.OnPointerUp(PointerEventData eventData) {
        if (ableToSelect) {
            ReGemController.Instance.ReGemGridSlot_OnPointerUp(this);
        }
    }
    /// <summary>
    /// 不準確的index座標.
    /// </summary>
    [ProtoMember(10)]
    private int _realIndex_x = 0;
    /// <summary>
    /// 不準確的index座標.
    /// </summary>
    [ProtoMember(20)]
    private int _realIndex_y = 0;
    /// <summary>
    /// 当realIndex_x.
    /// </summary>
    public int realIndex_x {
        get { return _realIndex_x; }
    }
    /// <summary>
    /// 当realIndex_y.
    /// </summary>
    public int realIndex_y {
        get { return _realIndex_y; }
    }
    /// <summary>
    /// 這個格子的中點
    /// </summary>
    public Vector3 middlePosition {
        get {
            // The world x scale is used for both axes, so the slot is treated as square and the
            // transform position as its lower-left corner. With a width of 100 and a scale of 0.5,
            // sum is 50 and the centre lies 25 units right and 25 units up.
            float sum = ReGemController.Instance.gemGrid.GEM_SLOT_WIDTH * transform.lossyScale.x;
            return transform.position + new Vector3(sum / 2, sum / 2, 0.0f);
        }
    }
    /// <summary>
    /// 這個格子的中點, 對於本地的相對位移
    /// </summary>
    public Vector3 middleLocalPosition {
        get {
            // Applies the same offset as middlePosition, but adds it to the local position.
            float sum = ReGemController.Instance.gemGrid.GEM_SLOT_WIDTH * transform.lossyScale.x;
            return transform.localPosition + new Vector3(sum / 2, sum / 2, 0.0f);
        }
    }
    /// <summary>
    /// 格子固定的種類.
    /// </summary>
    public RG_GridSlotType slotType;
    /// <summary>
    /// 哪個部分可以互動(鼠標事件接收，預設整塊格子都可以)
    /// </summary>
    public RectTransform interactableRect;
    /// <summary>
    /// 格子的功能.
    /// </summary>
    public ReGridSlotFuncBase slotFunction;
    /// <summary>
    /// 迷霧效果的Animator
    /// </summary>
    public Animator fogAnimator;
    /// <summary>
    /// (格子底下的)Mask圖案
    /// </summary>
    public Image maskImage;
    /// <summary>
    /// 可互動部分會預設對Slot四個角的距離.
    /// </summary>
    public float interactableScale = 0.7f;
    /// <summary>
    /// 這個格子可否被點擊.
    /// </summary>
    public bool ableToSelect = true;

    //reference gem.
    private ReGemContainer _finalGem = null;
    /// <summary>
    /// 格子上的Gem (不代表100%正確.)
    /// </summary>
    public ReGemContainer finalGem {
        get { return _finalGem; }
        set { _finalGem = value; }
    }

    public void init(int x, int y) {
        // The default function is installed first so the recheckFunction call below has a function
        // to act on.
        setSlotFunction(new Normal_ReSlotFunc(this));
        _realIndex_x = x;
        _realIndex_y = y;
        // With the default interactableScale of 0.7, the pointer-sensitive rect shrinks to 70% on
        // each axis, leaving a margin toward the slot corners.
        interactableRect.localScale = Vector3.one * interactableScale;
        recheckFunction();
    }

    public void recheckFunction() {
        if (slotFunction != null) {
            slotFunction.recheckFunction();
        }
    }

    /// <summary>
    /// (由gemGrid讀取).
    /// </summary>
    /// <param name="deltaTime"></param>
    public void syncUpdate(float deltaTime) {

    }

    /// <summary>
    /// 是否可連線(左滑右滑那種).
    /// </summary>
    /// <param name="slotLine"></param>
    /// <returns></returns>
    public bool isConnectAble(ReGemConnectLine slotLine) {
        // A slot with no gem can never join a line.
        if (finalGem == null) {
            return false;
        }

        bool canBeNext = false;
        //1. Is Beside The Last One, also include the first one.
        if (slotLine.list.Count == 0) {
            canBeNext = true;
        } else {
            DorvimexTuple<ReGemContainer, ReGemGridSlot> lastLineData = slotLine.list.Last();
            ReGemGridSlot nowGemSlot = lastLineData.item2;
            ReGemGridSlot nextGemSlot = this;
            // Only a direction other than NotNeighbor and Middle, measured from the slot the line
            // currently ends on, counts as adjacent.
            RG_GemDirection dir = ReGemEnumFunction.getGemSlotDirection(nowGemSlot, nextGemSlot);
            if (dir == RG_GemDirection.NotNeighbor || dir == RG_GemDirection.Middle) {
                canBeNext = false;
            } else {
                canBeNext = true;
            }
        }
        // The slot is connectable only when it is adjacent and the gem's own isConnectAble also
        // agrees.
        return canBeNext && finalGem.isConnectAble(slotLine);
    }

    /// <summary>
    /// 改變Slot功能(內部使用).
    /// </summary>
    /// <param name="slotFunction"></param>
    public void setSlotFunction(ReGridSlotFuncBase slotFunction) {
        //Gem Leave
        if (this.slotFunction != null && finalGem != null && realIndex_x == finalGem.currentGemIndex.item1 && realIndex_y == finalGem.currentGemIndex.item2) {
            // The old function receives a leave, and the new one below receives an enter, only
            // when the gem's recorded index equals this slot's index. A gem that finalGem points
            // to but that is indexed elsewhere triggers neither.
            this.slotFunction.onGemLeave(finalGem);
        }
        this.slotFunction = slotFunction;
        //if enter, ini
        if (this.slotFunction != null) {
            // init runs before onGemEnter, so the new function is set up before it handles a gem
            // already present.
            this.slotFunction.init();
        }
        //Gem Enter.
        if (this.slotFunction != null && finalGem != null && realIndex_x == finalGem.currentGemIndex.item1 && realIndex_y == finalGem.currentGemIndex.item2) {
            this.slotFunction.onGemEnter(finalGem);
        }
    }

    /// <summary>
    /// Gem進來於此格時.
    /// </summary>
    /// <param name="gem"></param>
    public void onGemEnter(ReGemContainer gem) {
        if (slotFunction != null) {
            slotFunction.onGemEnter(gem);
        }
    }

    /// <summary>
    /// Gem離開於此格時.
    /// </summary>
    /// <param name="gem"></param>
    public void onGemLeave(ReGemContainer gem) {
        if (slotFunction != null) {
            slotFunction.onGemLeave(gem);
        }
    }

    /// <summary>
    /// 直接設置底下要有的Gem.
    /// </summary>
    public void forceSetSlotGem(ReGemFuncBase func) {
        if (func == null) {
            if (finalGem != null) {
                // A null func removes the gem. The gem is switched into the Disappear state and
                // the slot's reference is cleared, and with no gem present the call does nothing.
                finalGem.stateMachine.setIsWorking(true, RG_GemState.Disappear);
                finalGem.SM_Disappear_EnterState(RG_GemState.Disappear);
                finalGem = null;
            }
        } else {
            if (finalGem == null) {
                // With no gem present, the controller supplies one at this slot's local position
                // with a placeholder normal function, which is replaced a few lines below.
                finalGem = ReGemController.Instance.getOneGem(new DorvimexTuple<Vector3, ReGemGridSlot>(transform.localPosition, this), new Normal_ReGemFunc(null, 0));
            }
            finalGem.finalGemSlot = this;
            // The gem is reset to Idle, snapped onto the slot and given a clone of func. It is
            // then masked as dead when its owning character is in the controller's dieChars.
            finalGem.stateMachine.setIsWorking(true, RG_GemState.Idle);
            finalGem.SM_Idle_EnterState(RG_GemState.Idle);
            finalGem.transform.localPosition = transform.localPosition;
            finalGem.gemFunction = func.clone(finalGem);
            finalGem.setPic();
            finalGem.setDeadMask(ReGemController.Instance.dieChars.Contains(finalGem.gemFunction.owningChar));
        }
    }
    /// <summary>
    /// 設定此格子底下會有的圖片.
    /// </summary>
    /// <param name="sprite"></param>
    public void setMaskImage(Sprite sprite) {
        if (maskImage != null) {
            // Slots without a mask image ignore the call.
            maskImage.sprite = sprite;
        }
    }
    /// <summary>
    /// 是否顯示Fog特效在此格子.
    /// </summary>
    /// <param name="hasFog"></param>
    public void setFog(bool hasFog) {
        if (fogAnimator != null) {
            // Fog is driven through the animator's IsFogActive bool, and slots without an animator
            // ignore the call.
            fogAnimator.SetBool("IsFogActive", hasFog);
        }
    }
}
