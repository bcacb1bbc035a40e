/*
 * Serializable garden slot: number, lock flag, phase, plot id, watering flag and reward pack.
 */
using System;

namespace JaltaBex.Shared.Dto.Entity
{
    [Serializable]
    public class GardenSlot
    {
        public int Number;

        public bool IsLock;

        public GardenSlotPhases Phase;

        public String PlotId;

        public bool NeedWatering;

        public ObjectPack Reward;
    }
}
