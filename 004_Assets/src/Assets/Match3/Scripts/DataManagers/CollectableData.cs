/*
 * Item data with grid coordinates and an auto flag that defaults to true. Only the copy from
 * another CollectableData carries these over.
 */
using Math3Bridge.Utilities;
using Math3Bridge.DataManagers;

namespace Assets.Match3.Scripts.DataManagers
{
	public class CollectableData : GameItemData
	{

		public int x;
		public int y;
		public bool auto = true;

		public CollectableData () : base ()
		{

		}

		public CollectableData (GameItemData data) : base (data)
		{

		}

		public CollectableData (CollectableData data) : base (data)
		{
			x = data.x;
			y = data.y;
			auto = data.auto;
		}
	}
}
