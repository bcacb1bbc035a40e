/*
 * Runs every scene transition of the client as a coroutine behind a gate: close the gate, load the
 * empty scene and unload resources, load the target scene, then open the gate again. LoadScene can
 * first load a scene's asset bundle, and after the scene is up it asks the scene's SceneController
 * object for assets to preload, recording them in _loadedBundles so the next trip through the
 * empty scene unloads those marked needToUnload. The main-menu path also signs in between the
 * empty and the alley scene, then reconciles the player's country between local data and the
 * server. Desync transitions stop behind the closed gate and show an error window instead of a
 * scene. On losing focus it forces queued commands to be sent.
 */
using UnityEngine;
using System.Collections;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;

public class SceneChagerController : MonoBehaviour
{
    public string emptySceneName = "EmptyScene";
    public string mainMenuSceneName = "MainMenuScene";
    public string citySceneName = "CityScene";
    public string match3SceneName = "Match3Scene";
    public string gardenSceneName = "GardenScene";
    public string augmentSceneName = "ARScene";

    public string citySceneBundleName;
    public string match3SceneBundleName;
    public string gardenSceneBundleName;
    public string augmentSceneBundleName;

    private AsyncContainerController _asyncContainer;
    private WindowGateController _windowGateController;

    private bool _isLoading;

    private WindowConnectionController _windowConnectionController;
    private GateController _gate;

    private LocalAssetBundleManager _localBundleManager;
    private Coroutine _sceneLoadCoroutine;

    private readonly System.Collections.Generic.List<AssetInBundle> _loadedBundles = new System.Collections.Generic.List<AssetInBundle>();

    private void Awake()
    {
        _asyncContainer = GetComponent<AsyncContainerController>();
        // Awake reads the GameManager and GlobalsController singletons, so both must exist before
        // this component wakes.
        _localBundleManager = GameManager.Instance.localManager.localBundleManager;
        _gate = GlobalsController.Instance.gateController;
    }

    private IEnumerator LoadScene(string sceneName, System.Action completeHandler, string sceneBundleName = null)
    {
        // A null, empty or whitespace-only bundle name skips the bundle step.
        if (sceneBundleName != null && sceneBundleName.Trim() != string.Empty)
        {
            yield return _localBundleManager.LoadAssetBundleToMemory(sceneBundleName, GetAssetBundleSuccessHandler, GetAssetBundleErrorHandler);
        }

        // Single-mode load, so the previous scene is replaced.
        yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);

        // The object is found by its exact name; a scene without it, or without a SceneController
        // on it, preloads nothing.
        var sceneControllerGo = GameObject.Find("SceneController");
        if (sceneControllerGo != null)
        {
            var sceneController = sceneControllerGo.GetComponent<SceneController>();

            if (sceneController != null)
            {
                var preloadAssetBundles = sceneController.GetPreloadAssets();
                // Entries are recorded before loading, so even those whose load fails are
                // considered by the next UnloadResources.
                _loadedBundles.AddRange(preloadAssetBundles);
                foreach (var assetInBundle in preloadAssetBundles)
                {
                    // An entry with an asset loads just that asset from its bundle, otherwise the
                    // whole bundle; entries load one after another.
                    if (assetInBundle.asset != null)
                    {
                        yield return _localBundleManager.LoadAssetToMemory<Object>(assetInBundle.bundle, assetInBundle.asset, GetAssetSuccessHandler, GetAssetErrorHandler);
                    }
                    else
                    {
                        yield return _localBundleManager.LoadAssetBundleToMemory(assetInBundle.bundle, GetAssetBundleSuccessHandler, GetAssetBundleErrorHandler);
                    }
                }
            }
        }

