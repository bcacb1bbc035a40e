/*
 * Fills one row of the city-in-world rating from its manager: the base class sets the place
 * visuals first, then the city name, the points shown as feet, and the place are written.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Dto;
using TMPro;
using UnityEngine;

public class CityInWorldRatingItemController : RatingItemControllerBase
{

    public TextMeshProUGUI CityNameText;
    public TextMeshProUGUI PointsValueText;
    public TextMeshProUGUI CountText;
    private CityInWorldRatingItemManager _manager;

   

    public void init(CityInWorldRatingItemManager manager) {
        _manager = manager;
        base.init(_manager);
        PointsValueText.text = GetFeetsByPoints(_manager.pointAmount);
        CityNameText.text = _manager.cityName;

        // Places of zero or below show a dash instead of a number, so placeCount 0 gives "—" and 5
        // gives "5".
        if(_manager.placeCount > 0)
        {
            CountText.text = _manager.placeCount.ToString();
        }
        else
        {
            CountText.text = "—";
        }
    }

    private void OnDestroy()
    {
        _manager = null;
    }
}
