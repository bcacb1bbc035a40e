/*
 * Drives the running city through rules the screens depend on: when the rate-us window asks, what
 * skipping the tutorial saves, how commands queued during a batch reach the server, and which
 * error windows an outdated client, a desync or missing internet bring up. The tests call the same
 * controller and window methods the game uses, then advance the engine with EngineLoop.RunUntil
 * until a window shows, the city restarts or a step budget runs out. EnterCityAt reloads the city
 * at a chosen match-3 level and reports whether the rate-us window came up on arrival.
 */
using System.IO;
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Bl.Versions;
using Notifications;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static JaltaBex.Tests.Screens.ScreensJobTests;

namespace JaltaBex.Tests.Screens
{
    /// <summary>The rules and error paths the screens rest on, in the running city.</summary>
    public class ScreensRuleTests : CityTestBase
    {
        /// <summary>
        /// Sets the match-3 level, switches alley to alley, waits for the new city and returns
        /// whether the rate-us window is showing there.
        /// </summary>
        private static bool EnterCityAt(int level)
        {
            SetMatch3Level(level);
            // Captured before the change so the wait can tell the new city controller from the old
            // one; otherwise CityStarted could hold before any reload happened.
            var city = Object.FindObjectOfType<CitySceneController>();
            GlobalsController.Instance.sceneChangerController.AlleyToAlley();
            Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<CitySceneController>() != city && global::Start.Boot.CityStarted(), 1000));
            return WindowsStorage.IsShowing<WindowRateUsController>();
        }

        [Fact]
        public void RateUsLaterAsksEveryTenLevelsOncePerLevelAndNeverStops()
        {
            // Trace: 30 asks and is put off; 30 again stays quiet because that level already
            // asked; 35 is between ten-level steps; 40 asks again.
            Assert.True(EnterCityAt(30));
            Object.FindObjectOfType<WindowRateUsController>().ClickReminingLater();
            Assert.False(EnterCityAt(30));
            Assert.False(EnterCityAt(35));
            Assert.True(EnterCityAt(40));

            // Refusing stores Never under RateUsStatus, and level 50 then stays quiet even though
            // it is a ten-level step.
            Object.FindObjectOfType<WindowRateUsController>().ClickNo();
            Assert.Equal((int)RateUsStates.Never, PlayerPrefs.GetInt("RateUsStatus"));
            Assert.False(EnterCityAt(50));
        }

        [Fact]
        public void SkippingTheTutorialSavesEveryStepAndTheIntroStaysAway()
        {
            Object.FindObjectOfType<WindowIntro>().SkipTutorial();
            Assert.True(TutorialController.IsComplete);
            // The saved JSON holds the GoToAlley step name, so later steps are written as well as
            // the first.
            var saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "tutorialData.json"));
            Assert.Contains(TutorialStepNames.GoToAlley, saved);

            EnterCityAt(1);
            Assert.Null(Object.FindObjectOfType<WindowIntro>());
            Assert.False(TutorialController.IsShowing);
        }

        [Fact]
        public void NothingToWaitForSchedulesNoReminder()
        {
            // With nothing pending, going to the background schedules no notification.
            Application.GoToBackground();
            Assert.Empty(NotificationManager.Scheduled);
        }

        [Fact]
        public void CommandsQueuedWhileABatchIsInFlightGoByThemselvesOnceItLands()
        {
            Give(JaltaBex.Shared.StaticData.Types.StaticObjects.Gold, 100000);
            // Three commands a round: the tenth sends a batch, and the rounds after it are queued while it is in flight.
            for (int i = 0; i < 8; i++)
            {
                Player.Match3.StartGame();
                Player.Match3.WasteLive();
                Player.Match3.SetFullLives(Player.Steward);
            }
            // Counting only SetFullLives ends the wait once all eight rounds, including those held
            // back during the batch, have reached the server; otherwise it times out after 600
            // steps.
            Assert.True(EngineLoop.RunUntil(() => Server.ReceivedCommands.Count(c => c.Name == JaltaBex.Shared.Dto.Commands.CommandNames.Match3SetFullLives) == 8, 600));
        }

        [Fact]
        public void AnOutdatedClientIsAskedToUpdateAndOkOpensTheStore()
        {
            // Kept so the finally block restores it even when an assertion throws.
            var version = VersionManager.ClientVersion;
            VersionManager.ClientVersion = new SimpleVersion("1.400");
            try
            {
                Player.Match3.StartGame();
                // Forces the queued StartGame out now instead of waiting for a batch, so the
                // server answers within the wait.
                GameManager.Instance.commandManager.BulkCommandForce(null);
                Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowErrorUpdateAppController>, 3000));
            }
            finally { VersionManager.ClientVersion = version; }

            Object.FindObjectOfType<WindowErrorUpdateAppController>().OnClickOk();
            Assert.StartsWith("market://details?id=", Application.OpenedUrls.Last());
        }

        [Fact]
        public void ADesyncAsksToReloadAndOkQuits()
        {
            GlobalsController.Instance.sceneChangerController.DesynchReloadApp();
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowErrorReloadAppController>, 1000));
            Object.FindObjectOfType<WindowErrorReloadAppController>().OnClickOk();
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void ATipWaitsWhileThePlayerIsOffTheMainScreen()
        {
            var tips = Object.FindObjectOfType<TipsController>();
            // The condition never holds, so RunUntil only advances the loop by 181 * 30 steps and
            // its result is ignored.
            tips.OutMainScreen();
            EngineLoop.RunUntil(() => false, 181 * 30);
            Assert.False(WindowsStorage.IsShowing<WindowTipController>());

            tips.ToMainScreen();
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowTipController>, 60));
        }
    }

    /// <summary>
    /// Sign-in with the server running but no network must stop at the internet window and go on
    /// from its retry button.
    /// </summary>
    public class SignInErrorTests : ServerTestBase
    {
        [Fact]
        public void NoInternetAtSignInWaitsForRetryThenGoesOn()
        {
            Server.Start();
            BootToMainMenu();
            Application.internetReachability = NetworkReachability.NotReachable;
            global::Start.Boot.TapPlay();
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowErrorInternetUnavailableController>, 300));
            // Extra steps after the window appears show that the server got nothing meanwhile: no
            // player was created.
            EngineLoop.RunUntil(() => false, 30);
            Assert.Empty(Server.PlayerIds);

            // Reachability is restored before Retry so the second attempt can sign in and start
            // the city.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Object.FindObjectOfType<WindowErrorInternetUnavailableController>().OnRetryClick();
            Assert.True(EngineLoop.RunUntil(global::Start.Boot.CityStarted, 3000));
        }
    }
}
