/*
 * Read access to an object's current level. Covariance lets narrower level types convert upward.
 */
namespace JaltaBex.Shared.Bl
{
    public interface ICurrentLevel<out T> where T : ObjectLevel
    {
        T CurrentLevel { get; }
    }
}
