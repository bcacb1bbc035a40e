/*
 * Inventory window with one filter toggle per item-tab subtype, all in one toggle group. Selecting
 * a toggle reads the active toggle's subtype, shows its localized tab title and clears the slot
 * content.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData.Types;
using System.Linq;
using StaticObjects = JaltaBex.Shared.StaticData.Types.StaticObjects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowInventoryController : AnimWindowController
{
	// Locale: inventory_ITEMS_TAB_CLASS_SEEDS_tab.title

	[SerializeField]
	private GameObject _itemPrefab;
	
	[SerializeField]
	private GameObject _buttonPrefab;
	
	[SerializeField]
	private ToggleGroup _toggleGroup;
	
	[SerializeField]
	private RectTransform _buttonsContainer;
	
	[SerializeField]
	private RectTransform _content;
	
	[SerializeField]
	private TextMeshProUGUI _subTypeText;

	private Inventory _inventory;
	
	/// <summary>
	/// Tab order of the filter buttons; the first entry starts selected.
	/// </summary>
	private readonly StaticSubtypes[] _buttonSubtypeses = 
		{StaticSubtypes.ITEMS_TAB_CLASS_BRANCHES, StaticSubtypes.ITEMS_TAB_CLASS_SEEDS , StaticSubtypes.ITEMS_TAB_CLASS_SCISSORS, StaticSubtypes.ITEMS_TAB_CLASS_GARBAGE, StaticSubtypes.ITEMS_TAB_CLASS_OTHER};

	private StaticSubtypes _currentSubtype;

	private void InitButtons()
	{
		bool isOn = true;
		_currentSubtype = _buttonSubtypeses.First();
		foreach (StaticSubtypes subtypeses in _buttonSubtypeses)
		{
			GameObject button = Instantiate(_buttonPrefab);
			button.transform.SetParent(_buttonsContainer, false);
			button.GetComponent<InventoryFilterButtonController>().Init(subtypeses);
			Toggle toggle = button.GetComponent<Toggle>();
			// isOn is set before the listener is attached, so the first button starts on without
			// triggering SelectFilter.
			toggle.isOn = isOn;
			toggle.group = _toggleGroup;
			toggle.onValueChanged.AddListener(OnValueChanged);
			isOn = false;
		}
	}

	private void OnValueChanged(bool value)
	{
		// A change fires for the toggle turning off too; only the one turning on goes on, and the
		// group is then asked for its active toggle.
		if (!value) return;
		Toggle toggle = _toggleGroup.ActiveToggles().FirstOrDefault();
		if (toggle)
		{
			SelectFilter(toggle.GetComponent<InventoryFilterButtonController>().Subtype);
		}
	}

	public void SelectFilter(StaticSubtypes subType)
	{
		_currentSubtype = subType;
		// Enum ToString gives the member name, so BRANCHES yields
		// "inventory_ITEMS_TAB_CLASS_BRANCHES_tab.title".
		_subTypeText.text = LocaleManager.InstanceGetString("inventory_" + subType + "_tab.title");
		InitSlots();
	}

	private void InitSlots()
	{
		TransformExtensions.ClearChildren(_content.transform);

	}

	private GameObject CreateSlot()
	{
		var item = Instantiate(_itemPrefab);
		item.transform.SetParent(_content, false);
		return item;
	}

	public override void Dispose()
	{
		base.Dispose();
		_inventory = null;
	}
}
