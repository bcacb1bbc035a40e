/*
 * Turns any object into its string representation.
 */
namespace JaltaBex.Shared.Bl
{
    public interface ISerializer
    {
        string Serialize(object data);
    }
}
