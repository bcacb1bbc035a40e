/*
 * Target item data with amount and complete both defaulting to -1 and a residue flag. Copying from
 * another TargetItemData carries over amount and residue, while complete starts again at -1.
 */
using Math3Bridge.Utilities;

namespace Math3Bridge.DataManagers
{
	public class TargetItemData : GameItemData
	{

		public int amount = -1;
		public int complete = -1;
		public bool residue = false;

		public TargetItemData () : base ()
		{

		}

		public TargetItemData (GameItemData data) : base (data)
		{

		}

		public TargetItemData (TargetItemData data) : base (data)
		{
			amount = data.amount;
			residue = data.residue;
		}
	}
}
