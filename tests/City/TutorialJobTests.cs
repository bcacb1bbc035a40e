/*
 * Plays a new player's whole tutorial, from the intro to the choice of the next alley, in one
 * test. Each step is passed by a tap on the control the tutorial window points at. The test goes
 * from the first match-3 win through building the first slot and choosing its option again at the
 * second stage. It then chooses and buys a match-3 bonus, catches a character in AR, and finishes
 * the alley by breaking the piñata. Progress is checked along the way through the saved tutorial
 * file, the completed step names and the player's own data.
 */
using System.IO;
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Commands;
using JaltaBex.Shared.StaticData.Types;
using Start;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace JaltaBex.Tests.City
{
    /// <summary>A new player's tutorial, each step passed by a tap on the control it is shown on.</summary>
    public class TutorialJobTests : AlleyTestBase
    {
        /// <summary>
        /// Passing false keeps the tutorial running, so every step appears as it would for a new
        /// player.
        /// </summary>
        public TutorialJobTests() : base(skipTutorial: false)
        {
        }

        /// <summary>The player taps the control that the shown step points at, once the tutorial has raised it.</summary>
        private static void TapStep(TutorialButtonTypes type)
        {
            TutorialWindow window = null;
            // The step's button type has to match and a tutorial window with a button has to
            // exist, and the lambda keeps that window for the tap. The type name is the failure
            // message when 3000 frames pass without it.
            Assert.True(EngineLoop.RunUntil(() => TutorialController.CurrentStepButtonType == type
                                                  && (window = Object.FindObjectOfType<TutorialWindow>())?.Button != null, 3000), type.ToString());
            EngineLoop.Frame();
            Tap(window.Button.gameObject);
        }

        [Fact]
        public void A_new_player_is_led_by_taps_from_the_intro_to_the_tutorials_end()
        {
            Object.FindObjectOfType<WindowIntro>().Close();
            // Closing the intro saves the step to a file in the persistent data folder, which
            // EngineTestBase makes new for each test.
            Assert.Contains(TutorialStepNames.Intro, File.ReadAllText(Path.Combine(Application.persistentDataPath, "tutorialData.json")));

            // The first match-3 level, then the first slot.
            TapStep(TutorialButtonTypes.OpenStartMatch3Window);
            TapStep(TutorialButtonTypes.PlayMatch3);
            var controller = GlobalsController.Instance.Match3Controller;
            // The bridge's game has to hold a loaded level before a swap can be made on its board.
            Assert.True(EngineLoop.RunUntil(() => controller.Game is Math3Bridge.Match3Game g && g.level != null, 3000));
            // This single swap of the cells at (2,1) and (2,2) is expected to win the level, which
            // the next line waits for.
            Match3.Match3BoardTests.Swap(((Math3Bridge.Match3Game)controller.Game).level, 2, 1, 2, 2);
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowWinMatch3Controller>, 3000));
            Object.FindObjectOfType<WindowWinMatch3Controller>().NextClick();
            // The win moves the player on to level 2.
            Assert.Equal(2, Player.Match3.Level);
            TapStep(TutorialButtonTypes.OpenHillSlotsWindow);
            TapStep(TutorialButtonTypes.ChooseHillSlot);
            TapStep(TutorialButtonTypes.BuildHillSlot);
            Assert.True(TutorialController.IsStepComplete(TutorialStepNames.BuildSlotFirstTime));
            Assert.Equal(1, Hill(0).Slots[0].CurrentStageIndex);
            Assert.Contains(CommandNames.ChangeSlotStage, SendCommands());

            // The slot's option is chosen again at its second stage; the next slot's character is shown.
            Give(StaticObjects.Stars, 15);
            // The stars and gold are given so that the builds that follow can be paid for.
            Give(StaticObjects.Gold, 1900);
            Build(1, 0);
            EngineLoop.Frame();
            // A second tap on the hill button brings up the tutorial's step to choose the slot
            // again.
            Tap(Alley.hills[1].HillButton.button);
            TapStep(TutorialButtonTypes.ChooseHillSlot);
            // The price button is tapped directly, because the tutorial raises no step on it here.
            Tap(Object.FindObjectOfType<WindowUpgradeSlotController>().PriceButton.gameObject);
            Assert.True(TutorialController.IsStepComplete(TutorialStepNames.ChooseSlotSecondTime));
            Build(1, 0);
            // A step of type Empty points at no control, so the step's own window object is tapped
            // to go on.
            Assert.True(EngineLoop.RunUntil(() => TutorialController.CurrentStepButtonType == TutorialButtonTypes.Empty, 100));
            Tap(Object.FindObjectOfType<TutorialWindow>().transform.Find("window").gameObject);

            // A bonus is chosen in the start window and another bought; then AR.
            Tap(Object.FindObjectOfType<NavigateButtonsController>().transform.Find("Match3Button").gameObject);
            TapStep(TutorialButtonTypes.ChooseMatch3Bonus);
            // The bonus picked is the first one the player holds none of.
            Tap(Object.FindObjectOfType<WindowStartMatch3Controller>().GetComponentsInChildren<BonusPackAmountController>().First(b => b.GetBonusPack().Amount == 0).gameObject);
            TapStep(TutorialButtonTypes.BuyMatch3Bonus);
            // Buying the bonus leaves the player with three spider packs.
            Assert.Equal(3, Player.Match3.BonusPacks.First(p => p.ObjectId == "pack_spider").Amount);
            TapStep(TutorialButtonTypes.OpenAr);
            Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<WindowCatchAllController>() != null, 1000));
            Object.FindObjectOfType<WindowCatchAllController>().ClickTake();
            // Taking the caught character leads back to the city, which is waited for before the
            // step is checked.
            Assert.True(EngineLoop.RunUntil(Boot.CityStarted, 3000));
            Assert.True(TutorialController.IsStepComplete(TutorialStepNames.ArFindCharacter));

            // The alley is finished, the pinata broken and its reward taken, then the next alley chosen.
            Build(1, 0);
            // The first hill's end popup is tapped, and the remaining four builds are made on the
            // next hill.
            Object.FindObjectOfType<WindowAlleyCompleteAnimController>().OnClick();
            for (var i = 0; i < 4; i++) Build(0, 0);
            // The tap on the piñata's step is the first hit, and the loop adds eight more, nine
            // hits in all.
            TapStep(TutorialButtonTypes.DestroyPinata);
            for (var i = 1; i < 9; i++) Tap(Alley.Pinata.gameObject);
            TapStep(TutorialButtonTypes.TakePinataReward);
            Assert.True(EngineLoop.RunUntil(() => BlAlley(0).IsRewardTaked, 300));
            TapStep(TutorialButtonTypes.OpenParksWindow);
            TapStep(TutorialButtonTypes.ChooseAlley);
            Assert.True(TutorialController.IsComplete);
            // Choosing the alley completes the tutorial, and the city then shows the second
            // alley's first hill.
            Assert.True(EngineLoop.RunUntil(() => ShowsAlley("Park1Alley2Hill1"), 3000));
            Assert.Empty(Exceptions);
        }
    }
}
