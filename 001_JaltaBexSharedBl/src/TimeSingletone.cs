/*
 * A process-wide clock that starts at a given time and moves forward by an uptime function's
 * readings times a speed factor, so game time can run faster or slower than real time. Initialize
 * must run once before Instance is used; a second call throws. Each read of Value, under a lock,
 * adds the scaled uptime passed since the previous read. The seconds and milliseconds properties
 * express that time as an offset from 1 January 1970.
 */
using System;

namespace JaltaBex.Shared.Bl
{
    public sealed class TimeSingletone : ITimeReader
    {
        private static readonly object Locker = new object();
        private static volatile TimeSingletone _instance;
        private static bool _isInitialized;

        private DateTime _value;
        private TimeSpan _lastTick;
        private readonly UpTimeFunc _upTimeFunc;
        private readonly double _speed;

        public DateTime Value
        {
            get
            {
                lock (Locker)
                {
                    // The uptime reading is treated as milliseconds and scaled before it is
                    // compared with the stored scaled tick. For example, at speed 2, uptime going
                    // from 1000 to 1500 moves the tick from 2000 to 3000, so the clock advances
                    // 1000 ms.
                    var currentTick = TimeSpan.FromMilliseconds(_upTimeFunc() * Speed);
                    _value = _value.Add(currentTick - _lastTick);
                    _lastTick = currentTick;
                    return _value;
                }
            }
        }

        public long ValueUtcInSec
        {
            get
            {
                return SecSince1970(Value);
            }
        }

        public double ValueUtcInMs
        {
            get
            {
                return MsSince1970(Value);
            }
        }

        public static void Initialize(DateTime timeZero, UpTimeFunc upTimeFunc, double speed = 1)
        {
            // A call after a completed initialization throws. The check inside the lock instead
            // returns quietly when a concurrent call has finished initializing first.
            if (_isInitialized)
            {
                throw new Exception("TimeSingletone is allready initialize");
            }

            lock (Locker)
            {
                if (_isInitialized)
                {
                    return;
                }

                _instance = new TimeSingletone(timeZero, upTimeFunc, speed);
                // This sets the starting tick, so the first Value read adds only the time passed
                // since Initialize and not the whole uptime.
                _instance._lastTick = TimeSpan.FromMilliseconds(upTimeFunc() * _instance.Speed);
                _isInitialized = true;
            }
        }

        private static long SecSince1970(DateTime value)
        {
            // The epoch has an unspecified Kind, and DateTime subtraction ignores Kind, so the
            // value's ticks are measured as they stand. The cast to long truncates fractional
            // seconds toward zero.
            DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return (long)(value - epochStart).TotalSeconds;
        }

        private static double MsSince1970(DateTime value)
        {
            DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return (value - epochStart).TotalMilliseconds;
        }

        private TimeSingletone(DateTime value, UpTimeFunc upTimeFunc, double speed)
        {
            _value = value;
            _upTimeFunc = upTimeFunc;
            _speed = speed;
        }

        /// <summary>
        /// Throws until Initialize has completed, so every caller must initialize the clock first.
        /// </summary>
        public static TimeSingletone Instance
        {
            get
            {
                if (!_isInitialized)
                {
                    throw new Exception("TimeSingletone is not initialized. To use TimeSingletone, call initialize method first");
                }
                return _instance;
            }
        }

        public double Speed { get { return _speed; } }

        /// <summary>
        /// Returns Value, so reading Time also brings the clock up to date.
        /// </summary>
        public DateTime Time { get { return Value; } }
    }
}
