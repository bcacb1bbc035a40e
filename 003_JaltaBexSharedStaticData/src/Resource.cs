using System;
using System.Xml.Serialization;

namespace JaltaBex.Shared.StaticData
{
    /// <summary>
    /// ресурс(валюта, кристалл и тп)
    /// </summary>
    [Serializable]
    public class Resource : BaseObject
    {
        /// <summary>
        /// начальное количество при первом запуске
        /// </summary>
        [XmlAttribute("initValue")]
        public int InitValue;
    }

    /// <summary>
    /// тип объекта(доступные атрибуты типа)
    /// </summary>
    [Serializable]
    public class ObjectType
    {
        /// <summary>
        /// наименование типа, по этому атрибуту заполняются перечисления StaticTypes и StaticSubtypes
        /// </summary>
        [XmlAttribute("name")] public string Name;

        /// <summary>
        /// перечень подтипов, по этому атрибуту заполняются перечисления StaticTypes и StaticSubtypes
        /// </summary>
        [XmlAttribute("subtypes")] public string[] Subtypes;
    }

    /// <summary>
    /// используется в случаях когда нужно ссылаться на статик объект и при этом указывать его количество
    /// </summary>
    [Serializable]
    public class AmountObject
    {
        /// <summary>
        /// Id of the static object being counted; amount is a float, so integer counts arrive
        /// converted.
        /// </summary>
        [XmlAttribute("objectId")] public string ObjectId;

        /// <summary>
        /// количество
        /// </summary>
        [XmlAttribute("amount")] public float Amount;
    }

    /// <summary>
    /// Используется в случаях когда нужно ссылаться на статик объект и указывать его количество и уровень
    /// Например награда которая выдается за прохождение уровня
    /// </summary>
    [Serializable]
    public class LeveledObject : AmountObject
    {
        //указывается уровень именно этого объекта
        [XmlAttribute("level")] public int Level;
    }

    /// <summary>
    /// Groups reward or content references by kind; each array may be empty or null when the XML
    /// omits it.
    /// </summary>
    [Serializable]
    public class ObjectPack
    {
        /// <summary>
        /// Every entry references an object by id, so ids must exist in static storage.
        /// </summary>
        public AmountObject[] Resources;
        public AmountObject[] Packs;
        public AmountObject[] Boosters;
        public AmountObject[] Cards;
    }
}
