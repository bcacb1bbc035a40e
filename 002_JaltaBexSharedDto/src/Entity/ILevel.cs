namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// An entity that carries a level number.
    /// </summary>
    public interface ILevel
    {
        int GetLevel();
        void SetLevel(int level);
    }
}
