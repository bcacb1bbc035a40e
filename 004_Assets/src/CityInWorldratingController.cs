/*
 * Builds the city-in-world rating list from the storage shared through GameManager. init draws the
 * rows the storage already holds, subscribes to OnRatingAdded and calls AddPlaces(1, 100). Each
 * event swaps in the new item list, adds rows and refreshes the player's own row. OnDestroy
 * unsubscribes and calls ClearItems.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Entity;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CityInWorldRatingController : MonoBehaviour {

    public GameObject ItemPrefab;
    public GameObject Container;
    public CityInWorldRatingItemController MyRatingItem;

    private List<CityInWorldRatingItemManager> RatingItems;
    private CityInWorldRatingItemManager MyRating;
    private CityInWorldRatingStorage _raitingStorage;

    public void init()
    {
        _raitingStorage = GameManager.Instance.ratingManager.cityInWorldRatingStorage;
        RatingItems = _raitingStorage.ratings;
        UpdateList();
        _raitingStorage.OnRatingAdded += ratingAddedHandler;
        _raitingStorage.AddPlaces(1, 100);
    }

    private void ratingAddedHandler(object sender, object data)
    {
        // data must be a List of CityInWorldRatingItemManager; for any other type `as` yields null
        // and the loop in UpdateList throws.
        RatingItems = data as List<CityInWorldRatingItemManager>;
        MyRating = _raitingStorage.ownCityRating;
        UpdateList();

        // The own row is shown only when the player has a place, but it is initialized either way.
        MyRatingItem.gameObject.SetActive(MyRating.hasPlace);
        MyRatingItem.init(MyRating);
    }

    void UpdateList() {

        // Rows are only added here, one prefab per item under Container; rows from earlier calls
        // stay.
        foreach (var RatingItem in RatingItems)
        {
            GameObject Item = Instantiate(ItemPrefab);
            Item.transform.SetParent(this.Container.transform, false);
            var Itemcontrol = Item.GetComponent<CityInWorldRatingItemController>();
            Itemcontrol.init(RatingItem);
        }
    }

    

    void Start () {
    }
	
	void Update () {
	
	}
    protected void OnDestroy()
    {
        _raitingStorage.OnRatingAdded -= ratingAddedHandler;
        _raitingStorage.ClearItems();
    }
}
