/*
 * Drives shader properties on this object's SpriteRenderer material. Awake reads the material and
 * gives it a dimmed, fully desaturated look, Unlock tweens it back to neutral with no tint, and
 * Shine pulses brightness and saturation a set number of times. Tweens are kept in fields so
 * StopPreviousTweens can kill them before new ones start.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class SpriteColorController : MonoBehaviour
{
    public float tweenDuration = 1f;

    private Tweener _tweenerSaturation;
    private Tweener _tweenerBrightness;
    private Tweener _tweenerTint;

    private Material _material;

    private const float ShineDuration = 0.3f;
    private const int ShineCount = 2;
    /// <summary>
    /// Starting look applied in Awake.
    /// </summary>
    private const float StartBrightness = -0.27f;
    private const float StartSaturation = -1f;

    /// <summary>
    /// Requires Awake to have run, since _material is set there.
    /// </summary>
    public void SetShaderColors(Color baseColor, Color tintColor)
    {
        _material.SetColor("_BaseColor", baseColor);
        _material.SetColor("_TintColor", tintColor);
    }

    public void SetShaderParams(float brightness, float saturation)
    {
        _material.SetFloat("_Brightness", brightness);
        _material.SetFloat("_Saturation", saturation);
    }

    public void Unlock(bool isTween = false)
    {
        // Without isTween the duration is 0, so the values change straight away.
        var duration = isTween ? tweenDuration : 0;

        StopPreviousTweens();
        _tweenerSaturation = _material.DOFloat(0.0f, "_Saturation", duration);
        _tweenerBrightness = _material.DOFloat(0.0f, "_Brightness", duration);
        _tweenerTint = _material.DOColor(Color.clear, "_TintColor", duration);
    }

    public void Shine()
    {
        StartCoroutine(Shining(ShineCount));
    }

    private IEnumerator Shining(int replayCount)
    {
        // Each pass raises brightness to 0.4 and saturation to 0.2 over 0.3 s, brings both back to
        // 0 over the next 0.3 s, and waits 0.6 s before the next pass. With ShineCount 2, the
        // whole shine lasts 1.2 s.
        for (int i = 0; i < replayCount; i++) {
            StopPreviousTweens();

            _tweenerBrightness = _material.DOFloat(0.4f, "_Brightness", ShineDuration)
                .SetEase(Ease.InOutQuad);

            _tweenerBrightness = _material.DOFloat(0, "_Brightness", ShineDuration)
                .SetDelay(ShineDuration)
                .SetEase(Ease.InOutQuad);

            _tweenerSaturation = _material.DOFloat(0.2f, "_Saturation", ShineDuration)
                .SetEase(Ease.InOutQuad);

            _tweenerSaturation = _material.DOFloat(0, "_Saturation", ShineDuration)
                .SetDelay(ShineDuration)
                .SetEase(Ease.InOutQuad);
            yield return new WaitForSeconds(ShineDuration + ShineDuration);
        }
    }

    private void Awake()
    {
        // Renderer.material returns this renderer's own material instance, so the changes do not
        // reach other sprites sharing the asset.
        _material = GetComponent<SpriteRenderer>().material;
        SetShaderParams(StartBrightness, StartSaturation);
    }

    private void StopPreviousTweens()
    {
        if (_tweenerSaturation != null && _tweenerSaturation.IsActive()) {
            _tweenerSaturation.Kill();
        }
        if (_tweenerBrightness != null && _tweenerBrightness.IsActive()) {
            _tweenerBrightness.Kill();
        }
        if (_tweenerTint != null && _tweenerTint.IsActive()) {
            _tweenerTint.Kill();
        }
    }
}
