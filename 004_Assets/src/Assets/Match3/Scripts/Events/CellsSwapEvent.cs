/*
 * A parameterless UnityEvent that also carries the two cells of a swap. The cells are fixed at
 * construction, so listeners take no arguments and read cell1 and cell2 from the event object.
 */
using Assets.Match3.Scripts.Managers;
using Math3Bridge.Utilities;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Match3.Scripts.Events
{
    public class CellsSwapEvent : UnityEvent
    {

        private Cell _cell1;
        private Cell _cell2;

        public CellsSwapEvent(Cell cell1, Cell cell2)
        {
            _cell1 = cell1;
            _cell2 = cell2;
        }

        public Cell cell1
        {
            get
            {
                return _cell1;
            }
        }

        public Cell cell2
        {
            get
            {
                return _cell2;
            }
        }
    }
}
