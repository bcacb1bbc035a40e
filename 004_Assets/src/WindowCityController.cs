/*
 * City picker for the player. The window stays hidden until the country list arrives. Typing in
 * either input filters its dropdown by case-insensitive prefix, and choosing a country loads that
 * country's cities and enables the city controls. Both dictionaries map the displayed label to a
 * server id, so every lookup goes through the dropdown caption. OK sends the chosen city id, and
 * on success stores it on the player and runs the completion callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Entity;
using TMPro;
using UnityEngine;
using Action = System.Action;

public class WindowCityController : AnimWindowController
{
    public TMP_Dropdown CoutryDropdown;
    public TMP_Dropdown CityesDropdown;
    public TMP_InputField TextInputField;
    public TMP_InputField TextCityInputField;
    private Dictionary<string, string> _countryesDictionary;
    private Dictionary<string, string> _cityesDictionary;
    private Action _onComplete;
    private Action _onError;
    
    

    protected override void Awake()
    {
        base.Awake();
        // Hidden until CompleteHandler has filled the country list; the city controls stay
        // disabled until cities load.
        gameObject.SetActive(false);
        CityesDropdown.interactable = false;
        TextCityInputField.interactable = false;
    }

    public void Init(Action onComplete = null, Action onError = null)
    {
        _onComplete = onComplete;
        _onError = onError;
        NetManager.instance.GetCountry(CompleteHandler, ErrorHandler);
        
        
    }

    private void ErrorHandler(NetManager.CountryResponseNetResponse obj)
    {
        Debug.LogError("GetCountry ErrorHandler");
        Close(false);
    }

    public void ChangeValueCountryInput()
    {
        Debug.Log("ChangeValueCountryInput");
        // The input equals the caption right after ChangeCountryDropDown copies the choice into
        // it, so returning here stops that copy from starting a new filter.
        if (TextInputField.text == CoutryDropdown.captionText.text)
        {
            return;
        }
        CoutryDropdown.options.Clear();
        CoutryDropdown.Hide();

        foreach (var pair in _countryesDictionary)
        {
            // Prefix match: for example, "fr" keeps "France" because its lowercased name starts
            // with "fr" at index 0.
            if (pair.Key.ToLower().IndexOf(TextInputField.text.ToLower(), StringComparison.Ordinal) == 0)
            {
                CoutryDropdown.options.Add(new TMP_Dropdown.OptionData(pair.Key));    
            }

        }

        if (CoutryDropdown.options.Count > 0)
        {
            StartCoroutine(ShowDropDownList());
        }
    }

    IEnumerator ShowDropDownList()
    {
        // The list opens 0.4 seconds after the edit instead of immediately.
        yield return new WaitForSeconds(0.4f);
        Debug.Log("SHOW________________");
        CoutryDropdown.Show();
    }
    
    
    public void ChangeValueCityInput()
    {
        Debug.Log("ChangeValueCityInput");

        if (TextCityInputField.text == CityesDropdown.captionText.text)
        {
            return;
        }
        CityesDropdown.options.Clear();
        CityesDropdown.Hide();
        // "None" is always option 0, so the count below is never zero and the list always opens.
        CityesDropdown.options.Add(new TMP_Dropdown.OptionData("None"));
        foreach (var pair in _cityesDictionary)
        {
            if (pair.Key.ToLower().IndexOf(TextCityInputField.text.ToLower(), StringComparison.Ordinal) == 0)
            {
                CityesDropdown.options.Add(new TMP_Dropdown.OptionData(pair.Key));    
            }

        }

        if (CityesDropdown.options.Count > 0)
        {
            StartCoroutine(ShowDropDownListCity());
        }
    }

    IEnumerator ShowDropDownListCity()
    {
        yield return new WaitForSeconds(0.4f);
        CityesDropdown.Show();
    }

    public void ChangeCountryDropDown()
    {
        Debug.Log("ChangeCountryDropDown");
        CityesDropdown.ClearOptions();
        // Looks up the country id by the displayed name; this throws if the caption is not a known
        // country name.
        var key = _countryesDictionary[CoutryDropdown.captionText.text];
        NetManager.instance.GetCitiesByCountry(key, GetCityesCompleteHandler, GetCityesErrorHandler);
        TextInputField.text = CoutryDropdown.captionText.text;
    }
    
    public void ChangeCityDropDown()
    {
        TextCityInputField.text = CityesDropdown.captionText.text;
    }

    public void ClickOk()
    {
        // Nothing is sent until a country's cities have loaded and a real city, not the "None"
        // entry at 0, is chosen.
        if (!CityesDropdown.interactable || CityesDropdown.value == 0)
        {
            return;
        }

        var key = _cityesDictionary[CityesDropdown.captionText.text];
        NetManager.instance.ChangeCity(key, CompleteChaneHandler, errorChangeHandler);

    }

    private void errorChangeHandler(NetManager.ChangeCityResponseNetResponse obj)
    {
        Debug.LogError("errorChangeHandler");
        Close(false);
    }

    private void CompleteChaneHandler(NetManager.ChangeCityResponseNetResponse obj)
    {
        // The id is read again from the current caption when the server answers.
        var key = _cityesDictionary[CityesDropdown.captionText.text];
        GameManager.Instance.playerBl.SetCity(key);
        Close(false);
        if (_onComplete != null)
        {
            _onComplete();
        }
    }

    private void GetCityesErrorHandler(NetManager.GetCitiesByCountryResponseNetResponse obj)
    {
        Debug.LogError("GetCityes ErrorHandler");
        if (_onError != null)
        {
            _onError();
        }
    }

    private void GetCityesCompleteHandler(NetManager.GetCitiesByCountryResponseNetResponse obj)
    {
        Debug.Log("GetCityesCompleteHandlerstart");
        CityesDropdown.interactable = true;
        TextCityInputField.interactable = true;
       
        

        
        // Marks every city whose name also appears on another city with a different Id. Each city
        // is compared with those seen before it, and with itself, which the Id test excludes. In a
        // pair, the later city is added, and the earlier one is added once.
        var duplicateCities = new List<City>();
        var temp = new List<City>();
        foreach (var city in obj.ResponseData.Cities)
        {
            temp.Add(city);
                foreach (var ct in temp)
                    if (ct.Name == city.Name && ct.Id != city.Id)
                    {
                        duplicateCities.Add(city);
                        if (!duplicateCities.Contains(ct))
                        {
                            duplicateCities.Add(ct);
                        }

                    }
            
        }
        
        var sortedList = obj.ResponseData.Cities.OrderBy(x => x.Name);
        
        CityesDropdown.options.Clear();
        _cityesDictionary = new Dictionary<string, string>();
        CityesDropdown.options.Add(new TMP_Dropdown.OptionData("None"));
        foreach (var city in sortedList)
        {
            // Repeated names get the province appended, so their labels can be told apart as
            // dictionary keys and menu entries.
            var ct = (duplicateCities.Contains(city)) ? city.Name + ", " + city.Province : city.Name;
            _cityesDictionary.Add(ct, city.Id);
            CityesDropdown.options.Add(new TMP_Dropdown.OptionData(ct));
        }
        // Resets the selection to "None", so OK stays blocked until a city is picked.
        CityesDropdown.value = 0;
        CityesDropdown.RefreshShownValue();
        Debug.Log("GetCityesCompleteHandler");
    }

    private void CompleteHandler(NetManager.CountryResponseNetResponse obj)
    {
        _countryesDictionary = new Dictionary<string, string>();
        CoutryDropdown.options.Clear();
        foreach (var cuontry in obj.ResponseData.Countries)
        {
            // Country names are used as dictionary keys, so a repeated name would make Add throw.
            _countryesDictionary.Add(cuontry.Name, cuontry.Id);
            CoutryDropdown.options.Add(new TMP_Dropdown.OptionData(cuontry.Name));
        }

        gameObject.SetActive(true);
        Debug.Log("CompleteHandler");
    }
}
