/// <summary>
/// 沒有任何作用的.
/// </summary>
public class Normal_ReSlotFunc : ReGridSlotFuncBase {
    public Normal_ReSlotFunc(ReGemGridSlot slot) : base(slot) {
        // Every base hook is inherited unchanged, so this function adds no behaviour to its slot.
        gridSlotType = RG_GridSlotFuncType.Normal_ReSlotFunc;
    }
}
