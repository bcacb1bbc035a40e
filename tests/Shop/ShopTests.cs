/*
 * Exercises the purchase paths of the running city: timed boosters and their rewards, bonus packs
 * bought with gold from the match-3 start window, life refills, in-app packs, and the refusal when
 * gold runs short. The tests find live controllers with FindObjectOfType and press their buttons
 * directly. They then compare wallet, inventory, on-screen text and the command names from
 * SendCommands. Messages are gathered in _log from construction, so the in-app case can wait for
 * the client's own log lines. Gold checks are made against the balance read at the start of each
 * test, and Give adds exactly the prices to be spent.
 */
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Commands;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData.Types;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

namespace JaltaBex.Tests.Shop
{
    public class ShopTests : CityTestBase
    {
        /// <summary>
        /// Each entry is the log type, a colon and the text, so a plain log message reads "Log: "
        /// followed by the message.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        public ShopTests()
        {
            Application.logMessageReceived += (text, trace, type) => _log.Add(type + ": " + text);
        }

        /// <summary>
        /// Collects T from the window and its children; GetComponentsInChildren skips inactive
        /// objects by default.
        /// </summary>
        private static T[] In<T>(Component window) => window.GetComponentsInChildren<T>();

        private static void LoseAllLives()
        {
            // Each round starts a game and wastes its life until none remain.
            while (Player.Match3.Lives > 0) { Player.Match3.StartGame(); Player.Match3.WasteLive(); }
        }

        [Fact]
        public void Boosters_window_lists_grow_boosters_with_timers_and_an_expired_boosters_reward_is_claimed()
        {
            var mood = Object.FindObjectOfType<MoodController>();
            // Kept to check that the mood text returns to its usual color once the boosters have
            // run out.
            var startColor = mood.koefTextField.color;
            ToMidTick();
            Player.Shop.Buy("shop.boosters.Absolute1");
            Player.Steward.TakeObjectPack(new ObjectPack { Boosters = new[] { new AmountObject { ObjectId = "Goose_1", Amount = 1 } } });
            Assert.Equal(mood.BoostTextColor, mood.koefTextField.color);

            Tap(mood.gameObject);
            var window = Object.FindObjectOfType<WindowBoostersController>();
            var rows = In<BoosterItemController>(window);
            // The absolute booster's row comes first with one minute left and the goose second
            // with two.
            Assert.Equal(new[] { "01:00", "02:00" }, rows.Select(r => r.TimeText.text));
            // An absolute value shows per minute; the total shows the larger part.
            Assert.Equal(new[] { "+6000", "+10%" }, rows.Select(r => r.ValueText.text));
            Assert.Equal("+6000", window.ValueText.text);
            // The first runs out and its row goes; the goose walks the alley until it runs out too.
            var goose = Object.FindObjectOfType<BoosterController>();
            // Placed at a known spot so the reward it leaves can be checked against this position.
            goose.viewTransForm.localPosition = new Vector3(40, 20, 0);
            // A destroyed Unity object compares equal to null, so this waits up to 30 * 65 steps
            // for the first row to be removed.
            Assert.True(EngineLoop.RunUntil(() => rows[0] == null, 30 * 65));
            // The second row remains, and its timer has moved from 02:00 to 00:59.
            Assert.Equal("00:59", rows[1].TimeText.text);
            Assert.True(EngineLoop.RunUntil(() => goose == null, 30 * 65));
            Assert.Equal(startColor, mood.koefTextField.color);
            // Its reward waits where it stood, and again when the city shows again.
            Assert.Equal(new Vector3(40, 20, 0), Object.FindObjectOfType<RewardController>().viewTransform.localPosition);
            GlobalsController.Instance.sceneChangerController.AlleyToAlley();
            // Waiting for the old mood controller to be gone, as well as for CityStarted, ensures
            // that the reward is looked up in the reloaded city.
            Assert.True(EngineLoop.RunUntil(() => mood == null && global::Start.Boot.CityStarted(), 1000));

            var gold = Player.Wallet.Gold;
            var reward = Object.FindObjectOfType<RewardController>();
            reward.ClickHandler();
            Object.FindObjectOfType<WindowBoosterRewardController>().ClaimClick();
            // Claiming adds 50 gold and empties the keeper's reward list.
            Assert.Equal(gold + 50, Player.Wallet.Gold);
            Assert.Empty(Player.BoosterKeeper.Rewards);
            // Unity destroys objects at the end of the frame, so one frame passes before the
            // reward object is gone.
            EngineLoop.Frame();
            Assert.True(reward == null);
            Assert.Contains(CommandNames.ClaimBooster, SendCommands());
        }

