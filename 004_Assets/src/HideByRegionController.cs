/*
 * Shows or hides its GameObject on Awake, depending on whether the region settings enable the logo
 * for the user's country.
 */
using UnityEngine;

public class HideByRegionController : MonoBehaviour
{
    void Awake()
    {
        string country = JaltaBex.Client.GameManager.Instance.localManager.localStaticDataManager.GetUserDataCountry();
        this.gameObject.SetActive(RegionSettings.GetLogoEnabled(country));
    }
}
