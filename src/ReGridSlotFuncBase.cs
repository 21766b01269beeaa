/// <summary>
/// 各格子的功能類別.
/// </summary>
public abstract class ReGridSlotFuncBase
{

    /// <summary>
    /// 功能的種類.
    /// </summary>
    public RG_GridSlotFuncType gridSlotType;

    /// <summary>
    /// 所屬的格子.
    /// </summary>
    public ReGemGridSlot slot;

    /// <summary>
    /// 格子功能基底建構
    /// </summary>
    /// <param name="slot"></param>
    public ReGridSlotFuncBase(ReGemGridSlot slot)
    {
        // The slot may be null; subclasses check it before use.
        this.slot = slot;
    }

    /// <summary>
    /// 功能初始化.
    /// </summary>
    public virtual void init()
    {
        // Empty hook; subclasses override it to prepare before a gem is given to them.
        if (slot != null)
        {

        }
    }

    /// <summary>
    /// 檢查是否符合規則(有東西消掉了 - 這時改變格子底下有連帶效果的.)
    /// </summary>
    public virtual void recheckFunction()
    {

    }

    /// <summary>
    /// 當有Gem進入格子.
    /// </summary>
    /// <param name="gem"></param>
    public virtual void onGemEnter(ReGemContainer gem)
    {

    }

    /// <summary>
    /// 當有Gem離開格子.
    /// </summary>
    /// <param name="gem"></param>
    public virtual void onGemLeave(ReGemContainer gem)
    {

    }

}
