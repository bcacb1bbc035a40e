/*
 * Plays a UI sound on each click: the clip named in NameClip, or the default tap clip when that
 * field is null or empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using JaltaBex.Client;

public class PlaySoundClick : MonoBehaviour, IPointerClickHandler {

    public string NameClip;
    string _nameClip = "global_tap";
    public void OnPointerClick(PointerEventData eventData)
    {
        
        if (string.IsNullOrEmpty(NameClip))
        {
            SoundManager.PlaySoundUI(_nameClip);
        }
        else
        {
            SoundManager.PlaySoundUI(NameClip);
        }
    }
}
