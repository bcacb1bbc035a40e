/*
 * Builds the tree-in-world rating list from the storage shared through GameManager. init
 * subscribes to OnRatingAdded and calls AddPlaces(1, 100), and rows appear only when the event
 * fires. Each event replaces the item list, appends one row per item and refreshes the player's
 * own row. OnDestroy unsubscribes and clears the storage.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Entity;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TreeInWorldRatingController : MonoBehaviour
{

    public GameObject ItemPrefab;
    public GameObject Container;
    public TreeInWorldRatingItemController MyRatingItem;

    private List<TreeInWorldRatingItemManager> RatingItems;
    private TreeInWorldRatingItemManager MyRating;
    private TreeInWorldRatingStorage _raitingStorage;

    public void init()
    {
        _raitingStorage = GameManager.Instance.ratingManager.treeInWorldRatingStorage;
        _raitingStorage.OnRatingAdded += ratingAddedHandler;
        _raitingStorage.AddPlaces(1, 100);
    }

    private void ratingAddedHandler(object sender, object data)
    {
        // data is expected as a List of TreeInWorldRatingItemManager; `as` gives null for any
        // other type, and UpdateList's loop then throws.
        RatingItems = data as List<TreeInWorldRatingItemManager>;
        MyRating = _raitingStorage.ownTreeRating;
        UpdateList();

        MyRatingItem.gameObject.SetActive(MyRating.hasPlace);
        MyRatingItem.init(MyRating);
    }

    void UpdateList()
    {

        foreach (var RatingItem in RatingItems)
        {
            GameObject Item = Instantiate(ItemPrefab);
            Item.transform.SetParent(this.Container.transform, false);
            var Itemcontrol = Item.GetComponent<TreeInWorldRatingItemController>();
            Itemcontrol.init(RatingItem);
        }
    }


    void Start()
    {
    }

    void Update()
    {
    }


    protected void OnDestroy()
    {
        // Unsubscribing stops the shared storage from calling back into this destroyed panel.
        _raitingStorage.OnRatingAdded -= ratingAddedHandler;
        _raitingStorage.ClearItems();
    }
}
