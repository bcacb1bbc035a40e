using Math3Bridge.DataManagers;
using static Math3Bridge.Utilities.Helper;

namespace Math3Bridge
{
	/// <summary>
	/// The host game's inventory as the match-3 board sees it (shovels and other items).
	/// </summary>
	public interface IItemsBridge
	{
		int getItemsAmount(GameItemData item);
		bool useItem(GameItemData item);
		void addItem(GameItemData item, Match3Handler onComplete, Match3Handler onCancel);
	}
}
