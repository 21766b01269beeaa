/// <summary>
/// Names four item and hero actions, with implicit values 0 to 3.
/// </summary>
public enum ActionName {
    CombineItem,
    SellItem,
    GainHero,
    EquipItem,
}
