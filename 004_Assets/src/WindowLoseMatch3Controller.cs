/*
 * Shown when a match-3 level runs out of moves or time. Init picks the time or moves texts, lists
 * the level targets and shows the move pack's price and reward; buying calls BuyMoreMoves and
 * closes. Any other close wastes a life and opens the restart window.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl.Extensions;
using Math3Bridge.DataManagers;
using TMPro;
using UnityEngine;

public class WindowLoseMatch3Controller : AnimWindowController
{
	[SerializeField]
	private RewardsController _rewardsController;

	[SerializeField]
	private GameObject _taskPrefab;

	[SerializeField]
	private RectTransform _content;

	[SerializeField]
	private TextMeshProUGUI _buyMoreText;

	[SerializeField]
	private PriceAmountObjectController _price;

	private Match3Controller _match3Controller;

	private LevelData _levelData;

	private bool _buyMoves;

	private bool _isTimeOuted;

	public override object ManagerObject
	{
		get { return null; }
	}

	public void Init(Match3Controller controller, LevelData data, bool isTimeOuted)
	{
		_match3Controller = controller;
		_levelData = data;
		_isTimeOuted = isTimeOuted;
		// isTimeOuted true selects the time title and buy text; false selects the steps ones.
		SetTitleWindowText = _isTimeOuted ? LocaleManager.InstanceGetString("m3.not_enough_time.title") : LocaleManager.InstanceGetString("m3.not_enough_steps.title");
		_buyMoreText.text = _isTimeOuted ? LocaleManager.InstanceGetString("m3.buy_more_time.title") : LocaleManager.InstanceGetString("m3.buy_more_steps.title");
		_price.Init(_match3Controller.MovePackPrice().Price.ToDto(), BuyMoves);
		InitTasks();
		_rewardsController.Init(_match3Controller.MovePackPrice().Reward.ToDto());
	}

	public void BuyMoves()
	{
		_match3Controller.BuyMoreMoves();
		// This flag is what makes the Close override skip wasting a life and opening the restart
		// window.
		_buyMoves = true;
		Close(false);
	}

	private void InitTasks()
	{
		// One progress item per level target, in list order.
		foreach (TargetItemData targetItem in _levelData.targets)
		{
			GameObject item = Instantiate(_taskPrefab);
			item.transform.SetParent(_content, false);
			item.GetComponent<TaskAmountProgressController>().Init(targetItem);
		}
	}

	public override void Close()
	{
		base.Close(false);
		if (_buyMoves) return;
		_match3Controller.WasteLive();
		WindowRestartMatch3Controller window = WindowsStorage.ShowWindow<WindowRestartMatch3Controller>(false);
		window.Init(_match3Controller);
	}

	public override void Dispose()
	{
		base.Dispose();
		_match3Controller = null;
		_levelData = null;
		// Cleared so a later Init of this instance starts with no purchase recorded.
		_buyMoves = false;
	}
}
