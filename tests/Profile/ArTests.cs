/*
 * Drives the AR job from the city. The AR button opens the window or goes straight to the AR
 * scene. Catching and taking the catch pays gold and returns to the city, where the tests read the
 * wallet and the pending reward. The gold checks move from 1000 to 1100 when a catch is paid.
 */
using JaltaBex.Client;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace JaltaBex.Tests.ProfileJobs
{
    public class ArTests : CityTestBase
    {
        /// <summary>
        /// Scene name alone is not enough; the reward controller must also exist before the scene
        /// counts as entered.
        /// </summary>
        private static bool InArScene() => SceneManager.GetActiveScene().name == "ARScene" && Object.FindObjectOfType<ArRewardController>() != null;

        private static WindowARController OpenArWindow()
        {
            Object.FindObjectOfType<NavigateButtonsController>().ARClick();
            var window = Object.FindObjectOfType<WindowARController>();
            // Waits until the window has settled: the free button or the timer panel is hidden, or
            // a pending reward has already opened the AR scene.
            Assert.True(EngineLoop.RunUntil(() => !window.FreeButton.activeSelf || !window.TimerPanel.activeSelf || InArScene(), 300));
            return window;
        }

        private void TakeTheCatch()
        {
            Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<WindowCatchAllController>() != null, 300));
            Object.FindObjectOfType<WindowCatchAllController>().ClickTake();
            // Taking the catch ends in the city, which later steps need before they can press AR
            // again.
            Assert.True(EngineLoop.RunUntil(Boot.CityStarted, 3000));
        }

        [Fact]
        public void FreeTryShowsTheCreatureAndTakingTheCatchPaysAndReturnsToTheAlley()
        {
            var window = OpenArWindow();
            Assert.True(window.FreeButton.activeSelf);
            window.GoToAr();
            Assert.True(EngineLoop.RunUntil(InArScene, 600));
            // The first try's creature comes from its own bundle, ar/char1.
            Assert.Equal(ArRewardType.Char1, Object.FindObjectOfType<ArRewardController>().Type);

            TakeTheCatch();
            // 1000 before, plus 100 for the catch.
            Assert.Equal(1100, Player.Wallet.Gold);
            Assert.Null(Player.AugmentedReality.Reward);
        }

        [Fact]
        public void BlurredPhotoLeavesTheRewardPendingUntilTheCreatureIsCaught()
        {
            // Pretends a camera and gyroscope exist, so the camera view and its depth-of-field
            // check are used.
            VideoCamera.Available = true;
            SystemInfo.supportsGyroscope = true;
            OpenArWindow().GoToAr();
            Assert.True(EngineLoop.RunUntil(InArScene, 600));
            // Nothing is in the camera's focus, so the view blurs and the photo is refused.
            Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<DepthOfFieldController>().Progress < 0.65f, 300));
            Object.FindObjectOfType<AugmentedRealityMain>().Catch();
            Assert.True(EngineLoop.RunUntil(Boot.CityStarted, 3000));
            // The refused photo paid nothing.
            Assert.Equal(1000, Player.Wallet.Gold);

            // The server keeps the reward: the AR button goes straight back to the scene with it.
            OpenArWindow();
            Assert.True(EngineLoop.RunUntil(InArScene, 600));
            // This time the creature is caught directly in the scene, and then taken.
            Object.FindObjectOfType<ArRewardController>().Catch();
            TakeTheCatch();
            Assert.Equal(1100, Player.Wallet.Gold);
        }

        [Fact]
        public void TryDuringTheCooldownShowsTheTimerAndIsRefusedWithoutCost()
        {
            OpenArWindow().GoToAr();
            Assert.True(EngineLoop.RunUntil(InArScene, 600));
            TakeTheCatch();

            var window = OpenArWindow();
            // After the paid catch the free try is on cooldown, so the timer shows instead.
            Assert.False(window.FreeButton.activeSelf);
            Assert.True(window.TimerPanel.activeSelf);
            window.GoToArGold();
            // The gold try is refused: the window closes, the scene stays the city, and the wallet
            // stays at 1100.
            Assert.True(EngineLoop.RunUntil(() => !WindowsStorage.IsShowing<WindowARController>(), 300));
            EngineLoop.RunUntil(() => false, 30);
            Assert.Equal("CityScene", SceneManager.GetActiveScene().name);
            Assert.Equal(1100, Player.Wallet.Gold);
        }
    }
}
