/*
 * Root of the static configuration, matched by XmlSerializer to the StaticData element; each field
 * holds one section of the types defined alongside it. Fields with the StaticObject attribute are
 * catalog sections, mostly arrays, while the others are single settings blocks such as Match3,
 * AgumentReality and CharacterFeeding.
 */
using System;
using System.Xml.Serialization;
using JaltaBex.Shared.StaticData.Attributes;

namespace JaltaBex.Shared.StaticData
{
    [Serializable]
    [XmlRoot ("StaticData")]
    public class StaticData
    {
        public string Version;
        public PricePack ChangeNicknamePrice;
        
        [XmlAttribute("questEmotionCooldown")]
        public int QuestEmotionCooldown = 0;
        public CityTreeStage[] CityTreeStages;
        
        [StaticObject]
        public Resource[] Resources;
        
        [StaticObject]
        public ShopPack[] ShopPacks;
        
        public Match3 Match3;
        
        [StaticObject]
        public Pack[] Packs;
        
        [StaticObject]
        public Booster[] Boosters;
        
        public AgumentReality AgumentReality;
        
        [StaticObject]
        public Match3Bonus[] Match3Bonuses;
        
        [StaticObject]
        public Inapp[] Inapps;
        
        public ObjectPack StartPack;
        
        [StaticObject]
        public Park[] Parks;
        
        [StaticObject]
        public Garden[] Gardens;
        
        [StaticObject]
        public GardenPlant[] Plants;

        [StaticObject]
        public Gardener Gardener;
        
        [StaticObject]
        public Album[] Albums;
        
        [StaticObject]
        public Card[] Cards;
        
        [StaticObject]
        public Emotion[] Emotions;
        
        public CharacterFeeding CharacterFeeding;

        [StaticObject]
        public TutorialScene[] TutorialScenes;
    }
}
