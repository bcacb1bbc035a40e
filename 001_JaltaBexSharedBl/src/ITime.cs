/*
 * Separates reading the current time from setting it, and declares an up-time callback.
 */
using System;

namespace JaltaBex.Shared.Bl
{
    public delegate double UpTimeFunc();

    public interface ITimeReader
    {
        DateTime Time { get; }
    }

    public interface ITimeController : ITimeReader
    {
        void Set(DateTime time);
    }
}
