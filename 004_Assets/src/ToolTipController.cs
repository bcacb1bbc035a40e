/*
 * Shows tooltip text over a world object and closes it through ToolTipSystem after two seconds or
 * on a click.
 */
using JaltaBex.Client;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class ToolTipController : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private TextMeshProUGUI TextMeshPro;

    [SerializeField]
    private RectTransform toolTipTransform;
    private RectTransform _canvasRect;
    private Camera _camera;

    private const float DelaySec = 2f;

    private void Awake()
    {
        var canvas = GetComponent<Canvas>();
        _canvasRect = canvas.transform as RectTransform;

        _camera = Camera.main;
        // The canvas uses the main camera, the same camera InitPosition projects with.
        canvas.worldCamera = _camera;
    }

    public void Init(string toolTipText, Transform goTransform)
    {
        TextMeshPro.text = toolTipText;
        InitPosition(goTransform);
        StartCoroutine(HideCoroutine());
    }

    IEnumerator HideCoroutine()
    {
        yield return new WaitForSeconds(DelaySec);
        // The timeout reuses the click path, so both ways of closing end in ToolTipSystem.Hide.
        OnPointerClick(null);
    }

    private void InitPosition(Transform initiatorTransform)
    {
        var viewportPoint = _camera.WorldToViewportPoint(initiatorTransform.position);
        // Turns viewport 0..1 into an offset from the canvas centre: width 1080 and viewport x
        // 0.75 give 0.75*1080 - 540 = 270.
        Vector2 anchoredPos = new Vector2(viewportPoint.x * _canvasRect.sizeDelta.x - _canvasRect.sizeDelta.x * 0.5f,
    viewportPoint.y * _canvasRect.sizeDelta.y - _canvasRect.sizeDelta.y * 0.5f);
        toolTipTransform.anchoredPosition = anchoredPos;
    }

    public void Hide()
    {
        Destroy(gameObject);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("OnPointerClick ToolTip");
        ToolTipSystem.Hide();
    }
}
