/*
 * Displays one dialogue line. Init localizes the text and the speaker name, puts the player's
 * nickname into the text, spawns the speaker's animated icon and starts a coroutine that reveals
 * the text one character per tick. InProgress is mirrored into the icon Animator's "IsSpeak" bool,
 * so the character animates only while text is being revealed. Typing ends either when the typer
 * reaches the end of the text or when EndDialogCoroutine is called, and either path invokes the
 * completion handler passed to Init.
 */
using System.Collections;
using JaltaBex.Client;
using JaltaBex.Shared.StaticData;
using TMPro;
using UnityEngine;

public class DialogItem : MonoBehaviour
{
    public TextMeshProUGUI CharacterName;
    public TextMeshProUGUI TaskText;
    public RectTransform CharacterCont;
    
    private Animator _animatorController;
    
    private string     _dialogText;

    private int  _counter;
    private bool _inProgress;

    private System.Action _completeHandler;

    /// <summary>
    /// Seconds between reveal steps. A 40-character line takes 41 steps, about 1.2 seconds.
    /// </summary>
    private float _speed = 0.03f;

    public bool InProgress
    {
        get => _inProgress;
        private set
        {
            _inProgress = value;
            
            if (_animatorController != null)
            {
                _animatorController.SetBool("IsSpeak", value);
            }
        }
    }

    public void Init(TaskMonolog dialog, System.Action completeHandler = null, RendererSortingData rendererSortingData = null)
    {
        _completeHandler = completeHandler;

        // A null dialog only hides the item. The handler stored above is kept but is not invoked
        // by this call.
        gameObject.SetActive(dialog != null);

        if (dialog == null)
        {
            return;
        }

        // The localized string is used as a format pattern, with the player nickname as argument
        // {0}.
        _dialogText = string.Format(LocaleManager.InstanceGetString(dialog.Text), GameManager.Instance.playerBl.Nickname);
        TaskText.text = _dialogText;
        CharacterName.text = LocaleManager.InstanceGetString(dialog.Character);
        // Previous icon instances are removed so that repeated Init calls leave a single character
        // under CharacterCont.
        CharacterCont.transform.ClearChildren();
        
        
        GameObject prefab = Resources.Load<GameObject>("AnimatedIcons/" + dialog.Character);
        if (prefab == null)
        {
            Debug.LogError("No prefab AnimatedIcons/" + dialog.Character);
        }
        GameObject animator = Instantiate(prefab, CharacterCont);
        _animatorController = animator.GetComponent<Animator>();
        
        if (rendererSortingData != null)
        {
            SpriteSortingController spriteSortingController = animator.GetComponent<SpriteSortingController>();
            
            if (spriteSortingController != null)
            {
                spriteSortingController.Init(rendererSortingData);
            }
        }
        
        StartCoroutine(StartTyper());
        // By this point the typer's first step has already run synchronously and hidden every
        // character.
        InProgress = true;
    }

    public void EndDialogCoroutine()
    {
        if (_inProgress)
        {
            // Jumping the counter to the text length makes the running typer's next step compute
            // Length % (Length + 1) = Length. That step shows the whole text and leaves the loop.
            _counter = _dialogText.Length;
            _completeHandler?.Invoke();
            // Cleared so that the typer's own completion call at the end of its loop finds nothing
            // to invoke.
            _completeHandler = null;
            InProgress = false;
        }
    }

    private IEnumerator StartTyper()
    {
        int totalCount = _dialogText.Length;
        _counter = 0;
        int visibleCount = 0;
        while (visibleCount < totalCount)
        {
            // The counter wraps at totalCount + 1. For the text "abc", successive steps show 0, 1,
            // 2 and 3 characters, and the loop ends once 3 are shown.
            visibleCount = _counter % (totalCount + 1);
            TaskText.maxVisibleCharacters = visibleCount;
            _counter += 1;
            yield return new WaitForSeconds(_speed);
        }

        _completeHandler?.Invoke();
        InProgress = false;
    }
}
