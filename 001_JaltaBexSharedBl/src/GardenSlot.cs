/*
 * Exposes a DTO garden slot. Whether it is locked is derived from the previous slot's phase; the
 * DTO's IsLock field is not read here. Watering clears the slot's need for water and gives it the
 * static watering reward.
 */
using System;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Entity;
using StaticGardener = JaltaBex.Shared.StaticData.Gardener;
using DtoGardenSlot = JaltaBex.Shared.Dto.Entity.GardenSlot;

namespace JaltaBex.Shared.Bl
{
    public class GardenSlot
    {
        public GardenSlot PreviusSlot { get; }

        public GardenSlot(DtoGardenSlot data, GardenSlot previusSlot)
        {
            Data = data;
            PreviusSlot = previusSlot;
        }

        internal void Watering(StaticGardener gardener)
        {
            // Throws when the slot does not need watering, so a slot cannot be watered twice in
            // one cycle.
            if (!Data.NeedWatering)
                throw new InvalidOperationException(string.Format("Can't watering slot with number-{0} couz it don't needs watering.", Data.Number));
            Data.NeedWatering = false;
            // Replaces any reward already stored on the slot.
            Data.Reward = gardener.WateringReward.ToDto();
        }

        public int Number { get { return Data.Number; } }
        public bool NeedWatering { get { return Data.NeedWatering; } }
        /// <summary>
        /// If slot 0 is Empty, slot 1 is locked. Once slot 0 is planted, slot 1 unlocks.
        /// </summary>
        public bool IsLock { get { return PreviusSlot != null && PreviusSlot.Phase == GardenSlotPhases.Empty; } }
        public GardenSlotPhases Phase { get { return Data.Phase; } }
        internal DtoGardenSlot Data { get; }

        public bool HasReward { get { return !Data.Reward.IsNullOrEmpty(); } }
        public ObjectPack Reward{get{return Data.Reward;}}
        public string PlotId { get { return Data.PlotId; } }
    }
}
