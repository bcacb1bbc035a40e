using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the reward views. AddReward and AddRewardFromBooster take a reward or a finished booster.
/// </summary>
public class RewardStorageController : MonoBehaviour
{
    public GameObject reward1Prefab; 
    public Transform container; 

    private readonly List<RewardController> _rewardControllers = new List<RewardController>();
    
    void Awake()
    {
        
    }

    /// <summary>
    /// A view for each reward that has none yet, such as one whose booster ended while the city
    /// was hidden.
    /// </summary>
    private void UpdateRewards()
    {
        // Claimed views are destroyed, so they are dropped first.
        _rewardControllers.RemoveAll(x => x == null);
        foreach (var reward in GameManager.Instance.playerBl.BoosterKeeper.Rewards)
        {
            if (!_rewardControllers.Any(x => x.manager == reward))
                AddReward(reward);
        }
    }

    public void AddReward(RewardBooster reward)
    {
        AddReward(reward, Vector2.zero);
    }

    /// <summary>
    /// The reward of the finished booster, if it has one, appears where the booster's view was.
    /// </summary>
    public void AddRewardFromBooster(BoosterController booster)
    {
        var reward = GameManager.Instance.playerBl.BoosterKeeper.Rewards.FirstOrDefault(x => x.Id == booster.manager.Id);
        if (reward != null)
            AddReward(reward, booster.viewTransForm.localPosition);
    }

    private void AddReward(RewardBooster reward, Vector2 position)
    {
        var view = Instantiate(reward1Prefab, container, false);
        var controller = view.GetComponent<RewardController>();
        controller.Init(this, reward, position);
        _rewardControllers.Add(controller);
    }

    void OnEnable()
    {
        // Refreshes on every enable so the shown rewards follow the state while the object was
        // hidden.
        UpdateRewards();
    }

    void OnDisable()
    {
    }
}
