/*
 * Runs a gate overlay that survives scene loads and animates open and closed. OpenGate and
 * CloseGate set animator flags and store a one-shot completion handler; OpenComplete and
 * CloseComplete, reached through WGateAnimatorController, set the final state, run and clear that
 * handler, then raise OnGateOpen or OnGateClose. The force variants set the final state and
 * animator flags at once and store no handler. After any of these calls exactly one of the four
 * state flags is true.
 */
using System;
using JaltaBex.Client;
using UnityEngine;
using UnityEngine.UI;

public class WindowGateController : MonoBehaviour
{
	public Image preloader;
	public Animator Animator;
	
	private Action _openHandler;
	private Action _closeHandler;

	private bool _isOpening;
	private bool _isOpened;
	private bool _isClosing;
	private bool _isClosed;
	
	private Canvas _canvas;
	
	/// <summary>
	/// Empty default subscribers let the events be raised without a null check.
	/// </summary>
	public event EventListener OnGateOpen = (a, b) => { };

	public event EventListener OnGateClose = (a, b) => { };
	
	public bool isOpening
	{
		get { return _isOpening; }
	}
	
	public bool isOpened
	{
		get { return _isOpened; }
	}
	
	public bool isClosing
	{
		get { return _isClosing; }
	}
	
	public bool isClosed
	{
		get { return _isClosed; }
	}
  
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		_canvas = GetComponent<Canvas>();
		// A fixed sorting order, so this canvas draws above canvases with a lower order.
		_canvas.sortingOrder = 28500;
	}

	private void Start()
	{
		GlobalsController.Instance.camerasController.OnCameraChange += cameraChangeHandler;
		// Called once here so the canvas uses the current main camera before any camera change
		// fires.
		cameraChangeHandler();
	}

	private void cameraChangeHandler(object sender = null, object data = null)
	{
		_canvas.worldCamera = Camera.main;
	}

	public void SetPreloaderValue(float value)
	{
		preloader.fillAmount = value;
	}

	public void OpenGate(Action completeHandler = null)
	{
		// A handler that is still waiting is kept, so a second OpenGate before completion drops
		// the new handler.
		if (_openHandler == null)
		{
			_openHandler = completeHandler;
		}
		
		_isOpening = true;
		_isOpened  = false;
		_isClosing = false;
		_isClosed  = false;
		Animator.SetBool("IsForce",false);
		Animator.SetBool("IsClose",false);
	}

	public void OpenGateForce()
	{
		_isOpening = false;
		_isOpened  = true;
		_isClosing = false;
		_isClosed  = false;
		Animator.SetBool("IsForce",true);
		Animator.SetBool("IsClose",false);
	}

	public void CloseGate(Action completeHandler = null)
	{
		if (_closeHandler == null)
		{
			_closeHandler = completeHandler;
		}

		_isOpening = false;
		_isOpened = false;
		_isClosing = true;
		_isClosed = false;
		Animator.SetBool("IsForce",false);
		Animator.SetBool("IsClose",true);
	}

	public void CloseGateForce()
	{
		_isOpening = false;
		_isOpened = false;
		_isClosing = false;
		_isClosed = true;
		Animator.SetBool("IsForce",true);
		Animator.SetBool("IsClose",true);
	}

	public void OpenComplete()
	{
		_isOpening = false;
		_isOpened  = true;
		_isClosing = false;
		_isClosed  = false;
		
		if (_openHandler != null)
		{
			_openHandler();
			_openHandler = null;
		}
		
		OnGateOpen(this, null);
	}
	
	public void CloseComplete()
	{
		_isOpening = false;
		_isOpened  = false;
		_isClosing = false;
		_isClosed  = true;
		
		if (_closeHandler != null)
		{
			_closeHandler();
			_closeHandler = null;
		}

		OnGateClose(this, null);
	}

	public void CloseForce()
	{
		Close(true);
	}

	public void Close(bool isForce = false)
	{
		Destroy(gameObject);
	}

	private void OnDestroy()
	{
		GlobalsController.Instance.camerasController.OnCameraChange -= cameraChangeHandler;
		_canvas = null;
		_closeHandler = null;
		_openHandler = null;
	}
}
