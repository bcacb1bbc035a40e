/*
 * Celebration window. Init sends an analytics event, collects the emotions belonging to the
 * subtype, and picks one of two characters. A coroutine then shows a random localized emotion line
 * filled with the player's nickname. OnClick runs the optional callback and closes. During a
 * tutorial, Init triggers OnClick right away.
 */
using JaltaBex.Client;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using JaltaBex.Shared.Bl.Extensions;
using TMPro;
using UnityEngine;

public class WindowAlleyCompleteAnimController : BaseWindowController
{
    public TextMeshProUGUI SqurrelText;
    public TextMeshProUGUI KungFuText;
    public GameObject MessageSqurrel;
    public GameObject Squrrel;
    public GameObject KungFu;
    private System.Action _callback;
    /// <summary>
    /// Static, so it is shared by every instance; -1 means no character has been shown yet. After a
    /// random first pick, later windows alternate between 0 and 1.
    /// </summary>
    private static int _currentCharId = -1;
    private List<Emotion> _emotions;

    private enum CharId
    {
        Squrrel = 0,
        KungFu = 1,
    }

    public void Init(StaticSubtypes subType, Action callback = null )
    {
        AnalyticService.SendEvent("HillComplete");
        _emotions = new List<Emotion>();
        foreach (var emotion in GameManager.Instance.staticStorage.StaticData.Emotions)
        {
            if (emotion.IsSubtypeOf(subType))
            {
                _emotions.Add(emotion);
            }
        }

        _callback = callback;

        if (_currentCharId == -1)
            _currentCharId = UnityEngine.Random.Range(0, 2);
        else
            _currentCharId = (_currentCharId == 0) ? 1 : 0;
        SetCharacter(_currentCharId);

        if (TutorialController.IsShowing)
        {
            OnClick();
        }
    }

    private void SetCharacter(int id)
    {
        switch ((CharId)id)
        {
            case CharId.KungFu:
                StartCoroutine(ShowKungFu());
                break;
            case CharId.Squrrel:
                StartCoroutine(ShowSqurrel());
                break;
            // Ids are only ever 0 or 1, so other values fall back to the squirrel.
            default:
                StartCoroutine(ShowSqurrel());
                break;
        }
    }

    private string GetText()
    {
        // Range(0, 0) returns 0, and the count check then throws. Because a coroutine body runs up
        // to its first yield inside StartCoroutine, the exception surfaces during Init.
        var n = UnityEngine.Random.Range(0, _emotions.Count);
        if (_emotions.Count != 0)
        {
            return string.Format(LocaleManager.InstanceGetString(_emotions[n].Id),
                GameManager.Instance.playerBl.Nickname);
        }
        throw new Exception("no Emotions in alleyComplete");    
    }

    private IEnumerator ShowKungFu()
    {
        KungFuText.text = GetText();
        KungFu.SetActive(true);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Unlike the kung fu path, the squirrel adds a message bubble one second after appearing.
    /// </summary>
    private IEnumerator ShowSqurrel()
    {
        SqurrelText.text = GetText();
        Squrrel.SetActive(true);
        yield return new WaitForSeconds(1f);
        MessageSqurrel.SetActive(true);
    }

    public void OnClick()
    {
        if (_callback != null)
            _callback();

        Close();
    }

    public override void Dispose()
    {
        // Runs from OnDestroy through the base class, hiding all character objects.
        MessageSqurrel.SetActive(false);
        Squrrel.SetActive(false);
        KungFu.SetActive(false);
        _emotions = null;
    }
}
