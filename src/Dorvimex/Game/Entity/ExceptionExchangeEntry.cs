/*
 * Turns exchange rules into concrete offer items and holds each exchange's timing record. An
 * ExceptionExchangeEntry stores a type, a count and a quantity range, and getItemEntries expands
 * it into that many ExceptionExchangeItemEntry objects: item 4200 for the token type, full-hero
 * items for shuffled SR heroes, and soul gem items for shuffled heroes of the allowed lower
 * rarities. Each ExceptionExchangeItemEntry keeps an item id with a min and max, round-trips
 * through "id:min:max" text, and rolls a real quantity only when getItem is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using Dorvimex.Core.Libraries;

namespace Dorvimex.Game.Entity {
    /// <summary>
    /// The ProtoMember numbers are protobuf-net wire tags; changing one makes previously serialized
    /// data land in the wrong field or be dropped.
    /// </summary>
    [ProtoContract]
    public class ExceptionExchangeEntry {

        [ProtoMember(10)]
        public ExceptionExchangeType exceptionExchangeType { get; set; }

        [ProtoMember(20)]
        public int count { get; set; }

        [ProtoMember(30)]
        public int minQuantity { get; set; }

        [ProtoMember(40)]
        public int maxQuantity { get; set; }

        /// <summary>
        /// Builds a new list on every call, and because hero picks are shuffled, two calls on the
        /// same rule can return different items; a count of zero or less gives an empty list, and
        /// every entry copies this rule's min and max.
        /// </summary>
        public List<ExceptionExchangeItemEntry> getItemEntries() {
            List<ExceptionExchangeItemEntry> result = new List<ExceptionExchangeItemEntry>();
            if (exceptionExchangeType == ExceptionExchangeType.token) {
                for (int i = 0; i < count; ++i) {
                    ExceptionExchangeItemEntry item = new ExceptionExchangeItemEntry();
                    item.itemId = 4200;
                    item.minQuantity = minQuantity;
                    item.maxQuantity = maxQuantity;
                    result.Add(item);
                }
            } else {

                if (exceptionExchangeType == ExceptionExchangeType.SR) {
                    var allHeroes = HeroExcelManager.Instance.GetList.Where(a => a.heroRarity == HeroRarity.SR && a.id != 32).ToList();

                    // Sorting by a fresh Guid per element shuffles the list, so which heroes fill
                    // the slots varies between calls.
                    allHeroes = allHeroes.OrderBy(a => System.Guid.NewGuid()).ToList();
                    // The empty check prevents a modulo by zero below; with no matching heroes the
                    // result stays empty.
                    if (allHeroes.Count > 0)
                        for (int i = 0; i < count; ++i) {
                            // Cycling with i % Count repeats heroes only once count exceeds the
                            // pool: count 5 over 3 shuffled heroes picks positions 0, 1, 2, 0, 1.
                            var hero = allHeroes[i % allHeroes.Count];
                            ExceptionExchangeItemEntry item = new ExceptionExchangeItemEntry();

                            var heroItem = ItemExcelManager.Instance.GetList.Find(
                                item2 => item2.itemType == ItemType.FullHero &&
                                item2.itemAttributes[AttributeType.ItemHero].baseValue == hero.id);
                            // When no FullHero item refers to the hero, that slot is skipped, so
                            // the result can hold fewer than count entries.
                            if (heroItem != null) {
                                item.itemId = heroItem.id;
                                item.minQuantity = minQuantity;
                                item.maxQuantity = maxQuantity;
                                result.Add(item);
                            }
                        }
                } else {
                    // A type other than NorR, R or N leaves this set empty, so no hero matches and
                    // the result is empty.
                    HashSet<HeroRarity> allowRarity = new HashSet<HeroRarity>();
                    if (exceptionExchangeType == ExceptionExchangeType.NorR) {
                        allowRarity.Add(HeroRarity.R);
                        allowRarity.Add(HeroRarity.N);
                    } else if (exceptionExchangeType == ExceptionExchangeType.R) {
                        allowRarity.Add(HeroRarity.R);
                    } else if (exceptionExchangeType == ExceptionExchangeType.N) {
                        allowRarity.Add(HeroRarity.N);
                    }
                    var allHeroes = HeroExcelManager.Instance.GetList.Where(a => allowRarity.Contains(a.heroRarity)).ToList();
                    allHeroes = allHeroes.OrderBy(a => System.Guid.NewGuid()).ToList();
                    if (allHeroes.Count > 0)
                        for (int i = 0; i < count; ++i) {
                            ExceptionExchangeItemEntry item = new ExceptionExchangeItemEntry();
                            // These types hand out the hero's soul gem item rather than a
                            // full-hero item.
                            item.itemId = allHeroes[i % allHeroes.Count].soulGemItemId;
                            item.minQuantity = minQuantity;
                            item.maxQuantity = maxQuantity;
                            result.Add(item);
                        }
                }
            }
            return result;
        }
    }

    [ProtoContract]
    public class ExceptionExchangeExcelEntity : DateTimeEventDataWithID<int> {
        public override int ID {
            get { return mainId; }
        }

        [ProtoMember(10)]
        [CSVData("mainId", Translator = "StringToInt")]
        public int mainId { get; set; }

        [CSVData("buyableTime", Translator = "StringToTimeSpan")]
        [ProtoMember(20)]
        public TimeSpan buyableTime { get; set; }

        [CSVData("cooldownTime", Translator = "StringToTimeSpan")]
        [ProtoMember(30)]
        public System.TimeSpan cooldownTime { get; set; }

        [ProtoMember(40)]
        [CSVData("allowBuyCounts", Translator = "StringToInt")]
        public int allowBuyCounts { get; set; }
    }

    public class ExceptionExchangeExcelManager : DataWithIDManager<ExceptionExchangeExcelEntity, int> { }

    public class ExceptionExchangeItemEntry {
        public int itemId;
        public int minQuantity;
        public int maxQuantity;

        /// <summary>
        /// Parses "id:min:max"; any failure is swallowed and leaves fields already set, so "7:2"
        /// sets itemId 7 and minQuantity 2 but keeps the previous maxQuantity.
        /// </summary>
        public void getFromString(string str) {
            try {
                string[] l = str.Split(':');
                itemId = int.Parse(l[0]);
                minQuantity = int.Parse(l[1]);
                maxQuantity = int.Parse(l[2]);
            } catch (Exception) {
            }
        }

        public override string ToString() {
            return itemId + ":" + minQuantity + ":" + maxQuantity;
        }

        public ItemDBEntity getItem() {
            ItemDBEntity item = new ItemDBEntity();
            item.itemId = itemId;
            // maxQuantity + 1 is passed as the bound so maxQuantity itself can be rolled under an
            // exclusive upper bound; each call rolls anew.
            item.quantity = RandomGenerator.Instance.Next(minQuantity, maxQuantity + 1);
            return item;
        }
    }

}
