/*
 * Lifts a UI element above the tutorial overlay and back down. RenderUp adds a Canvas that
 * overrides sorting with the tutorial's shared layer and order, plus a GraphicRaycaster so the
 * element still takes clicks. RenderDown destroys both. Each direction runs as a coroutine that
 * first waits for the opposite one and then for the end of the frame. This keeps a quick
 * up-then-down sequence in order. Pointer clicks go to the base Click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialUiButton : TutorialButton, IPointerClickHandler
{
    // Variables.
    private Canvas _buttonCanvas;
    private GraphicRaycaster _buttonGraphicRaycaster;

    /// <summary>
    /// Handles to the running coroutines. Each one is set to null when its coroutine finishes, and
    /// the opposite coroutine waits on it.
    /// </summary>
    private Coroutine _renderUpCoroutine;
    private Coroutine _renderDownCoroutine;

    // Methods.
    public override void RenderUp()
    {
        // A repeated RenderUp restarts the lift instead of running two at once.
        if (_renderUpCoroutine != null)
            StopCoroutine(_renderUpCoroutine);
        _renderUpCoroutine = StartCoroutine(RenderUpInternal());
    }

    public override void RenderDown()
    {
        if (_renderDownCoroutine != null)
            StopCoroutine(_renderDownCoroutine);
        // Unity cannot start a coroutine on an inactive object, so teardown is started only while
        // the button is active in the hierarchy.
        if (gameObject.activeInHierarchy)
            _renderDownCoroutine = StartCoroutine(RenderDownInternal());
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // UI pointer clicks on the element go straight to the base Click.
        Click();
    }

    private IEnumerator RenderUpInternal()
    {
        // Waits for a pending RenderDown to finish so its Destroy calls do not remove the
        // components added below.
        if (_renderDownCoroutine != null)
            yield return _renderDownCoroutine;

        // Defers the change to the end of the frame.
        yield return new WaitForEndOfFrame();

        RenderUpYield();

        // The base rendering step runs first, then the Canvas and GraphicRaycaster are added. The
        // GraphicRaycaster lets the raised Canvas keep receiving pointer events.
        _buttonCanvas = this.gameObject.AddComponent<Canvas>();
        _buttonGraphicRaycaster = this.gameObject.AddComponent<GraphicRaycaster>();

        if (_buttonCanvas != null)
        {
            // overrideSorting makes this nested Canvas use its own layer and order instead of its
            // parent's.
            _buttonCanvas.overrideSorting = true;
            _buttonCanvas.sortingLayerName = TutorialController.RendererSortingData.LayerName;
            _buttonCanvas.sortingOrder = TutorialController.RendererSortingData.Order;
        }

        // Cleared so a later RenderDown does not wait on a finished coroutine.
        _renderUpCoroutine = null;
    }

    private IEnumerator RenderDownInternal()
    {
        // Waits for a pending RenderUp so teardown removes the components it added.
        if (_renderUpCoroutine != null)
            yield return _renderUpCoroutine;

        yield return new WaitForEndOfFrame();

        RenderDownYield();

        // Destroys the GraphicRaycaster before the Canvas it works with.
        if (_buttonGraphicRaycaster != null)
        {
            Destroy(_buttonGraphicRaycaster);
        }
        if (_buttonCanvas != null)
        {
            Destroy(_buttonCanvas);
        }

        // Cleared so the next RenderUp starts from no added components.
        _buttonCanvas = null;
        _buttonGraphicRaycaster = null;

        _renderDownCoroutine = null;
    }

    /// <summary>
    /// Plain wrappers that let the iterator methods reach base.RenderUp and base.RenderDown
    /// indirectly.
    /// </summary>
    private void RenderUpYield()
    {
        base.RenderUp();
    }

    private void RenderDownYield()
    {
        base.RenderDown();
    }
}
