/// <summary>
/// Display contexts spaced by ten from 10 to 50; None is 50, not 0.
/// </summary>
public enum DisplayType
{
    Stage = 10,
    Merchant = 20,
    FarQuest = 30,
    Gacha = 40,
    None = 50,
}
