/*
 * Scene-level registry that exposes this scene's animation, scrolling and navigation controllers
 * through a static Instance. Instance is set in Awake and cleared in OnDestroy, so it is null
 * outside the object's lifetime.
 */
using UnityEngine;

public class GlobalsCityController : MonoBehaviour
{
    public AnimResController CoinAnimResController;
    public AnimResController StarsController;
    public ScreenScrollDraggerController ScreenScrollDraggerController;
    public NavigateButtonsController NavigateButtonsController;

    private static GlobalsCityController _instance;
    public static GlobalsCityController Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }
}
