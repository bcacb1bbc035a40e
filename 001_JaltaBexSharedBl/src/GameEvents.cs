/*
 * Event-argument types that carry when a game event happened and its level, plus bonus names for a
 * game start.
 */
using System;

namespace JaltaBex.Shared.Bl
{
    public class GameEventArgs : EventArgs
    {
        public DateTime EventTime { get; set; }
        public int Level { get; set; }
    }

    public class OnStartGameEventArgs : GameEventArgs
    {
        public string [] Bonuses { get; set; }
    }
}
