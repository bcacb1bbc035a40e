/*
 * Settings window. Init copies the mute flags, the nickname and the player Id into the UI, the
 * toggle handlers write the toggle states back to SoundManager, and three buttons open external
 * community pages.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.StaticData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowSettingsController : AnimWindowController
{
    public Toggle MutedMusic;
    public Toggle MutedSound;
    public TextMeshProUGUI PlayerName;
    public TextMeshProUGUI PlayerId;

    public void Init()
    {
        MutedMusic.isOn = SoundManager.GetMusicMuted();
        MutedSound.isOn = SoundManager.GetSoundMuted();
        PlayerName.text = GameManager.Instance.playerBl.Nickname;
        PlayerId.text = GameManager.Instance.playerBl.Id;
    }

    public void VkClick()
    {
        Application.OpenURL("https://vk.com/example_community");
    }
    public void FbClick()
    {
        Application.OpenURL("https://www.facebook.com/groups/000000000000000");
    }

    public void TelegramClick() {
        Application.OpenURL("https://t.me/example_channel");
    }
    public void MusicToggle()
    {
        SoundManager.SetMusicMuted(MutedMusic.isOn);
    }

    public void SoundToggle()
    {
        SoundManager.SetSoundMuted(MutedSound.isOn);
    }

    public void CompleteAlleyClick()
    {
        var parkManager = GameManager.Instance.playerBl.ParkManager;
        var alley = parkManager.Current.CurrentAlley;
        // The alley is captured once, but the hill and slot are read again on every pass. The loop
        // keeps calling ChangeStage(0, ...) and ends only when the park's current alley has a
        // different Id from the captured one.
        while (alley.Id == parkManager.Current.CurrentAlley.Id)
        {
            var hill = alley.CurrentHill;
            var slot = hill.CurrentSlot;
            slot.ChangeStage(0, GameManager.Instance.playerBl.Steward);
        }
    }
}
