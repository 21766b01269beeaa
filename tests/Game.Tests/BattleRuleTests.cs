using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("GameSingletons")]
    public class BattleRuleTests
    {
        static ReGemGridSlot Slot(int x, int y, int owner)
        {
            ReGemGridSlot slot = new GameObject("Slot").AddComponent<ReGemGridSlot>();
            slot.init(x, y);
            ReGemContainer gem = new GameObject("Gem").AddComponent<ReGemContainer>();
            gem.gemFunction = owner < 0 ? (ReGemFuncBase)new Rainbow_ReGemFunc(gem) : new Normal_ReGemFunc(gem, owner);
            gem.finalGemSlot = slot;
            slot.finalGem = gem;
            return slot;
        }

        // A gem joins the line when it is a true neighbour (diagonals too) of the last gem and
        // that gem is of its owner or a rainbow (owner -1).
        [Theory]
        [InlineData(false, 0, 0, 1, 1, 1, 1, true)]
        [InlineData(false, 0, 0, 1, 2, 0, 1, false)]
        [InlineData(false, 0, 0, 1, 0, 0, 1, false)]
        [InlineData(false, 0, 0, 1, 1, 0, 2, false)]
        [InlineData(false, 0, 0, -1, 1, 0, 2, true)]
        [InlineData(true, 0, 0, 1, 3, 1, 2, true)]
        public void GemJoinsTheLine_OnlyBesideTheLastGemAndOfItsColour(bool emptyLine, int lastX, int lastY, int lastOwner, int x, int y, int owner, bool expected)
        {
            Host.Reset();
            ReGemConnectLine line = new ReGemConnectLine();
            if (!emptyLine)
            {
                ReGemGridSlot last = Slot(lastX, lastY, lastOwner);
                line.list.Add(new DorvimexTuple<ReGemContainer, ReGemGridSlot>(last.finalGem, last));
            }
            Assert.Equal(expected, Slot(x, y, owner).isConnectAble(line));
        }

        // While dragging, a gem cell of the same colour in the next column but two rows below
        // the path's last cell is not beside it and does not join the path.
        [Fact]
        public void DraggedGem_DoesNotJoinThePathRowsAway()
        {
            Host.Reset();
            GemController gems = new GameObject("Gems").AddComponent<GemController>();
            GemGrid[] cells = new GemGrid[2];
            for (int i = 0; i < 2; i++)
            {
                cells[i] = new GameObject("Grid").AddComponent<GemGrid>();
                cells[i].Coordinate = new Vector2(i, 2 * i);
                cells[i].setGem(new GameObject("Gem").AddComponent<Gem>());
            }
            gems.IsDragging = true;
            gems.SelectPath.Add(cells[0]);
            cells[1].OnPointerEnter(null);
            Assert.Single(gems.SelectPath);
        }

        // A flame skill's start (or loop restart) shows its start effect first; the flames fire
        // only when that effect's animation has ended.
        [Fact]
        public void FlameSkill_FiresOnlyAfterItsStartEffectPlays()
        {
            Host.Reset();
            FoxyFlameSkill skill = new GameObject("Skill").AddComponent<FoxyFlameSkill>();
            FoxyFlameUnit flame = new GameObject("Flame").AddComponent<FoxyFlameUnit>();
            System.Reflection.BindingFlags field = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            typeof(FoxyFlameSkill).GetField("m_flames", field).SetValue(skill, new[] { flame });
            GameObject effect = ((Animator)typeof(FoxyFlameSkill).GetField("m_stratEffect", field).GetValue(skill)).gameObject;
            skill.initialize();
            skill.startSkill();
            Assert.True(effect.activeSelf);
            Assert.False(flame.gameObject.activeSelf);

            Host.RunFrame();
            Assert.False(effect.activeSelf);
            Assert.True(flame.gameObject.activeSelf);
        }

        [Fact]
        public void EmptySlot_NeverJoinsTheLine()
        {
            Host.Reset();
            ReGemGridSlot slot = new GameObject("Slot").AddComponent<ReGemGridSlot>();
            slot.init(0, 0);
            Assert.False(slot.isConnectAble(new ReGemConnectLine()));
        }

        // The slots a falling gem passes, in the order it passes them; none for a diagonal jump.
        [Theory]
        [InlineData(0, 3, 0, 1, "0,3 0,2 0,1")]
        [InlineData(1, 0, 3, 0, "1,0 2,0 3,0")]
        [InlineData(0, 0, 1, 1, "")]
        public void GemFall_PassesEverySlotOfAStraightLine(int x1, int y1, int x2, int y2, string expected)
        {
            List<DorvimexTuple<int, int>> slots = ReGemController.getSequence(new DorvimexTuple<int, int>(x1, y1), new DorvimexTuple<int, int>(x2, y2));
            Assert.Equal(expected, string.Join(" ", slots.Select(s => s.item1 + "," + s.item2)));
        }

        [Fact]
        public void GemDestroyEvents_ComeOutOfTheTimeHeapEarliestFirst()
        {
            MinHeap<ParamEvent> heap = new MinHeap<ParamEvent>(new ParamEventComparer());
            foreach (float time in new[] { 0.15f, 0f, 0.4f, 0.05f, 0.1f, 0.05f, 0.3f })
                heap.Add(new ParamEvent(time, null, null));
            List<float> order = new List<float>();
            while (heap.Count > 0)
            {
                float min = heap.GetMin().time;
                order.Add(heap.ExtractDominating().time);
                Assert.Equal(min, order[order.Count - 1]);
            }
            Assert.Equal(new[] { 0f, 0.05f, 0.05f, 0.1f, 0.15f, 0.3f, 0.4f }, order);
        }

        // Gem ratio from the param lists: INGAME_GEM_RATIO by gems in the line (scaled up past its
        // end), halved in fever, times GEMCOMBO_ATK_RATIO_LIST by combo (its last past the end, 0
        // for a negative combo).
        [Theory]
        [InlineData(2, false, 1, 200)]
        [InlineData(6, false, 1, 400)]
        [InlineData(1, true, 2, 90)]
        [InlineData(-1, false, 5, 120)]
        [InlineData(1, false, -1, 0)]
        public void GemRatio_FollowsTheParamTables(int gems, bool fever, int combo, double expected)
        {
            TableSetup.SetParams("INGAME_GEM_RATIO,100:150:200", "INGAME_NERF_GEM_RATIO_IN_FEVER,0.5", "GEMCOMBO_ATK_RATIO_LIST,0:1:1.2");
            Assert.Equal(expected, IngameRatio.getGemRatio(gems, fever, combo), 3);
        }

        // An owned hero's permanent passive of no class and no element reaches each hero of a
        // team of two once, not once for every team member.
        [Fact]
        public void PermanentPassive_ReachesEachTeamHeroOnce()
        {
            using (HallStart.ToHall())
            {
                Dorvimex.Game.Entity.PlayerData player = DataManager.Instance.GetPlayerData;
                new Dorvimex.Game.Entity.GainHeroGOP(1).execute(player);
                new Dorvimex.Game.Entity.GainHeroGOP(2).execute(player);
                Tables.Table<Dorvimex.Game.Entity.PassiveHeroSkillExcelEntity, int>(new Dorvimex.Game.Entity.PassiveHeroSkillExcelEntity
                    { id = 9001, classType = AttributeType.None, elementType = ElementType.Normal, attributeType = AttributeType.Life, baseValue = 10, isPermanentPassive = true });
                player.heroDictionary[1].skillDict[9001] = new Dorvimex.Game.Entity.HeroSkillDBEntity
                    { skillId = 9001, level = 1, excelData = new Dorvimex.Game.Entity.HeroSkillExcelEntity { id = 9001, isPassive = true } };
                new GameObject("Battle").AddComponent<BattleContorller>(); // the units' model size
                List<BattleUnitController> team = new[] { 1, 2 }.Select(id =>
                {
                    BattleUnitController unit = new GameObject("Hero").AddComponent<BattleUnitController>();
                    unit.unitInitialzie(new BattleUnitData(player.heroDictionary[id], new Dorvimex.Game.Entity.SingleHeroFightData(), false));
                    return unit;
                }).ToList();

                PassiveHeroSkillController.applyPassive(team);
                Assert.All(team, unit => Assert.Single(unit.Unit.Data.passiveSkillAgentList));
            }
        }

        // Fire > Nature > Water > Fire; Light and Darkness beat each other and resist their own kind.
        [Theory]
        [InlineData(ElementType.Fire, ElementType.Nature, 1.5)]
        [InlineData(ElementType.Fire, ElementType.Water, 0.75)]
        [InlineData(ElementType.Water, ElementType.Fire, 1.5)]
        [InlineData(ElementType.Nature, ElementType.Fire, 0.75)]
        [InlineData(ElementType.Light, ElementType.Light, 0.75)]
        [InlineData(ElementType.Darkness, ElementType.Light, 1.5)]
        [InlineData(ElementType.Nature, ElementType.Light, 1)]
        [InlineData(ElementType.Normal, ElementType.Fire, 1)]
        public void ElementRatio_RestrainsAndResists(ElementType attacker, ElementType defender, double expected)
        {
            Host.Reset();
            TableSetup.SetParams("ELEMENT_RESTRAINT_RATIO,1.5", "ELEMENT_RESIST_RATIO,0.75");
            BattleUnitController unit = new GameObject("Unit").AddComponent<BattleUnitController>();
            Assert.Equal(expected, unit.GetElementRatio(attacker, defender), 3);
        }
    }
}
