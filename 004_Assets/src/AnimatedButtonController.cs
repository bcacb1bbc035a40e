/*
 * Plays a short pulse on each click with DOTween: the RectTransform grows to 1.1 times its current
 * scale over 0.1 s, then tweens back to the scale recorded in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class AnimatedButtonController : MonoBehaviour, IPointerClickHandler
{
    private const float TimeDuration = 0.1f;
    private Tweener _tweener = null;
    private Vector3 _startScale;
    private RectTransform _rectTransform = null;

    // Start is called before the first frame update
    void Start()
    {
        _rectTransform = GetComponent<RectTransform>();
        _startScale = _rectTransform.localScale;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Completing the previous pulse jumps it to its end and fires its OnComplete before the
        // new pulse starts.
        if (_tweener != null)
        { 
            _tweener.Complete();
        }
        
        _tweener = _rectTransform.DOScale(_rectTransform.localScale * 1.1f, TimeDuration)
            .OnComplete(() => { _rectTransform.DOScale(_startScale, TimeDuration); });
    }
}
