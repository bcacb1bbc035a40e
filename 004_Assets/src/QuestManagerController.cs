using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using TMPro;
using UnityEngine;

/// <summary>
/// Quest character on the alley screen: it pops in, waits, grows and shows a random emotion line.
/// It stays hidden while a tutorial step is shown.
/// </summary>
public class QuestManagerController : MonoBehaviour
{
    public RectTransform CharCont; // контейнер для спрайта персонажа
    public RectTransform MessageCont; // контейнер для спрайта с текстом
    public TextMeshProUGUI Text;
    public AlleyController AlleyController;
    public GameObject NotificationIcon; // спрайт-метка уведомления

    private List<Emotion> _emotions;
    private int _currentEmotion;
    private const float Duration = 0.4f; // продолжительность анимации
    private const int QuestEmotionCooldown = 15; // время в секундах до выхода персонажа
    

    /// <summary>
    /// Static so the flag set before the alley change is still there when Show runs afterwards.
    /// </summary>
    private static bool _needToOpenWindow;
    private Coroutine _readyCoroutine; // ссылка на корутину выхода персонажа

    public void OnClickCharacter() // когда кликаем на иконку персонажа
    {
        // Hide stops the pending wait, so the delay starts again on each click.
        Hide();
		
		var alley = GameManager.Instance.playerBl.ParkManager.Current.CurrentAlley;
        var parkLocationViewer = GameManager.Instance.parkLocationViewer;


        if (alley.IsComingSoon)
        {
            Show();
            return;
        }

        // For another alley the window opens only after the change, when Show sees the flag.
        if (parkLocationViewer.currentAlley != alley)
        {
            parkLocationViewer.ChangeToAlley(alley);
            GlobalsController.Instance.sceneChangerController.AlleyToAlley();
            _needToOpenWindow = true;
            return;
        }

        AlleyController.ScrollToCurrentHill(() => Show());
    }

    private void OnEnable() // при включении объекта
    {
        GateController.OpenGateEvent += GateControllerOnOpenGateEvent;
        TutorialController.OnShow += TutorialControllerOnOnShow;
        TutorialController.OnClose += TutorialControllerOnOnClose;


        // Rebuilt on each enable, from the emotions of the EmotionOfClose subtype only.
        _emotions = new List<Emotion>();

        // запись в поле значений подходящих эмоций
        var allEmotions = GameManager.Instance.staticStorage.StaticData.Emotions; // объявление массива эмоций
        foreach (var emotion in allEmotions) // цикл проверки полей
        {
            if (emotion.IsSubtypeOf(StaticSubtypes.Quest)) // если эмоция относится к нужному подтипу
            {
                _emotions.Add(emotion); // закидывание
            }
        }

        // перемешивание списка с эмоциями
        ShuffleEmotions();
        // A tutorial already on screen would not raise OnShow again, so its current step is
        // handled here.
        if (TutorialController.IsShowing)
        {
            if (TutorialController.CurrentStepButtonType != null)
                TutorialControllerOnOnShow(TutorialController.CurrentStepButtonType);
        }
    }

    private void TutorialControllerOnOnClose()
    {
        Show();
    }

    /// <summary>
    /// Nullable overload, called for the current step during OnEnable.
    /// </summary>
    private void TutorialControllerOnOnShow(TutorialButtonTypes? buttonType)
    {
        if (buttonType == TutorialButtonTypes.OpenHillSlotsWindow)
            return;

        Hide();
    }
    private void TutorialControllerOnOnShow(TutorialButtonTypes buttonType)
    {
        if (buttonType == TutorialButtonTypes.OpenHillSlotsWindow)
            return;

        Hide();
    }

    private void Hide() // скрытие персонажа и сообщения
    {
        MessageCont.gameObject.SetActive(false); // скрытие контейнера сообщения
        CharCont.gameObject.SetActive(false); // скрытие контейнера персонажа

        // Scale starts at zero so Show grows the character from nothing.
        CharCont.localScale = Vector3.zero;

        if (_readyCoroutine != null) // если есть значение корутины
        {
            StopCoroutine(_readyCoroutine); // остановка корутины
        }
    }

