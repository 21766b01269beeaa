/*
 * Holds one equipment slot of a hero as a hero_equip row: the slot pos and its enchantValue, tied
 * to the owning hero by heroKey. Only pos and enchantValue are protobuf members; ToString prints
 * all four values.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;


namespace Dorvimex.Game.Entity
{
    [ProtoContract()]
    [Table("hero_equip")]
    public class HeroEquipDBEntity
    {
        [Key]
        public int heroEquipKey { get; set; }
        [ForeignKey("heroKey")]
        public HeroDBEntity hero { get; set; }
        [Required]
        public int heroKey { get; set; }
        [ProtoMember(10)]
        [Required]
        public int pos { get; set; }
        [Required]
        [ProtoMember(20)]
        public int enchantValue { get; set; }

        public override string ToString()
        {
            return string.Format("id={3} ,hero={0}, pos={1}, enchantValue={2}", heroKey, pos, enchantValue, heroEquipKey);
        }
    }
}
