/*
 * A price display that shows the first resource of a price pack and, on click, checks whether the
 * player's Steward can cover the whole pack. Init must run before SpendClick. If the pack is
 * affordable, SpendClick calls the completion callback. Otherwise it calls the cancel callback and
 * opens a no-money window for that first resource.
 */
using System;
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto.Entity;
using UnityEngine;
using Action = System.Action;

public class PriceAmountObjectController : AmountObjectController
{
    private PricePack _pricePack;
    private Steward _steward;
    private Action _completeFunction;
    private Action _cancelFunction;
    private AmountObject _resource;

    public void Init(PricePack pricePack, Action completeFunction, Action cancelFunction = null)
    {
        // First throws if the pack has no resources, so the pack needs at least one.
        _resource = pricePack.Resources.First();
        Init(pricePack.Resources.First());
        _pricePack = pricePack;
        _steward = GameManager.Instance.playerBl.Steward;
        _completeFunction = completeFunction;
        _cancelFunction = cancelFunction;
    }

    private void OnDestroy()
    {
        _resource = null;
    }

    public void SpendClick()
    {
        if (_steward.EnoughtTo(_pricePack))
        {
            _completeFunction?.Invoke();
        }
        else
        {
            _cancelFunction?.Invoke();
            var windowNoMoneyController = WindowsStorage.ShowWindow<WindowNoMoneyController>();
            windowNoMoneyController.Init(_resource);
        }
    }
}
