/*
 * Walks through the garden from the running city. A test gives seeds and enters through the
 * navigation's garden button, then taps slots to plant, grow, water and collect. It checks each
 * slot's phase, the player's wallet and the plant drawn under the slot. It also switches between
 * gardens, leaves and comes back to see every slot drawn from its phase, and compares the garden
 * commands the server received in order.
 */
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Commands;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData.Types;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace JaltaBex.Tests.Garden
{
    public class GardenTests : CityTestBase
    {
        /// <summary>
        /// A scene change counts as done once the scene is active and its gate window has gone.
        /// </summary>
        private static bool GateOpenOn(string scene) =>
            SceneManager.GetActiveScene().name == scene && Object.FindObjectOfType<WindowGateController>() == null;

        /// <summary>
        /// Calls the slot's click handler directly, unlike the base class's event-system tap.
        /// </summary>
        private static void Tap(int slot) => Object.FindObjectOfType<GardenSlots>().Slots[slot].OnPointerClick(null);

        private void EnterGarden(int seeds)
        {
            Give(StaticObjects.Seeds, seeds);
            Object.FindObjectOfType<NavigateButtonsController>().GardenClick();
            // Up to 600 frames are allowed for the scene to load.
            Assert.True(EngineLoop.RunUntil(() => GateOpenOn("GardenScene"), 600));
        }

        [Fact]
        public void Plant_grow_water_a_grown_plant_switch_gardens_and_leave()
        {
            EnterGarden(1);
            var garden = Player.Gardener.CurrentGarden;
            var seeds = Player.Wallet.Seeds;

            Tap(0);
            // With a seed in hand, the first tap plants the slot and spends one seed.
            Assert.Equal(GardenSlotPhases.Planted, garden[0].Phase);
            Assert.Equal(seeds - 1, Player.Wallet.Seeds);
            // Flower returns the name of the last object under the slot's flower container, here
            // the sprout's clone.
            Assert.True(EngineLoop.RunUntil(() => Flower(0) == "Plotlet(Clone)", 100));
            // Watering the sprout grows it; its reward is shown and taken, and the plant is drawn grown once the can's clip ends.
            Tap(0);
            // Watering the sprout moves it to Growed, and the shown reward is already taken.
            Assert.Equal(GardenSlotPhases.Growed, garden[0].Phase);
            Assert.True(WindowsStorage.IsShowing<WindowGardenGatherInfo>());
            Assert.False(garden[0].HasReward);
            Assert.True(EngineLoop.RunUntil(() => Flower(0) == garden[0].PlotId + "(Clone)", 100));
            // Once the watering period has passed the grown plant needs water; watering pays the watering reward.
            Assert.True(EngineLoop.RunUntil(() => garden[0].NeedWatering, 30 * 150));
            var gold = Player.Wallet.Gold;
            Tap(0);
            Assert.False(garden[0].NeedWatering);
            // Watering the grown plant pays 200 gold.
            Assert.Equal(gold + 200, Player.Wallet.Gold);

            Object.FindObjectOfType<GardenUiController>().ShowGardensListWindow();
            var items = Object.FindObjectOfType<WindowGardensMenuController>().Content.GetComponentsInChildren<GardenMenuItem>();
            // The gardens list holds three items, and the second one is picked.
            Assert.Equal(3, items.Length);
            items[1].OnPointerClick(null);
            Assert.True(EngineLoop.RunUntil(() => !WindowsStorage.IsShowing<WindowGardensMenuController>(), 100));
            // The garden's first text now shows the second garden's name.
            Assert.Equal("Garden.Garden2", Object.FindObjectOfType<GardenUiController>().GetComponentsInChildren<TMPro.TextMeshProUGUI>().First().text);

            Object.FindObjectOfType<GardenUiController>().ExitToAlley();
            Assert.True(EngineLoop.RunUntil(() => GateOpenOn("CityScene"), 600));
            Assert.Equal(new[] { CommandNames.GardenPlant, CommandNames.GardenGrow, CommandNames.GardenAward, CommandNames.GardenWatering, CommandNames.GardenAward },
                SendCommands().Where(n => n.ToString().StartsWith("Garden")));
            Assert.Empty(Exceptions);
        }
    
        private static string Flower(int slot) =>
            Object.FindObjectOfType<GardenSlots>().Slots[slot].transform.Find("flowerContainer").Cast<Transform>().LastOrDefault()?.name;

        private static bool IconOn(int slot, string icon) =>
            Object.FindObjectOfType<GardenSlots>().Slots[slot].transform.Find(icon).gameObject.activeSelf;

        [Fact]
        public void Slots_open_in_order_planting_takes_a_seed_and_every_phase_is_drawn_on_return()
        {
            EnterGarden(0);
            // Entering with no seeds given still leaves one seed in the wallet, since the player
            // already holds it.
            Assert.Equal(1, Player.Wallet.Seeds);
            var garden = Player.Gardener.CurrentGarden;
            // A locked slot and, once the seed is spent, an open one without a seed ignore the tap.
            Tap(1);
            Assert.Equal(GardenSlotPhases.Empty, garden[1].Phase);
            // The first tap on slot 0 plants it and spends the only seed, so the next tap on slot
            // 1 does nothing.
            Tap(0);
            Tap(1);
            Assert.Equal(GardenSlotPhases.Empty, garden[1].Phase);
            // The second tap on slot 0 grows it, and the seed given next lets slot 1 be planted.
            Tap(0);
            Give(StaticObjects.Seeds, 1);
            Tap(1);
            Assert.Equal(new[] { GardenSlotPhases.Growed, GardenSlotPhases.Planted, GardenSlotPhases.Empty, GardenSlotPhases.Empty },
                garden.Slots.Take(4).Select(s => s.Phase));

            // Back in the garden every slot is drawn from its phase: the next free slot offers planting, the locked one not.
            Object.FindObjectOfType<GardenUiController>().ExitToAlley();
            Assert.True(EngineLoop.RunUntil(() => GateOpenOn("CityScene"), 600));
            EnterGarden(0);
            // Slot 2 is the next free one, so it alone offers planting. Slot 3 stays locked and
            // slot 1 is already planted.
            Assert.True(IconOn(2, "canPlantIcon"));
            Assert.False(IconOn(3, "canPlantIcon"));
            Assert.False(IconOn(1, "canPlantIcon"));
            // Two plantings were made, so the server received two plant commands.
            Assert.Equal(2, SendCommands().Count(n => n == CommandNames.GardenPlant));
            Assert.Empty(Exceptions);
        }
    }
}
