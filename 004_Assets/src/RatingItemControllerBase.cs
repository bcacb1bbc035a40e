/*
 * Base for rating rows: init keeps the row's manager and sets the winner and own-row visuals, and
 * GetFeetsByPoints turns points into a feet label for the subclasses.
 */
using UnityEngine.UI;
using UnityEngine;
using JaltaBex.Client;

public class RatingItemControllerBase : MonoBehaviour
{
    public Image WinnerImage;
    public Image BackGroundImage;

    private RatingItemManagerBase _manager;

    /// <summary>
    /// Derived rows call this from their own typed init before writing their texts, so the visuals
    /// are set first.
    /// </summary>
    public virtual void init(RatingItemManagerBase manager)
    {
        _manager = manager;
        SetWinnerImages();
    }

    /// <summary>
    /// Divides points by 100000, then by 0.3048, and prints up to two decimals: 30480 points give
    /// "1 ft", and 45720 give "1.5 ft".
    /// </summary>
    public string GetFeetsByPoints(float points) {
        float hm = (points / 100000.0f);
        double feet = hm / 0.3048;
        return string.Format("{0:0.##} ft", feet);
    }

    private void SetWinnerImages()
    {
        // Without a winner image the row skips all of these visuals, including the own background.
        if (WinnerImage == null) { return; }
        if (_manager.isOwn)
        {
            BackGroundImage.sprite = RatingIconCatalogue.GetOwnBack();
            BackGroundImage.gameObject.SetActive(true);
        }

        // Places 1 to 3 get the place-specific icon and background. This overrides the
        // own-row background when both apply.
        if (_manager.hasPlace && _manager.placeCount <= 3)
        {
            activateWinnerImages();
        } 
    }

    private void activateWinnerImages()
        {
            WinnerImage.sprite = RatingIconCatalogue.GetWinnerIconByPlace(_manager.placeCount);
            BackGroundImage.sprite = RatingIconCatalogue.GetBackIconByPlace(_manager.placeCount);
            WinnerImage.gameObject.SetActive(true);
            BackGroundImage.gameObject.SetActive(true);
        }
    private void OnDestroy()
    {
        _manager = null;
    }
}
