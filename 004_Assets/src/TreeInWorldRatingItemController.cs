/*
 * Fills one row of the tree-in-world rating with the nickname, the city, the points shown as feet
 * through the base conversion, and the place number.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Dto;
using TMPro;
using UnityEngine;

public class TreeInWorldRatingItemController : RatingItemControllerBase
{

    public TextMeshProUGUI NameText;
    public TextMeshProUGUI CityNameText;
    public TextMeshProUGUI PointsValueText;
    public TextMeshProUGUI CountText;

    private TreeInWorldRatingItemManager _manager;

    public void init(TreeInWorldRatingItemManager manager)
    {
        _manager = manager;
        // This call comes first so the place visuals are set before the texts.
        base.init(_manager);

        NameText.text = _manager.nickName;
        PointsValueText.text = GetFeetsByPoints(_manager.pointAmount);
        CityNameText.text = _manager.cityName;
        CountText.text = _manager.placeCount.ToString();
    }

    private void OnDestroy()
    {
        _manager = null;
    }
}
