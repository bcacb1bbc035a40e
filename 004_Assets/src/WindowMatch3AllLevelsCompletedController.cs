/// <summary>
/// Popup for finishing every match-3 level; when destroyed after being opened inside the match-3
/// scene, it closes match-3.
/// </summary>
public class WindowMatch3AllLevelsCompletedController : AnimWindowController
{
	private Match3Controller _match3Controller;
	
	private bool _inMatch3Scene;
	
	public void Init(Match3Controller controller, bool inMatch3Game)
	{
		_match3Controller = controller;
		_inMatch3Scene = inMatch3Game;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (_inMatch3Scene)
		{
			_match3Controller.CloseMatch3();
		}
		_match3Controller = null;
	}
}
