/*
 * Stores a bank total and raises OnDonateChange with the new value on every assignment, even when
 * the value is unchanged.
 */
using System;
using UnityEngine;

public class DonateBankManager
{
    public event Action<DonateBankManager, int> OnDonateChange = delegate { };

    private int _totalBank;

    public int totalBank
    {
        get => _totalBank;
        set
        {
            _totalBank = value;
            OnDonateChange.Invoke(this, _totalBank);
        }
    }
}
