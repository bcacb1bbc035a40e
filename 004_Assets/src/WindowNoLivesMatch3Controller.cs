/*
 * Offers a lives pack priced by LivesPackPrice; buying fills lives and closes. On destroy, whether
 * or not lives were bought, it closes match-3 when opened inside the match-3 scene.
 */
using JaltaBex.Client;
using UnityEngine;

public class WindowNoLivesMatch3Controller : AnimWindowController
{
	[SerializeField]
	private PriceAmountObjectController _price;
	
	private Match3Controller _match3Controller;
	
	private bool _inMatch3Scene;
	
	public void Init(Match3Controller controller, bool inMatch3Game)
	{
		_match3Controller = controller;
		_price.Init(_match3Controller.LivesPackPrice, BuyLives);
		_inMatch3Scene = inMatch3Game;
	}

	private void BuyLives()
	{
		_match3Controller.SetFullLives();
		Close(false);
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (_inMatch3Scene)
		{
			_match3Controller.CloseMatch3();
		}
		_match3Controller = null;
		_price = null;
	}
}
