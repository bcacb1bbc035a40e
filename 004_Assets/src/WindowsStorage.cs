/*
 * Static registry that opens UI windows by controller type. WindowCatalogue maps each type to a
 * prefab name under Resources/Windows. ShowWindow reuses an instance already in WindowList or
 * instantiates the prefab and registers it, and in both cases gives the window a new, higher sort
 * order. Close<T> and RemoveWindow remove entries from the list, and the order counter returns to
 * zero when the list empties. Gate and connection windows are instantiated directly and never
 * enter the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindowsStorage
{
    /// <summary>
    /// A type missing here can be shown only if it is already registered; otherwise the lookup in
    /// ShowWindow throws KeyNotFoundException. The base AnimWindowController type is mapped to one
    /// specific prefab.
    /// </summary>
    private static readonly Dictionary<Type, string> WindowCatalogue = new Dictionary<Type, string>()
    {
            //common
            { typeof(WindowPreloaderController), "WindowPreloader"},
            { typeof(WindowSelectRegionController), "WindowSelectRegion"},

            { typeof(WindowDortevanController), "WindowDortevan"},
            { typeof(WindowDortevanInfoController), "WindowDortevanInfo"},
            
            { typeof(WindowRateUsController), "WindowRateUs"},
            { typeof(WindowCatchAllController), "WindowCatchAll"},
            
            { typeof(WindowBoosterRewardController), "WindowBoosterReward"},
            { typeof(WindowTipController), "WindowTip"},
            { typeof(WindowParkScrollerController), "WindowParkScroller"},
            { typeof(WindowParksController), "WindowParks"},
            { typeof(WindowUpgradeSlotController), "WindowUpgradeSlotPanel"},
            { typeof(WindowGardensMenuController), "WindowGardensMenu"},
            { typeof(WindowSettingsController), "WindowSettings"},
            { typeof(WindowShopController), "WindowShop"},
            { typeof(WindowNoMoneyController), "WindowNoMoney" },
            { typeof(WindowARController), "WindowAR"},
            { typeof(WindowGardenGatherInfo), "WindowGardenGatherInfo"},

            //tutorial & info
            { typeof(WindowInfoController), "WindowInfo" },
            { typeof(WindowIntro), "WindowIntro" },
            { typeof(WindowSwipe), "WindowSwipe" },
            { typeof(WindowNameController), "WindowName" },
            { typeof(WindowCityController), "WindowCity" },

            // Alley window 
            { typeof(WindowAlleyRewardController), "WindowAlleyReward" },
            { typeof(WindowAlleyCompleteController), "WindowAlleyComplete" },
            { typeof(WindowAlleyCompleteAnimController), "WindowAlleyCompleteAnim" },

            //Math3 windows
            { typeof(WindowNoLivesMatch3Controller), "WindowNoLivesMatch3" },
            { typeof(WindowInventorySeedInfoController), "WindowInventorySeedInfo"},
            { typeof(WindowShopItemInfoController), "WindowShopItemInfo" },
            { typeof(WindowShopInappInfoController), "WindowShopInappInfo" },
            { typeof(WindowInventoryController), "WindowInventory"},
            { typeof(AnimWindowController), "WindowFullLivesMatch3"},
            { typeof(WindowBoostersController), "WindowBoosters" },
            { typeof(WindowRatingController), "WindowRating" },
            { typeof(WindowTreeLvlUpController), "WindowTreeLvlUp" },
            { typeof(WindowStartMatch3Controller), "WindowStartMatch3"},
            { typeof(WindowExitMatch3Controller), "WindowExitMatch3"},
            { typeof(WindowTasksMatch3Controller), "WindowTasksMatch3"},
            { typeof(WindowWinMatch3Controller), "WindowAnimWinM3" },
            { typeof(WindowRestartMatch3Controller), "WindowRestartMatch3"},
            { typeof(WindowMixMatch3Controller), "WindowMixMatch3"},
            { typeof(WindowLoseMatch3Controller), "WindowLoseMatch3"},
            { typeof(WindowMatch3AllLevelsCompletedController), "WindowMatch3AllLevelsCompleted"},
            
            //error
            { typeof(WindowErrorController),  "WindowError"},
            { typeof(WindowErrorInternetUnavailableController),  "WindowErrorInternetUnavailable"},
            { typeof(WindowErrorReloadAppController),  "WindowErrorReloadApp"},
            { typeof(WindowErrorUpdateAppController),  "WindowErrorUpdateApp"},
            
    };

    /// <summary>
    /// Holds at most one instance per controller type, which is what makes ShowWindow return the
    /// same window on repeated calls.
    /// </summary>
    private static readonly Dictionary<Type, BaseWindowController> WindowList = new Dictionary<Type, BaseWindowController>();

    /// <summary>
    /// Incremented on every ShowWindow call, including calls for windows already open, so showing a
    /// window again puts it above the others.
    /// </summary>
    private static int _currentWindowOrder = 0;

    private static WindowPreloaderController _windowPreloader;
    private static WindowConnectionController _windowConnection;

    /// <summary>
    /// Starts with an empty handler so it can be raised without a null check.
    /// </summary>
    public static event Action<BaseWindowController> OnShowWindow = controller => { };


    public static T ShowWindow<T>(bool isSystem = false) where T : BaseWindowController
    {
        Type windowType = typeof(T);

        _currentWindowOrder++;

        SoundManager.PlaySound("open_window");

        if (WindowList.ContainsKey(windowType))
        {
            // When the window is already open, only its order changes: no new instance is created
            // and no OnShowWindow event is raised.
            var windowController = WindowList[windowType];
            // System windows get 28500 added, which keeps them above normal ones. The fifth show
            // gives 5, or 28505 when isSystem is true.
            windowController.WindowOrder = isSystem ? 28500 + _currentWindowOrder : _currentWindowOrder;
            return (T) windowController;
        }

        var obj = Resources.Load("Windows/" + WindowCatalogue[windowType]) as GameObject;
        var go = UnityEngine.Object.Instantiate(obj);
        // The controller must sit on the prefab's root object, because GetComponent only searches
        // that object.
        var component = go.GetComponent<T>();
        component.WindowOrder = isSystem ? 28500 + _currentWindowOrder : _currentWindowOrder;
        // The window is registered before the event is raised, so handlers already see
        // IsShowing<T>() as true.
        WindowList.Add(windowType, component);
        OnShowWindow(component);
        return component;
    }

    /// <summary>
    /// Each call creates a new gate window, which is not tracked and gets no order.
    /// </summary>
    public static WindowGateController OpenWindowGate()
    {
        var obj = Resources.Load("Windows/WindowGate") as GameObject;
        var go = UnityEngine.Object.Instantiate(obj);
        return go.GetComponent<WindowGateController>();
    }

    /// <summary>
    /// Any previous connection window is closed first; the new one is kept in _windowConnection.
    /// </summary>
    public static WindowConnectionController OpenWindowConnection()
    {
        if (_windowConnection != null)
        {
            _windowConnection.Close(true);
            _windowConnection = null;
        }

        var obj = Resources.Load("Windows/WindowConnection") as GameObject;
        var go = UnityEngine.Object.Instantiate(obj);
        var connection = go.GetComponent<WindowConnectionController>();
        _windowConnection = connection;
        return connection;
    }

    public static WindowErrorController OpenWindowError(WindowErrorController.ErrorText errorText, System.Action closeAction = null)
    {
        // Error windows are opened as system windows so they draw above ordinary windows.
        var window = ShowWindow<WindowErrorController>(true);
        window.Init(errorText, closeAction);
        return window;
    }

    public static WindowErrorReloadAppController OpenWindowErrorReloadApp()
    {
        return ShowWindow<WindowErrorReloadAppController>(true);
    }

    public static WindowErrorUpdateAppController OpenWindowErrorUpdateApp()
    {
        return ShowWindow<WindowErrorUpdateAppController>(true);
    }

    public static WindowErrorInternetUnavailableController OpenWindowErrorInternetUnavailable(System.Action retryAction = null)
    {
        // Unlike the other error windows here, this one uses the normal order range.
        var window = ShowWindow<WindowErrorInternetUnavailableController>();
        window.Init(retryAction);
        return window;
    }

    public static WindowBoosterRewardController OpenWindowBoosterReward()
    {
        return ShowWindow<WindowBoosterRewardController>();
    }

    public static void CloseAllWindows()
    {
        // Only calls Close on each window. Entries leave WindowList solely through Close<T> or
        // RemoveWindow.
        foreach (var item in WindowList)
        {
            item.Value.Close();
        }
    }

    public static bool IsShowing<T>() where T : BaseWindowController
    {
        Type windowType = typeof(T);
        BaseWindowController controller;
        // Checks only whether the type is registered in WindowList.
        return WindowList.TryGetValue(windowType, out controller);
    }

    private static void CloseWindow(Type type)
    {
        WindowList.Remove(type);
        
        // Open windows get orders 1, 2 and 3; when the last one is removed, the next window shown
        // starts again at 1.
        if (WindowList.Count == 0)
        {
            _currentWindowOrder = 0;
        }
    }

    public static void Close<T>() where T : BaseWindowController
    {
        Type windowType = typeof(T);

        // Closing a type that is not open does nothing.
        if (!WindowList.TryGetValue(windowType, out BaseWindowController windowController))
        {
            return;
        }
        
        windowController.Close();
        // The entry is removed right after Close, so a later ShowWindow<T> instantiates a new
        // window.
        CloseWindow(windowType);
    }

    public static void RemoveWindow(BaseWindowController baseWindowController)
    {
        // Uses the instance's runtime type as the key, which matches the entry only when the
        // window was shown under that exact type.
        CloseWindow(baseWindowController.GetType());
    }
}
