/*
 * Builds a row of toggles, one per page, and marks the current page by switching every toggle off
 * and then the chosen one on. Init must run before SetCount, because SelectCurrent reads the
 * dictionary that Init builds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToolTipPager : MonoBehaviour
{
    public RectTransform Content;
    public GameObject ItemPrefab;

    private Dictionary<int, Toggle> _items;
    private int _maxCount;
    private int _currentCount;

    public void Init(int maxCount)
    {
        _maxCount = maxCount;
        InitItems();
    }

    private void InitItems()
    {
        _items = new Dictionary<int, Toggle>();
        // Each toggle is keyed by its position, from 0 to maxCount - 1.
        for (int i = 0; i < _maxCount; i++)
        {
            var instantiate = Instantiate(ItemPrefab);
            instantiate.transform.SetParent(Content, false);
            var toggle = instantiate.GetComponent<Toggle>();
            _items.Add(i, toggle);
        }
    }

    void SelectCurrent()
    {
        foreach (var toggle in _items.Values)
        {
            toggle.isOn = false;
        }

        // The count is a zero-based index; any value outside 0..maxCount-1 makes this lookup
        // throw.
        _items[_currentCount].isOn = true;
    }

    public void SetCount(int count)
    {
        _currentCount = count;
        SelectCurrent();
    }
}
