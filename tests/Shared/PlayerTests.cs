/*
 * Builds a business-logic Player the way the client does: a TimeController fixed at a known
 * instant, the sample static storage, a DTO player at match-3 level 1 with 5 lives, and a
 * CommandRegistrator whose callback collects every registered command. Each test drives one job
 * through the Player's members, then checks wallet amounts, state flags and the name of the last
 * registered command. Time moves only through Tick, which advances the clock and then runs
 * Heartbeat, so timed effects such as regenerated lives, expired boosters, watering and hunger
 * appear only after that call. xUnit builds a new instance for each test, so no state carries from
 * one test to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Bl.Actions;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Commands;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;
using Newtonsoft.Json;
using Xunit;
using Player = JaltaBex.Shared.Bl.Player;
using DtoPlayer = JaltaBex.Shared.Dto.Entity.Player;
using AmountObject = JaltaBex.Shared.Dto.Entity.AmountObject;
using ObjectPack = JaltaBex.Shared.Dto.Entity.ObjectPack;

namespace JaltaBex.Tests.Shared
{
    /// <summary>
    /// Each job through Player, built as the client builds it, on the sample static data.
    /// </summary>
    public class PlayerTests
    {
        /// <summary>
        /// Passed to the CommandRegistrator, which needs an ISerializer; it uses Newtonsoft's
        /// default settings. Inside this class the name hides Newtonsoft.Json.JsonSerializer.
        /// </summary>
        private class JsonSerializer : ISerializer
        {
            public string Serialize(object data) => JsonConvert.SerializeObject(data);
        }

        /// <summary>
        /// A fixed start lets end times be asserted exactly; for example, a 60-second booster ends
        /// at T0 plus 60 seconds.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2020, 3, 5, 10, 0, 0);
        /// <summary>
        /// The registrator and the Player share this one clock, so advancing it moves time for
        /// both.
        /// </summary>
        private readonly TimeController _time = new TimeController(T0);
        /// <summary>
        /// Holds every command the registrator raises, in order; LastCommand reads the newest.
        /// </summary>
        private readonly List<CommandData> _commands = new List<CommandData>();
        /// <summary>
        /// The Player is built on this DTO. Tests also write its Match3 fields directly, such as
        /// Lives = 3 or 0, and the Player sees the change; park data the Player fills in is read
        /// back from it.
        /// </summary>
        private readonly DtoPlayer _data = new DtoPlayer {Id = "me"};
        private readonly Player _player;

        public PlayerTests()
        {
            // These are set before the Player is constructed. Starting gold is zero: 1903 gold
            // given, minus 3 for moves and 1900 for full lives, leaves exactly 0.
            _data.Match3.Level = 1;
            _data.Match3.Lives = 5;
            // The callback records e.Command, so _commands lists commands in the order the Player
            // registers them.
            var registrator = new CommandRegistrator(_time, new JsonSerializer(), (s, e) => _commands.Add(e.Command));
            _player = new Player(_time, StaticStorage.CreateTestDataStaticStorage(), _data, registrator);
        }

        /// <summary>
        /// Adds resources straight to the wallet, with no command and no price.
        /// </summary>
        private void Give(params AmountObject[] resources) => _player.Wallet.Add(resources);

        /// <summary>
        /// The clock must move before Heartbeat runs, because Heartbeat measures timed effects
        /// against the controller's current time.
        /// </summary>
        private void Tick(double seconds)
        {
            _time.AddSeconds(seconds);
            _player.Heartbeat();
        }

        /// <summary>
        /// Single throws unless the pack id appears exactly once in BonusPacks, so this only works
        /// for packs the data lists.
        /// </summary>
        private float Packs(string id) => _player.Match3.BonusPacks.Single(x => x.ObjectId == id).Amount;

        /// <summary>
        /// Last throws if no command has been registered yet.
        /// </summary>
        private CommandNames LastCommand => _commands.Last().Name;

        /// <summary>
        /// Looks only at the first alley of the current park.
        /// </summary>
        private JaltaBex.Shared.Bl.Hill Hill(int index) => _player.ParkManager.Current.Alleys[0].Hills[index];

        [Fact]
        public void Nickname_first_is_free_later_charged_unpaid_refused_city_once_country_changes()
        {
            // The first nickname costs nothing. The second takes 500 of the 600 gold given,
            // leaving 100, and that is not enough for a third.
            _player.SetNickname("first");
            Give(600.Gold());
            _player.SetNickname("second");
            Assert.Equal(100, _player.Wallet.Gold);
            Assert.Throws<InvalidOperationException>(() => _player.SetNickname("third"));
            Assert.Equal("second", _player.Nickname);

            // The city can be set only once, while the country can change; the last country wins.
            _player.SetCity("city1");
            Assert.Throws<InvalidOperationException>(() => _player.SetCity("city2"));
            _player.SetCountry("RU");
            _player.SetCountry("GB");
            Assert.Equal(("city1", "GB"), (_player.City, _player.Country));
        }

        [Fact]
        public void Heartbeat_regenerates_lives_expires_boosters_asks_for_water_makes_characters_hungry()
        {
            // With 3 lives, 1600 seconds of ticks bring back exactly one life, making 4.
            _data.Match3.Lives = 3;
            Give(1.Seeds(), 1.Stars());
            // Absolute1 sets the absolute grow value to 100 at once. The boost test shows it runs
            // 60 seconds, so by 1600 seconds it has expired and the value is back to 0.
            _player.BoosterKeeper.UseBooster("Absolute1", "g1");
            _player.Gardener.Plant(_player.Gardener.CurrentGarden, 0);
            _player.Heartbeat();
            // Stage 0 costs the one star given. The character is not hungry yet at 100 seconds,
            // but it is by 1600.
            Hill(0).Slots[0].ChangeStage(0, _player.Steward);
            Assert.False(_player.Gardener.CurrentGarden.IsNeedsWatering);
            Assert.Equal(100, _player.BoosterKeeper.GrowValue.Absolute);

            Tick(100);
            Assert.False(Hill(0).IsAnybodyHangry);
            Tick(1500);

            Assert.Equal(4, _player.Match3.Lives);
            Assert.Empty(_player.BoosterKeeper.Select<GrowBooster>());
            Assert.Equal(0, _player.BoosterKeeper.GrowValue.Absolute);
            Assert.True(_player.Gardener.CurrentGarden.IsNeedsWatering);
            Assert.True(Hill(0).Slots[0].IsHungry);
        }

        [Fact]
        public void Match3_start_spends_chosen_packs_and_is_refused_without_lives()
        {
            // Puts 2 spider packs into the match-3 bonus packs.
            _player.Steward.TakeObjectPack(new ObjectPack {Packs = new[] {new AmountObject {ObjectId = "pack_spider", Amount = 2}}});
            // A pack the player lacks refuses the start before any pack is spent.
            Assert.ThrowsAny<Exception>(() => _player.Match3.StartGame("pack_spider", "pack_shovel"));
            // The refused start leaves both the pack count and InGame untouched.
            Assert.Equal(2, Packs("pack_spider"));
            Assert.False(_player.Match3.InGame);
            // Each chosen pack costs one unit, so 2 becomes 1.
            _player.Match3.StartGame("pack_spider");
            Assert.Equal(1, Packs("pack_spider"));
            Assert.True(_player.Match3.InGame);
            Assert.Equal(CommandNames.Match3StartGame, LastCommand);

            // Lives are read from the DTO, so setting them to 0 here is enough to refuse a new
            // start.
            _data.Match3.Lives = 0;
            Assert.ThrowsAny<Exception>(() => _player.Match3.StartGame());
        }

        [Fact]
        public void Match3_win_gives_level_reward_and_next_level()
        {
            _player.Match3.StartGame();
            _player.Match3.Win(_player.Steward, 5.Gold());
            // The 5 gold passed in plus the level's reward make 105 from a start of 0, so the
            // level reward here is 100.
            Assert.Equal(105, _player.Wallet.Gold);
            Assert.Equal(2, _player.Match3.Level);
            Assert.False(_player.Match3.IsAllLevelsComplete);
            Assert.Equal(CommandNames.Match3GameWin, LastCommand);
            // Winning levels 2 and 3 completes every level in the sample data.
            for (var level = 2; level <= 3; level++)
            {
                _player.Match3.StartGame();
                _player.Match3.Win(_player.Steward, 0.Gold());
            }
            Assert.True(_player.Match3.IsAllLevelsComplete);
        }

        [Fact]
        public void Match3_waste_live_costs_a_life()
        {
            _player.Match3.StartGame();
            // Losing a life also ends the game.
            _player.Match3.WasteLive();
            Assert.Equal(4, _player.Match3.Lives);
            Assert.False(_player.Match3.InGame);
        }

        [Fact]
        public void Match3_buy_moves_full_lives_and_shovel_charge_their_price()
        {
            Give(1903.Gold());
            _player.Steward.TakeObjectPack(new ObjectPack {Packs = new[] {new AmountObject {ObjectId = "pack_shovel", Amount = 1}}});
            _player.Match3.StartGame();
            // The two purchases cost 3 gold together, taking 1903 down to 1900.
            _player.Match3.BuyMoves(_player.Steward);
            _player.Match3.BuyMoves(_player.Steward);
            Assert.Equal(1900, _player.Wallet.Gold);

            _player.Match3.WasteLive();
            // Refilling from 4 lives takes all 1900 remaining gold and brings lives to 5; a second
            // refill is refused.
            _player.Match3.SetFullLives(_player.Steward);
            Assert.Equal((0f, 5), (_player.Wallet.Gold, _player.Match3.Lives));
            Assert.Throws<InvalidOperationException>(() => _player.Match3.SetFullLives(_player.Steward));

            // Spends the single shovel pack. Once none are left, a further use throws.
            _player.Match3.UseShovel();
            Assert.Equal(0, Packs("pack_shovel"));
            Assert.ThrowsAny<Exception>(() => _player.Match3.UseShovel());
        }

        [Fact]
        public void Booster_that_ran_out_gives_its_reward_when_claimed()
        {
            // The reward is not listed while the booster runs; after 121 seconds it has run out
            // and can be claimed once.
            _player.BoosterKeeper.UseBooster("Relative1", "g1");
            Assert.Empty(_player.BoosterKeeper.Rewards);
            Tick(121);

            _player.BoosterKeeper.ClaimReward("g1", _player.Steward);
            Assert.Equal(100, _player.Wallet.Gold);
            Assert.Empty(_player.BoosterKeeper.Rewards);
            Assert.Equal(CommandNames.ClaimBooster, LastCommand);
        }

        [Fact]
        public void Shop_buy_pays_and_gives_the_pack_and_finds_match3_packs()
        {
            Give(1300.Gold());
            // The spider item costs all 1300 gold and gives 3 spider packs, so a second buy with 0
            // gold is refused.
            _player.Shop.Buy("shop.spider");
            Assert.Equal((0f, 3f), (_player.Wallet.Gold, Packs("pack_spider")));
            Assert.Equal(CommandNames.ShopBuy, LastCommand);
            Assert.Throws<InvalidOperationException>(() => _player.Shop.Buy("shop.spider"));

            // Finds the shop item whose pack id matches.
            Assert.Equal("shop.shovel", _player.Shop.GetMatch3PackById("pack_shovel").Id);
        }

        [Fact]
        public void Steward_takes_packs_into_wallet_boosters_and_packs_and_refuses_overspending()
        {
            // A single pack can fill all three targets at once: wallet resources, boosters and
            // match-3 packs.
            _player.Steward.TakeObjectPack(new ObjectPack
            {
                Resources = new[] {10.Gold()},
                Boosters = new[] {new AmountObject {ObjectId = "Absolute1", Amount = 2}},
                Packs = new[] {new AmountObject {ObjectId = "pack_spider", Amount = 2}}
            });
            Assert.Equal(10, _player.Wallet.Gold);
            // A second unit of a running booster lengthens it.
            Assert.Equal((100f, 120f), (_player.BoosterKeeper.GrowValue.Absolute, _player.Actions.Shortest.Duration));
            Assert.Equal(2, Packs("pack_spider"));

            // Both the steward's spend and the wallet's remove refuse 11 gold against a balance of
            // 10, and the balance stays unchanged.
            Assert.Throws<InvalidOperationException>(() => _player.Steward.Spend(new JaltaBex.Shared.Dto.Entity.PricePack {Resources = new[] {11.Gold()}}));
            Assert.Equal(10, _player.Wallet.Gold);
            Assert.Throws<InvalidOperationException>(() => _player.Wallet.Remove(11.Gold()));
            Assert.Equal(10, _player.Wallet.Gold);
        }

        [Fact]
        public void Garden_plant_water_grow_take_reward_opens_next_garden()
        {
            var gardener = _player.Gardener;
            var garden = gardener.CurrentGarden;
            Give(5.Seeds());
            // Five slots take one seed each, which uses up all 5 seeds.
            for (var i = 0; i < 5; i++) gardener.Plant(garden, i);
            Assert.Equal(0, _player.Wallet.Seeds);
            // Watering is refused until the slot asks for it, which it does by 120 seconds.
            Assert.Throws<InvalidOperationException>(() => gardener.Watering(garden.Id, 0));

            Tick(120);
            gardener.Watering(garden.Id, 0);
            // Slot 0's reward brings 200 gold.
            gardener.TakeReward(garden.Id, 0);
            Assert.Equal(200, _player.Wallet.Gold);

            for (var i = 0; i < 5; i++)
            {
                Assert.False(garden.IsCompleted);
                // Grow finishes a slot without waiting, slot 0 included, which was already
                // rewarded once. The garden is completed only after the fifth slot.
                gardener.Grow(garden, i);
                gardener.TakeReward(garden.Id, i);
            }
            Assert.Equal(GardenSlotPhases.Growed, garden[4].Phase);
            Assert.True(_player.Match3.BonusPacks.Sum(x => x.Amount) >= 5);
            Assert.True(garden.IsCompleted);
            // Taking the garden award moves CurrentGarden on to the next garden.
            Assert.True(garden.TakeAward());
            Assert.Equal("Garden.Garden2", gardener.CurrentGarden.Id);
        }

        [Fact]
        public void Slot_change_stage_pays_stars_and_sets_the_chosen_option()
        {
            Give(1.Stars());
            var slot = Hill(0).Slots[1];
            // The slot has no stage at index 2. Stage 1 costs the one star given and counts as one
            // step of alley progress.
            Assert.Throws<ArgumentOutOfRangeException>(() => slot.ChangeStage(2, _player.Steward));
            slot.ChangeStage(1, _player.Steward);

            Assert.Equal((1, "Park1Alley1Hill1Slot1_Char3"), (slot.CurrentStageIndex, slot.CurrentOption));
            Assert.Equal(0, _player.Wallet.Stars);
            Assert.Equal(1, Hill(0).Alley.Progress.Current);
            Assert.Equal(CommandNames.ChangeSlotStage, LastCommand);
            // A slot's stage cannot be changed again. A slot on the second hill is refused because
            // that hill is not yet available.
            Assert.Throws<InvalidOperationException>(() => slot.ChangeStage(0, _player.Steward));
            Assert.Throws<InvalidOperationException>(() => Hill(1).Slots[0].ChangeStage(0, _player.Steward));
        }

        [Fact]
        public void Hungry_character_is_fed_and_its_reward_collected()
        {
            Give(1.Stars());
            _player.Heartbeat();
            var slot = Hill(0).Slots[0];
            slot.ChangeStage(0, _player.Steward);
            // After 200 seconds the character is hungry. Feeding it clears the hill's hunger, and
            // collecting pays 10 gold.
            Tick(200);

            slot.Feed();
            Assert.False(Hill(0).IsAnybodyHangry);
            slot.CollectReward(_player.Steward);
            Assert.Equal(10, _player.Wallet.Gold);
            Assert.False(slot.HasReward);
        }

        [Fact]
        public void Finished_alley_gives_its_reward_once()
        {
            // Sixteen stars are enough to fill every slot of the current alley.
            Give(16.Stars());
            var alley = _player.ParkManager.Current.CurrentAlley;
            var completed = 0;
            foreach (var hill in alley.Hills) hill.OnComplete += (s, e) => completed++;
            // The reward is refused until the alley is complete.
            Assert.Throws<InvalidOperationException>(() => alley.TakeReward(_player.Steward));

            while (!alley.IsCompleted) alley.CurrentHill.CurrentSlot.ChangeStage(0, _player.Steward);
            // The alley has two hills, and each raises OnComplete once.
            Assert.Equal((2, 100f), (completed, alley.Progress.CompletePercent));

            alley.TakeReward(_player.Steward);
            // The alley's reward is 100 gold, 1 Cp and 1 seed. A second take is refused.
            Assert.Equal((100f, 1f, 1f), (_player.Wallet.Gold, _player.Wallet.Cp, _player.Wallet.Seeds));
            Assert.Throws<InvalidOperationException>(() => alley.TakeReward(_player.Steward));
        }

        [Fact]
        public void ParkManager_finds_by_id_knows_current_and_fills_saved_data()
        {
            var manager = _player.ParkManager;
            Assert.Equal("Park1", manager.Current.Id);
            Assert.Equal("Park1Alley1", manager.Current.CurrentAlley.Id);
            Assert.Equal("Park1Alley1Hill1", manager.Current.CurrentAlley.CurrentHill.Id);
            Assert.Same(manager.Current, manager.GetAlleyById("Park1Alley1").Park);
            Assert.Same(Hill(1), manager.GetHillById("Park1Alley1Hill2"));
            Assert.Null(manager.GetHillById("none"));
            Assert.False(Hill(1).IsAvailable);
            // Building the Player wrote the park into the DTO: one park whose first alley has
            // hills of 3 and 4 slots, with options filled from the static data.
            Assert.Equal(new[] {3, 4}, _data.Parks.Single().Alleys[0].Hills.Select(x => x.Slots.Count));
            Assert.Equal("Bamboo", _data.Parks[0].Alleys[0].Hills[1].Slots[0].Option);
        }

        [Fact]
        public void Album_adds_cards_and_gives_finished_album_reward_once()
        {
            var album = _player.Album;
            var collected = 0;
            album.OnAlbumCollected += (s, e) => collected++;
            // An unknown card is refused. Five cards still leave the album unfinished, so its
            // reward is refused.
            Assert.Throws<InvalidOperationException>(() => album.AddCard("Unknown"));
            foreach (var card in new[] {"Zmeegolov", "Podorozhnik", "Fialka", "Tulpan", "Lopux"}) album.AddCard(card);
            Assert.Throws<InvalidOperationException>(() => album.TakeAlbumReward(_player.Steward));

            album.AddCard("Bulba", 2);
            // Bulba × 2 completes the album: the event fires once and the card amount is 2.
            Assert.Equal((1, 2f), (collected, album["Buity"]["Bulba"].Amount));
            album.TakeAlbumReward(_player.Steward);
            Assert.Equal(100, _player.Wallet.Gold);
            Assert.Throws<InvalidOperationException>(() => album.TakeAlbumReward(_player.Steward));
        }

        [Fact]
        public void LiveRequester_sends_receives_and_takes_gifts()
        {
            // Built directly on its own container, not through the Player; the Player's match-3 is
            // passed in only when a gift is taken.
            var requester = new LiveRequester(_time, "me", new LiveRequestContainer());
            var f1 = new FacebookFriend {FacebookId = "f1", PlayerId = "p1"};
            var f2 = new FacebookFriend {FacebookId = "f2", PlayerId = "p2"};
            requester.MarkRequestAsSended(f1, f2);
            // A repeat send to the same friends within the period is refused, and the message
            // lists both ids. After 24 hours f1 can be asked again.
            var error = Assert.Throws<InvalidOperationException>(() => requester.MarkRequestAsSended(f1, f2));
            Assert.EndsWith("'f1', 'f2'", error.Message);
            _time.AddSeconds(24 * 3600);
            requester.MarkRequestAsSended(f1);

            requester.AcceptRequest(f2);
            // Accepting and then claiming a request removes it from the inbox.
            requester.ClaimRequest(f2);
            Assert.Empty(requester.Inbox);

            _data.Match3.Lives = 4;
            // A friend's gift adds one life, 4 to 5, and is then gone from Gifts.
            requester.AcceptGift(f2);
            requester.TakeGiftFromFriend("f2", _player.Match3);
            Assert.Equal(5, _player.Match3.Lives);
            Assert.Empty(requester.Gifts);
        }

        [Fact]
        public void Boost_action_ends_at_its_end_time_and_is_dispatched()
        {
            _player.BoosterKeeper.UseBooster("Absolute1", "g1");
            var action = _player.Actions.Shortest;
            Assert.Equal(T0.AddSeconds(60), action.EndTime());
            // SelectCompleted includes an action whose end time equals the given time: at 59
            // seconds nothing is returned, at 60 seconds the action is.
            Assert.Empty(_player.Actions.SelectCompleted(T0.AddSeconds(59)));
            Assert.Same(action, _player.Actions.SelectCompleted(T0.AddSeconds(60)).Single());

            var factory = ActionContainer.DispatcherFactory;
            // Dispatching the boost action removes the grow booster. LevelUp has no dispatcher, so
            // Create throws.
            factory.Create(action.Type).Dispatch(_player, action);
            Assert.Empty(_player.BoosterKeeper.Select<GrowBooster>());
            Assert.Throws<ArgumentOutOfRangeException>(() => factory.Create(ActionType.LevelUp));
        }
    }
}
