/*
 * Shows the mood of one character slot: a hungry icon while the bound business slot is hungry, and
 * a short-lived emotion picked at random from static data, which is a localized text line on
 * click, or an icon or text line after feeding. Initialize binds the slot, subscribes to its
 * OnBecomeHungry and OnFeed events and sorts the static emotions into feed and interactive
 * candidates for the slot's current option. Each shown emotion is hidden again after two seconds
 * by a coroutine, and every new display first stops the pending one through ClearIcons so an old
 * timer cannot hide a fresh emotion early.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Client;
using TMPro;
using UnityEngine;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;

public class CharacterSlotUi : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _hungryIcon;
    [SerializeField] private GameObject _emotionIconContainer;
    [SerializeField] private SpriteRenderer _emotionIcon;
    [SerializeField] private GameObject _emotionTextContainer;
    [SerializeField] private TextMeshProUGUI _emotionText;
    [SerializeField] private Transform _coinContainer;

    /// <summary>
    /// Pending delayed clear; ClearIcons stops it so a timer started for an earlier emotion cannot
    /// hide one shown later.
    /// </summary>
    private Coroutine _clearIconsCoroutine;

    private const float _emotionLifetime = 2f;

    private JaltaBex.Shared.Bl.Slot _blSlot;

    private readonly List<Emotion> _availableFeedEmotions = new List<Emotion>();
    private readonly List<Emotion> _availableInteractiveEmotions = new List<Emotion>();

    public void Initialize(JaltaBex.Shared.Bl.Slot blSlot)
    {
        Clear();
        // Detaches from the previously bound slot before _blSlot is replaced; once the field is
        // reassigned, the old slot's handlers could no longer be removed.
        Unsubscribe();

        _blSlot = blSlot;
        Subscribe();

        if (blSlot.IsHungry)
        {
            _hungryIcon.enabled = true;
        }
        _hungryIcon.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);

        foreach (var emotion in GameManager.Instance.staticStorage.StaticData.Emotions)
        {
            // An emotion with no actors fits every option, otherwise the slot's current option
            // must be listed; an emotion of both subtypes goes only into the interactive list
            // because of the else-if.
            if (emotion.IsSubtypeOf(StaticSubtypes.Interactive))
            {
                if (emotion.Actors.Length > 0 && !emotion.Actors.Contains(_blSlot.CurrentOption))
                {
                    continue;
                }

                _availableInteractiveEmotions.Add(emotion);
            }
            else if (emotion.IsSubtypeOf(StaticSubtypes.Food))
            {
                if (emotion.Actors.Length > 0 && !emotion.Actors.Contains(_blSlot.CurrentOption))
                {
                    continue;
                }

                _availableFeedEmotions.Add(emotion);
            }
        }
    }

    public void Click()
    {
        // While hungry, a click only hides the icons, including the hungry icon itself.
        if (_blSlot.IsHungry)
        {
            ClearIcons();
        }
        else
        {
            if (_availableInteractiveEmotions.Count <= 0)
            {
                return;
            }

            ClearIcons();
            // Integer Range excludes its upper bound, so with three candidates the index is 0, 1
            // or 2.
            var emotionIndex = UnityEngine.Random.Range(0, _availableInteractiveEmotions.Count);
            var emotion = _availableInteractiveEmotions[emotionIndex];
            _emotionTextContainer.SetActive(true);
            // The localized string receives the player's nickname as its {0} argument.
            _emotionText.text =
                string.Format(LocaleManager.InstanceGetString(emotion.Id), GameManager.Instance.playerBl.Nickname);
            _clearIconsCoroutine = StartCoroutine(ClearIcons(_emotionLifetime));
        }
    }

    private void Start()
    {
        // A sprite found under Resources replaces the one set in the Inspector; if none is found,
        // the assigned sprite stays.
        Sprite hungrySprite = Resources.Load<Sprite>("Hills/Icons/hungry_icon");
        if (hungrySprite != null)
            _hungryIcon.sprite = hungrySprite;
    }

    private void Clear()
    {
        _availableFeedEmotions.Clear();
        _availableInteractiveEmotions.Clear();
        ClearIcons();
    }

    private void ClearIcons()
    {
        if (_clearIconsCoroutine != null)
        {
            StopCoroutine(_clearIconsCoroutine);
        }

        _hungryIcon.enabled = false;
        _emotionIconContainer.SetActive(false);
        _emotionTextContainer.SetActive(false);
    }

    private IEnumerator ClearIcons(float delay, System.Action onComplete = null)
    {
        yield return new WaitForSeconds(delay);
        ClearIcons();
        onComplete?.Invoke();
    }

    private void Subscribe()
    {
        if (_blSlot == null)
        {
            return;
        }

        _blSlot.OnBecomeHungry += OnBecomeHungry;
        _blSlot.OnFeed += OnFeed;
    }

    private void Unsubscribe()
    {
        if (_blSlot == null)
        {
            return;
        }

        _blSlot.OnBecomeHungry -= OnBecomeHungry;
        _blSlot.OnFeed -= OnFeed;
    }

    private void OnFeed(object sender, System.EventArgs eventArgs)
    {
        ClearIcons();

        // The reward is collected with the player's steward only when the coin animation calls
        // back, and only if the slot still has one then.
        GlobalsCityController.Instance.CoinAnimResController.PlayCollectAnimation(_coinContainer, () =>
            {
                if (_blSlot.HasReward)
                {
                    _blSlot.CollectReward(JaltaBex.Client.GameManager.Instance.playerBl.Steward);
                }
            },
            true, 5, true);

        if (_availableFeedEmotions.Count <= 0)
        {
            return;
        }

        var emotionIndex = UnityEngine.Random.Range(0, _availableFeedEmotions.Count);
        var emotion = _availableFeedEmotions[emotionIndex];

        // Icon emotions need a sprite in Hills/Icons named by the emotion id and show nothing when
        // it is absent; an emotion that is neither icon nor text shows nothing at all.
        if (emotion.IsSubtypeOf(StaticSubtypes.Icon))
        {
            var emotionSprite = Resources.Load<Sprite>($"Hills/Icons/{emotion.Id}");
            if (emotionSprite == null)
            {
                return;
            }

            _emotionIconContainer.SetActive(true);
            _emotionIcon.sprite = emotionSprite;
            _clearIconsCoroutine = StartCoroutine(ClearIcons(_emotionLifetime));
        }
        else if (emotion.IsSubtypeOf(StaticSubtypes.Text))
        {
            _emotionTextContainer.SetActive(true);
            _emotionText.text = string.Format(LocaleManager.InstanceGetString(emotion.Id),
                GameManager.Instance.playerBl.Nickname);
            _clearIconsCoroutine = StartCoroutine(ClearIcons(_emotionLifetime));
        }
    }

    private void OnBecomeHungry(object sender, System.EventArgs eventArgs)
    {
        // ClearIcons also disables the hungry icon, so it has to run before the icon is
        // re-enabled.
        ClearIcons();

        _hungryIcon.enabled = true;
    }

    private void OnDestroy()
    {
        // Removes the handlers so events raised by the business slot later do not reach this
        // destroyed component.
        Unsubscribe();
    }
}
