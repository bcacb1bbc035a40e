/*
 * Adds a level table and a Steward-driven upgrade to current-level access.
 */
namespace JaltaBex.Shared.Bl
{
    public interface ILeveledObject<T> : ICurrentLevel<T> where T : ObjectLevel
    {
        Level<T> Levels { get; }

        void UpgradeLevel(Steward steward);
    }
}
