/*
 * Rotates localized slogans every 5 seconds. Init collects the default locale keys that contain
 * "eco_slogan", shuffles them, and shows them in order. It reshuffles after each full pass, the
 * same way the animal slider does.
 */
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Bl.Extensions;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class LocalTipsController : MonoBehaviour
{
    public TextMeshProUGUI TipsText;

    List<string> _tips;
    private int _currentTip;
    private const float Duration = 5;

    private void Start()
    {
        Init();
    }

    private void Init()
    {
        _tips = new List<string>();
        // Keys match by substring. With no match the list is empty, and the first ShowTip throws
        // ArgumentOutOfRangeException.
        foreach (var tip in LocaleManager.instance.DefaultLocaleKeys)
        {
            if(tip.Contains("eco_slogan"))
                _tips.Add(tip);
        }
        ShuffleTips();
        ShowTip();
        StartCoroutine(ShowTips());
    }

    private IEnumerator ShowTips()
    {
        while (true)
        {
            ShowTip();
            yield return new WaitForSeconds(Duration);
        }
    }

    private void ShowTip()
    {
        // The list holds keys, which are translated only when shown.
        TipsText.text = LocaleManager.InstanceGetString(_tips[_currentTip]);
        _currentTip++;
        if (_currentTip >= _tips.Count)
        {
            ShuffleTips();
        }
    }

    private void ShuffleTips()
    {
        _currentTip = 0;
        _tips = _tips.OrderBy(x => RandomExtension.Rng.Next()).ToList();
    }
}
