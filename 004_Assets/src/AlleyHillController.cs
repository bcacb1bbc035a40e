/*
 * Represents one hill slot in the alley view. Init stores the business hill and its 1-based index,
 * then loads the prefab "Hills/<Id>" asynchronously into contentContainer. When loading finishes,
 * the prefab's Hill component is initialized with the business hill and this controller, and the
 * hill button is bound to it. EnableStage and DisableStage only raise UnityEvents wired in the
 * inspector, so what a stage does is set up in the scene.
 */
using UnityEngine;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using Transform = UnityEngine.Transform;

/// <summary>
/// A concrete serializable subclass, so the parameterless UnityEvent can be shown and wired in the
/// inspector.
/// </summary>
[System.Serializable]
public class StageEvent : UnityEngine.Events.UnityEvent {}

public class AlleyHillController : MonoBehaviour
{
    public Transform contentContainer;
    public int Index;
    public AlleyHillButtonController HillButton;

    [SerializeField] private StageEvent _onEnableStage = new StageEvent();
    [SerializeField] private StageEvent _onDisableStage = new StageEvent();
    
    public StageEvent OnEnableStage
    {
        get { return _onEnableStage; }
    }

    private JaltaBex.Shared.Bl.Hill _hillManager;
    /// <summary>
    /// Null until the asset load callback runs.
    /// </summary>
    private Hill _hillController;
    
    public JaltaBex.Shared.Bl.Hill Hill
    {
        get {
            return _hillManager;
        }
    }
    
    public Hill HillController
    {
        get {
            return _hillController;
        }
    }
    
    public void Init(JaltaBex.Shared.Bl.Hill manager, int index)
    {
        _hillManager = manager;
        Index = index;
        InitContent();
    }

    public void SetShaderColors(Color baseColor, Color tintColor)
    {
        // Calls made before the hill prefab has loaded do nothing, and the colors are not kept for
        // later.
        if (_hillController != null) {
            _hillController.SetShaderColors(baseColor, tintColor);
        }
    }

    public void EnableStage()
    {
        _onEnableStage.Invoke();
    }

    public void DisableStage()
    {
        _onDisableStage.Invoke();
    }

    private void InitContent()
    {
        BundleRequirer requireBundle = contentContainer.GetComponent<BundleRequirer>();
        AssetsLoader.LoadAsset("Hills/" + _hillManager.Id, _hillManager.Id, (hill) => {            
            GameObject hillObj = Instantiate(hill, contentContainer, false);

            _hillController = hillObj.GetComponent<Hill>();
            _hillController.Initialize(_hillManager, this);
            HillButton.Init(_hillController);
        }, requireBundle);
    }
}
