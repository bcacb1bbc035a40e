/*
 * Displays an on-screen log overlay. The first read of Instance builds a persistent GameObject
 * with the hidden UI prefab, Initialize hooks Unity's log events, and Update toggles the overlay
 * while pausing and restoring time scale.
 */
using UnityEngine;

public class MobileDebugger : MonoBehaviour
{
	private static MobileDebugger _instance;

	private MobileDebuggerUI _ui;
	
	private float _lastTimeScale;

	private bool _touched = false;
	private bool _pauseOnShow = false;

	public bool SetPauseOnShow = true;

	private bool _isInit = false;

	public static MobileDebugger Instance
	{
		get
		{
			if (_instance != null)
			{
				return _instance;
			}

			GameObject gameObject = new GameObject("MobileDebugger");
			_instance = gameObject.AddComponent<MobileDebugger>();

			var resource = Resources.Load<GameObject>("MobileDebuggerUI");
			if (resource != null)
			{
				GameObject ui = Instantiate(resource);
				ui.transform.SetParent(gameObject.transform);
				ui.SetActive(false);
				
				_instance._ui = ui.GetComponent<MobileDebuggerUI>();
			}

			DontDestroyOnLoad(gameObject);
			
			return _instance;
		}
	}
	
	public static void Initialize(bool pauseOnShow = true)
	{
		// Start and explicit calls both land here, so the guard subscribes LogHandler once and the
		// first pauseOnShow value wins.
		if (Instance._isInit)
		{
			return;
		}
		
		Instance._pauseOnShow = pauseOnShow;
		
		Instance._isInit = true;
		Application.logMessageReceived += LogHandler;	

		Debug.Log("Initialize mobile debugger");
	}
	
	public static void Log(string text)
	{
		int maxTextAmount = 10000;
		
		var newText = Instance._ui.Text.text + "\n" + text;
		// Keeps only the newest 10000 characters; a 10005-character result drops its first 5.
		if (newText.Length > maxTextAmount)
		{
			newText = newText.Substring(newText.Length - maxTextAmount, maxTextAmount);
		}

		Instance._ui.Text.text = newText;
	}

	public static void Clear()
	{
		Instance._ui.Clear();
	}

	void Start()
	{
		Initialize(SetPauseOnShow);
	}
	
	void Update()
	{
		if (!_isInit)
		{
			return;
		}
		
		// _touched clears only below three touches, so a held three-finger gesture toggles once,
		// not every frame.
		if (Input.touchCount < 3)
		{
			_touched = false;
		}
		
		if (!Input.GetKeyDown(KeyCode.Escape) && !(Input.touchCount > 2 && !_touched))
		{
			return;
		}
		
		_touched = true;
		
		if (Instance._ui.gameObject.activeSelf)
		{
			// Recover previous time scale
			Time.timeScale = _lastTimeScale;
			Instance._ui.gameObject.SetActive(false);
		} 
		else
		{
			// Saved so hiding restores the earlier scale, which need not be 1.
			_lastTimeScale = Time.timeScale;
			Instance._ui.gameObject.SetActive(true);
			
			if (Instance._pauseOnShow)
			{
				Time.timeScale = 0;
			}
		}
	}

	static void LogHandler(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Exception || type == LogType.Error)
		{
			Log(condition + "\n" + stackTrace);
		}					
		else
		{
			Log(condition);
		}
	}

	void OnDestroy()
	{
		// LogHandler is static, so destroying a non-singleton copy must not detach it.
		if (_instance == this)
		{
			Application.logMessageReceived -= LogHandler;	
		}
	}
}
