namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// Phases of a garden slot: planting makes it Planted, growing makes it Growed.
    /// </summary>
    public enum GardenSlotPhases
    {
        Empty,
        Planted,
        Growed
    }
}
