/*
 * Level-up window that plays a level-up sound and a burst of firework sounds when init is called,
 * and closes on the claim button.
 */
using TMPro;
using UnityEngine;

public class WindowTreeLvlUpController : BaseWindowController
{
    public TextMeshProUGUI LevelAmountText;
    [SerializeField] private GameObject _taskReward = null;
    [SerializeField] private RectTransform _rewardContent = null;

    public void init()
    {
        InitRewards();
        
        SoundManager.PlaySound("level_up");
        
        // One firework plays now and four more are scheduled by method name at 0.4, 0.6, 0.8 and 1
        // second, five in all.
        PlayFireworkSound();
        Invoke(nameof(PlayFireworkSound),0.4f);
        Invoke(nameof(PlayFireworkSound),0.6f);
        Invoke(nameof(PlayFireworkSound),0.8f);
        Invoke(nameof(PlayFireworkSound),1f);
    }

    private void InitRewards()
    {
    }

    public void ClaimClick()
    {
        Close();
    }

    /// <summary>
    /// Picks a unit by magnitude: 0.03 gives "30 mm", 0.2 gives "20.00 cm" and 1.5 gives "1.50 M".
    /// </summary>
    private string SizeToString(float size)
    {
        if (size < 0.05f)
        {
            return string.Format("{0:0} mm", size*1000);
        }
        else if (size < 0.5f)
        {
            return string.Format("{0:0.00} cm", size*100);
        }
        else
        {
            return string.Format("{0:0.00} M", size);
        }
    }

    public override void Dispose()
    {
        
    }

    private void PlayFireworkSound()
    {
        SoundManager.PlaySound("firework");
    }
}
