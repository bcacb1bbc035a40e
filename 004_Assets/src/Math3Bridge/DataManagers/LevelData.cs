/*
 * Holds one level's layout and rules: targets, drop items, cells, collectables, grid size, time,
 * steps and other settings. sortCells reorders the cell list.
 */
using System.Collections.Generic;
using Assets.Match3.Scripts.DataManagers;

namespace Math3Bridge.DataManagers
{
	

	public class LevelData
	{
		public List<TargetItemData> targets = new List<TargetItemData>();
		public List<DropItemData> drop = new List<DropItemData>();
		public List<CellData> cells = new List<CellData>();
		public List<CollectableData> collectables = new List<CollectableData>();
		public int x = 3;
		public int y = 3;
		public int time = 0;
		public int steps = 30;
		public int backId = 0;
		public double lightning = 1;
		public int number = 1;
		public string name = string.Empty;
		public bool shovel = true;

		public LevelData ()
		{

		}

		/// <summary>
		/// Builds a new list in which cells whose item chain lacks subtype 32 fill from the front
		/// in their original order, while the rest fill from the back in reverse order; e.g. [A,
		/// S1, B, S2] becomes [A, B, S2, S1]. Each cell takes exactly one slot, so no null
		/// placeholder remains.
		/// </summary>
		public void sortCells ()
		{
			List<CellData> cellsCopy = new List<CellData> ();
			int index = 0, staticIndex = cells.Count - 1;
			for (int i = 0; i < cells.Count; i++) {
				cellsCopy.Add (null);
			}
			foreach (CellData cell in cells) {
				if (!cell.isSubtype (32, true)) {
					cellsCopy [index] = cell;
					index++;
				} else {
					cellsCopy [staticIndex] = cell;
					staticIndex--;
				}

			}
			cells = cellsCopy;
		}

	}
}
