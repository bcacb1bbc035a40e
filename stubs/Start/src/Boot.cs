// Does Unity's part for the client, which has no Unity here: points the client's settings at this
// machine, supplies the scene table and what the tutorial's prefabs hold, creates the boot object
// with the components its scene holds (setting GlobalsController's fields as the scene would) and
// lets the preloader load the main menu.
using System;
using System.Collections.Generic;
using JaltaBex.Client;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    public static class Boot
    {
        /// <summary>Each scene's root objects and their components; the boot scene's preloader loads the main menu.</summary>
        public static readonly Dictionary<string, (string name, Type[] components)[]> Scenes = new Dictionary<string, (string, Type[])[]>
        {
            { "BootScene", new[] { ("ScenePreloader", new[] { typeof(ScenePreloaderController) }) } },
            { "MainMenuScene", new[] { Camera(), ("SceneController", new[] { typeof(SceneMainMenuController) }) } },
            { "EmptyScene", new[] { Camera() } },
            { "CityScene", new[] { Camera(), ("SceneController", new[] { typeof(CitySceneController) }), ("Tips", new[] { typeof(TipsController) }), ("RatingIcons", new[] { typeof(RatingIconCatalogue) }), ("City", new[] { typeof(CityLayout) }) } },
            { "Match3Scene", new[] { Camera(), ("SceneController", new[] { typeof(SceneController) }),
                ("Match3Stage", new[] { typeof(Assets.Match3.Scripts.Stage), typeof(Assets.Match3.Scripts.ResourceHelper), typeof(Assets.Match3.Scripts.Managers.EffectsHelper), typeof(Timers) }) } },
            { "GardenScene", new[] { Camera(), ("SceneController", new[] { typeof(SceneController) }), ("Garden", new[] { typeof(GardenLayout) }) } },
            // The AR scene's camera carries its controller (OnPostRender), gyro steering and blur.
            { "ARScene", new[] { ("Main Camera", new[] { typeof(Camera), typeof(AugmentedRealityMain), typeof(AugmentedRealityCamera), typeof(DepthOfFieldController) }), ("SceneController", new[] { typeof(SceneController) }) } },
        };

        private static (string, Type[]) Camera() => ("Main Camera", new[] { typeof(Camera) });

        /// <summary>
        /// What the prefabs that the tutorial's steps are shown in hold: their controls, each with its tutorial
        /// button and wired to its handler as the prefab wires it. Controls the code shows later start hidden.
        /// </summary>
        public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>
        {
            { "Windows/WindowStartMatch3", prefab =>
            {
                var window = prefab.AddComponent<WindowStartMatch3Controller>();
                CityLayout.Wire(CityLayout.Child("StartButton", prefab.transform), TutorialButtonTypes.PlayMatch3, window.StartClick);
                CityLayout.Wire(CityLayout.Get<GameObject>(window, "_bonusPrefab").AddComponent<BonusPackAmountController>().gameObject, TutorialButtonTypes.ChooseMatch3Bonus);
            } },
            { "Windows/WindowUpgradeSlotPanel", prefab =>
            {
                var window = prefab.AddComponent<WindowUpgradeSlotController>();
                CityLayout.Wire(window.PriceButton.gameObject, TutorialButtonTypes.BuildHillSlot, window.PriceButton.SpendClick);
                window.PriceButton.gameObject.SetActive(false);
                var item = window.SlotPrefab.AddComponent<SlotStageItem>();
                UnityEventTools.AddPersistentListener(item.ToggleButton.onValueChanged, item.ValueChange);
                CityLayout.Wire(item.ToggleButton.gameObject, TutorialButtonTypes.ChooseHillSlot);
            } },
            { "Windows/WindowShopItemInfo", prefab =>
            {
                var price = CityLayout.Get<PriceAmountObjectController>(prefab.AddComponent<WindowShopItemInfoController>(), "_price");
                CityLayout.Wire(price.gameObject, TutorialButtonTypes.BuyMatch3Bonus, price.SpendClick);
            } },
            { "Windows/WindowAlleyReward", prefab =>
                CityLayout.Wire(CityLayout.Child("Button", prefab.transform), TutorialButtonTypes.TakePinataReward, prefab.AddComponent<WindowAlleyRewardController>().OnClickButton) },
            // A tap anywhere on the tutorial's window passes a step that has no button.
            { "Windows/TutorialWindow", prefab =>
            {
                var window = prefab.AddComponent<TutorialWindow>();
                UnityEventTools.AddPersistentListener(CityLayout.Get<GameObject>(window, "_window").AddComponent<Button>().onClick, window.ClickOnWindow);
            } },
        };

        /// <summary>Points the entry point and the ping at the given server on this machine.</summary>
        public static void Configure(string entryPointUrl)
        {
            NetController.UrlDefaultSetting = entryPointUrl;
            PingListenerData.PingHost = new Uri(entryPointUrl).Host;
            foreach (var scene in Scenes) SceneManager.SceneTable[scene.Key] = scene.Value;
            foreach (var prefab in Prefabs) Resources.PrefabTable[prefab.Key] = prefab.Value;
        }

        /// <summary>The boot scene: the global object (Awake runs once its fields are set), then its preloader.</summary>
        public static GlobalsController CreateBootObject()
        {
            var boot = new GameObject("Globals");
            boot.SetActive(false);
            var globals = boot.AddComponent<GlobalsController>();
            globals.sceneChangerController = boot.AddComponent<SceneChagerController>();
            globals.camerasController = boot.AddComponent<CamerasController>();
            globals.netController = boot.AddComponent<NetController>();
            boot.AddComponent<PingController>();
            boot.AddComponent<AsyncContainerController>();
            globals.localController = boot.AddComponent<LocalController>();
            globals.tickController = boot.AddComponent<TickController>();
            globals.Match3Controller = boot.AddComponent<Match3Controller>();
            globals.gateController = boot.AddComponent<GateController>();
            globals.IapTree = boot.AddComponent<IAPTree>();
            boot.AddComponent<Coroutiner>();
            boot.AddComponent<NotificationController>();
            boot.SetActive(true);
            new GameObject("GateClips").AddComponent<GateClips>();
            SceneManager.LoadSceneAsync("BootScene");
            return globals;
        }

        /// <summary>What a tap on Play does.</summary>
        public static void TapPlay() => UnityEngine.Object.FindObjectOfType<SceneMainMenuController>().ToAlleyScene();

        /// <summary>The city scene is loaded and the gate has opened on it (after CitySceneController.Start).</summary>
        public static bool CityStarted() =>
            SceneManager.GetActiveScene().name == "CityScene" && UnityEngine.Object.FindObjectOfType<CitySceneController>() != null
            && UnityEngine.Object.FindObjectOfType<WindowGateController>() == null;

        public static string PlayerState()
        {
            var player = GameManager.Instance.playerBl;
            return "player " + player.Id + " | match-3 level " + player.Match3.Level + " | lives " + player.Match3.Lives
                   + " | gold " + player.Wallet.Gold + " | stars " + player.Wallet.Stars + " | cp " + player.Wallet.Cp + " | seeds " + player.Wallet.Seeds;
        }
    }
}
