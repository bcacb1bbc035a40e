/*
 * Casts an object to T with a plain cast, so mismatches throw.
 */
namespace JaltaBex.Shared.Bl.Extensions
{
    public static class ObjectExtension
    {
        public static T As<T>(this object source)
        {
            return (T)source;
        }
    }
}
