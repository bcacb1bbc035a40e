/*
 * Runs one test per screen or background job, each started from the city the way a player or the
 * system reaches it. They cover settings, the rate-us prompt, the reminders scheduled when the app
 * goes to the background, and the error window when the server is gone. They also cover the tip
 * timer, the partner window, the on-device log viewer and the Match3Lite capture tool.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Commands;
using Notifications;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace JaltaBex.Tests.Screens
{
    /// <summary>One test a job, each from the entry the running city joins it by.</summary>
    public class ScreensJobTests : CityTestBase
    {
        /// <summary>
        /// Reads the private _data field of the player's match-3 object and sets its Level
        /// directly, without sending any command.
        /// </summary>
        internal static void SetMatch3Level(int level) =>
            ((JaltaBex.Shared.Dto.Entity.Match3)typeof(JaltaBex.Shared.Bl.Match3).GetField("_data", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(Player.Match3)).Level = level;

        [Fact]
        public void SettingsShowThePlayerAndKeepTheToggles()
        {
            Player.SetNickname("Hazel");
            Object.FindObjectOfType<SettingsController>().SettingsClick();
            var window = Object.FindObjectOfType<WindowSettingsController>();
            Assert.Equal(Player.Id, window.PlayerId.text);
            Assert.Equal("Hazel", window.PlayerName.text);
            Assert.False(window.MutedMusic.isOn);

            window.MutedMusic.isOn = true;
            window.MusicToggle();
            // Frame lets the close finish before the window is opened again.
            window.Close(false);
            EngineLoop.Frame();

            Object.FindObjectOfType<SettingsController>().SettingsClick();
            window = Object.FindObjectOfType<WindowSettingsController>();
            Assert.True(window.MutedMusic.isOn);
            // Muting the music leaves the sound toggle off.
            Assert.False(window.MutedSound.isOn);
        }

        [Fact]
        public void RateUsShowsAtLevelThirtyAndStoresTheAnswer()
        {
            SetMatch3Level(30);
            // Reloading the alley is what runs the rate-us check at level 30.
            GlobalsController.Instance.sceneChangerController.AlleyToAlley();
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowRateUsController>, 1000));

            Object.FindObjectOfType<WindowRateUsController>().ClickReminingLater();
            // The answer is stored locally in PlayerPrefs.
            Assert.Equal((int)RateUsStates.Later, PlayerPrefs.GetInt("RateUsStatus"));
        }

        [Fact]
        public void GoingToTheBackgroundSendsTheQueuedCommandsAndSchedulesTheRemindersThatResumeDrops()
        {
            // A try of AR, a lost life, a built character and a planted seed each leave a wait.
            var header = Object.FindObjectOfType<HeaderPanelController>();
            header.ArClick();
            // The AR try sets a free-try time, the wait behind the AR reminder.
            Assert.True(EngineLoop.RunUntil(() => GameManager.Instance.AugmentManager.AugumentFreeTryTime.HasValue, 1000));
            for (int i = 0; i < 2; i++)
            {
                Player.Match3.StartGame();
                Player.Match3.Win(Player.Steward, null);
            }
            Player.Match3.StartGame();
            // The life lost here sets the wait for the match-3 reminder.
            Player.Match3.WasteLive();
            Player.ParkManager.Current.CurrentAlley.CurrentHill.Slots.First(slot => slot.IsCharachterSlot).ChangeStage(0, Player.Steward);
            Player.Gardener.Plant(Player.Gardener.Gardens[0], 0);

            Application.GoToBackground();
            // The reminders are scheduled in this order, titled by their locale keys.
            Assert.Equal(new[] { "push_ar.title", "push_m3.title", "push_feed.title", "push_watering.title" }.Select(LocaleManager.InstanceGetString),
                NotificationManager.Scheduled.Select(n => n.Title));
            Assert.All(NotificationManager.Scheduled, n => Assert.True(n.DelayInSeconds > 0));
            // Fewer than ten commands since the try of AR: only the focus loss sends them.
            Assert.True(EngineLoop.RunUntil(() => Server.ReceivedCommands.LastOrDefault()?.Name == CommandNames.GardenPlant, 600));

            // Resuming, a pause of false, removes every scheduled reminder.
            EngineLoop.SendToAll("OnApplicationPause", false);
            Assert.Empty(NotificationManager.Scheduled);
        }

        [Fact]
        public void LosingTheServerShowsTheErrorWindowWhoseOkQuits()
        {
            // The server is gone before StartGame queues its command; forcing the bulk send then
            // fails.
            Server.Dispose();
            Player.Match3.StartGame();
            GameManager.Instance.commandManager.BulkCommandForce(null);
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowErrorController>, 3000));

            var window = Object.FindObjectOfType<WindowErrorController>();
            Assert.Equal("The server is currently unavailable", window.descTF.text);
            // Ok requests that the application quit.
            window.OnClickOk();
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void TipShowsAfterThreeMinutesAndATapSchedulesTheNext()
        {
            // The limit is a little over three minutes' worth; after a tap hides the tip, the next
            // must show within the same limit.
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowTipController>, 181 * 30));
            Object.FindObjectOfType<WindowTipController>().OnPointerClick(null);
            EngineLoop.Frame();
            Assert.False(WindowsStorage.IsShowing<WindowTipController>());
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowTipController>, 181 * 30));
        }

        [Fact]
        public void PartnerWindowOpensTheAnimalInfo()
        {
            var header = Object.FindObjectOfType<HeaderPanelController>();
            // Opens the partner window; animal 2's info shows its localized description and an
            // image.
            header.WffClick();
            Object.FindObjectOfType<WindowDortevanController>().AnimalClick(2);

            var info = Object.FindObjectOfType<WindowDortevanInfoController>();
            Assert.Equal(LocaleManager.InstanceGetString("animal2.desc"), info.DescText.text);
            Assert.NotNull(info.AnimalImage.sprite);
            Object.FindObjectOfType<MainCanvasController>().OnDonateClick();
            // The donate button opens the news link from Constants.
            Assert.Equal(Constants.DortevanNewsUrl, Application.OpenedUrls.Last());
        }

        [Fact]
        public void MobileDebuggerShowsTheLogOnEscape()
        {
            MobileDebugger.Initialize();
            Debug.Log("city log line");
            var ui = Object.FindObjectOfType<MobileDebugger>().transform.GetChild(0).GetComponent<MobileDebuggerUI>();
            Assert.Contains("city log line", ui.Text.text);

            // Escape shows the log panel and stops time; a second Escape hides it and restores the
            // time scale to 1.
            Input.PressKey(KeyCode.Escape);
            EngineLoop.Frame();
            Assert.True(ui.gameObject.activeSelf);
            Assert.Equal(0f, Time.timeScale);

            Input.PressKey(KeyCode.Escape);
            Assert.True(EngineLoop.RunUntil(() => !ui.gameObject.activeSelf, 3));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void Match3LiteStartsEachLevelAndCapturesIt()
        {
            // The tool runs on its own, in a new process, over the bundles this client downloaded.
            EngineLoop.Reset();
            ScreenCapture.Captured.Clear();
            var levels = new System.Collections.Generic.List<int>();
            // The tool loads these scenes by name. The list is cleared in finally, so later tests
            // start without them.
            SceneManager.BuildScenes.AddRange(new[] { "BootScene", "MainMenuScene", "EmptyScene", "Match3Scene" });
            try
            {
                var lite = new GameObject("Match3Lite").AddComponent<Match3ControllerLite>();
                // A start of 0 and a maximum of 3 run levels 1 to 3.
                lite.StartLvl = 0;
                lite.Maxlvl = 3;
                Assert.True(EngineLoop.RunUntil(() =>
                {
                    // Records each level number once, as soon as that level is loaded.
                    if (lite.Game is Math3Bridge.Match3Game game && game.level != null && !levels.Contains(game.level.number)) levels.Add(game.level.number);
                    return ScreenCapture.Captured.Count == 3;
                }, 300));
            }
            finally { SceneManager.BuildScenes.Clear(); }

            // One screenshot per level, named by its level number.
            Assert.Equal(new[] { "ScreenShots/1.png", "ScreenShots/2.png", "ScreenShots/3.png" }, ScreenCapture.Captured);
            Assert.Equal(new[] { 1, 2, 3 }, levels);
        }
    }
}
