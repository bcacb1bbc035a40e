/*
 * Temporary overlay. Init stores another window object, and three seconds later the overlay
 * activates that object and closes itself. Dispose clears the stored reference.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class WindowAnimWinM3Controller : BaseWindowController
{
    public TextMeshProUGUI CongracText;

    private const float WaitSeconds = 3f;
    private GameObject _window;

    public void Init(GameObject window)
    {
        _window = window;
        StartCoroutine(HideWindow());
    }

    private IEnumerator HideWindow()
    {
        yield return new WaitForSeconds(WaitSeconds);
        _window.SetActive(true);
        Close();
    }

    public override void Dispose()
    {
        _window = null;
    }
}
