/*
 * Drives the city scene. Start initializes the match-3 controller and the tutorial and listens for
 * gate openings, and the public Tree methods hand scene switches to the global scene changer. Each
 * gate opening may show the rate-us window, based on the match-3 level and two PlayerPrefs
 * entries: the last level the window was shown at and the stored rate-us state. OnDestroy removes
 * the static event subscriptions made in Start.
 */
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using UnityEngine;

public class CitySceneController : SceneController
{
    /// <summary>
    /// PlayerPrefs key for the stored RateUsStates value; it is also passed to the window.
    /// </summary>
    private const string RateUsKey = "RateUsStatus";
    /// <summary>
    /// PlayerPrefs key for the level at which the window was last shown.
    /// </summary>
    private const string RateUsLevelKey = "RateUsShowLevel";
    
    private const int StartM3LevelRateUs = 30;
    private const int PeriodM3LevelRateUs = 10;

    public void TreeToMatch3()
    {
        GlobalsController.Instance.sceneChangerController.AlleyToMatch3();
    }
    public void TreeToAR()
    {
        GlobalsController.Instance.sceneChangerController.AlleyToAugment();
    }
    public void TreeToGarden()
    {
        GlobalsController.Instance.sceneChangerController.AlleyToGarden();
    }

    private void Start()
    {
        GlobalsController.Instance.Match3Controller.Init();
        TutorialController.OnInitialized += OnTutorialInitialized;
        TutorialController.Initialize();
        GateController.OpenGateEvent += GateControllerOnOpenGateEvent;
    }
    
    private void GateControllerOnOpenGateEvent()
    {
        CheckRateUs();
    }

    private void CheckRateUs()
    {
        int gameLevel = GameManager.Instance.Match3Controller.GameLevel;
        // The window is shown at most once per level.
        if (PlayerPrefs.HasKey(RateUsLevelKey) &&
            PlayerPrefs.GetInt(RateUsLevelKey) == gameLevel)
        {
            return;
        }
        
        var rateUsCase = RateUsStates.None;
        if (PlayerPrefs.HasKey(RateUsKey)) {
            rateUsCase = (RateUsStates)PlayerPrefs.GetInt(RateUsKey);
        }

        // None shows the window only at level 30. Later shows it every 10 levels counting from 30,
        // so 40 and 50 do and 45 does not. Never, or any other stored value, shows nothing.
        switch (rateUsCase)
        {
            case RateUsStates.Never:
                return;
            case RateUsStates.None:
                if (gameLevel == StartM3LevelRateUs) {
                    ShowWindowRateUs(gameLevel);
                }
                break;
            case RateUsStates.Later:
                if ((gameLevel - StartM3LevelRateUs) % PeriodM3LevelRateUs == 0) {
                    ShowWindowRateUs(gameLevel);
                }
                break;
        }
    }

    private void ShowWindowRateUs(int match3Level)
    {
        // The level is saved before showing, so a second gate opening on the same level returns
        // early.
        PlayerPrefs.SetInt(RateUsLevelKey, match3Level);
        var win = WindowsStorage.ShowWindow<WindowRateUsController>(isSystem: false);
        win.Init(RateUsKey);
    }

    private void OnTutorialInitialized()
    {
        // An uncompleted tutorial is skipped for players already at match-3 level 39 or higher.
        if (TutorialController.IsComplete) {
            return;
        }

        int gameLevel = GameManager.Instance.Match3Controller.GameLevel;
        if (gameLevel < 39) {
            return;
        }
        
        TutorialController.Skip();
    }

    private void OnDestroy()
    {
        // Without this, the static events would keep calling this destroyed instance.
        GateController.OpenGateEvent -= GateControllerOnOpenGateEvent;
        TutorialController.OnInitialized -= OnTutorialInitialized;
    }
}
