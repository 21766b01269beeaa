using Xunit;

namespace Game.Tests
{
    [Collection("GameSingletons")]
    public class PlacedBehaviourTests
    {
        /// <summary>
        /// Online, a hero's rank-up (its slots equipped, then the confirmed RankUp) shows the
        /// detail's rank-up effect, on whose animator's entry state the Player places
        /// RankUpAnimationExitState: it ends the effect with the rank-up pop-up.
        /// </summary>
        [Fact]
        public void HeroRankUp_TheEffectsPlacedBehaviourShowsTheRankUpPopUp()
        {
            using (HallStart.ToHall(online: true))
            {
                UI_MainPagePanel.Instance.OnClickHeroList();
                Assert.True(Player.Program.RunUntil(() => HeroJobTests.Rows<HeroListPanel_SummonedSItem>() == 3, 5));
                Player.Program.Tap("HeroListPanel_SummonedSItem#1");
                Player.Program.Tap("UI_HeroDetailPanel.EquipAll_OnClick");
                Player.Program.Tap("UI_YesOrNoPopUp.Confirm_OnClick");
                Player.Program.Tap("UI_HeroDetailPanel.RankUp_OnClick");
                Player.Program.Tap("UI_YesOrNoPopUp.Confirm_OnClick");

                Assert.True(Player.Program.RunUntil(() => UI_HeroRankUpPopUp.Instance.m_isShow, 5));
                Assert.False(UI_HeroDetailPanel.Instance.rankUpEffectArea.activeSelf);
            }
        }
    }
}
