/*
 * Lists the player's grow boosters and their combined bonus. Init creates one
 * BoosterItemController per GrowBooster under Content, and each row keeps its own timer and
 * removes itself when it expires. The total text is set once in Init from BoosterKeeper.GrowValue.
 */
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto.Entity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Player = JaltaBex.Shared.Bl.Player;


public class WindowBoostersController : AnimWindowController
{
    public TextMeshProUGUI ValueText;
    public GameObject ItemPrefab;
    public RectTransform Content;

    private Player _player;
    
    public void Init()
    {
        _player = GameManager.Instance.playerBl;
        // _player must be set before this call, since InitBoosters reads it.
        InitBoosters();
        // Arguments are null; the handler reads the player's total itself.
        OnBoosterValueChangeHandler(null, null);
    }

    private void OnBoosterValueChangeHandler(BoosterKeeper arg1, BoosterValue value)
    {
        ValueText.text = "+" + _player.BoosterKeeper.GrowValue.ToStringMin();
    }

    private void InitBoosters()
    {
        var list = _player.BoosterKeeper.Select<GrowBooster>();
        foreach (var booster in list)
        {
            var gb = Instantiate(ItemPrefab);
            // Passing false keeps the prefab's local layout values instead of its world position,
            // so the layout group places it.
            gb.transform.SetParent(Content, false);
            var gr = gb.GetComponent<BoosterItemController>();
            gr.Init(booster);
        }        
    }

    public override void Dispose()
    {
        base.Dispose();
        _player = null;
    }
}
