/*
 * Shows one claimable booster reward in the scene and destroys its own object once the booster
 * reports a claim.
 */
using JaltaBex.Shared.Bl;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class RewardController : MonoBehaviour
{
    public Transform viewTransform;

    private RewardBooster _manager;
    private RewardStorageController _storage;


    public RewardBooster manager => _manager;

    private void Awake()
    {
    }

    public void Init(RewardStorageController storage, RewardBooster rewardManager, Vector2 initPosition)
    {
        // Init works once per instance; later calls log an error and change nothing.
        if (_manager != null)
        {
            Debug.LogError("RewardController | Init | manager already inited");
            return;
        }

        _manager = rewardManager;
        _storage = storage;
        viewTransform.localPosition = initPosition;

        _manager.OnClaim += RewardOnClaim;
    }

    private void RewardOnClaim(RewardBooster rewardBooster)
    {
        // Unsubscribes before destroying the object. OnDestroy repeats this for objects destroyed
        // without a claim.
        _manager.OnClaim -= RewardOnClaim;

        Complete();
    }

    public void ClickHandler()
    {
        // Opens the booster reward window bound to this controller's booster.
        var wnd = WindowsStorage.OpenWindowBoosterReward();
        wnd.Init(_manager);
    }

    public void Complete()
    {
        Debug.Log("Reward Complete");

        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        if (_manager != null)
            _manager.OnClaim -= RewardOnClaim;
        _manager = null;

        _storage = null;
    }
}
