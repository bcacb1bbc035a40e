/*
 * Lists a reward by creating one prefab instance per resource, booster and pack under Content.
 * Each instance's AmountObjectController is initialised with its amount object.
 */
using JaltaBex.Shared.Dto.Entity;
using UnityEngine;

public class RewardsController : MonoBehaviour
{
    public GameObject RewardPrefab;
    public RectTransform Content;

    public void Init(ObjectPack reward)
    {
        // A null reward hides this object instead of listing anything.
        if (reward == null)
        {
            gameObject.SetActive(false);
            return;
        }

        GetRewards(reward.Resources);
        GetRewards(reward.Boosters);
        GetRewards(reward.Packs);
    }

    private void GetRewards(AmountObject[] rewardAmountObjects)
    {
        // A null group is skipped, so the other groups are still listed.
        if (rewardAmountObjects == null)
        {
            return;
        }

        foreach (var amountObject in rewardAmountObjects)
        {
            var instantiate = Instantiate(RewardPrefab);
            instantiate.transform.SetParent(Content, false);
            instantiate.GetComponent<AmountObjectController>().Init(amountObject);
        }
    }
}
