/*
 * Pre-level window for a match-3 level. It lists the level's targets and the player's bonus packs,
 * lets the player toggle packs, and on start hands the selection to the Match3Controller. Init
 * subscribes to the player's bonus-change event, which rebuilds the pack list while keeping
 * selections, and Dispose removes that subscription. The inMatch3Scene flag decides whether
 * starting runs the level directly or goes through a scene change, and whether closing also closes
 * the match-3 scene.
 */
using System.Collections.Generic;
using Math3Bridge.DataManagers;
using TMPro;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto.Entity;
using UnityEngine;
using UnityEngine.SceneManagement;
using JaltaBex.Shared.StaticData;
using AmountObject = JaltaBex.Shared.Dto.Entity.AmountObject;

/// <summary>
/// Окно предварительного показа за цели уровня
/// </summary>
public class WindowStartMatch3Controller : AnimWindowController
{
    [SerializeField] private GameObject _taskPrefab = null;
    [SerializeField] private GameObject _bonusPrefab = null;
    [SerializeField] private RectTransform _contentTask = null;
    [SerializeField] private RectTransform _contentBonus = null;

    private LevelData _levelData = null;
    private List<AmountObject> _bonusPacks = null;
    
    private Match3Controller _match3Controller = null;
    private List<BonusPackAmountController> _bonusPackControllers = null;
    private bool _inMatch3Scene = false;
    
    public void Init(Match3Controller controller, LevelData data, List<AmountObject> bonusPacks, bool inMatch3Scene)
    {
        _match3Controller = controller;
        _levelData = data;
        _bonusPacks = bonusPacks;
        _inMatch3Scene = inMatch3Scene;

        // The localized title is a format pattern that takes the level number as {0}.
        SetTitleWindowText = string.Format(LocaleManager.InstanceGetString("m3_level.title"), _match3Controller.GameLevel);
        
        // Each Init adds one more subscription, so Init calls must be paired with Dispose.
        GameManager.Instance.playerBl.Match3.OnBonusChange += OnBonusChangeHandler;
        
        InitTasks();
        InitBonusPacks();
    }

    private void OnBonusChangeHandler(JaltaBex.Shared.Bl.Match3 obj)
    {
        InitBonusPacks();
    }

    private void InitTasks()
    {
        // Task entries are appended to _contentTask without clearing it first.
        foreach (TargetItemData target in _levelData.targets)
        {
            GameObject task = Instantiate(_taskPrefab);
            task.transform.SetParent(_contentTask, false);
            task.GetComponent<TaskAmountLocaleController>().Init(target);
        }
    }

    private void InitBonusPacks()
    {
        // Selections are read before the old controllers are destroyed. On the first call the
        // controller list is still null, so this yields an empty list.
        List<AmountObject> selectedPackIds = GetSelectedBonusPacks();
        
        _contentBonus.transform.ClearChildren();

        _bonusPackControllers = new List<BonusPackAmountController>();
        
        foreach (var pack in _bonusPacks) 
        {
            // Packs with this id are never shown and so can never be selected.
            if (pack.ObjectId == "pack_shovel") continue;
            
            var go = Instantiate(_bonusPrefab, _contentBonus, false);
            var bonusPack = go.GetComponent<BonusPackAmountController>();
            bonusPack.Init(pack);
            _bonusPackControllers.Add(bonusPack);

            // A selection is restored by matching ObjectId against the previous selection.
            foreach (var selectedPack in selectedPackIds)
            {
                if (bonusPack.ObjectId == selectedPack.ObjectId)
                {
                    bonusPack.SetSelected(true);
                }
            }
        }

        SortBonusPacks();
    }

    private void SortBonusPacks()
    {
        // Only these two ids are moved. All other packs keep the order they have in _bonusPacks.
        foreach (var controller in _bonusPackControllers)
        {
            if (controller.ObjectId == "pack_dynamitBundle")
            {
                controller.gameObject.transform.SetAsFirstSibling();
            }

            if (controller.ObjectId == "pack_bombAndSpider")
            {
                controller.gameObject.transform.SetAsLastSibling();
            }
        }
    }

    public void StartClick()
    {
        // The selection is stored on the controller before either branch, so it is still available
        // after a scene change.
        _match3Controller.SelectedBonusPacks = GetSelectedBonusPacks();

        if (_inMatch3Scene)
        {
            // This calls the Close(bool) overload, not this class's parameterless override, so
            // CloseMatch3 is not triggered before the level starts.
            Close(false);
            _match3Controller.StartLevel();
        }
        else
        {
            GlobalsController.Instance.sceneChangerController.AlleyToMatch3();
        }
    }

    private List<AmountObject> GetSelectedBonusPacks()
    {
        List<AmountObject> selectedBonusPacks = new List<AmountObject>();
        
        if(_bonusPackControllers == null) return selectedBonusPacks;
        
        foreach (BonusPackAmountController bonusPackControllers in _bonusPackControllers)
        {
            if (bonusPackControllers.Selected())
            { 
                selectedBonusPacks.Add(bonusPackControllers.GetBonusPack());
            }
        }

        return selectedBonusPacks;
    }

    public override void Close()
    {
        // Closing the window from inside the match-3 scene also closes that scene.
        base.Close(false);

        if (_inMatch3Scene)
        {
            _match3Controller.CloseMatch3();
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        GameManager.Instance.playerBl.Match3.OnBonusChange -= OnBonusChangeHandler;
        _bonusPackControllers = null;
        _match3Controller = null;
        _levelData = null;
        _inMatch3Scene = false;
    }
}
