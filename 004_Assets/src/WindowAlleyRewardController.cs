/*
 * Shows an alley's reward. The button hides the window and plays the coin-collect animation from
 * the rewards panel. Only when that animation finishes is the reward given to the steward, the
 * window closed, and the optional callback invoked.
 */
using System;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Action = System.Action;
using Alley = JaltaBex.Shared.Bl.Alley;

public class WindowAlleyRewardController : AnimWindowController
{
    public RewardsController RewardsController;

    private Alley _alley;
    private Action _onTaked;

    public void Init(Alley alley, Action onTaked = null)
    {
        _alley = alley;
        _onTaked = onTaked;

        RewardsController.Init(_alley.Reward);
    }

    public void OnClickButton()
    {
        // Deactivating hides the window at once but keeps it alive, so the completion callback can
        // still use _alley and Close.
        gameObject.SetActive(false);
        GlobalsCityController.Instance.CoinAnimResController.PlayCollectAnimation(
            RewardsController.transform, () =>
            {
                _alley.TakeReward(GameManager.Instance.playerBl.Steward);
                Close();
                if (_onTaked != null)
                    _onTaked.Invoke();
            }, true, 1, true);
    }

    public override void Dispose()
    {
        // The base Dispose removes the animation listeners before the alley reference is dropped.
        base.Dispose();
        _alley = null;
    }
}
