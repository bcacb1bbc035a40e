/*
 * Data contracts for the static game configuration, read and written with XmlSerializer: fields
 * marked XmlAttribute map to XML attributes, and the other public fields map to child elements.
 * The types nest into trees. A Park holds Alleys, each Alley holds Hills, and each Hill holds
 * Slots whose SlotStages carry prices, options and task dialogs. Many catalog entries derive from
 * BaseObject for a shared id, type and subtype list, and costs and rewards are expressed through
 * PricePack and ObjectPack. The only behavior is in constructors that pre-fill collections,
 * ShouldSerialize checks, a subtype lookup on BaseObject and the ILevel accessors on Match3.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using JaltaBex.Shared.StaticData.Attributes;
using JaltaBex.Shared.StaticData.Hills;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using System.Linq;

namespace JaltaBex.Shared.StaticData
{
    [Serializable]
    public class AgumentReality
    {
        [XmlAttribute("cooldown")]
        public int Cooldown;
        
        /// <summary>
        /// Child element rather than an attribute; each MultiDropItem entry is itself weighted and
        /// also nests its own DropItems table.
        /// </summary>
        public MultiDropItem[] DropTable;
        
        [XmlAttribute("match3Level")]
        public int Match3Level = 0;
        
        [XmlAttribute("firstTimeCharacther")]
        public string FirstTimeCharacther;

        public ObjectPack FirstTimeReward;
    }
    
    [Serializable]
    public abstract class AgumentRealityOption
    {
        /// <summary>
        /// Shared by both option kinds; FreeOption adds a cooldown and extra-turn prices,
        /// CostOption a single per-turn price.
        /// </summary>
        public DropItem[] DropTable;
    }

    [Serializable]
    public class FreeOption : AgumentRealityOption
    {
        [XmlAttribute("cooldown")]
        public int Cooldown;
        
        public PricePack[] ExtraTurnPrices;
    }

    [Serializable]
    public class CostOption : AgumentRealityOption
    {
        public PricePack TurnPrice;
    }
    
    
    [Serializable]
    public class Album : BaseObject
    {
        
        public List<CardCollection> Collections;
        public ObjectPack Reward;
    }

    [Serializable]
    public class CardCollection
    {
        
        [XmlAttribute("id")]
        public string Id;
        
        public List<string> Cards;
        public ObjectPack Reward;
    
    }
    

    [Serializable]
    public class Card : BaseObject
    {
        
    }

    [Serializable]
    public class CharacterFeeding
    {
        
        [XmlAttribute("cooldown")]
        public int Cooldown;

        public ObjectPack FirstTimeReward;

        public ObjectPack Reward;
    }

    [Serializable]
    public class CityTreeStage
    {
        [XmlAttribute("stageNumber")]
        public int StageNumber;
        
        [XmlAttribute("cpValue")]
        public int CpValue;
        
        [XmlAttribute("objectId")]
        public string ObjectId;
    }


    [Serializable]
    public class Emotion : BaseObject
    {
        /// <summary>
        /// A string array on an attribute is written as one space-separated list, e.g. {"a","b"}
        /// becomes actors="a b", so an entry containing a space would split into two entries on
        /// reading.
        /// </summary>
        [XmlAttribute("actors")]
        public string[] Actors;

        public Emotion()
        {
            // Starts empty rather than null so an element without the actors attribute
            // deserializes to an empty array.
            Actors = new string[0];
        }
        
        /// <summary>
        /// XmlSerializer calls this by naming convention and omits the attribute when it returns
        /// false, so empty or null Actors writes nothing and reads back as the empty array from the
        /// constructor.
        /// </summary>
        public bool ShouldSerializeActors()
        {
            return Actors != null && Actors.Any();
        }
    }

    [Serializable]
    public class Alley
    {
        [XmlAttribute("id")]
        public string Id;
        [XmlAttribute("comingSoon")]
        public bool ComingSoon;
        [XmlAttribute("backgroundId")]
        public string BackgroundId;
        [XmlAttribute("backgroundM3Id")]
        public int BackgroundM3Id;
        public ObjectPack Reward;
        public List<Hill> Hills;
        [XmlAttribute("number")]
        public int Number;
    }

    [Serializable]
    public class Booster : BaseObject
    {
        [XmlAttribute("duration")]
        public int Duration;
        [XmlAttribute("valueType")]
        public BoosterValueType ValueType;
        /// <summary>
        /// Unlike the other attributes this one is capitalized, and XML names are case-sensitive,
        /// so the data must spell it "Value".
        /// </summary>
        [XmlAttribute("Value")]
        public float Value;
        public ObjectPack Reward;
    }

    [Serializable]
    public class Hill
    {
        [XmlAttribute("id")]
        public string Id;
        public List<Slot> Slots;
        public List<VisualStage> Stages;
        public ObjectPack Reward;
        [XmlAttribute("number")]
        public int Number;
    }

    [Serializable]
    public class CommonHill
    {
        [XmlAttribute("hangryPeriodMin")]
        public int HangryPeriodMin;
    }

    [Serializable]
    public class DropItem : AmountObject
    {
        /// <summary>
        /// Nullable with no XmlAttribute, so it is a child element; when that element is absent the
        /// field keeps its null initializer.
        /// </summary>
        public float? MaxAmount = null;
        [XmlAttribute("weight")]
        public float Weight;
    }
    
    [Serializable]
    public class MultiDropItem : DropItem
    {
        /// <summary>
        /// A weighted drop whose payload is a further nested drop table.
        /// </summary>
        public DropItem[] DropItems;
    }

    [Serializable]
    public class Gardener : BaseObject
    {
        public ObjectPack WateringReward;
        public DropItem[] GrowRewardTable;
        public PricePack GrowPrice;
        [XmlAttribute("wateringPeriod")]
        public long WateringPeriod;
    }

    [Serializable]
    public class GardenPlant : BaseObject
    {
        [XmlAttribute("weight")]
        public int Weight;
    }

    [Serializable]
    public class Garden : BaseObject
    {
        public ObjectPack Reward;
        [XmlAttribute("countSlots")]
        public int CountSlots;
    }

    [Serializable]
    public class Inapp : BaseObject
    {
        public AmountObject Product;
    }

    [Serializable]
    public class Locale
    {
        
        public JaltaBexLanguages Language;
        public Dictionary<string, string> Strings;
        public Locale()
        {
            // Pre-created so a Locale built in code can take entries without a null check.
            Strings = new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// The ILevel methods pass straight through to the public InitialLevel and Levels fields with
    /// no validation or copying.
    /// </summary>
    [Serializable]
    public class Match3 : ILevel
    {
        [XmlAttribute("initialLivesCount")]
        public int InitialLivesCount;
        
        [XmlAttribute("maxLivesCount")]
        public int MaxLivesCount;
        
        [XmlAttribute("timePerOneLiveRegeneration")]
        public int TimePerOneLiveRegeneration;
        
        public MovePack MovesPack;
        public PricePack LivesPackPrice;
        
        [XmlAttribute("initialLevel")]
        public int InitialLevel;
        public ObjectLevel[] Levels;
        
        public int GetInitialLevel()
        {
            return InitialLevel;
        }
        
        public void SetInitialLevel(int initialLevel)
        {
            InitialLevel = initialLevel;
        }
        
        public ObjectLevel[] GetLevels()
        {
            return Levels;
        }
        
        public void SetLevels(ObjectLevel[] levels)
        {
            Levels = levels;
        }
    }

    [Serializable]
    public class Match3Level : ObjectLevel
    {
        public ObjectPack Reward;
    }

    [Serializable]
    public class Match3Bonus : BaseObject
    {
        
    }
    
    [Serializable]
    public class MovePack
    {
        [XmlAttribute("moveCount")]
        public int MoveCount;
        [XmlAttribute("timeCount")]
        public int TimeCount;
        public MovePackPrice[] MovePackPrices;
    }

    [Serializable]
    public class MovePackPrice
    {
        public PricePack Price;
        public ObjectPack Reward;
    }
    
    [Serializable]
    public abstract class ObjectLevel
    {
        [XmlAttribute("level")]
        public int Level;
        public PricePack UpgradePrice;
    }

    [Serializable]
    public class Pack : BaseObject
    {
        public AmountObject[] Objects;
    }

    [Serializable]
    public class Park : BaseObject
    {
        public ObjectPack Reward;
        public List<Alley> Alleys;
        [XmlAttribute("number")]
        public int Number;
    }

    [Serializable]
    public class PricePack
    {
        public AmountObject[] Resources;
    }

    [Serializable]
    public class Production
    {
        public AmountObject Product;
    }

    [Serializable]
    public class BaseObject
    {
        [XmlAttribute("id")]
        public string Id;
        [XmlAttribute("type")]
        public StaticTypes Type;
        /// <summary>
        /// Written as a space-separated list of enum names in one attribute.
        /// </summary>
        [XmlAttribute("subtypes")]
        public StaticSubtypes[] Subtypes;
        
        public BaseObject()
        {
            // Empty by default so IsSubtypeOf can run on objects whose XML has no subtypes
            // attribute.
            Subtypes = new StaticSubtypes[0];
        }

        /// <summary>
        /// Linear scan with LINQ Contains, e.g. Subtypes {A, B} gives true for B and false for C.
        /// </summary>
        public bool IsSubtypeOf(StaticSubtypes subtype)
        {
            return Subtypes.Contains(subtype);
        }
        
        /// <summary>
        /// Omits the attribute when there are no subtypes, so a default object round-trips without
        /// an empty subtypes attribute.
        /// </summary>
        public bool ShouldSerializeSubtypes()
        {
            return Subtypes != null && Subtypes.Length > 0;
        }
    }
    
    /// <summary>
    /// Adds a cost to the inherited Product, pairing what is bought with what is paid.
    /// </summary>
    [Serializable]
    public class Purchase : Production
    {
        public PricePack Cost;
    }

    [Serializable]
    public class ShopPack : BaseObject
    {
        
        [XmlAttribute("match3Level")]
        public int Match3Level = 0;
        public Purchase Purchase;
    }

    /// <summary>
    /// Type, stage list and a 3D position (PosX, PosY, PosZ) for one slot on a hill.
    /// </summary>
    [Serializable]
    public class Slot
    {
        [XmlAttribute("type")]
        public SlotType Type;
        
        public List<SlotStage> Stages;
        [XmlAttribute("number")]
        public int Number;
        [XmlAttribute("posX")]
        public float PosX;
        [XmlAttribute("posY")]
        public float PosY;
        [XmlAttribute("posZ")]
        public float PosZ;
    }

    [Serializable]
    public class SlotStage
    {
        public PricePack Price;
        public List<string> Options;
        [XmlAttribute("taskId")]
        public string TaskId;
        public List<TaskDialog> TaskDialogs;
    }

    /// <summary>
    /// Inherits the speaking character and text and adds one reply, so each entry is a line plus
    /// its response.
    /// </summary>
    [Serializable]
    public class TaskDialog : TaskMonolog
    {
        public TaskMonolog Response;
    }

    [Serializable]
    public class TaskMonolog
    {
        [XmlAttribute("character")]
        public string Character;
        [XmlAttribute("text")]
        public string Text;
    }
}