        [Fact]
        public void A_bonus_pack_and_the_shovel_are_bought_with_gold()
        {
            var gold = Player.Wallet.Gold;
            // Worked numbers: starting at G, the gift gives G+3200; the spider pack costs 1300,
            // leaving G+1900; the shovel costs 1900, leaving G.
            Give(StaticObjects.Gold, 1300 + 1900);
            // An empty bonus slot of the start window offers its shop pack; once bought it is chosen.
            GlobalsController.Instance.Match3Controller.OpenStartMatch3Window(false);
            var start = Object.FindObjectOfType<WindowStartMatch3Controller>();
            // Tapping the spider slot opens its shop item window, and tapping that window's only
            // price buys the pack.
            Tap(In<BonusPackAmountController>(start).Single(b => b.ObjectId == "pack_spider").gameObject);
            Tap(In<PriceAmountObjectController>(Object.FindObjectOfType<WindowShopItemInfoController>()).Single().gameObject);
            Assert.Equal(gold + 1900, Player.Wallet.Gold);
            Assert.Equal(3, Player.Match3.BonusPacks.First(p => p.ObjectId == "pack_spider").Amount);
            EngineLoop.Frame();
            // One frame later the slot shows as selected.
            Assert.True(In<BonusPackAmountController>(start).Single(b => b.ObjectId == "pack_spider").Selected());

            var bought = false;
            // Waits for the first info window to close so that FindObjectOfType below finds the
            // shovel's window rather than the old one.
            Assert.True(EngineLoop.RunUntil(() => !WindowsStorage.IsShowing<WindowShopItemInfoController>(), 100));
            // The second argument runs on purchase and the third, used in the short-of-gold test,
            // runs on cancel.
            GlobalsController.Instance.Match3Controller.addItem(null, () => bought = true, null);
            In<PriceAmountObjectController>(Object.FindObjectOfType<WindowShopItemInfoController>()).Single().SpendClick();
            Assert.True(bought);
            Assert.Equal(gold, Player.Wallet.Gold);
            Assert.Equal(3, Player.Match3.BonusPacks.First(p => p.ObjectId == "pack_shovel").Amount);
            // Each purchase sends one ShopBuy.
            Assert.Equal(2, SendCommands().Count(n => n == CommandNames.ShopBuy));
        }

        [Fact]
        public void Lives_are_refilled_for_gold_and_the_lives_view_follows()
        {
            var match3 = Player.Match3;
            LoseAllLives();
            var gold = Player.Wallet.Gold;
            Give(StaticObjects.Gold, 1900);
            var view = Object.FindObjectOfType<Match3LivesController>();
            var texts = In<TextMeshProUGUI>(view);
            // With no lives the counter shows 0 and the refill timer shows 25:00.
            Assert.Equal("0", texts.Single(t => t.name == "livesCountText").text);
            Assert.Equal("25:00", texts.Single(t => t.name == "timerText").text);

            Object.FindObjectOfType<HeaderPanelController>().Match3BuyLivesClick();
            In<PriceAmountObjectController>(Object.FindObjectOfType<WindowNoLivesMatch3Controller>()).Single().SpendClick();
            // The refill restores five lives for the 1900 given, so the wallet is back at its
            // starting balance and the timer is hidden.
            Assert.Equal(5, match3.Lives);
            Assert.Equal(gold, Player.Wallet.Gold);
            Assert.Equal("5", texts.Single(t => t.name == "livesCountText").text);
            Assert.False(texts.Single(t => t.name == "timerText").gameObject.activeSelf);

            // The unlimited-lives booster shows instead, with its own timer.
            ToMidTick();
            Player.Steward.TakeObjectPack(new ObjectPack { Boosters = new[] { new AmountObject { ObjectId = "Match3LifeBooster", Amount = 1 } } });
            // After 31 steps the view shows the unlimited image, and its timer is already below
            // one minute.
            EngineLoop.RunUntil(() => false, 31);
            Assert.True(view.transform.Find("unlimLivesImage").gameObject.activeSelf);
            Assert.Equal("00:59", texts.Single(t => t.name == "timerText").text);
            Assert.Contains(CommandNames.Match3SetFullLives, SendCommands());
        }

