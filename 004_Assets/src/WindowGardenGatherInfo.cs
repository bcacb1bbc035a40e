/*
 * Shows a garden gather reward through its RewardsController. Closing is always non-forced and
 * plays the collect sound.
 */
using System;
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;
using ObjectPack = JaltaBex.Shared.Dto.Entity.ObjectPack;


public class WindowGardenGatherInfo : AnimWindowController
{

    [SerializeField]
    private RewardsController _rewardsController;

    public void Init(ObjectPack reward)
    {
        _rewardsController.Init(reward);
    }
    
    public override void Close()
    {
        // This parameterless override calls the base Close with false.
        base.Close(false);
        SoundManager.PlaySound("collect_element");
    }
}
