/*
 * Shows the player's match-3 lives in the UI: the count, a heartbeat animation, and a countdown to
 * either the next life or the end of an unlimited-lives booster. It redraws on
 * Match3.OnLivesChange and BoosterKeeper.OnBoostersChange. While a countdown is needed, it also
 * redraws on each game timer pre-tick. Awake subscribes, Start draws the first state, and
 * OnDestroy removes all three subscriptions.
 */
using System;
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using TMPro;
using UnityEngine;

public class Match3LivesController : MonoBehaviour
{
    #region EditorFields
    [SerializeField]
    private GameObject _livesImage;
    [SerializeField]
    private GameObject _unlimLivesImage;    
    [SerializeField]
    private TextMeshProUGUI _timerText;
    [SerializeField]
    private TextMeshProUGUI _livesCountText;
    [SerializeField]
    private GameObject _timerBackGround;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private Animator _animatorUnlim;
    #endregion

    #region  PrivateFields
    private Match3 _match3;
    private Player _player;
    #endregion

    #region UnityMethods
    private void Awake()
    {
        _player = GameManager.Instance.playerBl;
        _match3 = GameManager.Instance.playerBl.Match3;
        _match3.OnLivesChange += OnLivesChangeHandler;
        _player.BoosterKeeper.OnBoostersChange += OnBoostersChangeHandler;
    }

    private void OnBoostersChangeHandler(BoosterKeeper obj)
    {
        UpdateLives();
    }

    private void OnEnable()
    {
        // The heart beats only while lives are below the maximum; the unlimited icon always beats.
        // The isActiveAndEnabled checks skip animators that are inactive.
        bool isFull = _match3.Lives >= _match3.MaxLivesCount;
        if (_animator.isActiveAndEnabled)
            _animator.SetBool("Heartbeat", !isFull);

        if (_animatorUnlim.isActiveAndEnabled)
            _animatorUnlim.SetBool("Heartbeat", true);
    }

    private void OnLivesChangeHandler(Match3 sender, int lives)
    {
        UpdateLives();
    }
    #endregion

    #region PrivateMethods

    private void UnlimLivesEnable()
    {
        // Removing before adding keeps repeated calls from stacking the tick subscription.
        GameManager.Instance.gameTimer.OnPreTick -= OnTickHandler;
        GameManager.Instance.gameTimer.OnPreTick += OnTickHandler;

        _timerText.gameObject.SetActive(true);
        _timerBackGround.SetActive(true);
        _unlimLivesImage.SetActive(true);
        _livesImage.SetActive(false);
        _animatorUnlim.SetBool("Heartbeat", true);
    }

    private void UpdateLives()
    {
        // The unlimited booster takes precedence, so the life count text is left as it was.
        if (_player.BoosterKeeper.HasUnlimitedMatch3LifeBooster)
        {
            UnlimLivesEnable();
            return;
        }

        _livesCountText.text = _match3.Lives.ToString();
        _timerText.gameObject.SetActive(false);
        _timerBackGround.SetActive(false);
        _unlimLivesImage.SetActive(false);
        _livesImage.SetActive(true);

        bool isFull = _match3.Lives >= _match3.MaxLivesCount;
        _animator.SetBool("Heartbeat", !isFull);

        // At full lives the timer stays hidden and no tick subscription is added here.
        if (isFull) return;

        GameManager.Instance.gameTimer.OnPreTick -= OnTickHandler;
        GameManager.Instance.gameTimer.OnPreTick += OnTickHandler;
        // Calling once now fills the timer text before the first tick arrives.
        OnTickHandler(GameManager.Instance.gameTimer.currentDateTime);

        _timerText.gameObject.SetActive(true);
        _timerBackGround.SetActive(true);
    }

    private void OnTickHandler(System.DateTime currentTime)
    {
        if (_player.BoosterKeeper.HasUnlimitedMatch3LifeBooster)
        {
            // RemainingSeconds is the remaining booster time in seconds. Minutes are not wrapped at an
            // hour, so 5400 s shows as "90:00".
            var timeSpan = TimeSpan.FromSeconds(RemainingSeconds);
            Debug.Log("object:" + Math.Floor(timeSpan.TotalMinutes));
            // Minutes are floored from TotalMinutes, and seconds are padded to two digits.
            _timerText.text = $"{Math.Floor(timeSpan.TotalMinutes):#00}:{timeSpan.Seconds:00}";
        }
        else if (_match3.TimeToNextLive != null &&
            _match3.TimeToNextLive >= currentTime)
        {
            var remainingTimeForLive = _match3.TimeToNextLive.Value - currentTime;
            // Builds a DateTime from the remaining ticks so only minutes and seconds are shown.
            // For example, 4 min 5 s left gives "04:05".
            _timerText.text = new DateTime(remainingTimeForLive.Ticks).ToString("mm\\:ss");
        }
    }

    /// <summary>
    /// Seconds since the booster action started, or 0 when there is no Match3LifeBooster.
    /// </summary>
    private float ElapsedSeconds
    {
        get
        {
            var action = _player.BoosterKeeper.SingleOrDefault<Match3LifeBooster>();
            if (action == null) return 0;
            return (float)(GameManager.Instance.gameTimer.currentDateTime - action.Action.StartTime).TotalSeconds;
        }
    }

    private float RemainingSeconds
    {
        get
        {
            var action = _player.BoosterKeeper.SingleOrDefault<Match3LifeBooster>();
            if (action == null) return 0;
            // Duration minus elapsed time. For example, a 3600 s booster started 600 s ago leaves
            // 3000 s, shown as "50:00".
            return action.Action.Duration - ElapsedSeconds;
        }
    }

    private void Start()
    {
        UpdateLives();
    }

    private void OnDestroy()
    {
        _player.BoosterKeeper.OnBoostersChange -= OnBoostersChangeHandler;
        _match3.OnLivesChange -= OnLivesChangeHandler;
        _match3 = null;
        _player = null;
        GameManager.Instance.gameTimer.OnPreTick -= OnTickHandler;
    }

    #endregion
}
