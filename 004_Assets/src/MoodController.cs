/*
 * Shows the player's booster total as a "+" text. While a boost is active, the text switches to
 * the boost colour and size and the rocket animation runs; tapping the text opens the boosters
 * window. Awake caches the player and the unboosted text look, and OnEnable and OnDisable add and
 * remove the booster-change subscription, with a refresh on enable.
 */
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using UnityEngine;
using UnityEngine.EventSystems;

public class MoodController : MonoBehaviour, IPointerClickHandler
{
    public Animator RocketIconAnimator;
    public Color BoostTextColor;
    public float BoostTextSize;
    public TMPro.TextMeshProUGUI koefTextField;

    private Player _player;
    private Color _startTextColor;
    private float _startTextSize;

    private void Awake()
    {
        _player = GameManager.Instance.playerBl;
        // These are read before any refresh, so they hold the text's unboosted look for later
        // resets.
        _startTextColor = koefTextField.color;
        _startTextSize = koefTextField.fontSize;

        OnBoosterValueChangeHandler(null, null);
    }

    private void OnEnable()
    {
        _player.BoosterKeeper.OnBoostersValueChange += OnBoosterValueChangeHandler;
        OnBoosterValueChangeHandler(null, null);
    }

    private void OnDisable()
    {
        _player.BoosterKeeper.OnBoostersValueChange -= OnBoosterValueChangeHandler;
    }

    /// <summary>
    /// Shows the player's total boost; the text takes the boost colour and size while one runs.
    /// </summary>
    private void OnBoosterValueChangeHandler(BoosterKeeper arg1, BoosterValue value)
    {
        // The arguments are ignored and the value is reread from the keeper, which is why calling
        // with null, null works.
        var growValue = _player.BoosterKeeper.GrowValue;
        // The grow value counts as a boost when either of its parts is above zero.
        var isBoost = growValue.Absolute > 0 || growValue.Relative > 0;
        koefTextField.text = "+" + growValue.ToStringMin();
        koefTextField.color = isBoost ? BoostTextColor : _startTextColor;
        koefTextField.fontSize = isBoost ? BoostTextSize : _startTextSize;
        RocketIconAnimator.enabled = isBoost;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.PlaySound("global_tap");
        
        WindowBoostersController window = WindowsStorage.ShowWindow<WindowBoostersController>(false);
        window.Init();
    }
}
