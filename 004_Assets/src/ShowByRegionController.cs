/*
 * On Awake, hides this object when the region settings enable the logo for the user's country, and
 * shows it otherwise.
 */
using UnityEngine;
using JaltaBex.Client;

public class ShowByRegionController : MonoBehaviour
{
    private void Awake()
    {
        var country = GameManager.Instance.localManager.localStaticDataManager.GetUserDataCountry();

        gameObject.SetActive(!RegionSettings.GetLogoEnabled(country));
    }
}
