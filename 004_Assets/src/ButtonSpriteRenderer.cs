/*
 * Makes a SpriteRenderer act as a button through EventSystem pointer events: it tints grey on
 * press, tweens back to white on release, and invokes onClick on click only while interactable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(SpriteRenderer))]
public class ButtonSpriteRenderer : MonoBehaviour, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler
{
    [System.Serializable]
    public class ButtonClickedEvent : UnityEvent
    {}

    private SpriteRenderer _spriteRenderer;

    [SerializeField]
    private bool _isInteractable = true;
    [SerializeField]
    private ButtonClickedEvent _onClick = new ButtonClickedEvent();

    public bool isInteractable
    {
        get { return _isInteractable; }
        set { _isInteractable = value; }
    }

    public ButtonClickedEvent onClick
    {
        get { return _onClick; }
    }

    private void Awake()
    {
        // RequireComponent ensures the SpriteRenderer exists when it is cached here.
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (_isInteractable)
        {
            _onClick.Invoke();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Restores white even when not interactable, so a press that started before disabling is
        // undone.
        _spriteRenderer.DOColor(Color.white, 0.2f);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (_isInteractable)
        {
            // Pressing darkens to 70% over 0.2 s.
            _spriteRenderer.DOColor(new Color(0.7f, 0.7f, 0.7f), 0.2f);
        }
    }
}
