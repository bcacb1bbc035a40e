/*
 * Non-generic UnityEvent subclass whose listeners receive a purchase's PurchaseEventArgs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class UnityEventOnBuy : UnityEvent<PurchaseEventArgs>
{
}
