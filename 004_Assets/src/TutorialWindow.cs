/*
 * Runs one tutorial step at a time over the UI. Show clears the previous step, raises the step's
 * unblocked buttons and its target button above the overlay, and hooks the target's click. After a
 * short delay it points an arrow at the target and places the dialog panel on the opposite half of
 * the screen. Clicks on the target or on additional buttons are forwarded to OnButtonClick, clicks
 * on the window go to OnWindowClick, and Close clears and hides the window.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine.UI;

public class TutorialWindow : MonoBehaviour
{
    [SerializeField] private GameObject _window;
    [SerializeField] private RectTransform _arrowContainer;
    [SerializeField] private DialoguesPanel _dialogPanel;
    [SerializeField] private GameObject _shadowTop;
    [SerializeField] private GameObject _shadowBottom;

    [SerializeField] private GameObject _tapToContinueText;

    public TutorialStep Step { get; private set; }
    public TutorialButton Button { get; private set; }

    /// <summary>
    /// These buttons are only rendered above the overlay; their clicks are not forwarded.
    /// </summary>
    private readonly List<TutorialButton> _unblockedButtons = new List<TutorialButton>();
    /// <summary>
    /// These buttons are rendered up and have their clicks forwarded, like the target button.
    /// </summary>
    private readonly List<TutorialButton> _additionalButtons = new List<TutorialButton>();

    public TutorialButtonClickHandler OnButtonClick;
    public TutorialEmptyButtonClickHandler OnWindowClick;

    private RectTransform _dialogPanelRectTransform;
    private VerticalLayoutGroup _dialogPanelMessagesLayout;
    private bool _isButtonAtTheTop;
    private Coroutine _showArrowCoroutine;
    private RectTransform _rectTransform;

    public void Show(TutorialStep step, TutorialButton button)
    {
        // Clear must run before Step and Button are replaced, because it lowers and unhooks the
        // old Button and stops a pending arrow coroutine.
        Clear();

        Step = step;
        Step.Show();
        Button = button;

        _window.SetActive(true);

        foreach (TutorialButtonTypes type in Step.UnblockButtonTypes)
        {
            IEnumerable<TutorialButton> buttons = TutorialController.RegisteredButtons.Where(btn => btn.Type == type);
            foreach (TutorialButton button1 in buttons)
                UnblockButton(button1);
        }

        if (Button != null)
        {
            // Empty and None targets return here with no click hook, no arrow and no dialog, so
            // the window keeps what Clear left emptied.
            if (Button.Type == TutorialButtonTypes.Empty || Button.Type == TutorialButtonTypes.None)
                return;

            Button.RenderUp();
            Button.OnClick += OnTutorialButtonClick;
        }

        _showArrowCoroutine = StartCoroutine(InitInternal());
    }
    
    private void Awake()
    {
        _dialogPanelRectTransform = _dialogPanel.GetComponent<RectTransform>();
        _dialogPanelMessagesLayout = _dialogPanel.GetComponent<VerticalLayoutGroup>();
        _rectTransform = GetComponent<RectTransform>();
    }

    private IEnumerator InitInternal()
    {
        // The arrow's scale starts at zero from Clear and grows to full size over 0.3 seconds
        // after this delay.
        yield return new WaitForSeconds(0.3f);
        _arrowContainer.DOScale(Vector3.one, 0.3f);
        CheckButtonPosition();

        if (_dialogPanelRectTransform == null || _dialogPanelMessagesLayout == null)
            yield break;

        bool dialogNotNull = Step.StaticStep != null && Step.StaticStep.Dialogs.Count > 0;
        // Shadows need dialogs and no forced-off flag. The top shadow shows when the button is in
        // the lower half of the screen, and the bottom shadow when the button is in the upper
        // half.
        bool showTopShadow = !_isButtonAtTheTop && dialogNotNull && !Step.ForceOffShadowOnTop;
        bool showBottomShadow = _isButtonAtTheTop && dialogNotNull && !Step.ForceOffShadowOnTop;

        _shadowTop.SetActive(showTopShadow);
        _shadowBottom.SetActive(showBottomShadow);

        _tapToContinueText.SetActive(Step.ShowTapToContinueText);

        // A button in the upper half anchors the dialog to the bottom edge and stacks messages
        // upward; otherwise the dialog hangs from the top.
        if (_isButtonAtTheTop)
        {
            _dialogPanelRectTransform.anchorMin = new Vector2(0.5f, 0);
            _dialogPanelRectTransform.pivot = new Vector2(0.5f, 0);
            _dialogPanelMessagesLayout.childAlignment = TextAnchor.LowerCenter;
        }
        else
        {
            _dialogPanelRectTransform.anchorMin = new Vector2(0.5f, 1);
            _dialogPanelRectTransform.pivot = new Vector2(0.5f, 1);
            _dialogPanelMessagesLayout.childAlignment = TextAnchor.UpperCenter;
        }

        _dialogPanelRectTransform.anchoredPosition = Vector2.zero;

        _dialogPanel.Init(Step.StaticStep != null ? Step.StaticStep.Dialogs : null,
            TutorialController.RendererSortingData);
    }

    private void OnTutorialButtonClick(TutorialButton button)
    {
        if (OnButtonClick != null)
            OnButtonClick(button);
    }

    private void CheckButtonPosition()
    {
        if (Button == null)
            return;

        Vector3 screenButtonPos = Camera.main.WorldToScreenPoint(Button.transform.position);
        // The screen position becomes a fraction of the camera's pixel size and is then scaled to
        // this window's size. For example, a button at pixel y 1500 of 2000 in a window 1000 high
        // lands at y 750, which is above half, so it counts as at the top.
        float y = screenButtonPos.y / Camera.main.pixelHeight;
        float x = screenButtonPos.x / Camera.main.pixelWidth;

        Vector3 arrowPos = new Vector3(x * _rectTransform.sizeDelta.x, y * _rectTransform.sizeDelta.y);
        _isButtonAtTheTop = arrowPos.y > _rectTransform.sizeDelta.y / 2.0f;

        _arrowContainer.gameObject.SetActive(true);
        // The final arrow position adds the button's own offset and the step's offset.
        _arrowContainer.anchoredPosition = arrowPos + Button.Offset + Step.ButtonOffset;
        _arrowContainer.localEulerAngles = Button.Rotation;
    }

    public void AddAdditionalButton(TutorialButton button)
    {
        // Repeat calls for the same button are ignored, so its click is hooked only once here.
        if (_additionalButtons.Contains(button))
            return;

        button.RenderUp();
        button.OnClick += OnTutorialButtonClick;
        _additionalButtons.Add(button);
    }

    public void UnblockButton(TutorialButton button)
    {
        if (_unblockedButtons.Contains(button))
            return;

        button.RenderUp();
        _unblockedButtons.Add(button);
    }

    private void Clear()
    {
        _shadowTop.SetActive(false);
        _shadowBottom.SetActive(false);
        _tapToContinueText.SetActive(false);

        _dialogPanel.Init(null, null);

        if (_showArrowCoroutine != null)
            StopCoroutine(_showArrowCoroutine);

        foreach (TutorialButton button in _unblockedButtons)
        {
            button.RenderDown();
        }

        foreach (TutorialButton button in _additionalButtons)
        {
            button.RenderDown();
            button.OnClick -= OnTutorialButtonClick;
        }

        _unblockedButtons.Clear();
        _additionalButtons.Clear();

        _arrowContainer.localScale = Vector3.zero;
        _arrowContainer.gameObject.SetActive(false);

        if (Button == null)
            return;

        Button.RenderDown();
        Button.OnClick -= OnTutorialButtonClick;
    }

    public void Close()
    {
        Clear();

        _window.SetActive(false);
    }

    public void ClickOnWindow()
    {
        if (OnWindowClick != null)
            OnWindowClick();
    }
}
