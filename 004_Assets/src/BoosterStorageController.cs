/*
 * Keeps one view per active goose booster in step with the player's booster keeper. On enable it
 * subscribes to the keeper's change event and reconciles at once, and each change reconciles
 * again. A reconcile removes views whose boosters have left the keeper and adds views for new
 * ones. When a booster is removed, its view is first handed to the reward storage, which places
 * any reward at the view's position, and then destroyed. AddBooster and RemoveBooster keep the
 * booster list and the controller list in step.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.StaticData.Types;
using UnityEngine;
using UnityEngine.UI;

public class BoosterStorageController : MonoBehaviour
{
    public GameObject goosePrefab; 
    public Transform container; 
    public RewardStorageController rewardStorage; 
    
    private List<ActionBooster> _activeBoosters = new List<ActionBooster>();

    private List<BoosterController> _activeBoosterControllers = new List<BoosterController>();

    private Player _player;
    
    void Awake()
    {
        _player = GameManager.Instance.playerBl;
    }

    /// <summary>
    /// Views for boosters that started, rewards for those that ended.
    /// </summary>
    private void UpdateBoosters()
    {
        var boosters = _player.BoosterKeeper.Select<ActionBooster>();
        // ToList snapshots the stale boosters, because RemoveBooster edits _activeBoosters inside
        // the loop; enumerating the live list while it changes would throw.
        foreach (var manager in _activeBoosters.Where(x => !boosters.Contains(x)).ToList())
            RemoveBooster(manager);
        foreach (var manager in boosters.Where(x => !_activeBoosters.Contains(x)))
            AddBooster(manager);
    }
    
    private void AddBooster(ActionBooster manager)
    {
        // Only goose boosters get a view. Other kinds are never stored in _activeBoosters, so
        // every update offers them to AddBooster again and skips them again.
        if (manager.BoosterId == StaticObjects.Goose_1.ToString())
        {
            _activeBoosters.Add(manager);
            Debug.Log("AddBooster | id = " + manager.Id + " manager.BoosterId" + manager.BoosterId);
            var view = Instantiate(goosePrefab, container, false);
            var controller = view.GetComponent<BoosterController>();
            controller.Init(this, manager);
            _activeBoosterControllers.Add(controller);
        }
    }
    
    private void RemoveBooster(ActionBooster manager)
    {
        _activeBoosters.Remove(manager);
        var boosterController = _activeBoosterControllers.FirstOrDefault(x => x.manager == manager);
        // The reward is placed before Complete destroys the view, because the reward reads the
        // view's position.
        rewardStorage.AddRewardFromBooster(boosterController);
        boosterController.Complete();
        _activeBoosterControllers.Remove(boosterController);
    }

    void OnEnable()
    {
        // OnDisable removes this handler, so nothing updates while the object is disabled; the
        // update on re-enable catches whatever changed in the meantime.
        _player.BoosterKeeper.OnBoostersValueChange += OnBoosterValueChangeHandler;
        UpdateBoosters();
    }

    void OnDisable()
    {
        _player.BoosterKeeper.OnBoostersValueChange -= OnBoosterValueChangeHandler;
    }
    private void OnBoosterValueChangeHandler(BoosterKeeper sender, BoosterValue value)
    {
        UpdateBoosters();
    }
}
