/*
 * Mirrors the gold counter for stars. Start loads the star icon, writes the current count without
 * tweening and subscribes to the wallet's stars event. Each change bounces the icon, tweens the
 * number and plays a sound only when the count rises.
 */
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using UnityEngine;
using UnityEngine.UI;

public class StarController : MonoBehaviour
{
    public Image IconImage;
    public NumericTweenTextController TextTweenController;

    private Wallet _walletManager;

    /// <summary>
    /// Last star count shown, compared with the new value to decide whether to play the sound.
    /// </summary>
    private int _previousValue;
    private Vector3 _startPosition;

    void Start()
    {
        _walletManager = GameManager.Instance.playerBl.Wallet;
        _startPosition = IconImage.transform.localPosition;
        SpriteLoader.SetSprite(StaticObjects.Stars.ToString(), IconImage, "common/icons/objectsicons");
        int starCount = (int) _walletManager.Stars;
        TextTweenController.SetTextForce(starCount);
        _previousValue = starCount;
        _walletManager.OnStarsChange += OnStarChange;
    }

    void OnStarChange(Wallet sender = null, float currentAmount = 0)
    {
        // The event's arguments are ignored; the count is reread and truncated to int.
        int currentStarCount = (int)_walletManager.Stars;
        if (currentStarCount > _previousValue)
            SoundManager.PlaySound("count_crystal");
        IconImage.transform.DOKill(false);
        IconImage.transform.DOLocalJump(_startPosition, 10, 1, 0.75f, false).SetEase(DG.Tweening.Ease.OutBounce);
        TextTweenController.setText((int)_walletManager.Stars);
        _previousValue = currentStarCount;
    }

    void OnDestroy()
    {
        IconImage.transform.DOKill(false);
        // Unsubscribes from the wallet captured in Start.
        _walletManager.OnStarsChange-= OnStarChange;
    }
}
