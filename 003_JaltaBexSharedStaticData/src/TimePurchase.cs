/*
 * A Purchase with a float duration read from the "duration" attribute.
 */
using System;
using System.Xml.Serialization;

namespace JaltaBex.Shared.StaticData
{
    [Serializable]
    public class TimePurchase : Purchase
    {
        [XmlAttribute("duration")]
        public float Duration;
    }
}
