/*
 * Level-goals window shown at match-3 start. It plays a sound, lists the level's targets, and
 * after two seconds closes itself with animation. When that close completes, the controller adds
 * the bonuses to the game, so bonuses enter play only after the goals have been shown.
 */
using System.Collections;
using Math3Bridge.DataManagers;
using UnityEngine;

/// <summary>
/// Окно предварительного показа за цели уровня
/// </summary>
public class WindowTasksMatch3Controller : AnimWindowController
{
    [SerializeField] private GameObject _taskPrefab = null;
    [SerializeField] private RectTransform _content = null;
    
    private Match3Controller _match3Controller = null;
    private LevelData _levelData = null;
    
    /// <summary>
    /// Seconds the goals stay on screen before the animated close starts.
    /// </summary>
    private const float WaitSeconds = 2;

    public void Init(Match3Controller controller, LevelData data)
    {
        SoundManager.PlaySound("goal_screen_appear");
        
        _match3Controller = controller;
        _levelData = data;

        InitTasks();
        StartCoroutine(HideTasks());
    }

    public override void CloseComplete()
    {
        // Bonuses are added before the base completion logic runs.
        _match3Controller.AddBonusesToGame();
        base.CloseComplete();
    }

    private IEnumerator HideTasks()
    {
        yield return new WaitForSeconds(WaitSeconds);
        Close(true);
    }

    private void InitTasks()
    {
        foreach (TargetItemData target in _levelData.targets)
        {
            GameObject task = Instantiate(_taskPrefab);
            task.transform.SetParent(_content, false);
            task.GetComponent<TaskAmountLocaleController>().Init(target);
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        _levelData = null;
    }
}
