/*
 * Extension on any object that writes only the message to the Unity console.
 */
using UnityEngine;

namespace Extensions.IntExtensions
{
    public static class IntExtensions
    {
        public static void Log(this object value, string message)
        {
            Debug.Log(message);
        }
    }
}
