/*
 * Builds the alley view from the current alley of the game's park viewer. It loads the background,
 * binds each business-layer hill to one AlleyHillController in reverse list order, and keeps the
 * ScrollTweenController's position in step with those hills. Scroll positions are 1-based progress
 * values: progress p maps to hills[p - 1] and to list index Count - p, so the first hill in the
 * alley's list sits at the highest progress. Hill completion events open animation windows and
 * scroll the view. A finished alley whose reward is not taken runs the pinata, reward and
 * completion windows in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using UnityEngine;
using Alley = JaltaBex.Shared.Bl.Alley;

/// <summary>
/// Receives the integer stage each time the scroller comes to rest exactly on a stage.
/// </summary>
public delegate void ProgressChangeEvent(int progress);

public class AlleyController : MonoBehaviour
{
    /// <summary>
    /// Static, so a subscriber hears stage changes from whichever AlleyController raises them; it
    /// is checked for null before being raised.
    /// </summary>
    public static ProgressChangeEvent OnProgressChange;

    public ScrollTweenController scroller;
    public List<AlleyHillController> hills;
    public Pinata Pinata;
    public Transform BackGroundContainer;
    /// <summary>
    /// Hill whose stage was last enabled; it is disabled again as soon as the scroller leaves a
    /// whole stage.
    /// </summary>
    private AlleyHillController _currentStageHill;
    private Alley _alleyManager;
    private ParkLocationViewer _parkLocation;

    private void Awake()
    {
        // Without a GameManager nothing is loaded and _alleyManager stays null.
        if (GameManager.Instance == null) {
            return;
        }
        _parkLocation = GameManager.Instance.parkLocationViewer;
        _alleyManager = _parkLocation.currentAlley;
        // A completed alley whose reward was not taken replays the end animation on load, then
        // hands over to the pinata.
        if (!_alleyManager.IsRewardTaked && _alleyManager.IsCompleted) {
            WindowsStorage.ShowWindow<WindowAlleyCompleteAnimController>(isSystem: false).Init(StaticSubtypes.AlleyEnd,
                delegate {
                    Pinata.Initialize(OnPinataCracked);
                });
        }
        InitBackgrounds();
        InitHills();
    }
    
    private void InitBackgrounds()
    {
        // Old background objects are removed before loading so that only one background stays
        // under the container.
        BackGroundContainer.ClearChildren();
        if (_alleyManager.BackgroundId == null) {
            Debug.LogError("Background id = null");
            return;
        }

        BundleRequirer requireBundle = BackGroundContainer.GetComponent<BundleRequirer>();
        // Loads the prefab at "BackGrounds/<id>" asynchronously and instantiates it under the
        // container with worldPositionStays false; the container's BundleRequirer is passed to the
        // loader.
        AssetsLoader.LoadAsset("BackGrounds/" + _alleyManager.BackgroundId, _alleyManager.BackgroundId,
            (back) => {
                GameObject backObj = Instantiate(back, BackGroundContainer, false);
            }, requireBundle);
    }

    public void ScrollToCurrentHill(Action callback)
    {        
        // Finds the current hill's progress with the same reversed mapping as InitHills: with 4
        // hills, list index 1 gives progress 3. If the current hill is not found, progress stays
        // 1.
        var n = _alleyManager.Hills.Count;
        var progress = 1;

        var sI = n - 1;
        foreach (var v in _alleyManager.Hills) {
            if (_alleyManager.CurrentHill == v) {
                progress = sI + 1;
                break;
            }

            sI--;
        }

        // Tweens 0.7 s per hill of distance, then opens the upgrade window for that hill's Hill
        // component and passes callback on to the window.
        scroller.GoToState(progress, 0.7f, 0f, i1 => {
            Hill hill = GetHillByProgress(progress).HillController;
            WindowsStorage.ShowWindow<WindowUpgradeSlotController>(isSystem: false).Init(hill, callback);
        });
    }

    /// <summary>
    /// Returns the progress of the first hungry hill in list order as Count - index (index 0 of 5
    /// gives 5), or -1 when no hill is hungry.
    /// </summary>
    public int GetHungryHillProgress()
    {
        foreach (var hill in _alleyManager.Hills) {
            if (hill.IsAnybodyHangry) {
                return _alleyManager.Hills.Count - _alleyManager.Hills.IndexOf(hill);
            }
        }
        return -1;
    }

    public bool IsAnybodyHangryInAlley()
    {
        return _alleyManager.Hills.Any((hill => hill.IsAnybodyHangry));
    }
    
    /// <summary>
    /// Progress is 1-based, and only slots that report hungry are fed.
    /// </summary>
    public void FeedAllOnHill(int progress)
    {
        var alleyHillController = GetHillByProgress(progress);
 
        foreach (var slot in alleyHillController.Hill.Slots) {
            if (!slot.IsHungry) {
                continue;
            }
            slot.Feed();
        }
    }

    /// <summary>
    /// hills must hold at least as many controllers as the alley has hills, because the reversed
    /// walk sends hill i to hills[i].
    /// </summary>
    private void InitHills()
    {
        var n = _alleyManager.Hills.Count;
        scroller.stepsTotal = n;

        int defaultState = 1;
        // First hungry hill found in list order; it takes priority over the current hill as the
        // starting stage.
        int stephungry = -1;

        int i = n - 1;
        foreach (var hill in _alleyManager.Hills) {
            // Paired with the unsubscribe in OnDisable.
            hill.OnComplete += HillCompleteHandler;
            hills[i].Init(hill, i + 1);
            if (_alleyManager.CurrentHill == hill) {
                defaultState = i + 1;
            }

            if (stephungry == -1 && hill.IsAnybodyHangry) {
                stephungry = i + 1;
            }
            i--;
        }
        
        if (stephungry != -1) {
            defaultState = stephungry;
        }

        // Setting progressY directly, without a tween, makes the scroller's next Update see a
        // whole value and raise OnStageChange, which enables that hill's stage.
        scroller.progressY = defaultState;
        OnScrollerProgressChange(defaultState);
    }

    private void HillCompleteHandler(object sender, EventArgs e)
    {
        // When this completion finishes the alley, the same end sequence as in Awake starts.
        if (_alleyManager.IsCompleted) {
            WindowsStorage.ShowWindow<WindowAlleyCompleteAnimController>(isSystem: false).
                Init(StaticSubtypes.AlleyEnd,
                delegate {
                    Pinata.Initialize(OnPinataCracked);
                });
        } else {
            // While a tutorial is showing, the hill-end animation and the scroll are skipped.
            if (TutorialController.IsShowing) {
                return;
            }

            WindowsStorage.ShowWindow<WindowAlleyCompleteAnimController>(isSystem: false).
                Init(StaticSubtypes.HillEnd, delegate {
                    // After the animation and a 3 s delay, scrolls one step toward lower progress,
                    // which is the next hill in list order. The cast truncates first, so 2.6 gives
                    // target 1, and GoToState clamps the target at 1.
                    scroller.GoToState((int)scroller.progressY - 1, 0.7f, 3f);
                });
        }
    }

    private void OnPinataCracked()
    {
        // After the reward window, shows the completion window with Count * 0.7, the same per-hill
        // rate used for the scroll back to top progress Count, which starts after 1 s.
        WindowsStorage.ShowWindow<WindowAlleyRewardController>(isSystem: false).Init(
            _alleyManager, delegate {
                WindowsStorage.ShowWindow<WindowAlleyCompleteController>(isSystem: false).
                    Init(_alleyManager.Hills.Count * 0.7f);
                scroller.GoToState(_alleyManager.Hills.Count, 0.7f, 1f);
            });
    }

    private AlleyHillController GetHillByProgress(int progress)
    {
        // progress must run from 1 to hills.Count; any other value is outside the list.
        return hills[progress - 1];
    }
    
    /// <summary>
    /// Raised only when the scroller rests on a whole value, so stage is a valid progress.
    /// </summary>
    private void OnScrollerStageChange(int stage)
    {
        _currentStageHill = GetHillByProgress(stage);
        _currentStageHill.EnableStage();
        if (OnProgressChange != null) {
            OnProgressChange(stage);
        }
    }

    /// <summary>
    /// Raised on every fractional position during movement, so the enabled hill is switched off as
    /// soon as scrolling starts.
    /// </summary>
    private void OnScrollerProgressChange(float progress)
    {
        if (_currentStageHill != null) {
            _currentStageHill.DisableStage();
        }
    }

    private void OnEnable()
    {
        scroller.OnProgressStageChange += OnScrollerProgressChange;
        scroller.OnStageChange += OnScrollerStageChange;
    }
    private void OnDisable()
    {
        scroller.OnProgressStageChange -= OnScrollerProgressChange;
        scroller.OnStageChange -= OnScrollerStageChange;
        // Removes the handlers added in InitHills so the business hills stop calling this view.
        foreach (var hill in _alleyManager.Hills) {
            hill.OnComplete -= HillCompleteHandler;
        }
    }
}
