/*
 * Steps the Match3 game through a range of levels and saves a screenshot of each. Start keeps the
 * object across scene loads, creates a ScreenShots folder under the working directory and
 * initialises the game singleton. When initialisation completes, scene 3 is loaded, and the ready
 * callback stores the game and starts the capture coroutine. The item and locale bridge methods
 * return fixed values: no items, a failed use, and "Level" for every text.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Assets.Match3.Scripts;
using Math3Bridge;
using Math3Bridge.DataManagers;
using static Math3Bridge.Utilities.Helper;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class Match3ControllerLite : MonoBehaviour, IItemsBridge, ILocaleBridge
{
    private string _currentDir;
    public int Maxlvl = 280;
    public int StartLvl = 20;

    public IMatch3Game Game { get; private set; }


    void Start()
    {
        DontDestroyOnLoad(gameObject);

        Debug.Log("Start:");

        _currentDir = Directory.GetCurrentDirectory();
        var screenShotsDir = _currentDir + "/ScreenShots/";
        if (!Directory.Exists(screenShotsDir))
        {
            Directory.CreateDirectory(screenShotsDir);
        }
        Init();
    }

    public void Init()
    {
        // This instance is passed for each of the three bridge parameters after the completion
        // callback.
        Match3GameSingleton.init(CompleteHandler, this, this, this);
    }

    public void CompleteHandler()
    {
        SceneManager.LoadScene(3);
        Match3GameSingleton.onReady = onReadyHandler;
    }

    private void onReadyHandler(IMatch3Game game)
    {

        Game = game;

        Debug.Log("onReadyHandler:");

        game.addListeners(OnCompleteHandler, OnStepOverHandler, OnTimeOutHander, OnMixHandler, OnSettingsHandler,
            OnStartHandler);

        StartCoroutine(Worker());
    }

    private void OnStartHandler(LevelData level)
    {
    }

    public SystemLanguage language { get; set; }

    private IEnumerator Worker()
    {
        var _lvl = StartLvl;
        // With StartLvl 20 and Maxlvl 280 this starts levels 20 through 279 and writes 260 files,
        // 21.png to 280.png, because each file is named after the level plus one.
        while (_lvl < Maxlvl)
        {
            Game.startLevel(_lvl);
            // Half a second gives the new level time to render; CaptureScreenshot saves at the end
            // of a frame, so the 0.1 s wait keeps the next startLevel out of that frame.
            yield return new WaitForSeconds(0.5f);
            ScreenCapture.CaptureScreenshot("ScreenShots/"+(_lvl+1)+".png");
            yield return new WaitForSeconds(0.1f);
            _lvl++;
        }
    }

    private void OnCompleteHandler(LevelData data)
    {
    }

    private void OnStepOverHandler(LevelData data)
    {
    }

    private void OnTimeOutHander(LevelData data)
    {
    }

    private void OnMixHandler(LevelData data)
    {
    }

    private void OnSettingsHandler(LevelData data)
    {
    }



    public int getItemsAmount(GameItemData item)
    {
        return 0;
    }

    public bool useItem(GameItemData item)
    {
        return false;
    }

    public void addItem(GameItemData item, Match3Handler onComplete, Match3Handler onCancel)
    {
    }

    public void CloseMatch3()
    {
    }

    private void OnDestroy()
    {
    }

    public string getLocale(string refference)
    {
        return "Level";
    }

    public void addLanguageListener(UnityAction languageListener)
    {
        Debug.Log($"addLanguageListener");
    }

    public void removeLanguageListener(UnityAction languageListener)
    {
        Debug.Log($"removeLanguageListener");
    }
}
