/*
 * Shows "current/max" in a TextMeshPro label while DOTween moves an integer from its last value to
 * a new one. setText kills any running tween, so a new call starts from the value reached so far.
 * Each tween step rewrites the label, and OnDestroy kills the tween.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class NumTweenTextController : MonoBehaviour {

	public TextMeshProUGUI TextField;
	public Ease ease = Ease.Linear;
	public float Duration = 0.5f;

	private int _value;
	private int _maxValue;

	private Tweener _valueTweener;

	public void setText(int value, int maxValue) {
		if(_valueTweener != null) {
			_valueTweener.Kill();
		}
		_maxValue = maxValue;
		_valueTweener = DOTween.To(() => { return _value; }, x => _value = x, value, Duration).SetEase(ease).OnUpdate(valueUpdateHandler);
	}

	private void valueUpdateHandler() {
		TextField.text = _value + "/" + _maxValue;
	}

	private void OnDestroy() {
		if(_valueTweener != null) {
			_valueTweener.Kill();
			_valueTweener = null;
		}
	}
}
