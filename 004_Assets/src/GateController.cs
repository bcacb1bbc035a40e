/*
 * Drives a gate window through its close and open animations and tells listeners when an opening
 * finishes. CloseGate creates the window through WindowsStorage when none is held, starts it
 * closing and waits for isClosed. OpenGate needs that window: it starts the opening, waits for
 * isOpened, then by default force-closes and drops the window before raising the static
 * OpenGateEvent. Both methods refuse with a logged error and a null result while the window is
 * already in, or moving to, the requested state.
 */
using System;
using System.Collections;
using UnityEngine;

public class GateController : MonoBehaviour
{
    /// <summary>
    /// The event is static and starts with an empty handler, so it can be raised without a null
    /// check. Its listeners are shared by every controller.
    /// </summary>
    public static event Action OpenGateEvent = () => { };

    /// <summary>
    /// Only CloseGate assigns this, so OpenGate fails until a CloseGate has run.
    /// </summary>
    private WindowGateController _windowGateController;

    private Coroutine _openGateCoroutine;
    private Coroutine _closeGateCoroutine;

    public Coroutine OpenGate(bool destroyAfterOpen = true, Action completeHandler = null)
    {
        if (_windowGateController != null)
        {
            if (!_windowGateController.isOpened && !_windowGateController.isOpening)
            {
                // Stops any pending wait, so an earlier open or close coroutine cannot finish
                // after this call.
                Clear();

                _windowGateController.OpenGate(completeHandler);
                return _openGateCoroutine = StartCoroutine(OpenGateEnumerator(destroyAfterOpen));
            }

            Debug.LogError(
                "GateController / OpenGate | isOpened: " + _windowGateController.isOpened + " | isOpening: " +
                _windowGateController.isOpening);
            return null;
        }

        Debug.LogError("GateController / OpenGate | _windowGateController == null");
        return null;
    }

    private IEnumerator OpenGateEnumerator(bool destroyAfterOpen = true)
    {
        yield return new WaitWhile(() => !_windowGateController.isOpened);

        Clear();

        if (destroyAfterOpen)
        {
            // With destroyAfterOpen false the window is kept, and a later CloseGate reuses it
            // instead of creating another.
            _windowGateController.CloseForce();
            _windowGateController = null;
        }

        OpenGateEvent();
    }

    public Coroutine CloseGate(Action completeHandler = null)
    {
        if (_windowGateController == null)
        {
            _windowGateController = WindowsStorage.OpenWindowGate();
        }

        if (!_windowGateController.isClosed && !_windowGateController.isClosing)
        {
            Clear();

            _windowGateController.CloseGate(completeHandler);
            return _closeGateCoroutine = StartCoroutine(CloseGateEnumerator());
        }

        Debug.LogError(
            "GateController / CloseGate | isClosed: " + _windowGateController.isClosed + " | isClosing: " +
            _windowGateController.isClosing);
        return null;
    }

    private IEnumerator CloseGateEnumerator()
    {
        yield return new WaitWhile(() => !_windowGateController.isClosed);

        Clear();
    }

    private void Clear()
    {
        if (_closeGateCoroutine != null)
        {
            Coroutiner.StopCoroutine(_closeGateCoroutine);
            _closeGateCoroutine = null;
        }

        if (_openGateCoroutine != null)
        {
            Coroutiner.StopCoroutine(_openGateCoroutine);
            _openGateCoroutine = null;
        }
    }
}
