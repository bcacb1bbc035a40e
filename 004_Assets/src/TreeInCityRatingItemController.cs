/*
 * Fills one row of the tree-in-city rating with the nickname, whole-number points and place, after
 * the base class has set the place visuals.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Dto;
using System;
using TMPro;
using UnityEngine;

public class TreeInCityRatingItemController : RatingItemControllerBase
{
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI PointsValueText;
    public TextMeshProUGUI CountText;

    private TreeInCityRatingItemManager _manager;
    public void init(TreeInCityRatingItemManager manager)
    {
        _manager = manager;
        base.init(_manager);
        NameText.text = _manager.nickName;
        // Truncate drops the fraction toward zero, so 12.9 shows as "12".
        PointsValueText.text = Math.Truncate(_manager.pointAmount).ToString();
        CountText.text = _manager.placeCount.ToString();
    }

    private void OnDestroy()
    {
        _manager = null;
    }
}
