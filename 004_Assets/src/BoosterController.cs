/*
 * A view for one active booster. Init binds it once to its booster and its storage controller,
 * Complete logs the booster and destroys the view's object, and OnDestroy drops both references.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using UnityEngine;

public class BoosterController : MonoBehaviour
{
    public Transform viewTransForm;
    
    private BoosterStorageController _storage;
    
    private ActionBooster _manager;
    
    public ActionBooster manager
    {
        get { return _manager; }
    }

    
    void Awake()
    {
        
    }

    public void Init(BoosterStorageController storage, ActionBooster manager)
    {
        // A second Init is refused with an error, so the first booster bound stays. Complete reads
        // _manager, so Init must have run before it.
        if (_manager != null)
        {
            Debug.LogError($"BoosterController | Init | manager already inited");
            return;
        }
        _manager = manager;
        _storage = storage;
        Debug.Log("Init | id = " + _manager.Id + " manager.BoosterId" + _manager.BoosterId);
    }

    public void Complete()
    {
        Debug.Log("Complete | id = " + _manager.Id + " manager.BoosterId" + _manager.BoosterId);
        Destroy(gameObject);
    }
    
    void OnDestroy()
    {
        _manager = null;
        _storage = null;
    }
    
}
