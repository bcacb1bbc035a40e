using System.Collections.Generic;
using Math3Bridge.Utilities;

namespace Assets.Match3.Scripts.Managers
{
    /// <summary>
    /// A placement of collectables found by Level.updateCollectables: the cell of each item and
    /// the grid of cells left free (1) or taken (0).
    /// </summary>
    public class CalculationResult
    {
        public Dictionary<CollectableItem, Point> items = new Dictionary<CollectableItem, Point>();
        public List<List<int>> freeCells;
    }
}
