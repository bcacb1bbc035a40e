/*
 * Item data with a target point defaulting to (-1,-1). Copying from another CellActorData builds a
 * fresh Point, so the two never share one.
 */
using Math3Bridge.Utilities;

namespace Math3Bridge.DataManagers
{


	public class CellActorData : GameItemData
	{

		public Point targetPos = new Point(-1, -1);

		public CellActorData () : base ()
		{

		}

		public CellActorData (GameItemData data) : base (data)
		{

		}

		public CellActorData (CellActorData data) : base (data)
		{
			targetPos = new Point(data.targetPos.x, data.targetPos.y);
		}
	}
}
