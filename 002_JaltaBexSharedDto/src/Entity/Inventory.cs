/*
 * Serializable inventory of items with amounts and a level; GetLevel and SetLevel read and write
 * Level for the ILevel interface.
 */
using System;
using System.Collections.Generic;

namespace JaltaBex.Shared.Dto.Entity
{
    [Serializable]
    public class Inventory : ILevel
    {
        public List<AmountObject> Items;
        public int Level;

        public int GetLevel()
        {
            return Level;
        }

        public void SetLevel(int level)
        {
            Level = level;
        }
    }
}
