using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace JaltaBex.Tests.Client
{
    [Collection("Engine")]
    public class SoundManagerTests : IDisposable
    {
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "jaltabex-sound-" + Guid.NewGuid().ToString("N"));

        public SoundManagerTests()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _dataPath);
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            try { Directory.Delete(_dataPath, true); } catch (IOException) { }
        }

        [Fact]
        public void MuteFlagsOutliveARestartAndMusicStartsMuted()
        {
            SoundManager.SetMusicMuted(true);
            SoundManager.SetSoundMuted(true);
            EngineLoop.Reset(); // restart: PlayerPrefs are read again from what was saved

            Assert.True(SoundManager.GetMusicMuted());
            Assert.True(SoundManager.GetSoundMuted());
            SoundManager.PlayMusic("player_tree");
            var music = UnityEngine.Object.FindObjectOfType<AudioSource>();
            Assert.True(music.isPlaying && music.mute);

            SoundManager.SetMusicMuted(false);
            EngineLoop.Reset();
            Assert.False(SoundManager.GetMusicMuted());
        }
    }
}
