/*
 * Cycles through four animal pictures and their localized titles every 10 seconds in random order.
 * Init shuffles ids 1 to 4 and shows one at once. It then starts a coroutine whose first step
 * shows the next id straight away. Each pass shows every id once, and a reshuffle follows each
 * pass.
 */
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Shared.Bl.Extensions;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using JaltaBex.Client;
using TMPro;

public class LocalSliderController : MonoBehaviour
{
    public Image Image;
    public TextMeshProUGUI Text;

    List<int> _numberList;
    private int _current;
    private const float Duration = 10;

    private void Start()
    {
        Init();
    }

    private void Init()
    {
        _numberList = new List<int>
        {
            1,
            2,
            3,
            4,
        };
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
        var id = _numberList[_current];
        Image.sprite = Resources.Load<Sprite>("Animals/animal" + id);
        Text.text = LocaleManager.InstanceGetString("animal" + id + ".title");
        _current++;
        if (_current >= _numberList.Count)
        {
            ShuffleTips();
        }
    }

    private void ShuffleTips()
    {
        _current = 0;
        // Ordering by a fresh random key for each element gives a random permutation; the index
        // restarts at 0.
        _numberList = _numberList.OrderBy(x => RandomExtension.Rng.Next()).ToList();
    }
}
