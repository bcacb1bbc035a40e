/*
 * Level-won window. It adds the earned coins to the match-3 controller's reward pack, shows one
 * reward entry per resource in that pack, and plays the win sound. The next and close buttons both
 * close the window and then close the match-3 scene, so they behave the same.
 */
using Math3Bridge.DataManagers;
using TMPro;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Entity;
using UnityEngine;
using JaltaBex.Shared.StaticData;
using AmountObject = JaltaBex.Shared.Dto.Entity.AmountObject;
using ObjectPack = JaltaBex.Shared.Dto.Entity.ObjectPack;

/// <summary>
/// Окно сообщения что уровень пройден
/// </summary>
public class WindowWinMatch3Controller : BaseWindowController
{
    [SerializeField] private GameObject _taskReward = null;
    [SerializeField] private RectTransform _rewardContent = null;
    
    private Match3Controller _match3Controller = null;
    
    public void Init(Match3Controller controller, AmountObject coins)
    {
        _match3Controller = controller;
        InitRewards(coins);
        
        SoundManager.PlaySound("win");
    }

    private void InitRewards(AmountObject coins)
    {
        ObjectPack pack = _match3Controller.RewardObjectPack;
        // Coins go into the pack before the loop, so they are listed along with the other rewards.
        pack.AddResources(coins);
        
        foreach (AmountObject amount in pack.Resources)
        {
            GameObject rewardObj = Instantiate(_taskReward);
            rewardObj.transform.SetParent(_rewardContent, false);
            rewardObj.GetComponent<AmountObjectController>().Init(amount);
        }
    }

    public void NextClick()
    {
        Close();
        _match3Controller.CloseMatch3();
    }

    public void CloseClick()
    {
        Close();
        _match3Controller.CloseMatch3();
    }

    public override void Dispose()
    {
        _match3Controller = null;
    }
}
