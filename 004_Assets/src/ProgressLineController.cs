/*
 * Shows a progress value from 0 to 1 on an image, either by sliding it across a background's width
 * or by setting its fill amount, with or without a tween. Each new value kills any running tween
 * first, so only the latest target animates.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgressLineController : MonoBehaviour
{
    public enum ProgressLineType
    {
        POSITION,
        FILL
    }

    public ProgressLineType Type;
    public Image line;
    public RectTransform bg;
    public float duration = 0.5f;

    private Tweener _tweener;
    /// <summary>
    /// Holds the last clamped target; value returns it even while a tween is still moving toward
    /// it.
    /// </summary>
    private float _value;

    public float value
    {
        get { return _value; }
    }

    void Awake()
    {
        // Starts empty, so a FILL line shows no progress before the first value is set.
        line.fillAmount = 0;
    }

    public void setPercValue(float value, bool isTween = true)
    {
        // These two lines clamp the input into 0..1, so 1.3 becomes 1 and -0.2 becomes 0.
        value = Mathf.Min(1, value);
        value = Mathf.Max(0, value);

        if (_tweener != null)
        {
            _tweener.Kill(false);
        }

        _value = value;

        if (Type == ProgressLineType.POSITION)
        {
            // The x position is the fraction of the background's width, so 0.25 on a 400-wide
            // background gives 100.
            var pos = value * bg.rect.width;
            if (isTween)
            {
                _tweener = line.rectTransform.DOAnchorPosX(pos, duration).SetEase(Ease.OutQuad);
            }
            else
            {
                line.rectTransform.anchoredPosition = new Vector2(pos, line.rectTransform.anchoredPosition.y);
            }
        }

        if (Type == ProgressLineType.FILL)
        {
            if (isTween)
            {
                _tweener = line.DOFillAmount(value, duration).SetEase(Ease.OutQuad);
            }
            else
            {
                line.fillAmount = value;
            }
        }
    }

    private void OnDestroy()
    {
        if (_tweener != null)
        {
            _tweener.Kill(false);
            _tweener = null;
        }
    }
}