        completeHandler?.Invoke();
    }

    private void GetAssetSuccessHandler(Object obj)
    {
        
    }

    private void GetAssetErrorHandler(Object obj)
    {
        // Stops the coroutine held in _sceneLoadCoroutine, if any, and clears the reference.
        if (_sceneLoadCoroutine != null)
        {
            StopCoroutine(_sceneLoadCoroutine);
            _sceneLoadCoroutine = null;
        }
    }

    private void GetAssetBundleSuccessHandler()
    {
        Debug.Log("GetAssetBundleSuccessHandler ");
    }

    private void GetAssetBundleErrorHandler()
    {
        Debug.Log("GetAssetBundleErrorHandler");
        if (_sceneLoadCoroutine != null)
        {
            StopCoroutine(_sceneLoadCoroutine);
            _sceneLoadCoroutine = null;
        }
    }

    private void UnloadResources()
    {
        // Runs after the empty scene has replaced the old one, so the old scene's objects no
        // longer keep assets in use.
        Resources.UnloadUnusedAssets();

        foreach (var assetInBundle in _loadedBundles)
        {
            // Bundles not marked needToUnload stay in memory, but the list is cleared either way,
            // so they are not tracked further.
            if (assetInBundle.needToUnload)
            {
                _localBundleManager.UnloadAssetBundleFromMemory(assetInBundle.bundle);
            }
        }
        _loadedBundles.Clear();
    }

    private IEnumerator ToEmptyScene()
    {
        yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(emptySceneName);
        UnloadResources();
    }

    private IEnumerator ToAlleyScene()
    {
        SoundManager.PlayMusic("player_tree");
        // The alley uses the city scene and its bundle; the match-3, garden and AR scenes load no
        // bundle.
        yield return LoadScene(citySceneName, null, citySceneBundleName);
    }

    private IEnumerator ToMatch3Scene()
    {
        SoundManager.StopMusic();
        yield return LoadScene(match3SceneName, null);
    }

    private IEnumerator ToGardenScene()
    {
        SoundManager.PlayMusic("player_tree");
        yield return LoadScene(gardenSceneName, null);
    }

    private IEnumerator ToAugmentScene()
    {
        SoundManager.StopMusic();
        yield return LoadScene(augmentSceneName, null);
    }

    private IEnumerator ConnectToServer()
    {
        var isEnd = false;
        var windowConnectionController = WindowsStorage.OpenWindowConnection();
        windowConnectionController.SignIn(() => { isEnd = true; });
        // The transition does not continue until the sign-in callback runs.
        yield return new WaitWhile(() => !isEnd);
        windowConnectionController.Close(true);
    }

    public void MainMenuToAlley()
    {
        StartCoroutine(MainMenuToAlleyCoroutine());
    }

    private IEnumerator MainMenuToAlleyCoroutine()
    {
        yield return _gate.CloseGate();
        yield return ToEmptyScene();
        // Sign-in happens while only the empty scene is loaded, so player data is available before
        // the alley loads.
        yield return ConnectToServer();
        yield return ToAlleyScene();
        yield return _gate.OpenGate(true);

        // Runs after the gate is open, once player data has arrived from the server.
        CheckCountry();
    }

    private void CheckCountry()
    {
        var staticDataManager = GameManager.Instance.localManager.localStaticDataManager;
        var localCountry = staticDataManager.GetUserDataCountry();
        var serverCountry = GameManager.Instance.playerBl.Country;

        // No server country: the local one is sent and, on success, copied into player data; a
        // differing server country overwrites the local one; both null changes nothing.
        if (serverCountry == null)
        {
            if (localCountry != null)
            {
                NetManager.instance.ChangeCountry(localCountry, this.SuccessHandler, this.ErrorHandler);
            }
        }
        else if (localCountry != serverCountry)
        {
            staticDataManager.SetUserDataCountry(serverCountry);
        }
    }

    private void ErrorHandler(NetManager.ChangeCountryResponseNetResponse obj)
    {
        // A failed change is only logged; neither side is updated.
        Debug.LogError("ErrorHandler(NetManager.ChangeCountryResponseNetResponse obj)" + obj.OperationState);
    }

    private void SuccessHandler(NetManager.ChangeCountryResponseNetResponse obj)
    {
        GameManager.Instance.playerBl.SetCountry(GameManager.Instance.localManager.localStaticDataManager.GetUserDataCountry());
    }

    public void AlleyToAlley()
    {
        StartCoroutine(AlleyToAlleyCoroutine());
    }

    private IEnumerator AlleyToAlleyCoroutine()
    {
        yield return _gate.CloseGate();
        yield return ToEmptyScene();
        yield return ToAlleyScene();
        yield return _gate.OpenGate(true);
    }

    public void AlleyToMatch3()
    {
        StartCoroutine(AlleyToMatch3Coroutine());
    }

    public void Match3ToMatch3(Match3Controller match3Controller)
    {
        StartCoroutine(Match3ToMatch3Coroutine(match3Controller));
    }

    private IEnumerator Match3ToMatch3Coroutine(Match3Controller match3Controller)
    {
        yield return _gate.CloseGate();
        // Restarts the level inside the same scene behind the closed gate, with no scene load.
        match3Controller.InitLevel();
        yield return _gate.OpenGate(true);
        match3Controller.OpenStartMatch3Window(true);
    }

    private IEnumerator AlleyToMatch3Coroutine()
    {
        yield return _gate.CloseGate();
        yield return ToEmptyScene();
        yield return ToMatch3Scene();
        yield return _gate.OpenGate(true);
    }

    public void Match3ToAlley(System.Action exitHandler)
    {
        StartCoroutine(Match3ToAlleyCoroutine(exitHandler));
    }

    private IEnumerator Match3ToAlleyCoroutine(System.Action exitHandler)
    {
        yield return _gate.CloseGate();
        // Called while the gate is closed and the match-3 scene is still loaded.
        exitHandler?.Invoke();
        yield return ToEmptyScene();
        yield return ToAlleyScene();
        yield return _gate.OpenGate(true);
    }

    public void AlleyToGarden()
    {
        StartCoroutine(AlleyToGardenCoroutine());
    }

    private IEnumerator AlleyToGardenCoroutine()
    {
        yield return _gate.CloseGate();
        yield return ToEmptyScene();
        yield return ToGardenScene();
        yield return _gate.OpenGate(true);
    }

    public void GardenToAlley()
    {
        StartCoroutine(GardenToAlleyCoroutine());
    }

    private IEnumerator GardenToAlleyCoroutine()
    {
        yield return _gate.CloseGate();
        yield return ToEmptyScene();
        yield return ToAlleyScene();
        yield return _gate.OpenGate(true);
    }

    public void AlleyToAugment()
    {
        StartCoroutine(AlleyToAugmentCoroutine());
    }

    private IEnumerator AlleyToAugmentCoroutine()
    {
        yield return _gate.CloseGate();
        yield return ToEmptyScene();
        yield return ToAugmentScene();
        yield return _gate.OpenGate(true);
    }

    public void AugmentToAlley()
    {
        StartCoroutine(AugmentToAlleyCoroutine());
    }

    private IEnumerator AugmentToAlleyCoroutine()
    {
        yield return _gate.CloseGate();
        yield return ToEmptyScene();
        yield return ToAlleyScene();
        yield return _gate.OpenGate(true);
    }
    
    public void DesynchReloadApp()
    {
        StartCoroutine(DesynchReloadAppCoroutine());
    }
    
    private IEnumerator DesynchReloadAppCoroutine()
    {
        yield return _gate.CloseGate();
        yield return ToEmptyScene();
        // The gate stays closed and no scene follows; the error window is all that is shown.
        WindowsStorage.OpenWindowErrorReloadApp();
    }
    
    public void DesynchUpdateApp()
    {
        StartCoroutine(DesynchUpdateAppCoroutine());
    }
    
    private IEnumerator DesynchUpdateAppCoroutine()
    {
        yield return _gate.CloseGate();
        yield return ToEmptyScene();
        WindowsStorage.OpenWindowErrorUpdateApp();
    }
    
    public void DesynchServerUnavailable()
    {
        StartCoroutine(DesynchServerUnavailableCoroutine());
    }
    
    private IEnumerator DesynchServerUnavailableCoroutine()
    {
        yield return _gate.CloseGate();
        yield return ToEmptyScene();
        // The window is given Application.Quit as its callback.
        WindowsStorage.OpenWindowError(WindowErrorController.ErrorText.ServerUnavailable, Application.Quit);
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        // Leaving the app sends what is queued; before sign-in there is no command manager yet.
        if (!hasFocus && GameManager.Instance.inited)
        {
            GameManager.Instance.commandManager.BulkCommandForce(BulkCommandForceSuccessHandler, BulkCommandForceErrorHandler);
        }
    }

    private void BulkCommandForceErrorHandler(NetManager.BulkCommandNetResponse response)
    {
        // A failed flush is only logged; nothing is retried here.
        Debug.Log($"BulkCommandForceErrorHandler | response: {response.IsError}, {response.StatusCode}, {response.OperationState}");
    }

    private void BulkCommandForceSuccessHandler(NetManager.BulkCommandNetResponse response)
    {
    }
}
