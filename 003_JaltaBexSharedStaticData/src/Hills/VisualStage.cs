/*
 * XML-mapped pair linking a star count, from attribute "stars", to a static object id.
 */
using System;
using System.Xml.Serialization;

namespace JaltaBex.Shared.StaticData.Hills
{
    [Serializable]
    public class VisualStage
    {
        [XmlAttribute("stars")]
        public int Stars;

        [XmlAttribute("objectId")]
        public string ObjectId;
    }
}
