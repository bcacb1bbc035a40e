using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Commands;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

namespace JaltaBex.Tests.City
{
    /// <summary>The running city (the tutorial passed unless asked otherwise), and the alley screen's entries as a player uses them.</summary>
    public abstract class AlleyTestBase : CityTestBase
    {
        protected AlleyTestBase(bool skipTutorial = true)
        {
            if (skipTutorial) TutorialController.Skip();
            EngineLoop.Frame();
        }

        protected static AlleyController Alley => Object.FindObjectOfType<AlleyController>();

        protected static JaltaBex.Shared.Bl.Alley BlAlley(int index) => Player.ParkManager.Current.Alleys[index];

        protected static JaltaBex.Shared.Bl.Hill Hill(int index) => BlAlley(0).Hills[index];

        /// <summary>A match-3 win with a star bonus (level 1 also gives 100 gold and a star).</summary>
        protected static void WinStars(int stars)
        {
            Player.Match3.StartGame();
            Player.Match3.Win(Player.Steward, stars.Stars());
        }

        protected static void CompleteInBl(JaltaBex.Shared.Bl.Alley alley)
        {
            while (!alley.IsCompleted) alley.CurrentHill.CurrentSlot.ChangeStage(0, Player.Steward);
        }

        /// <summary>The alley's end popup is tapped, the piñata broken and its reward taken.</summary>
        protected static void BreakPinata()
        {
            Object.FindObjectOfType<WindowAlleyCompleteAnimController>().OnClick();
            for (var i = 0; i < 9; i++) Alley.Pinata.OnPointerClick(null);
            Object.FindObjectOfType<WindowAlleyRewardController>().OnClickButton();
        }

        /// <summary>The arguments of the last command of that name the server received.</summary>
        protected T Received<T>(CommandNames name) where T : CommandArgs =>
            Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Server.ReceivedCommands.Last(c => c.Name == name).Data);

        /// <summary>The game clock moves on, as a new server time sets it.</summary>
        protected static void PassTime(int seconds)
        {
            var timer = GameManager.Instance.gameTimer;
            GameManager.Instance.InitTimer(timer.currentDateTime.AddSeconds(seconds), timer.timeSpeed);
        }

        /// <summary>An option of the open upgrade window is tapped (its toggle turns on), then the price button.</summary>
        protected static WindowUpgradeSlotController PickAndPay(int option)
        {
            var window = Object.FindObjectOfType<WindowUpgradeSlotController>();
            Tap(window.ContentSlots.GetComponentsInChildren<SlotStageItem>()[option].ToggleButton.gameObject);
            Tap(window.PriceButton.gameObject);
            return window;
        }

        /// <summary>A tap on the hill button at a scroll place opens the upgrade window; an option is bought.</summary>
        protected static void Build(int place, int option)
        {
            // A window closed the frame before goes at the frame's end.
            EngineLoop.Frame();
            Assert.True(EngineLoop.RunUntil(() => Alley.hills[place].HillButton.button.activeInHierarchy, 150));
            Tap(Alley.hills[place].HillButton.button);
            Assert.True(WindowsStorage.IsShowing<WindowUpgradeSlotController>());
            PickAndPay(option);
            EngineLoop.Frame();
        }

        protected static Slot SlotView(int place, int number) =>
            Alley.hills[place].HillController.GetComponentsInChildren<Slot>().Single(s => s.Number == number);

        protected static void Drag(DraggerController dragger, float dy)
        {
            dragger.OnBeginDrag(new PointerEventData(null) { clickTime = Time.realtimeSinceStartup });
            EngineLoop.Frame();
            dragger.OnDrag(new PointerEventData(null) { delta = new Vector2(0, dy) });
            EngineLoop.Frame();
            dragger.OnEndDrag(new PointerEventData(null) { delta = new Vector2(0, dy / 5) });
        }

        /// <summary>The navigation's parks window, then a tap on an alley item of the park.</summary>
        protected static void GoToAlley(int index)
        {
            GlobalsCityController.Instance.NavigateButtonsController.GoToTreeClick();
            Object.FindObjectOfType<WindowParksController>().ParksContainer.GetComponentsInChildren<AlleyPanelItemController>()[index].OnPointerClick(null);
        }

        protected static bool ShowsAlley(string firstHillId) =>
            global::Start.Boot.CityStarted() && Alley != null && Alley.hills[0].Hill?.Id == firstHillId;
    }
}
