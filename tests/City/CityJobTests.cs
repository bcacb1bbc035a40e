using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Commands;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace JaltaBex.Tests.City
{
    /// <summary>
    /// The alley jobs from their entries in the running city: build a slot, feed a character, finish
    /// the alley, move between hills and alleys; each command reaches the server in a BulkCommand.
    /// </summary>
    public class CityJobTests : AlleyTestBase
    {
        [Fact]
        public void Building_a_slot_pays_its_stars_shows_the_option_and_reaches_the_server()
        {
            // The open hill's button shows in the started city; a tap on it opens the upgrade window.
            WinStars(3);

            Build(1, 0);

            Assert.Equal(3, Player.Wallet.Stars);
            Assert.Equal("Park1Alley1Hill1Slot1_Char1", Hill(0).Slots[0].CurrentOption);
            Assert.Equal("Park1Alley1Hill1Slot1_Char1", SlotView(1, 1).CurrentOption);
            SendCommands();
            var args = Received<ChangeSlotStageArgs>(CommandNames.ChangeSlotStage);
            Assert.Equal(("Park1Alley1Hill1", 1, 0), (args.HillId, args.Number, args.OptionIndex));
            Assert.Empty(Exceptions);
        }

        [Fact]
        public void Feeding_a_hungry_character_collects_its_coins_and_reaches_the_server()
        {
            WinStars(1);
            Build(1, 0);
            var slot = Hill(0).Slots[0];
            PassTime(181);
            Assert.True(EngineLoop.RunUntil(() => slot.IsHungry, 60));
            var gold = Player.Wallet.Gold;

            SlotView(1, 1).OnPointerClick(null);

            Assert.False(slot.IsHungry);
            Assert.True(EngineLoop.RunUntil(() => !slot.HasReward, 100));
            Assert.Equal(gold + 10, Player.Wallet.Gold);
            SendCommands();
            Assert.Equal(1, Received<HillSlotArgs>(CommandNames.FeedUpCharacter).Number);
            Assert.Equal("Park1Alley1Hill1", Received<HillSlotArgs>(CommandNames.PickReward).HillId);
            Assert.Empty(Exceptions);
        }

        [Fact]
        public void Finishing_the_alley_breaks_the_pinata_and_pays_its_reward()
        {
            // The pinata shows only once the alley is complete.
            Assert.False(Alley.Pinata.transform.Find("container").gameObject.activeSelf);
            WinStars(15);
            for (var i = 0; i < 5; i++) Build(1, 0);
            // The first hill's end popup; a tap scrolls on to the next hill.
            Object.FindObjectOfType<WindowAlleyCompleteAnimController>().OnClick();
            EngineLoop.Frame();
            for (var i = 0; i < 4; i++) Build(0, 0);
            var (gold, cp) = (Player.Wallet.Gold, Player.Wallet.Cp);

            BreakPinata();
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowAlleyCompleteController>, 100));

            Assert.True(BlAlley(0).IsRewardTaked);
            Assert.Equal((gold + 100, cp + 1), (Player.Wallet.Gold, Player.Wallet.Cp));
            SendCommands();
            Assert.Equal("Park1Alley1", Received<AlleyTakeRewardArgs>(CommandNames.AlleyTakeReward).AlleyId);
            Assert.Equal(9, Server.ReceivedCommands.Count(c => c.Name == CommandNames.ChangeSlotStage));
            Assert.Empty(Exceptions);
        }

        [Fact]
        public void Dragging_moves_between_hills_and_the_parks_window_between_alleys()
        {
            var scroller = Alley.scroller;
            var dragger = Object.FindObjectOfType<DraggerController>();
            Drag(dragger, -40);
            Assert.True(EngineLoop.RunUntil(() => scroller.progressY == 1, 100));
            EngineLoop.Frame();
            // On the locked second hill no hill button shows.
            Assert.False(Alley.hills[0].HillButton.button.activeInHierarchy || Alley.hills[1].HillButton.button.activeInHierarchy);
            Drag(dragger, 40);
            Assert.True(EngineLoop.RunUntil(() => scroller.progressY == 2 && Alley.hills[1].HillButton.button.activeInHierarchy, 100));

            // The second alley opens once the first is completed.
            WinStars(15);
            CompleteInBl(BlAlley(0));
            GoToAlley(1);
            Assert.True(EngineLoop.RunUntil(() => ShowsAlley("Park1Alley2Hill1"), 1000));
            Assert.Equal("Park1Alley2", GameManager.Instance.parkLocationViewer.currentAlley.Id);
            GoToAlley(0);
            Assert.True(EngineLoop.RunUntil(() => ShowsAlley("Park1Alley1Hill2"), 1000));
            Assert.Empty(Exceptions);
        }
    }
}
