/*
 * Event data carrying the Match3Level given at creation, which can be replaced later.
 */
using System;

namespace JaltaBex.Shared.Bl
{
    public class WinEventArgs : EventArgs
    {
        public WinEventArgs( Match3Level match3Level )
        {
            Match3Level = match3Level;
        }

        public Match3Level Match3Level { get; set; }
    }
}
