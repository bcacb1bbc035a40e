/*
 * Shows the player's gold next to an icon. Start loads the icon, writes the current gold without
 * tweening and subscribes to the wallet's gold event. Each change bounces the icon, tweens the
 * number and plays a sound only when the gold rises. OnDestroy stops the tween and unsubscribes.
 */
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.StaticData.Types;
using UnityEngine;
using UnityEngine.UI;

public class CoinController : MonoBehaviour
{
    public Image IconImage;
    public NumericTweenTextController TextTweenController;

    private Wallet _walletManager;

    /// <summary>
    /// Last gold value shown, compared with the new value to decide whether to play the sound.
    /// </summary>
    private int _previousValue;
    private Vector3 _startPosition;

    void Start()
    {
        _walletManager = GameManager.Instance.playerBl.Wallet;
        _startPosition = IconImage.transform.localPosition;
        SpriteLoader.SetSprite(StaticObjects.Gold.ToString(), IconImage, "common/icons/objectsicons");
        int coinCount = (int) _walletManager.Gold;
        TextTweenController.SetTextForce(coinCount);
        _previousValue = coinCount;
        _walletManager.OnGoldChange += OnGoldChange;
    }

    void OnGoldChange(Wallet sender = null, float currentAmount = 0)
    {
        int currentCoinCount = (int)_walletManager.Gold;
        if (currentCoinCount > _previousValue)
            SoundManager.PlaySound("count_coin");
        // Killing the tween without completing it stops a running bounce mid-air, and the new jump
        // still lands at the stored start position.
        IconImage.transform.DOKill(false);
        IconImage.transform.DOLocalJump(_startPosition, 10, 1, 0.75f, false).SetEase(DG.Tweening.Ease.OutBounce);
        TextTweenController.setText((int)_walletManager.Gold);
        _previousValue = currentCoinCount;
    }

    void OnDestroy()
    {
        IconImage.transform.DOKill(false);
        if (_walletManager != null)
        {
            _walletManager.OnGoldChange -= OnGoldChange;
            _walletManager = null;
        }
    }
}
