using ProtoBuf;

namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The number ranges classify each attribute, so every new member needs an explicit value
    /// inside its group. Roles take 1 to 5 and Self is 10.
    /// </summary>
    public enum AttributeType
    {
        None,
        Tank,
        Warrior,
        Ranger,
        Mage,
        Healer,

        /// <summary>
        /// Values 6 to 9 and 11 to 20 are unused.
        /// </summary>
        Self = 10,

        /// <summary>
        /// These are 20 - 29, combat attribute<br/>
        /// Becareful "Agi and 51 Penetration" is conflict ÅI it has a special rule in Combat.cs
        /// </summary>
        Life = 21,
        /// <summary>
        /// Combat attributes run from 21 Life to 27 GemRecovery.
        /// </summary>
        PhysicalAttack = 22,
        PhysicalArmor = 23,
        MagicAttack = 24,
        MagicArmor = 25,
        UltEnergyRecovery = 26,
        GemRecovery = 27,

        /// <summary>
        /// They are 30 - 39, PVE, PVP use this data
        /// </summary>
        BlockChance = 31,
        /// <summary>
        /// This group runs from 31 to 35.
        /// </summary>
        DodgeChance = 32,
        LastDamageDecrease = 33,
        LifeRegen = 34,
        PVPDefence = 35,

        /// <summary>
        /// They are 40 - 50, PVE uses this data
        /// </summary>
        HitChance = 41,
        /// <summary>
        /// This group runs from 41 to 50.
        /// </summary>
        CriticalChance = 42,
        CriticalMultiply = 43,
        PhysicalArmorPenetrate = 44,
        MagicArmorPenetrate = 45,
        HealBonus = 46,
        LifeLeech = 47,
        AttackSpeed = 48,
        MoveSpeed = 49,
        DebuffReduceTime = 50,

        /// <summary>
        /// Becareful "Agi and 52 Last Damage Increase" is conflict ÅI it has a special rule in Combat.cs
        /// </summary>
        PenetrateChance = 51, 
        /// <summary>
        /// PenetrateChance is 51 and LastDamageIncrease is 52, just after the 41 to 50 group.
        /// </summary>
        LastDamageIncrease = 52,

        /// <summary>
        /// Final Stats
        /// </summary>
        FAdj_AR_Physical = 61,
        /// <summary>
        /// The final adjustments use four tens groups, 61 to 64, 71 to 74, 81 to 84 and 91 to 94.
        /// In each group the last digit gives the type: 1 physical, 2 magic, 3 true, 4 heal.
        /// </summary>
        FAdj_AR_Magic = 62,
        FAdj_AR_True = 63,
        FAdj_AR_Heal = 64,

        FAdj_AV_Physical = 71,
        FAdj_AV_Magic = 72,
        FAdj_AV_True = 73,
        FAdj_AV_Heal = 74,

        FAdj_DR_Physical = 81,
        FAdj_DR_Magic = 82,
        FAdj_DR_True = 83,
        FAdj_DR_Heal = 84,

        FAdj_DV_Physical = 91,
        FAdj_DV_Magic = 92,
        FAdj_DV_True = 93,
        FAdj_DV_Heal = 94,

        /// <summary>
        /// These are five - Attack is special which ÅuSelf triggers happens from S.S.RÅv
        /// </summary>
        Atk = 95,
        /// <summary>
        /// The five core stats take 95 to 99, just below the item range.
        /// </summary>
        Def = 96,
        Agi = 97,
        Dex = 98,
        Res = 99,

        /// <summary>
        /// They are 101 - whatever, and used in Hero equipment base secondary properties.<br/>
        /// Item id calcuation start from 101 *1000 to 12347 *1000 and 130 *1000 for SoulGem
        /// </summary>
        ItemHero = 101, // CV=StarLevel
        /// <summary>
        /// By the rule above, item ids for ItemHero start at 101 * 1000 = 101000.
        /// </summary>
        ItemHeroSoulGem = 102, // CV=StarLevel
        ItemIncreaseHeroExp = 103, // CV=Amount
        ScrapTarget = 104, // CV=Target type (Energy=0, Gold=1, Diamond=2)
        /// <summary>
        /// CV means the configured value. For these three it is an item folder, not an amount.
        /// </summary>
        PlayerItemGacha = 105, // CV=Item folder
        PlayerItemEnergy = 106, // CV=Item folder
        PlayerItemExp = 107, // CV=Item folder
        DirectGainItem = 108, // CV=Amount
        UnlockDecoration = 109,

        /// <summary>
        /// Value 110 follows UnlockDecoration at 109.
        /// </summary>
        ItemIncreaseHeroLevel = 110, // CV = 1

    }
}
