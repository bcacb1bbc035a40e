/*
 * Lets the host game drive the match-3 board: register its callbacks, start a level, then add
 * steps, time or items, read the coins and exit.
 */
using Math3Bridge.DataManagers;
using static Math3Bridge.Utilities.Helper;

namespace Math3Bridge
{
	/// <summary>
	/// The running board as the host game drives it.
	/// </summary>
	public interface IMatch3Game
	{
		void addListeners(Match3GameHandler complete, Match3GameHandler stepsOver, Match3GameHandler timeOut, Match3GameHandler mix, Match3GameHandler settings, Match3GameHandler start);
		void startLevel(int number, int coins = 0, int backId = -1);
		void addSteps(int amount);
		/// <summary>
		/// Match3Game adds seconds × 1000 to the level's timeLeft, so 5 adds 5000.
		/// </summary>
		void addTime(int seconds);
		void addItem(GameItemData item);
		int coins { get; }
		void exit();
		void openSettings();
	}
}
