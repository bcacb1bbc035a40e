/*
 * Item data with a weight defaulting to 100 and a max defaulting to 0; only the DropItemData copy
 * constructor carries both over.
 */
using Math3Bridge.Utilities;

namespace Math3Bridge.DataManagers
{
	public class DropItemData : GameItemData
	{

		public int weight = 100;
		public int max = 0;

		public DropItemData () : base ()
		{

		}

		public DropItemData (GameItemData data) : base (data)
		{

		}

		public DropItemData (DropItemData data) : base (data)
		{
			weight = data.weight;
			max = data.max;
		}
	}
}
