/*
 * Connects the player's match-3 state (Match3) to the match-3 game engine reached through
 * Match3GameSingleton. Init registers this controller with the singleton once, and the singleton's
 * completion callback installs onReadyHandler. When the engine is ready, the controller keeps the
 * game, subscribes to its level events, starts the level with the reward gold and the alley
 * background, then pushes the selected bonus pack items into it. Later engine events (win, out of
 * moves, timeout, mix, settings, start) open windows, update Match3 and send analytics. Purchases
 * are checked against and charged to the player's Steward.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Assets.Match3.Scripts;
using Assets.Match3.Scripts.Utilities;
using JaltaBex.Client;
using JaltaBex.Shared;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using Math3Bridge;
using Math3Bridge.DataManagers;
using static Math3Bridge.Utilities.Helper;
using UnityEngine;
using AmountObject = JaltaBex.Shared.Dto.Entity.AmountObject;
using PricePack = JaltaBex.Shared.Dto.Entity.PricePack;
using ObjectPack = JaltaBex.Shared.Dto.Entity.ObjectPack;
using Player = JaltaBex.Shared.Bl.Player;
using LocaleManager = JaltaBex.Client.LocaleManager;

public class Match3Controller : MonoBehaviour, IItemsBridge, ILocaleBridge
{
    private Player _player;

    public Math3Bridge.IMatch3Game Game { get; private set; }

    public JaltaBex.Shared.Bl.Match3 Match3 { get; private set; }

    /// <summary>
    /// Cleared each time OpenStartMatch3Window runs, then read by AddBonusesToGame() and
    /// OnStartHandler to know which bonus packs apply to the level.
    /// </summary>
    public List<AmountObject> SelectedBonusPacks = new List<AmountObject>();

    public void Init()
    {
        // _isInit is static, so only the first Init call on any instance runs the setup below.
        if (_isInit)
            return;
        _isInit = true;

        // CompleteHandler is the singleton's completion callback, so the onReady hook is installed
        // only after this init finishes.
        Math3Bridge.Match3GameSingleton.init(CompleteHandler, this, this, this);

        _player = GameManager.Instance.playerBl;
        Match3 = _player.Match3;
    }

    public void CompleteHandler()
    {
        Math3Bridge.Match3GameSingleton.onReady = onReadyHandler;
    }

    private void onReadyHandler(IMatch3Game game)
    {
        this.Game = game;
        Debug.Log("onReadyHandler:");

        // Handlers are attached before InitLevel and StartLevel run for the new game.
        game.addListeners(OnCompleteHandler, OnStepOverHandler, OnTimeOutHander, OnMixHandler, OnSettingsHandler, OnStartHandler);

        // InitLevel must run first: it starts the engine level that StartLevel then adds the
        // selected bonus items to.
        InitLevel();
        StartLevel();
    }

    public ObjectPack RewardObjectPack { get { return Match3.RewardObjectPack; } }

    public PricePack LivesPackPrice { get { return Match3.LivesPackPrice; } }

    public DateTime? TimeToFullLives { get { return Match3.TimeToFullLives; } }


    public void OpenStartMatch3Window(bool inMatch3Scene)
    {
        // Checks run in a fixed order: first all levels finished, then no lives without the
        // unlimited-lives booster, and only otherwise the start window.
        if (Match3.IsAllLevelsComplete)
        {
            var window = WindowsStorage.ShowWindow<WindowMatch3AllLevelsCompletedController>(false);
            window.Init(this, inMatch3Scene);
            return;
        }

        if (Match3.Lives <= 0 && !_player.BoosterKeeper.HasUnlimitedMatch3LifeBooster)
        {
            var window = WindowsStorage.ShowWindow<WindowNoLivesMatch3Controller>(false);
            window.Init(this, inMatch3Scene);

            return;
        }

        var startWindow = WindowsStorage.ShowWindow<WindowStartMatch3Controller>(false);
        // Level data is looked up by the raw Match3.GameLevel, while the public GameLevel property
        // adds one.
        var level = Match3GameSingleton.getLevelData(Match3.GameLevel);

        // Clearing here keeps packs chosen for an earlier level from carrying into this one.
        SelectedBonusPacks.Clear();

        startWindow.Init(this, level, Match3.BonusPacks, inMatch3Scene);
    }

    public void WasteLive()
    {
        GlobalsController.Instance.AnalyticService.SendEvent("M3Loose", Match3.Level.ToString());

        Match3.WasteLive();
    }

    public void SetFullLives()
    {
        Match3.SetFullLives(GameManager.Instance.playerBl.Steward);
    }

    public MovePackPrice MovePackPrice()
    {
        return Match3.MovesPackPrice;
    }

    public void BuyMoreMoves()
    {
        PricePack price = Match3.MovesPackPrice.Price.ToDto();
        if (_player.Steward.EnoughtTo(price))
        {
            // Reward items go into the running game before BuyMoves charges the Steward.
            if (Match3.MovesPackPrice.Reward != null)
            {
                AddBonusesToGame(Match3.MovesPackPrice.Reward.Packs);
            }
        
            Match3.BuyMoves(_player.Steward);

            // A level whose data has time > 0 is timed, so the purchase adds MovesPack.TimeCount
            // to the clock; otherwise it adds MovesPack.MoveCount steps.
            var isTimer = Match3GameSingleton.getLevelData(Match3.GameLevel).time > 0;
            if (isTimer)
                Game.addTime(Match3.MovesPack.TimeCount);
            else
                Game.addSteps(Match3.MovesPack.MoveCount);

            // For level 7 with counter 2 this sends "7 Level count:2".
            GlobalsController.Instance.AnalyticService.SendEvent("M3BuyMoves",
                Match3.Level + " Level count:" + Match3.MovesPackPriceCounter);
        }
        else
        {
            var controller = WindowsStorage.ShowWindow<WindowNoMoneyController>(false);
            // First() throws if the price has no resources.
            controller.Init(price.Resources.First());
        }
    }

    /// <summary>
    /// Offsets the zero-based Match3.GameLevel by one: 0 gives 1.
    /// </summary>
    public int GameLevel { get { return Match3.GameLevel + 1; } }

    public SystemLanguage language { get; set; }

    public void InitLevel()
    {
        // coins stays 0 when the reward pack has no gold entry. With several gold entries, the
        // last one wins.
        var coins = 0;

        foreach (var amountObject in RewardObjectPack.Resources)
        {
            if (amountObject.ObjectId == StaticObjects.Gold.ToString())
            {
                coins = (int)amountObject.Amount;
            }

        }

        int backgroundId = _player.ParkManager.Current.CurrentAlley.BackgroundM3Id;

        Game.startLevel(Match3.GameLevel, coins, backgroundId);
    }

    /// <summary>
    /// Each pack's Amount repeats the pack's whole contents. For example, Amount 2 with a pack
    /// holding 3 of one item adds 6 items. Enum.Parse throws for an ObjectId that is not a
    /// StaticSubtypes name.
    /// </summary>
    private void AddBonusesToGame(JaltaBex.Shared.StaticData.AmountObject[] bonusPacks)
    {
        if(bonusPacks == null)
            return;

        foreach (JaltaBex.Shared.StaticData.AmountObject amountObj in bonusPacks)
        {
            for (int i = 0; i < amountObj.Amount; i++)
            {
                JaltaBex.Shared.StaticData.Pack p = GameManager.Instance.staticStorage.Get<JaltaBex.Shared.StaticData.Pack>(amountObj.ObjectId);
                foreach (JaltaBex.Shared.StaticData.AmountObject obj in p.Objects)
                {
                    GameItemData itemData = new GameItemData();
                    // The same GameItemData instance is passed to every addItem call for this
                    // object.
                    itemData.id = (int)(StaticSubtypes)Enum.Parse(typeof(StaticSubtypes), obj.ObjectId);
                    for (int j = 0; j < (int)obj.Amount; j++)
                        Game.addItem(itemData);
                }
            }
        }
    }

    public void StartLevel()
    {
        AddBonusesToGame();
    }

    /// <summary>
    /// Unlike the private overload, this one ignores each selected pack's own Amount and adds the
    /// pack contents once.
    /// </summary>
    public void AddBonusesToGame()
    {
        foreach (AmountObject amountObj in SelectedBonusPacks)
        {
            JaltaBex.Shared.StaticData.Pack p = GameManager.Instance.staticStorage.Get<JaltaBex.Shared.StaticData.Pack>(amountObj.ObjectId);
            foreach (JaltaBex.Shared.StaticData.AmountObject obj in p.Objects)
            {
                GameItemData itemData = new GameItemData();
                itemData.id = (int)(StaticSubtypes)Enum.Parse(typeof(StaticSubtypes), obj.ObjectId);
                for (int i = 0; i < (int)obj.Amount; i++)
                    Game.addItem(itemData);
            }
        }
    }

    private void OnStartHandler(LevelData data)
    {
        // The same id array goes to Match3.StartGame and into the analytics string.
        string[] selectedBonuses = SelectedBonusPacks.Select(x => x.ObjectId).ToArray();

        Match3.StartGame(selectedBonuses);

        // For level 5 this gives "5Level bonusPacks:" followed by the pack ids joined with commas.
        var parametersData =
            Match3.Level + "Level bonusPacks:" +
            string.Join(",", selectedBonuses);

        GlobalsController.Instance.AnalyticService.SendEvent("M3StartGame", parametersData);

    }

    public void WinHack()
    {
        // Passing null works because OnCompleteHandler never reads its data argument.
        OnCompleteHandler(null);
    }

    private void OnCompleteHandler(LevelData data)
    {
        var window = WindowsStorage.ShowWindow<WindowWinMatch3Controller>(false);

        // Subtracts the reward pack gold, the same amount InitLevel passed to startLevel, from
        // Game.coins. For example, 150 coins with 100 reward gold gives Gold(50).
        int coins = Game.coins;

        foreach (var amountObject in RewardObjectPack.Resources)
        {
            if (amountObject.ObjectId == StaticObjects.Gold.ToString())
            {
                coins -= (int)amountObject.Amount;
            }
        }

        var goldAmountObject = AmountObjectExtensions.Gold(coins);
        window.Init(this, goldAmountObject);

        // Win moves Level on, so the level just won is read first.
        int level = Match3.Level;
        Match3.Win(_player.Steward, goldAmountObject);

        GlobalsController.Instance.AnalyticService.SendEvent("M3LevelComplete", level.ToString());
    }

    private void OnStepOverHandler(LevelData data)
    {
        // Uses the same lose window as timeout; the final false marks running out of moves.
        var window = WindowsStorage.ShowWindow<WindowLoseMatch3Controller>(false);
        window.Init(this, data, false);
    }

    private void OnTimeOutHander(LevelData data)
    {
        var window = WindowsStorage.ShowWindow<WindowLoseMatch3Controller>(false);
        // true marks a timeout loss.
        window.Init(this, data, true);
    }

    private void OnMixHandler(LevelData data)
    {
        var window = WindowsStorage.ShowWindow<WindowMixMatch3Controller>(false);
        window.Init();
    }

    private void OnSettingsHandler(LevelData data)
    {
        // During a game, settings asks for confirmation through the exit window; otherwise it
        // leaves straight away.
        if (Match3.InGame)
        {
            var window = WindowsStorage.ShowWindow<WindowExitMatch3Controller>(false);
            window.Init(this);
        }
        else
        {
            CloseMatch3();
        }
    }

    /// <summary>
    /// The item argument is not read; the first pack_shovel entry's amount is returned, or 0 when
    /// there is none.
    /// </summary>
    public int getItemsAmount(GameItemData item)
    {
        foreach (var booster in Match3.BonusPacks)
        {
            if (booster.ObjectId == "pack_shovel")
            {
                return (int)booster.Amount;
            }
        }

        return 0;
    }

    /// <summary>
    /// Having a pack_shovel entry is enough here; its amount is not checked before UseShovel runs.
    /// </summary>
    public bool useItem(GameItemData item)
    {
        foreach (var booster in Match3.BonusPacks)
        {
            if (booster.ObjectId == "pack_shovel")
            {
                Match3.UseShovel();
                GlobalsController.Instance.AnalyticService.SendEvent("M3UseShovel");
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Opens the shop info window for the pack_shovel pack and hands it the engine's completion and
    /// cancel callbacks.
    /// </summary>
    public void addItem(GameItemData item, Match3Handler onComplete, Match3Handler onCancel)
    {
        var windowShopItemInfo = WindowsStorage.ShowWindow<WindowShopItemInfoController>(false);
        var shop = GameManager.Instance.playerBl.Shop;
        var match3Pack = shop.GetMatch3PackById("pack_shovel");
        windowShopItemInfo.Init(match3Pack, shop, onComplete, onCancel);
    }

    private static bool _isInit;

    public void CloseMatch3()
    {
        // Leaving while a game is in progress costs a life, through WasteLive.
        if (Match3.InGame)
            WasteLive();
        GraphicCache.clear();
        // Game.exit is handed to the scene changer for the switch back to the alley scene.
        GlobalsController.Instance.sceneChangerController.Match3ToAlley(Game.exit);
    }



    private void OnDestroy()
    {

    }

    public string getLocale(string refference)
    {
        return LocaleManager.InstanceGetString(refference);
    }

    public void addLanguageListener(UnityEngine.Events.UnityAction languageListener)
    {
    }

    public void removeLanguageListener(UnityEngine.Events.UnityAction languageListener)
    {
    }
}
