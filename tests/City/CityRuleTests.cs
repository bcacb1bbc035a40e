/*
 * Checks the rules behind the alley jobs through the same player entries, starting from the
 * running city with the tutorial skipped. One test builds without enough stars and another taps a
 * character that is not hungry. A third finishes an alley without taking its reward and enters it
 * again, and a fourth taps a locked alley in the parks window. Each test reads the outcome from
 * the player's wallet and slots, from the windows shown, and from the commands the server received
 * after a forced send.
 */
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Commands;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace JaltaBex.Tests.City
{
    /// <summary>The rules the alley jobs rest on, from the same entries.</summary>
    public class CityRuleTests : AlleyTestBase
    {
        /// <summary>
        /// Looked up again on every use, so it always finds the controller of the scene loaded now.
        /// </summary>
        private static QuestManagerController Quest => Object.FindObjectOfType<QuestManagerController>();

        /// <summary>The quest character opens the upgrade window on the current hill; closing it shows the character's hint.</summary>
        private static bool QuestHintAfterWindow()
        {
            Quest.OnClickCharacter();
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowUpgradeSlotController>, 100));
            // The frame that follows lets the closed window go before the hint icon is read.
            Object.FindObjectOfType<WindowUpgradeSlotController>().Close(false);
            EngineLoop.Frame();
            return Quest.NotificationIcon.activeSelf;
        }

        [Fact]
        public void Short_of_stars_nothing_is_built_the_window_says_so_and_the_quest_hint_follows_the_stars()
        {
            // No stars have been won yet, so the hint stays off.
            Assert.False(QuestHintAfterWindow());

            Quest.OnClickCharacter();
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowUpgradeSlotController>, 100));
            // Option 0 costs stars the player does not have, so the no-money window opens instead
            // of a build.
            PickAndPay(0);

            var noMoney = Object.FindObjectOfType<WindowNoMoneyController>();
            Assert.Equal(LocaleManager.InstanceGetString("no_stars.desc"), noMoney.DescText.text);
            // Stage 0 means the slot was left unbuilt.
            Assert.Equal(0, Hill(0).Slots[0].CurrentStageIndex);
            // The forced send returns every command the server received, and no slot change is
            // among them.
            Assert.DoesNotContain(CommandNames.ChangeSlotStage, SendCommands());
            Object.FindObjectOfType<WindowUpgradeSlotController>().Close(false);
            noMoney.Close(false);
            // Both closed windows go at this frame's end, before the quest character is tapped
            // again.
            EngineLoop.Frame();

            // After a won level brings stars, the same steps leave the hint on.
            WinStars(1);
            Assert.True(QuestHintAfterWindow());
            Assert.Empty(Exceptions);
        }

        [Fact]
        public void A_character_that_is_not_hungry_is_not_fed()
        {
            WinStars(1);
            // No game time passes after the build, so the new character cannot be hungry yet.
            Build(1, 0);
            var gold = Player.Wallet.Gold;

            SlotView(1, 1).OnPointerClick(null);
            // The condition never holds, so this runs exactly 30 frames and leaves time for any
            // reward to appear.
            EngineLoop.RunUntil(() => false, 30);

            Assert.False(Hill(0).Slots[0].HasReward);
            Assert.Equal(gold, Player.Wallet.Gold);
            var sent = SendCommands();
            Assert.Contains(CommandNames.ChangeSlotStage, sent);
            Assert.DoesNotContain(CommandNames.FeedUpCharacter, sent);
        }

        [Fact]
        public void A_finished_alley_whose_reward_is_not_taken_replays_the_pinata_on_entry_until_taken()
        {
            WinStars(15);
            // The alley is completed only in the game logic, so no piñata has been broken yet.
            CompleteInBl(BlAlley(0));
            GlobalsController.Instance.sceneChangerController.AlleyToAlley();
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowAlleyCompleteAnimController>, 1000));

            BreakPinata();
            Assert.True(EngineLoop.RunUntil(() => BlAlley(0).IsRewardTaked, 100));

            // On the next entry the gate window marks the scene change, and once the city starts
            // no end animation is shown.
            GlobalsController.Instance.sceneChangerController.AlleyToAlley();
            Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<WindowGateController>() != null, 100));
            Assert.True(EngineLoop.RunUntil(() => global::Start.Boot.CityStarted(), 1000));
            Assert.False(WindowsStorage.IsShowing<WindowAlleyCompleteAnimController>());
        }

        [Fact]
        public void In_the_parks_window_a_locked_alley_shows_a_hint_and_the_shown_alley_only_closes_it()
        {
            // Alley 1 stays locked while alley 0 is unfinished, so the tap only raises a tooltip
            // and the parks window stays open.
            GoToAlley(1);
            Assert.NotNull(Object.FindObjectOfType<ToolTipController>());
            Assert.True(WindowsStorage.IsShowing<WindowParksController>());
            Object.FindObjectOfType<WindowParksController>().ParksContainer.GetComponentsInChildren<AlleyPanelItemController>()[0].OnPointerClick(null);
            // Thirty frames pass whatever happens, since the condition never holds.
            EngineLoop.RunUntil(() => false, 30);

            Assert.False(WindowsStorage.IsShowing<WindowParksController>());
            // No gate window means no scene change took place, because the chosen alley is already
            // the one shown.
            Assert.Null(Object.FindObjectOfType<WindowGateController>());
            Assert.Equal("Park1Alley1", GameManager.Instance.parkLocationViewer.currentAlley.Id);
            Assert.Empty(Exceptions);
        }
    }
}
