/*
 * Persistent root object that sets device options and wires scene controllers into a fresh
 * GameManager. Awake stores the singleton, keeps the object across scene loads, stops screen
 * dimming, targets 60 fps and calls Init. Init discards any existing GameManager, then creates and
 * initializes a new one with the persistent data path. It then assigns the net, local, timer and
 * Match3 controllers and starts AppMetrica analytics.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GlobalsController : MonoBehaviour
{
    private static GlobalsController _instance;
    public static GlobalsController Instance
    {
        get { return _instance; }
    }

    public SceneChagerController sceneChangerController;
    public CamerasController camerasController;
    public NetController netController;
    public LocalController localController;
    public TickController tickController;
    public Match3Controller Match3Controller;
    public GateController gateController;
    
    public IAnalyticService AnalyticService;
    public IAPTree IapTree;
    

    private void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
        Init();
    }

    public void Init()
    {
        Clear();

        // InitInstance must run before Instance is read on the following lines.
        JaltaBex.Client.GameManager.InitInstance();
        JaltaBex.Client.GameManager.Instance.InitLocal(Application.persistentDataPath, System.IO.Path.AltDirectorySeparatorChar.ToString());
        JaltaBex.Client.GameManager.Instance.netManager.netController = netController;
        JaltaBex.Client.GameManager.Instance.localManager.localController = localController;
        JaltaBex.Client.GameManager.Instance.gameTimer.TickController = tickController;
        JaltaBex.Client.GameManager.Instance.Match3Controller = Match3Controller;
        AnalyticService = new AppMetricaService();
        AnalyticService.Init(null);
    }

    public void Clear()
    {
        JaltaBex.Client.GameManager.ClearInstance();
    }

    public static void SetDragThreshold(int value = 5)
    {
        // Needs an active EventSystem. The value is the number of pixels a pointer must move
        // before a drag begins.
        EventSystem.current.pixelDragThreshold = value;
    }
}
