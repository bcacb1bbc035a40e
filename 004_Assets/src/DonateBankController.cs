/*
 * Writes the donate bank's totalBank from _manager into the text field whenever
 * AmountChangeHandler runs; the handler ignores its arguments.
 */
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.StaticData.Types;
using UnityEngine;

public class DonateBankController : MonoBehaviour
{
    public TextController amountTextField;
    private DonateBankManager _manager;

    void Start()
    {
    }

    private void AmountChangeHandler(DonateBankManager sender = null, int currentAmount = 0)
    {
        amountTextField.setText(_manager.totalBank);
    }

    void OnDestroy()
    {
    }
}
