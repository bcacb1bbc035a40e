namespace JaltaBex.Shared.Dto.Commands
{
    /// <summary>
    /// Commands the client records and the server replays. The values travel as numbers, so add
    /// new names at the end.
    /// </summary>
    public enum CommandNames
    {
        Match3StartGame,
        Match3GameWin,
        Match3GameLassed,
        Match3BuyMove,
        Match3SetFullLives,
        Match3UseShovel,
        ClaimBooster,
        GardenPlant,
        GardenWatering,
        GardenGrow,
        GardenAward,
        AlleyTakeReward,
        PickReward,
        FeedUpCharacter,
        TakeAlbumRewardCommand,
        ChangeSlotStage,
        ShopBuy
    }
}
