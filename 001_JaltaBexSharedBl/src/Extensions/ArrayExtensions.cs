/*
 * Null-tolerant helpers: Protect turns a null sequence into an empty array so it can be enumerated
 * without a check. ContainsIndex tests whether an index lies in 0..Count-1 of a non-generic
 * collection.
 */
using System.Collections;
using System.Collections.Generic;

namespace JaltaBex.Shared.Bl.Extensions
{
    public static class ArrayExtensions
    {
        public static IEnumerable<T> Protect<T>( this IEnumerable<T> array )
        {
            return array ?? new T[0];
        }

        public static bool ContainsIndex<T>( this ICollection collection, int index )
        {
            return index >= 0 && index < collection.Count;
        }

        public static bool ContainsIndex( this ICollection collection, int index )
        {
            return index >= 0 && index < collection.Count;
        }
    }
}
