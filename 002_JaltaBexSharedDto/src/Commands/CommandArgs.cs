/*
 * Argument types of the recorded commands, one class per command kind. Shop.Buy, for one, passes
 * ShopBuyArgs with CommandNames.ShopBuy to ICommandRegistrator.RegisterCommand, and CommandData
 * keeps such arguments in serialized form. Every subclass adds only public fields, so each one
 * serializes as plain data.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Commands
{
    /// <summary>
    /// Base of the command arguments; Empty is shared by commands without arguments.
    /// </summary>
    [Serializable]
    public class CommandArgs
    {
        /// <summary>
        /// Shared instance for commands with no arguments; it has no fields, so sharing it carries
        /// no state between commands.
        /// </summary>
        public static readonly CommandArgs Empty = new CommandArgs();
    }

    [Serializable]
    public class AlbumTakeRewardArgs : CommandArgs
    {
        public string AlbumId;
    }

    [Serializable]
    public class AlleyTakeRewardArgs : CommandArgs
    {
        public string ParkId;
        public string AlleyId;
    }

    [Serializable]
    public class ClaimBoosterRewardArgs : CommandArgs
    {
        public string Guid;
    }

    [Serializable]
    public class GardenWateringArgs : CommandArgs
    {
        public string GardenId;
        public int Number;
    }

    [Serializable]
    public class GardenPlantArgs : CommandArgs
    {
        public string GardenId;
        public int SlotNumber;
    }

    [Serializable]
    public class GardenGrowArgs : CommandArgs
    {
        public string GardenId;
        public int SlotNumber;
        public string PlantId;
        /// <summary>
        /// Rewards of the grow step, grouped as resources, packs, boosters and cards.
        /// </summary>
        public ObjectPack Rewards;
    }

    [Serializable]
    public class GardenAwardArgs : CommandArgs
    {
        public string GardenId;
        public int SlotNumber;
    }

    [Serializable]
    public class Match3WinArgs : CommandArgs
    {
        /// <summary>
        /// A single static object id with its amount.
        /// </summary>
        public AmountObject BonusReward;
    }

    [Serializable]
    public class Match3StartGameArgs : CommandArgs
    {
        public string[] BonusPacks;
    }

    /// <summary>
    /// Names one slot of a hill.
    /// </summary>
    [Serializable]
    public class HillSlotArgs : CommandArgs
    {
        public string ParkId;
        public string AlleyId;
        public string HillId;
        /// <summary>
        /// Matches Dto.Entity.Slot.Number, the key by which Hill finds a slot's saved data within
        /// the hill.
        /// </summary>
        public int Number;
    }

    [Serializable]
    public class ChangeSlotStageArgs : HillSlotArgs
    {
        /// <summary>
        /// Adds the option index to the four fields that locate the slot.
        /// </summary>
        public int OptionIndex;
    }

    [Serializable]
    public class ShopBuyArgs : CommandArgs
    {
        /// <summary>
        /// Id of a static ShopPack, as Shop.Buy looks it up through IStaticStorage.Get.
        /// </summary>
        public string ShopPackId;
    }
}
