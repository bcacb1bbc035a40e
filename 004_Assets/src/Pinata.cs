/*
 * A clickable pinata hanging on a rope. Initialize resets it, stores the callback and shows it.
 * Each click knocks it left or right and swaps in crack sprites at the configured counts. The
 * click that reaches the explosion count hides the image, plays the explosion, fires the callback
 * and hides everything a second later. Update redraws the rope between its two anchor points every
 * frame.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Pinata : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private GameObject _container;
    [SerializeField] private GameObject _background;
    [SerializeField] private Image _image;
    [SerializeField] private Sprite _defaultStageSprite;
    [SerializeField] private Sprite _firstCrackStageSprite;
    [SerializeField] private Sprite _secondCrackStageSprite;
    [SerializeField] private int _firstCrackStageClickCount;
    [SerializeField] private int _secondCrackStageClickCount;
    [SerializeField] private int _explosionClickCount;
    [SerializeField] private Animator _explosion;
    [SerializeField] private LineRenderer _rope;
    [SerializeField] private RectTransform _ropeFixedPoint;
    [SerializeField] private RectTransform _ropePinataPoint;
    [SerializeField] private Rigidbody2D _pinataRigidbody;

    private Transform _transform;
    private int _clickCount;
    private Action _onTaked;

    public void Initialize(Action onTaked = null)
    {
        Clear();
        _onTaked = onTaked;
        _background.SetActive(true);
        _container.SetActive(true);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Click();
    }

    public void Click()
    {
        if (_clickCount > _explosionClickCount) return;
        _clickCount++;
        if (_clickCount == _explosionClickCount)
        {
            _rope.enabled = false;
            _pinataRigidbody.bodyType = RigidbodyType2D.Static;
            _image.gameObject.SetActive(false);
            _explosion.Play("Explosion");
            _background.SetActive(false);
            // Clear is delayed one second while the explosion animator plays. It restores the
            // count, sprite, body type and rope for the next Initialize.
            Invoke(nameof(Clear), 1f);
            if (_onTaked != null) _onTaked();
            return;
        }
        // The impulse has a strength of 5 along the object's right axis and is reversed on a coin
        // flip. It relies on _transform being cached in Start.
        var impulse = _transform.right * 5f;
        if (UnityEngine.Random.Range(0, 1f) < 0.5) impulse *= -1;
        _pinataRigidbody.AddForce(impulse, ForceMode2D.Impulse);
        // With first=3, second=6 and explosion=9, clicks 1–2 keep the default sprite and clicks
        // 3–5 show the first crack. Clicks 6–8 show the second crack, and click 9 takes the
        // explosion branch above.
        if (_clickCount < _firstCrackStageClickCount) return;
        if (_clickCount < _secondCrackStageClickCount)
        {
            _image.sprite = _firstCrackStageSprite;
            return;
        }
        if (_clickCount >= _explosionClickCount) return;
        _image.sprite = _secondCrackStageSprite;
    }

    private void Start()
    {
        _transform = transform;
    }

    private void Update()
    {
        // The rope's two line points are set from the anchored positions of the two UI points.
        _rope.SetPosition(0, _ropeFixedPoint.anchoredPosition);
        _rope.SetPosition(1, _ropePinataPoint.anchoredPosition);
    }

    private void Clear()
    {
        // Initialize also calls this, so every new round starts hidden at stage zero before being
        // shown.
        _background.SetActive(false);
        _container.SetActive(false);
        _clickCount = 0;
        _pinataRigidbody.bodyType = RigidbodyType2D.Dynamic;
        _image.sprite = _defaultStageSprite;
        _image.gameObject.SetActive(true);
        _rope.enabled = true;
    }
}
