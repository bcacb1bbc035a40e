/*
 * Reward popup for a booster drop. The localized description key is built from the booster id; for
 * example, id 5 gives "char_window_drop_5.desc". Claiming passes the reward id and the player's
 * steward to the booster keeper, then closes.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using TMPro;

public class WindowBoosterRewardController : AnimWindowController
{

    public RewardsController RewardsController;
    
    public TextMeshProUGUI DescText;

    private RewardBooster _rewardBooster;
    
    public void Init(RewardBooster rewardBooster)
    {
        _rewardBooster = rewardBooster;
        DescText.text = LocaleManager.InstanceGetString("char_window_drop_" + _rewardBooster.BoosterId + ".desc");
        RewardsController.Init(_rewardBooster.Reward);
    }

    public void ClaimClick()
    {
        var boosterKeeper = GameManager.Instance.playerBl.BoosterKeeper;
        // Init must have run first, because _rewardBooster is dereferenced here.
        boosterKeeper.ClaimReward(_rewardBooster.Id, GameManager.Instance.playerBl.Steward);
        Close(false);
    }

    public override void Dispose()
    {
        base.Dispose();
        _rewardBooster = null;
    }
}
