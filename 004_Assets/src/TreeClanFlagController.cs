/*
 * Shows the player's city rating as a tree height with a unit. On enable it draws the current
 * value and subscribes to OnRatingAdded, and it unsubscribes on disable. Rating points divided by
 * 100000 give a size, which SizeToString turns into feet, inches or points text.
 */
using UnityEngine;

using TMPro;
using System;
using JaltaBex.Client;

public class TreeClanFlagController : MonoBehaviour
{
    #region Editor

    public TextMeshProUGUI valueTF;

    public TextMeshProUGUI measureTF;

    #endregion

    #region Fields

    private CityInWorldRatingStorage _rating;

    #endregion
	
    #region Unity

    void Awake()
    {
        _rating = GameManager.Instance.ratingManager.cityInWorldRatingStorage;
    }

    void OnEnable()
    {
        // Draws once before subscribing, so the flag is correct even when no rating event arrives;
        // both handler parameters default to null for this direct call.
        OnRatingChange();
        _rating.OnRatingAdded += OnRatingChange;
    }

    void OnDisable()
    {
        _rating.OnRatingAdded -= OnRatingChange;
    }

    #endregion

    #region Private methods

    private void OnRatingChange(RatingStorageBase<CityInWorldRatingItemManager> sender = null,
                                System.Collections.Generic.List<CityInWorldRatingItemManager> cityInWorldRatingItemManagers = null)
    {
        Debug.Log($"OnRatingChange | _rating.ownCityRating.pointAmount: {_rating.ownCityRating.pointAmount}");

        // For example, 50000 points gives a size of 0.5.
        float size = _rating.ownCityRating.pointAmount / 100000f;

        string valueStr = string.Empty;
        string measureStr = string.Empty;

        SizeToString(size, out valueStr, out measureStr);

        valueTF.text = valueStr;
        measureTF.text = measureStr;
    }

    private void SizeToString(float size, out string valueStr, out string measureStr)
    {
        // Divides by 0.3048 to turn the size into feet. For example, 0.5 gives about 1.640 feet,
        // shown as "1.640" "feet".
        double sizeInFeet = size / 0.3048;

        // Below 0.083334 ft the size is divided by 0.000353 and shown with no decimals. For
        // example, 1000 points gives 0.01, so "28" "points".
        if (sizeInFeet < 0.083334)
        {
            valueStr = String.Format("{0:0}", (size / 0.000353));
            measureStr = "points";
        }
        else if (sizeInFeet < 1)
        {
            // Between the points limit and one foot, feet times 12 gives inches. For example, 5000
            // points gives 0.164 ft, so "1.97" "inches".
            valueStr = String.Format("{0:0.00}", (sizeInFeet * 12));
            measureStr = "inches";
        }
        else if (sizeInFeet < 10)
        {
            valueStr = String.Format("{0:0.000}", sizeInFeet);
            measureStr = "feet";
        }
        else
        {
            // From 10 feet up, the precision drops to two decimals.
            valueStr = String.Format("{0:0.00}", sizeInFeet);
            measureStr = "feet";
        }
    }

    #endregion
}
