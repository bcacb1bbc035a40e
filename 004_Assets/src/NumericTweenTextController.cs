/*
 * Animates numeric text by tweening a stored integer toward each new value and rewriting the
 * field, with prefix and postfix, on every update. Text that parses as an integer goes through the
 * tween, while other text is written directly by the base class. SetTextForce skips the animation
 * and jumps straight to the value.
 */
using DG.Tweening;
using UnityEngine;

public class NumericTweenTextController : TextController
{
    public Ease ease = Ease.Linear;
    public AnimationCurve durationCurve;

    private int _value;
    private float _duration;

    private Tweener _valueTweener;

    public override void setText(string value)
    {
        int intValue = -1;
        if (int.TryParse(value, out intValue))
        {
            setText(intValue);
        }
        else
        {
            base.setText(value);
        }
    }

    public void SetTextForce(int value)
    {
        if (_valueTweener != null)
        {
            // Kill(false) stops the tween without jumping to its end, so the forced value replaces
            // whatever was shown.
            _valueTweener.Kill(false);
            _valueTweener = null;
        }
        _value = value;
        base.setText(value.ToString());
    }

    public override void setText(int value)
    {
        if (_valueTweener != null)
        {
            _valueTweener.Kill(false);
        }

        // The tween length is the curve evaluated at the distance to travel, so going from 20 to
        // 50 evaluates the curve at 30.
        int diff = Mathf.Abs(value - _value);
        float duration = durationCurve.Evaluate(diff);

        // The tween starts from the current _value, so a new target set mid-animation continues
        // from the number already shown.
        _valueTweener = DOTween.To(() => _value, x => _value = x, value, duration)
            .SetEase(ease)
            .OnUpdate(valueUpdateHandler);
    }

    private void valueUpdateHandler()
    {
        _textField.text = this.prefix + _value.ToString() + this.postfix;
    }

    private void OnDestroy()
    {
        if (_valueTweener != null)
        {
            _valueTweener.Kill(false);
            _valueTweener = null;
        }
    }
}
