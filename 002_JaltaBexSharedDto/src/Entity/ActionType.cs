namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// Тип действия <see cref="Action"/>.
    /// </summary>
    public enum ActionType
    {
        Boost,
        LevelUp,
        UpTime
    }
}
