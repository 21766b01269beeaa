/*
 * Tracks one hero attribute as separate additive values and multipliers, kept apart so each source
 * can be merged on its own. plusToSelf adds the values and multiplies the multipliers of another
 * instance of the same type. baseValue, addValue and totalValue then combine them into the final
 * figure. Display text and fight-power data are looked up by attribute type through singleton
 * managers.
 */
namespace Dorvimex.Game.Entity
{
    public class HeroSingleAttribute
    {
        public Utilities.AttributeType attributeType;
        public float valueFromHero;
        public float valueFromHeroLevel;
        public float valueFromGuildBuilding;

        /// <summary>
        /// Multipliers start at 1 so that an unset source leaves the product unchanged when merged
        /// or applied.
        /// </summary>
        public float multiFromPastEquip = 1;
        public float multiFromCurrentEquip = 1;
        public float multiFromEnchantOfCurrentEquip = 1;

        public float multiFromAwaken = 1;
        public float multiFromHeroEnchant = 1;

        public HeroSingleAttribute()
        {
            this.valueFromHero = 0;
            this.valueFromHeroLevel = 0;
            this.multiFromPastEquip = 1;
            this.multiFromCurrentEquip = 1;
            this.multiFromEnchantOfCurrentEquip = 1;
            this.valueFromGuildBuilding = 0;
            this.multiFromAwaken = 1;
            this.multiFromHeroEnchant = 1;
        }

        /// <summary>
        /// Merges only when the attribute types match; a different type is silently ignored. Values
        /// are summed and multipliers multiplied, so merging 1.1 and 1.2 gives 1.32.
        /// </summary>
        public void plusToSelf(HeroSingleAttribute other)
        {
            if (this.attributeType == other.attributeType)
            {
                this.valueFromHero += other.valueFromHero;
                this.valueFromHeroLevel += other.valueFromHeroLevel;
                this.multiFromPastEquip *= other.multiFromPastEquip;
                this.multiFromCurrentEquip *= other.multiFromCurrentEquip;
                this.multiFromEnchantOfCurrentEquip *= other.multiFromEnchantOfCurrentEquip;
                this.valueFromGuildBuilding += other.valueFromGuildBuilding;
                this.multiFromAwaken *= other.multiFromAwaken;
                this.multiFromHeroEnchant *= other.multiFromHeroEnchant;
            }
        }

        public float baseValue
        {
            get
            {
                // The past-equip multiplier scales the base itself, so it also feeds into
                // addValue.
                return (this.valueFromHero + this.valueFromHeroLevel) * this.multiFromPastEquip;
            }
        }

        public float addValue
        {
            get
            {
                // Gives only the bonus above base: hero 100 and level 20 give base 120; current
                // 1.1, awaken 1.2 and enchant 1 give 120 * (1.32 - 1) = 38.4.
                return (this.baseValue) * (this.multiFromCurrentEquip * this.multiFromAwaken * this.multiFromHeroEnchant - 1);
            }
        }

        public float totalValue
        {
            get
            {
                // The guild building value is added after all multipliers, so no multiplier scales
                // it.
                return this.baseValue + this.addValue + this.valueFromGuildBuilding;
            }
        }

        public FightPowerExcelEntity getData()
        {
            return FightPowerExcelManager.Instance.GetDataByID(this.attributeType);
        }

        public string getDisplayString()
        {
            string attrStr = HeroDisplayTextManager.Instance.getDisplayString(this);           
            return attrStr;
        }

        public HeroSingleAttribute clone()
        {
            // The float fields are copied, so changing the clone's values leaves this instance
            // untouched.
            return (HeroSingleAttribute)this.MemberwiseClone();
        }

    }
}
