/*
 * A purchase made in a platform store: which market, its receipt, and the price with its currency.
 */
using System;

namespace JaltaBex.Shared.Dto.Entity
{
    public enum MarketType
    {
        ANDROID,
        IOS
    }

    /// <summary>
    /// Данные покупки в магазине платформы.
    /// </summary>
    [Serializable]
    public class PaymentData
    {
        public MarketType MarketType;

        public string Receipt;

        public string Currency;

        public float Price;
    }
}
