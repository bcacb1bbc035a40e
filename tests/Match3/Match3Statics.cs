using System.Reflection;
using System.Runtime.CompilerServices;
using Assets.Match3.Scripts.Utilities;
using UnityEngine;

namespace JaltaBex.Tests.Match3
{
    /// <summary>
    /// The client's match-3 statics (the bridge set up once, the graphic cache, the board timers) live as long as
    /// the process, which runs one client in the game; each engine reset starts a new client, so they are dropped
    /// as a new process would have them.
    /// </summary>
    static class Match3Statics
    {
        [ModuleInitializer]
        internal static void Init() => EngineLoop.Resetting += () =>
        {
            typeof(Match3Controller).GetField("_isInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            GraphicCache.clear();
            Timers.listTimers.Clear();
        };
    }
}
