/*
 * Data for one grid cell: coordinates, a target point defaulting to (-1,-1), an optional actor,
 * border flags and colReady. Copying from another CellData makes a fresh target Point and a deep
 * copy of the actor, so the copy shares neither with the source.
 */
using Math3Bridge.Utilities;


namespace Math3Bridge.DataManagers
{
	public class CellData : CellItemData
	{

		public Point targetPos = new Point(-1, -1);
		public int x;
		public int y;
		public CellActorData actor = null;
		public bool borderBottom = false;
		public bool borderLeft = false;
		public bool borderRight = false;
		public bool borderTop = false;
		public bool colReady = false;

		public CellData () : base ()
		{

		}

		public CellData (CellItemData data) : base (data)
		{

		}

		public CellData (CellData data) : base (data)
		{
			targetPos = new Point (data.targetPos.x, data.targetPos.y);
			x = data.x;
			y = data.y;

			if (data.actor != null)
			{
				actor = new CellActorData(data.actor);
			}

		}
	}
}
