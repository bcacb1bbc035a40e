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
    
    void Awake()
    {
        
    }

    private void UpdateRewards()
    {
        
    }

    public void AddReward(RewardBooster reward)
    {

    }

    public void AddRewardFromBooster(BoosterController booster)
    {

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
