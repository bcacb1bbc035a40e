/*
 * Formats a list as its count in brackets followed by each element's ToString with no separators,
 * e.g. two strings "a" and "b" give "[2]:ab".
 */
using System.Collections;

namespace Extensions.ListExtensions
{
    public static class ListExtensions
    {
        public static string ToStringContent(this IList list)
        {
            string result = "[" + list.Count + "]:";

            foreach (object obj in list)
            {
                result += obj.ToString();
            }

            return result;
        }
    }
}