    private void GoToReady()
    {
        CharCont.DOScale(new Vector3(1.5f, 1.5f, 1.5f), Duration).OnComplete(ShowComplete); // увеличение персонажа
    }

    private void Show()
    {
        // During a tutorial the character is shown only on the OpenHillSlotsWindow step.
        if (TutorialController.IsShowing)
        {
            var tutorialButtonType = TutorialController.CurrentStepButtonType;
            if (tutorialButtonType != TutorialButtonTypes.OpenHillSlotsWindow || tutorialButtonType == null)
                return;
        }

        if (_needToOpenWindow)
        {
            _needToOpenWindow = false;
            AlleyController.ScrollToCurrentHill(() => Show());
            return;
        }

        CharCont.gameObject.SetActive(true); // активация контейнера персонажа
        CharCont.DOScale(new Vector3(1, 1, 1), Duration); // масштабирование до исходного размера
        CheckIconNotification();
        // The reference is kept so Hide can stop this wait.
        _readyCoroutine = StartCoroutine(GoToReadyCarutine()); // активация корутины
    }

    /// <summary>
    /// The marker shows when the first price resource of the next stage is covered by the player's
    /// stars. It stays off during a tutorial or when there is no next stage.
    /// </summary>
    private void CheckIconNotification()
    {
        NotificationIcon.SetActive(false);
        if (TutorialController.IsShowing)
            return;

        float stars = GameManager.Instance.playerBl.Wallet.Stars;

        var alley = GameManager.Instance.playerBl.ParkManager.Current.CurrentAlley;
        if (alley.CurrentHill.CurrentSlot.HasNextStage) // если у слота есть следующая стадия
        {
            var pricePack = alley.CurrentHill.CurrentSlot.NextStage.Price.ToDto();
            var starAmount = pricePack.Resources.FirstOrDefault();
            if (starAmount != null && stars >= starAmount.Amount)
            {
                NotificationIcon.SetActive(true);
            }
        }
    }

    public IEnumerator GoToReadyCarutine() // корутина на вывод персонажа после паузы
    {
        yield return new WaitForSeconds(QuestEmotionCooldown); // ожидание перед выходом
        GoToReady(); // подготовка к выезду персонажа на сцену
    }

    private void GateControllerOnOpenGateEvent()
    {
        Show(); // вызов окошка
    }

    /// <summary>
    /// Starts again from the top of a new random order, so every emotion is shown once before any
    /// repeats.
    /// </summary>
    private void ShuffleEmotions() // перемешивание эмоций в коллекции
    {
        _currentEmotion = 0;
        _emotions = _emotions.OrderBy(x => RandomExtension.Rng.Next()).ToList(); // перемешивание списка с эмоциями
    }

    private void ShowComplete() // вывод сообщения в окошко
    {
        if (TutorialController.IsShowing)
            return;

        // An empty emotion list would throw here.
        Text.text = LocaleManager.InstanceGetString(_emotions[_currentEmotion].Id); // заполнение поля текста строками из файла локализации по ID эмоции
        _currentEmotion++;
        if (_currentEmotion >= _emotions.Count) // если список эмоций закончился
        {
            ShuffleEmotions();
        }

        // Only x and y start at zero, and z stays 1, for the pop-in.
        MessageCont.localScale = new Vector3(0, 0, 1);
        MessageCont.gameObject.SetActive(true);
        MessageCont.DOScale(new Vector3(1, 1, 1), Duration); // появление сообщения
    }

    /// <summary>
    /// The events are static, so unsubscribing stops them calling this object after it is disabled.
    /// </summary>
    private void OnDisable()
    {
        GateController.OpenGateEvent -= GateControllerOnOpenGateEvent;
        TutorialController.OnShow -= TutorialControllerOnOnShow;
        TutorialController.OnClose -= TutorialControllerOnOnClose;
    }
}
