/*
 * Lets the user pick a country from a dropdown, and on OK stores the chosen code through the local
 * static data manager.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowSelectRegionController : AnimWindowController
{
    public TMP_Dropdown RegionDropdown;
    public Button OKButton;

    private const string CountryLocale = "country_name_";
    private List<string> _regionList = new List<string> { "RU", "GB", "US", "AU", "CA", "NZ", "IL" };
    protected override void Awake()
    {
        base.Awake();
        RegionDropdown.options.Clear();
        // The codes are sorted and OTHER is added last, giving AU, CA, GB, IL, NZ, RU, US, OTHER.
        // The options are added in this same order, so dropdown index i maps to _regionList[i].
        _regionList = _regionList.OrderBy(x => x).ToList();
        _regionList.Add("OTHER");
        foreach (var region in _regionList)
        {
            var name = JaltaBex.Client.LocaleManager.InstanceGetString(CountryLocale + region);
            RegionDropdown.options.Add(new TMP_Dropdown.OptionData(name));
        }

    }


    public void OnChange()
    {
        OKButton.interactable = true;
    }

    public void ClickOk()
    {
        var userCountry = _regionList[RegionDropdown.value];

        JaltaBex.Client.GameManager.Instance.localManager.localStaticDataManager.SetUserDataCountry(userCountry);
        Close(false);
    }

   
}
