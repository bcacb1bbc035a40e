/*
 * Drives a progress bar from the current alley's progress. Start captures the alley of the current
 * park, subscribes to its progress event and draws the bar once; OnDestroy unsubscribes from that
 * same alley.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.StaticData;
using UnityEngine;
using UnityEngine.UI;
using Alley = JaltaBex.Shared.Bl.Alley;

public class XpController : MonoBehaviour
{
    public ProgressLineController progressLine;
    public TextController levelTextField;
    public TextController xpCurrentTextField;

    private StaticStorage _staticStorage;

    private Wallet _walletManager;

    private Player _player;

    private float _prevXp;
    private float _currentXp;
    private float _nextXp;
    private Alley _alley;

    // Use this for initialization
    void Start()
    {
        ParkManager parkManager = GameManager.Instance.playerBl.ParkManager;

        _alley = parkManager.Current.CurrentAlley;
        _alley.Progress.OnProgressChanged += ProgressOnOnProgressChanged;
        ProgressOnOnProgressChanged(null, null);
    }

    private void ProgressOnOnProgressChanged(object sender, System.EventArgs eventArgs)
    {
        // Progress comes as a percentage, so 45 becomes 0.45 on the bar.
        progressLine.setPercValue(_alley.Progress.CompletePercent / 100f, true);
    }


    private void xpChangeHandler(Wallet sender = null, float currentAmount = 0)
    {
        xpCurrentTextField.setText((int)_currentXp);

        // This is the fraction of the way from _prevXp to _nextXp: 150 between 100 and 300 gives
        // 50 / 200 = 0.25.
        float perc = (_currentXp - _prevXp) / (_nextXp - _prevXp);
        progressLine.setPercValue(perc, true);
    }

    void OnDestroy()
    {
        _alley.Progress.OnProgressChanged -= ProgressOnOnProgressChanged;
    }
}
