/*
 * Checks that the mute flags for music and sound are saved and read back after an engine reset.
 */
using UnityEngine;
using Xunit;

namespace JaltaBex.Tests.Client
{
    public class SoundManagerTests : EngineTestBase
    {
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
            // Music still starts when it is muted: it plays on a source that is itself muted.
            Assert.True(music.isPlaying && music.mute);

            SoundManager.SetMusicMuted(false);
            EngineLoop.Reset();
            Assert.False(SoundManager.GetMusicMuted());
        }
    }
}
