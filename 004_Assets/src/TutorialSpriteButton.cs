/*
 * Lets a sprite-based object act as a tutorial button. RenderUp saves the SpriteRenderer's sorting
 * layer and order and swaps in the tutorial's shared sorting values. RenderDown puts the saved
 * values back, so the two calls are meant to come in pairs. Clicks are found by a 2D physics
 * raycast on each left mouse press. A click counts only when it hits this object while the button
 * is rendered on top. It is then passed on as an OnPointerClick message.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialSpriteButton : TutorialButton
{
	// Variables.
	[SerializeField]
	private SpriteRenderer _spriteRenderer;

	/// <summary>
	/// Filled by RenderUp and read by RenderDown, so RenderDown restores only what the latest
	/// RenderUp captured.
	/// </summary>
	private string _startSortingLayerName;
	private int _startSortingOrder;

	// Methods.
	public override void RenderUp() {
		base.RenderUp();

		if (_spriteRenderer == null) {
			return;
		}

		_startSortingLayerName = _spriteRenderer.sortingLayerName;
		_startSortingOrder = _spriteRenderer.sortingOrder;

		_spriteRenderer.sortingLayerName = TutorialController.RendererSortingData.LayerName;
		_spriteRenderer.sortingOrder = TutorialController.RendererSortingData.Order;
	}

	public override void RenderDown() {
		base.RenderDown();

		if (_spriteRenderer == null) {
			return;
		}

		_spriteRenderer.sortingLayerName = _startSortingLayerName;
		_spriteRenderer.sortingOrder = _startSortingOrder;
	}

	protected override void Click() {
		base.Click();
		// Turns the raycast click into an OnPointerClick message to every component on this object
		// that has such a method.
		this.gameObject.SendMessage("OnPointerClick", new PointerEventData(EventSystem.current));
	}

	// Init.
	private void Start() {
		// Falls back to a SpriteRenderer on the same GameObject when none was assigned in the
		// Inspector.
		if (_spriteRenderer == null) {
			_spriteRenderer = this.GetComponent<SpriteRenderer>();
		}
	}

	// Update.
	private void Update() {
		if (Input.GetMouseButtonDown(0)) {
			Raycast();
		}
	}

	// Events.
	private void Raycast() {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Projects the camera ray onto the XY plane and casts it in 2D. Only a hit whose transform
		// is this object's own transform counts as a click.
		RaycastHit2D hit = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), new Vector2(ray.direction.x, ray.direction.y));
		if (hit.transform != this.transform) {
			return;
		}

		// A hit is ignored unless the base class has marked the button as rendered on top.
		if (_isRenderedOnTop) {
			Click();
		}
	}
}
