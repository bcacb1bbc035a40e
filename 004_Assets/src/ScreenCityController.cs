/*
 * Switches the city between building screens by state. Awake maps each state other than NONE to
 * its serialized screen controller and takes the tree screen as current, matching the initial TREE
 * state. SetState acts only when the state actually changes. NONE disables the current screen, and
 * any other state enables its mapped screen and makes it current.
 */
using DG.Tweening;
using System.Collections.Generic;
using JaltaBex.Client;
using JaltaBex.Shared.StaticData.Types;
using UnityEngine;

public class ScreenCityController : MonoBehaviour
{
    [SerializeField]
    public ScreenBuildingController clan;
 
    [SerializeField]
    public ScreenBuildingController tree;
 
    [SerializeField]
    public ScreenBuildingController metio;

    [SerializeField]
    public ScreenBuildingController army;
    
    [SerializeField]
    public ScreenBuildingController fertilizer;
    
    [SerializeField]
    public ScreenBuildingController water;
    
    private ScreenBaseController _currentScreen;
    private Dictionary<ScreenCityState,ScreenBaseController> _controllerByCityState = new Dictionary<ScreenCityState, ScreenBaseController>();
    private ScreenCityState _currentState = ScreenCityState.TREE;

    void Awake()
    {
        // Dictionary.Add throws on a repeated key, so each state is mapped once. An unassigned
        // screen is stored as null and is skipped when enabling.
        _controllerByCityState.Add(ScreenCityState.CLAN, clan);
        _controllerByCityState.Add(ScreenCityState.TREE, tree);
        _controllerByCityState.Add(ScreenCityState.METIO, metio);
        _controllerByCityState.Add(ScreenCityState.ARMY, army);
        _controllerByCityState.Add(ScreenCityState.FERTILIZER, fertilizer);
        _controllerByCityState.Add(ScreenCityState.WATER, water);
        _currentScreen = tree;
    }

    public void SetState(ScreenCityState state)
    {
        if (_currentState != state)
        {
            if (state == ScreenCityState.NONE)
            {
                if (_currentScreen != null)
                    _currentScreen.DisableScreen();
            }
            else
            {
                // An unmapped state is only logged here; the dictionary lookup below then throws
                // KeyNotFoundException.
                if (!_controllerByCityState.ContainsKey(state))
                {
                    Debug.Log("state not found: " + state);
                }

                // Moving between two states other than NONE does not disable the previous screen;
                // only NONE calls DisableScreen.
                _currentScreen = _controllerByCityState[state];
                if (_currentScreen != null)
                    _currentScreen.EnableScreen();
            }
            
            _currentState = state;
        }
    }

    /// <summary>
    /// Disables the current screen but leaves _currentState as it is, so a later SetState with that
    /// same state does nothing.
    /// </summary>
    public void DisableCuurentScree()
    {
        _currentScreen.DisableScreen();
    }
}