        [Fact]
        public void An_inapp_pack_the_store_does_not_pay_credits_nothing_and_a_paid_one_goes_to_the_server()
        {
            var gold = Player.Wallet.Gold;
            Object.FindObjectOfType<HeaderPanelController>().ShopClick();
            var items = In<ShopInappSlotController>(Object.FindObjectOfType<WindowShopController>());
            // The shop lists two in-app slots, and the first is opened.
            Assert.Equal(2, items.Length);
            items[0].OnPointerClick(null);
            var info = Object.FindObjectOfType<WindowShopInappInfoController>();
            // While the store pays nothing, completing the purchase logs the store failure and
            // credits no gold.
            info.BuyComplete();
            Assert.True(EngineLoop.RunUntil(() => _log.Contains("Log: PlayMarket or AppStore faild buy operation"), 300));
            Assert.Equal(gold, Player.Wallet.Gold);

            // With the next purchase paid, completing again goes on to send the payment, which
            // logs the SetPayment send error, and gold still does not change on the client.
            StandInStore.PayNextPurchase = true;
            info.BuyComplete();
            Assert.True(EngineLoop.RunUntil(() => _log.Contains("Log: SetPayment send error"), 300));
            Assert.Equal(gold, Player.Wallet.Gold);
        }

        [Fact]
        public void Short_of_gold_nothing_is_bought_and_the_no_money_window_leads_to_the_shop()
        {
            var gold = Player.Wallet.Gold;
            var header = Object.FindObjectOfType<HeaderPanelController>();
            // With lives left the refill offer does not open.
            header.Match3BuyLivesClick();
            Assert.False(WindowsStorage.IsShowing<WindowNoLivesMatch3Controller>());

            var cancelled = false;
            // Only the cancel callback is given, and spending without enough gold must call it,
            // open the no-money window and leave the shovel count at 0.
            GlobalsController.Instance.Match3Controller.addItem(null, null, () => cancelled = true);
            In<PriceAmountObjectController>(Object.FindObjectOfType<WindowShopItemInfoController>()).Single().SpendClick();
            Assert.True(cancelled);
            Assert.True(WindowsStorage.IsShowing<WindowNoMoneyController>());
            Assert.Equal(0, Player.Match3.BonusPacks.First(p => p.ObjectId == "pack_shovel").Amount);
            // The shop opens and the no-money window closes within 100 steps.
            Object.FindObjectOfType<WindowNoMoneyController>().GoShopClick();
            Assert.True(WindowsStorage.IsShowing<WindowShopController>());
            Assert.True(EngineLoop.RunUntil(() => !WindowsStorage.IsShowing<WindowNoMoneyController>(), 100));

            LoseAllLives();
            header.Match3BuyLivesClick();
            // The life refill fails the same way: the no-money window opens, no lives are added
            // and the wallet is unchanged.
            In<PriceAmountObjectController>(Object.FindObjectOfType<WindowNoLivesMatch3Controller>()).Single().SpendClick();
            Assert.True(WindowsStorage.IsShowing<WindowNoMoneyController>());
            Assert.Equal(0, Player.Match3.Lives);
            Assert.Equal(gold, Player.Wallet.Gold);
            // Neither failed purchase sent a command.
            var sent = SendCommands();
            Assert.DoesNotContain(CommandNames.ShopBuy, sent);
            Assert.DoesNotContain(CommandNames.Match3SetFullLives, sent);
        }
    }
}
