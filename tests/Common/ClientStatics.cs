using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Assets.Match3.Scripts.Utilities;
using UnityEngine;

namespace JaltaBex.Tests
{
    /// <summary>
    /// The client's statics live as long as the process, which runs one client in the game; each engine reset starts
    /// a new client, so those a later client would trip over are set back as a new process has them: the match-3
    /// bridge (set up once), its data, bundle cache, graphic cache, timers and animation queue, the store, and the
    /// connection state (a check cut off by the reset would block every later one).
    /// </summary>
    static class ClientStatics
    {
        [ModuleInitializer]
        internal static void Init() => EngineLoop.Resetting += () =>
        {
            Set(typeof(Match3Controller), "_isInit", false);
            GraphicCache.clear();
            Timers.listTimers.Clear();
            var client = typeof(Match3Controller).Assembly;
            var transition = client.GetType("Assets.Match3.Scripts.Utilities.Transition");
            Get<System.Collections.IList>(transition, "_tweens").Clear();
            Set(transition, "_running", 0);
            foreach (var field in new[] { "onReady", "_game", "_staticEnabled", "_stageReady" })
                Set(typeof(Math3Bridge.Match3GameSingleton), field, null);
            var data = client.GetType("Assets.Match3.Scripts.StaticData.StaticSingleton");
            Set(data, "_staticData", null);
            Set(data, "_ready", false);
            Set(data, "_levels", new Math3Bridge.DataManagers.LevelsData());
            Set(data, "_tutorial", null);
            Get<System.Collections.IDictionary>(typeof(ResourceUtill), "_assets").Clear();
            IAPTree.MStoreController = null;
            Set(typeof(NetManager), "_instance", Activator.CreateInstance(typeof(NetManager), true));
        };

        const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static void Set(Type type, string field, object value)
        {
            var f = type.GetField(field, Static);
            f.SetValue(null, value ?? (f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null));
        }

        static T Get<T>(Type type, string field) => (T)type.GetField(field, Static).GetValue(null);
    }
}
