/*
 * Holds a configuration tree (a StaticData instance) together with a dictionary that indexes its
 * objects by Id, and can build a complete set of hardcoded test content. A storage is made from a
 * StaticData instance, an XML string, an XML file or a URL fetched with WebClient; the XML paths
 * use XmlSerializer with the extra types returned by GetTypesForSerialization. Init must run
 * before any lookup. It reads the StaticData fields marked with StaticObjectAttribute, adds each
 * BaseObject to the dictionary under its Id, and then sorts parks, alleys, hills and slots by
 * Number. The public constructor, Create, Reload and CreateTestDataStaticStorage call Init
 * themselves, while LoadFromStringXml and LoadFromXml leave it to the caller. Get, TryGet and the
 * level, type and subtype queries read only that dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using JaltaBex.Shared.StaticData.Attributes;
using JaltaBex.Shared.StaticData.Extensions;
using JaltaBex.Shared.StaticData.Hills;
using JaltaBex.Shared.StaticData.Types;

namespace JaltaBex.Shared.StaticData
{
    /// <summary>
    /// An instance holds two pieces of state: _staticData, the configuration tree, and _objects, a
    /// dictionary from Id to the same object instances found in that tree. The dictionary is only
    /// as current as the last Init call, so any code that replaces _staticData must call Init
    /// afterwards, as the public constructor, Create and Reload do. Each static CreateTest method
    /// builds fresh objects on every call, and CreateTestDataStaticStorage combines their results
    /// into one StaticData.
    /// </summary>
    [Serializable]
    public class StaticStorage : IStaticStorage
    {
        #region Публичные методы

        /// <summary>
        /// Returns a feeding setup with Cooldown 180 and two rewards, each holding a single gold
        /// amount: Reward gives 10 and FirstTimeReward gives 5.
        /// </summary>
        public static CharacterFeeding CreateTestCharacterFeeding()
        {
            return new CharacterFeeding
            {
                Cooldown = 180,
                Reward = new ObjectPack
                {
                    Resources = new[] {StaticDataExtensions.Gold(10)}
                },
                FirstTimeReward = new ObjectPack
                {
                    Resources = new[] { StaticDataExtensions.Gold(5) }
                },
            };
        }

        /// <summary>
        /// Returns four stages whose StageNumber runs from 1 to 4 and whose CpValue rises strictly:
        /// 0, 5000, 15000 and 50000.
        /// </summary>
        public static CityTreeStage[] CreateTestCityTreeStages()
        {
            return new[]
            {
                new CityTreeStage
                {
                    // Stage 1 sits at CpValue 0, and each later stage has a larger value than the
                    // one before it.
                    StageNumber = 1,
                    ObjectId = "smallTree",
                    CpValue = 0
                },
                new CityTreeStage
                {
                    StageNumber = 2,
                    ObjectId = "mediumTree",
                    CpValue = 5000
                },
                new CityTreeStage
                {
                    StageNumber = 3,
                    ObjectId = "largeTree",
                    CpValue = 15000
                },
                new CityTreeStage
                {
                    StageNumber = 4,
                    ObjectId = "hugeTree",
                    CpValue = 50000
                },
            };
        }

        public static Album[] CreateTestAlbums()
        {
            // Only the Ids of these cards are copied into the collections below, by array index.
            // The album therefore depends on CreateTestCards returning at least six cards in its
            // current order, because index 5 must exist; reordering that array silently moves
            // cards between collections.
            var cards = CreateTestCards();
            return new[]
            {
                new Album
                {
                    // The single album RedBook gives 100 gold. Collection Healthy takes cards 0
                    // and 1 for 10 gold and 5 stars. Collection Buity takes cards 2 to 5 for 20
                    // gold and 10 stars. Each of the six card Ids appears in exactly one
                    // collection.
                    Id = "RedBook",
                    Type = StaticTypes.Album,
                    Reward = CreateObjectPack(StaticDataExtensions.Gold(100)),
                    Collections = new List<CardCollection>
                    {
                        new CardCollection
                        {
                            Id = "Healthy",
                            Reward = CreateObjectPack(StaticDataExtensions.Gold(10), StaticDataExtensions.Stars(5)),
                            Cards = new List<string>(new[]
                            {
                                cards[0].Id,
                                cards[1].Id,
                            })
                        },
                        new CardCollection
                        {
                            Id = "Buity",
                            Reward = CreateObjectPack(StaticDataExtensions.Gold(20), StaticDataExtensions.Stars(10)),
                            Cards = new List<string>(new[]
                            {
                                cards[2].Id,
                                cards[3].Id,
                                cards[4].Id,
                                cards[5].Id,
                            })
                        }
                    }
                }
            };
        }

        public static Emotion[] CreateTestEmotions()
        {
            // Returns seven emotions. Each of the four food entries pairs Food with either Icon or
            // Text, and only emo.food.txt2 also lists Actors.
            return new[]
            {
                new Emotion
                {
                    Type = StaticTypes.Emotion,
                    Id = "emo.food.ic1",
                    Subtypes = new[]
                    {
                        StaticSubtypes.Food,
                        StaticSubtypes.Icon
                    }
                },
                new Emotion
                {
                    Type = StaticTypes.Emotion,
                    Id = "emo.food.ic2",
                    Subtypes = new[]
                    {
                        StaticSubtypes.Food,
                        StaticSubtypes.Icon
                    }
                },
                new Emotion
                {
                    Type = StaticTypes.Emotion,
                    Id = "emo.food.txt1",
                    Subtypes = new[]
                    {
                        StaticSubtypes.Food,
                        StaticSubtypes.Text
                    }
                },
                new Emotion
                {
                    Type = StaticTypes.Emotion,
                    Id = "emo.food.txt2",
                    Subtypes = new[]
                    {
                        StaticSubtypes.Food,
                        StaticSubtypes.Text
                    },
                    Actors = new[]
                    {
                        "Bug1",
                        "Animal1"
                    }
                },
                // Lines of the alley screen's quest character and of the hill and alley end popups.
                new Emotion { Type = StaticTypes.Emotion, Id = "emo.quest.txt1", Subtypes = new[] { StaticSubtypes.Quest } },
                new Emotion { Type = StaticTypes.Emotion, Id = "emo.hillend.txt1", Subtypes = new[] { StaticSubtypes.HillEnd } },
                new Emotion { Type = StaticTypes.Emotion, Id = "emo.alleyend.txt1", Subtypes = new[] { StaticSubtypes.AlleyEnd } },
            };
        }

        public static Card[] CreateTestCards()
        {
            // Returns six cards with only Type and Id set. Their array positions are used by
            // CreateTestAlbums, so new cards belong at the end.
            return new[]
            {
                new Card
                {
                    Type = StaticTypes.Card,
                    Id = "Zmeegolov",
                },
                new Card
                {
                    Type = StaticTypes.Card,
                    Id = "Podorozhnik",
                },
                new Card
                {
                    Type = StaticTypes.Card,
                    Id = "Fialka",
                },
                new Card
                {
                    Type = StaticTypes.Card,
                    Id = "Tulpan",
                },
                new Card
                {
                    Type = StaticTypes.Card,
                    Id = "Lopux",
                },
                new Card
                {
                    Type = StaticTypes.Card,
                    Id = "Bulba",
                }
            };
        }

        public static Garden[] CreateTestGardens()
        {
            // Returns three gardens, each with CountSlots 5. Rewards grow linearly with the
            // garden's number: garden N gives 100·N gold, 10·N Cp and N seeds, so Garden3 gives
            // 300 gold, 30 Cp and 3 seeds.
            return new[]
            {
                new Garden
                {
                    Id = "Garden.Garden1",
                    Reward = CreateObjectPack(StaticDataExtensions.Gold(100), StaticDataExtensions.Cp(10), StaticDataExtensions.Seeds(1)),
                    CountSlots = 5,
                    Type = StaticTypes.Garden
                    
                },
                new Garden
                {
                    Id = "Garden.Garden2",
                    Reward = CreateObjectPack(StaticDataExtensions.Gold(200), StaticDataExtensions.Cp(20), StaticDataExtensions.Seeds(2)),
                    CountSlots = 5,
                    Type = StaticTypes.Garden
                    
                }
                ,
                new Garden
                {
                    Id = "Garden.Garden3",
                    Reward = CreateObjectPack(StaticDataExtensions.Gold(300), StaticDataExtensions.Cp(30), StaticDataExtensions.Seeds(3)),
                    CountSlots = 5,
                    Type = StaticTypes.Garden
                },
            };
        }

        public static GardenPlant[] CreateTestPlants()
        {
            // Returns three plants with Weight 1, 2 and 3, which sum to 6. Plant3 thus carries
            // three times the weight of Plant1.
            return new[]
            {
                new GardenPlant
                {
                    Id = "Garden.Plant1",
                    Type = StaticTypes.Plant,
                    Weight = 1
                },
                new GardenPlant
                {
                    Id = "Garden.Plant2",
                    Type = StaticTypes.Plant,
                    Weight = 2
                },
                new GardenPlant
                {
                    Id = "Garden.Plant3",
                    Type = StaticTypes.Plant,
                    Weight = 3
                },
            };
        }

        public static Gardener CreateTestGardener()
        {
            // Growing costs 1 seed through GrowPrice. Watering pays 200 gold, with WateringPeriod
            // 120. GrowRewardTable holds two entries weighted 1 and 2 (total 3): five
            // pack_dynamitBundle and one pack_bombAndSpider. Both ObjectIds match Pack Ids from
            // CreateTestPacks. The gold and seed amounts here are built by hand from StaticObjects
            // names rather than with the StaticDataExtensions helpers.
            return new Gardener
            {
                Id = "Gardener",
                Type = StaticTypes.Gardener,
                GrowRewardTable = new[]
                {
                    new DropItem {ObjectId = "pack_dynamitBundle", Amount = 5, Weight = 1},
                    new DropItem {ObjectId = "pack_bombAndSpider", Amount = 1, Weight = 2},
                },
                WateringReward = new ObjectPack
                {
                    Resources = new[] {new AmountObject {Amount = 200, ObjectId = StaticObjects.Gold.ToString()}}
                },
                WateringPeriod = 120,
                GrowPrice = new PricePack
                {
                    Resources = new[]
                    {
                        new AmountObject {Amount = 1, ObjectId = StaticObjects.Seeds.ToString()}
                    },
                }
            };
        }

        public static Inapp[] CreateTestInapps()
        {
            // Returns two in-app products that grant 3000 and 10000 gold through a single
            // AmountObject Product each.
            return new[]
            {
                new Inapp()
                {
                    Id = "Inapp_1",
                    Type = StaticTypes.Inapp,
                    Product = new AmountObject()
                    {
                        ObjectId = StaticObjects.Gold.ToString(),
                        Amount = 3000f
                    }
                },
                new Inapp()
                {
                    Id = "Inapp_2",
                    Type = StaticTypes.Inapp,
                    Product = new AmountObject()
                    {
                        ObjectId = StaticObjects.Gold.ToString(),
                        Amount = 10000f
                    }
                },
            };
        }

        public static AgumentReality CreateTestAgumentReality()
        {
            // Cooldown is written as 30 * 60, which evaluates to 1800. FirstTimeCharacther names
            // Char1, which is also the ObjectId of the first DropTable entry. DropTable holds two
            // MultiDropItem entries weighted 5 and 10 (total 15). Each entry carries its own
            // DropItems table of two gold entries weighted 100 and 1.
            return new AgumentReality
            {
                Cooldown = 30 * 60,
                FirstTimeCharacther = "Char1",
                FirstTimeReward = new ObjectPack
                {
                    Resources = new[] {StaticDataExtensions.Gold(100)}
                },
                Match3Level = 1,
                DropTable = new[]
                {
                    new MultiDropItem
                    {
                        // Char1's inner table has two entries. One has weight 100, Amount 100 and
                        // MaxAmount 200. The other is 10000 gold with weight 1 and no MaxAmount.
                        // Out of a total weight of 101, the large entry carries 1.
                        ObjectId = "Char1",
                        Amount = 1,
                        Weight = 5,
                        DropItems = new[]
                        {
                            new DropItem
                            {
                                ObjectId = StaticObjects.Gold.ToString(),
                                Amount = 100,
                                MaxAmount = 200,
                                Weight = 100
                            },
                            new DropItem
                            {
                                ObjectId = StaticObjects.Gold.ToString(),
                                Amount = 10000,
                                Weight = 1,
                            }
                        }
                    },
                    new MultiDropItem
                    {
                        ObjectId = "Char2",
                        Amount = 1,
                        Weight = 10,
                        DropItems = new[]
                        {
                            new DropItem
                            {
                                // Char2 has the same shape as Char1 at ten times the amounts: 1000
                                // to 2000 gold at weight 100, and 100000 gold at weight 1.
                                ObjectId = StaticObjects.Gold.ToString(),
                                Amount = 1000,
                                MaxAmount = 2000,
                                Weight = 100
                            },
                            new DropItem
                            {
                                ObjectId = StaticObjects.Gold.ToString(),
                                Amount = 100000,
                                Weight = 1,
                            }
                        }
                    }
                }
            };
        }

        public static Booster[] CreateTestBosters()
        {
            // Durations are whole seconds: TimeSpan.FromMinutes(1).TotalSeconds is 60.0, the int
            // cast gives 60, and FromMinutes(2) gives 120. Absolute1 uses Value 100 as an Absolute
            // value. Relative1 (25) and the booster whose Id is StaticObjects.Goose_1 (10) use
            // Relative values and also carry gold rewards of 100 and 50. Match3LifeBooster sets
            // neither Value nor ValueType, so both keep their defaults.
            return new[]
            {
                new Booster
                {
                    Id = "Absolute1",
                    Type = StaticTypes.Booster,
                    Subtypes = new[] {StaticSubtypes.Grow},
                    Value = 100,
                    Duration = (int) TimeSpan.FromMinutes(1).TotalSeconds,
                    ValueType = BoosterValueType.Absolute,
                },
                new Booster
                {
                    Id = "Relative1",
                    Type = StaticTypes.Booster,
                    Value = 25,
                    ValueType = BoosterValueType.Relative,
                    Subtypes = new[] {StaticSubtypes.Grow},
                    Duration = (int) TimeSpan.FromMinutes(2).TotalSeconds,
                    Reward = new ObjectPack()
                    {
                        Resources = new[]
                        {
                            new AmountObject()
                            {
                                // Relative1's reward is built inline from an AmountObject, which
                                // is the same shape CreateObjectPack produces for the Goose_1
                                // booster below.
                                ObjectId = StaticObjects.Gold.ToString(),
                                Amount = 100,
                            }
                        }
                    }
                },
                new Booster
                {
                    Id = StaticObjects.Goose_1.ToString(),
                    Type = StaticTypes.Booster,
                    Value = 10,
                    ValueType = BoosterValueType.Relative,
                    Subtypes = new[] {StaticSubtypes.Grow},
                    Duration = (int) TimeSpan.FromMinutes(2).TotalSeconds,
                    Reward = CreateObjectPack(new AmountObject { ObjectId = StaticObjects.Gold.ToString(), Amount = 50 }),
                },
                new Booster
                {
                    Id = "Match3LifeBooster",
                    Type = StaticTypes.Booster,
                    Subtypes = new[] {StaticSubtypes.Match3Life},
                    Duration= (int) TimeSpan.FromMinutes(1).TotalSeconds,
                }
            };
        }

        /// <summary>
        /// Wraps the given amounts in an ObjectPack. ToArray copies the params array, so the pack
        /// never shares an array with its caller. A call with no arguments yields an empty
        /// Resources array. An explicit null array also yields an empty array rather than a null
        /// Resources.
        /// </summary>
        private static ObjectPack CreateObjectPack(params AmountObject[] objects)
        {
            return new ObjectPack
            {
                Resources = objects?.ToArray() ?? new AmountObject[0],
            };
        }
        
        /// <summary>
        /// Works like CreateObjectPack with the same copying and null handling, but produces a
        /// PricePack. The slot stages below use it for their star prices.
        /// </summary>
        private static PricePack CreatePricePack(params AmountObject[] objects)
        {
            return new PricePack
            {
                Resources = objects?.ToArray() ?? new AmountObject[0],
            };
        }

        public static Park[] CreateTestParks()
        {
            // Park1 has Number 1, rewards 1000 gold, 500 Cp and 5 seeds, and holds two alleys.
            // Init later sorts parks, alleys, hills and slots by Number, so the final order comes
            // from the Number values rather than the declaration order here.
            return new[]
            {
                new Park
                {
                    Id = "Park1",
                    Type = StaticTypes.Park,
                    Reward = CreateObjectPack(StaticDataExtensions.Gold(1000), StaticDataExtensions.Cp(500), StaticDataExtensions.Seeds(5)),
                    Number = 1,
                    Alleys = new List<Alley>()
                    {
                        new Alley
                        {
                            // Alley 1 rewards 100 gold, 1 Cp and 1 seed. It holds two hills: Hill1
                            // has character slots and visual stages, and Hill2 has decor slots
                            // positioned by PosX, PosY and PosZ.
                            Id = "Park1Alley1",
                            BackgroundId = "Park1Alley1",
                            Number = 1,
                            Reward = CreateObjectPack(StaticDataExtensions.Gold(100), StaticDataExtensions.Cp(1), StaticDataExtensions.Seeds(1)),
                            Hills = new List<Hill>()
                            {
                                new Hill//1
                                {
                                    // The visual stages pair a tree ObjectId with a Stars value,
                                    // and the values rise 0, 1, 3, 5 from the first tree to the
                                    // fourth.
                                    Number = 1,
                                    Stages = new List<VisualStage>()
                                    {
                                        new VisualStage() {ObjectId = "Park1Alley1Hill1_Tree1", Stars = 0},
                                        new VisualStage() {ObjectId = "Park1Alley1Hill1_Tree2", Stars = 1},
                                        new VisualStage() {ObjectId = "Park1Alley1Hill1_Tree3", Stars = 3},
                                        new VisualStage() {ObjectId = "Park1Alley1Hill1_Tree4", Stars = 5},
                                    },
                                    Id = "Park1Alley1Hill1",
                                    Slots = new List<Slot>()
                                    {
                                        new Slot
                                        {
                                            // Slot 1 has four stages. The first has no TaskId or
                                            // Price and carries only dialogs. The later three
                                            // repeat the same TaskId, a price of 1 star and a
                                            // single option.
                                            Number = 1,
                                            Type = SlotType.Character,
                                            Stages = new List<SlotStage>
                                            {
                                                new SlotStage
                                                {
                                                    // Options holds one null entry rather than being
                                                    // empty. The stage therefore has exactly one option,
                                                    // and that option is null.
                                                    Options = new List<string>{null},
                                                    TaskDialogs = new List<TaskDialog>()
                                                    {
                                                        new TaskDialog()
                                                        {
                                                            // The first dialog line gets a TaskMonolog response.
                                                            // The second line sets no Response, so code that
                                                            // reads dialogs has to allow a missing response.
                                                            Character = "H1",
                                                            Text = "t1",
                                                            Response = new TaskMonolog()
                                                            {
                                                                Character = "H2",
                                                                Text = "t2",
                                                            }
                                                        },
                                                        new TaskDialog()
                                                        {
                                                            Character = "H1",
                                                            Text = "t3"
                                                        }
                                                    }
                                                },
                                                new SlotStage
                                                {
                                                    TaskId = "Park1Alley1Hill1Slot1_Task",
                                                    Price = CreatePricePack(StaticDataExtensions.Stars(1)),
                                                    Options = new List<string>{"Park1Alley1Hill1Slot1_Char1"}
                                                },
                                                // The tutorial has the player choose this slot's option again once it stands at its second stage.
                                                new SlotStage
                                                {
                                                    TaskId = "Park1Alley1Hill1Slot1_Task",
                                                    Price = CreatePricePack(StaticDataExtensions.Stars(1)),
                                                    Options = new List<string>{"Park1Alley1Hill1Slot1_Char1"}
                                                },
                                                new SlotStage
                                                {
                                                    TaskId = "Park1Alley1Hill1Slot1_Task",
                                                    Price = CreatePricePack(StaticDataExtensions.Stars(1)),
                                                    Options = new List<string>{"Park1Alley1Hill1Slot1_Char1"}
                                                }
                                            }
                                        },
                                        new Slot
                                        {
                                            Number = 2,
                                            Type = SlotType.Character,
                                            Stages = new List<SlotStage>
                                            {
                                                new SlotStage
                                                {
                                                    // Slot 2 starts with a null-option stage, followed
                                                    // by one stage that costs 1 star and offers two
                                                    // options.
                                                    Options = new List<string>{null},
                                                },
                                                new SlotStage
                                                {
                                                    TaskId = "Park1Alley1Hill1Slot2_Task",
                                                    Price = CreatePricePack(StaticDataExtensions.Stars(1)),
                                                    Options = new List<string>{"Park1Alley1Hill1Slot1_Char2", "Park1Alley1Hill1Slot1_Char3"}
                                                }
                                            }
                                        },
                                        new Slot
                                        {
                                            Number = 3,
                                            Type = SlotType.Character,
                                            Stages = new List<SlotStage>
                                            {
                                                new SlotStage
                                                {
                                                    // Slot 3's second stage costs 2 stars and offers
                                                    // three options, the most of any slot on this hill.
                                                    Options = new List<string>{null},
                                                },
                                                new SlotStage
                                                {
                                                    TaskId = "Park1Alley1Hill1Slot3_Task",
                                                    Price = CreatePricePack(StaticDataExtensions.Stars(2)),
                                                    Options = new List<string>{"Park1Alley1Hill1Slot1_Char4", "Park1Alley1Hill1Slot1_Char5", "Park1Alley1Hill1Slot1_Char6"}
                                                }
                                            }
                                        },
                                    }
                                },
                                new Hill
                                {
                                    Id = "Park1Alley1Hill2",
                                    Number = 2,
                                    Slots = new List<Slot>()
                                    {
                                        new Slot
                                        {
                                            // Decor slots start with a concrete option such as
                                            // Bamboo rather than null. Their second stage is
                                            // bought with stars: 1, 2, 3 and 4 for slots 1 to 4.
                                            Type = SlotType.Decor,
                                            Number = 1,
                                            PosX = 0f,
                                            PosY = 0f,
                                            PosZ = -0.4f,
                                            Stages = new List<SlotStage>
                                            {
                                                new SlotStage
                                                {
                                                    // The paid stage keeps the starting option Bamboo
                                                    // and adds Bulrush, so both remain choices after the
                                                    // purchase.
                                                    Options = new List<string>{"Bamboo"},
                                                },
                                                new SlotStage
                                                {
                                                    Price = CreatePricePack(StaticDataExtensions.Stars(1)),
                                                    TaskId = "Bulrush_Task",
                                                    Options = new List<string>{"Bamboo", "Bulrush"}
                                                }
                                            }
                                        },
                                        new Slot
                                        {
                                            Type = SlotType.Decor,
                                            Number = 2,
                                            PosX = -0.25f,
                                            PosY = 4.5f,
                                            PosZ = -0.1f,
                                            Stages = new List<SlotStage>
                                            {
                                                new SlotStage
                                                {
                                                    // After paying 2 stars, Fountain_1 remains available
                                                    // next to Fountain_2.
                                                    Options = new List<string>{"Fountain_1"},
                                                },
                                                new SlotStage
                                                {
                                                    Price = CreatePricePack(StaticDataExtensions.Stars(2)),
                                                    TaskId = "Fountain_Task",
                                                    Options = new List<string>{"Fountain_1", "Fountain_2"}
                                                }
                                            }
                                        },
                                        new Slot
                                        {
                                            Type = SlotType.Decor,
                                            Number = 3,
                                            PosX = 0f,
                                            PosY = 0f,
                                            PosZ = -0.3f,
                                            Stages = new List<SlotStage>
                                            {
                                                new SlotStage
                                                {
                                                    // Here the paid stage lists only Lamps_2, so the
                                                    // starting Lamps_1 is not among its options. The
                                                    // other decor slots keep their starting option
                                                    // instead.
                                                    Options = new List<string>{"Lamps_1"},
                                                },
                                                new SlotStage
                                                {
                                                    Price = CreatePricePack(StaticDataExtensions.Stars(3)),
                                                    TaskId = "Lamps_Task",
                                                    Options = new List<string>{"Lamps_2"}
                                                }
                                            }
                                        },
                                        new Slot
                                        {
                                            Type = SlotType.Decor,
                                            Number = 4,
                                            PosX = 1.1f,
                                            PosY = 0.25f,
                                            PosZ = -0.2f,
                                            Stages = new List<SlotStage>
                                            {
                                                new SlotStage
                                                {
                                                    // Both stages offer only Zebra, so paying 4 stars
                                                    // leaves the set of options unchanged.
                                                    Options = new List<string>{"Zebra"},
                                                },
                                                new SlotStage
                                                {
                                                    Price = CreatePricePack(StaticDataExtensions.Stars(4)),
                                                    TaskId = "Zebra_Task",
                                                    Options = new List<string>{"Zebra"}
                                                }
                                            }
                                        },
                                    }
                                }
                            }
                        },
                        // The second alley opens once the first is completed.
                        new Alley
                        {
                            Id = "Park1Alley2",
                            BackgroundId = "Park1Alley2",
                            Number = 2,
                            Reward = CreateObjectPack(StaticDataExtensions.Gold(100)),
                            Hills = new List<Hill>()
                            {
                                new Hill
                                {
                                    // Alley 2 rewards only 100 gold and holds one hill with one
                                    // character slot.
                                    Id = "Park1Alley2Hill1",
                                    Number = 1,
                                    Slots = new List<Slot>()
                                    {
                                        new Slot
                                        {
                                            // This slot follows the same two-stage pattern as
                                            // slots 2 and 3 of the first hill: a null-option
                                            // start, then one stage priced at 1 star.
                                            Number = 1,
                                            Type = SlotType.Character,
                                            Stages = new List<SlotStage>
                                            {
                                                new SlotStage { Options = new List<string>{null} },
                                                new SlotStage
                                                {
                                                    TaskId = "Park1Alley2Hill1Slot1_Task",
                                                    Price = CreatePricePack(StaticDataExtensions.Stars(1)),
                                                    Options = new List<string>{"Park1Alley2Hill1Slot1_Char1"}
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        },
                    }
                }
            };
        }

        public static TutorialScene[] CreateTestTutorial()
        {
            // Returns three tutorial scenes, one per subtype: AR, Main and Garden. Each scene
            // holds a single dialog whose Response is a TaskDialog, whereas the park slots assign
            // a TaskMonolog to the same property; Response therefore accepts both.
            return new[]
            {
                new TutorialScene()
                {
                    Id = "tut_1",
                    Type = StaticTypes.TutorialScene,
                    Subtypes = new[] {StaticSubtypes.AR},
                    Dialogs = new List<TaskDialog>
                    {
                        new TaskDialog
                        {
                            // Char1 speaks tut1_text1, and Char2 answers with tut1_text2 through
                            // the nested Response.
                            Character = "Char1",
                            Text = "tut1_text1",
                            Response = new TaskDialog()
                            {
                                Character = "Char2",
                                Text = "tut1_text2",
                            }
                        },
                    }
                },
                new TutorialScene()
                {
                    Id = "tut_2",
                    Type = StaticTypes.TutorialScene,
                    Subtypes = new[] {StaticSubtypes.Main},
                    Dialogs = new List<TaskDialog>
                    {
                        new TaskDialog
                        {
                            Character = "Char3",
                            Text = "tut2_text1",
                            Response = new TaskDialog()
                            {
                                Character = "Char5",
                                Text = "tut2_text2",
                            }
                        },
                    }
                },
                new TutorialScene()
                {
                    Id = "tut_3",
                    Type = StaticTypes.TutorialScene,
                    Subtypes = new[] {StaticSubtypes.Garden},
                    Dialogs = new List<TaskDialog>
                    {
                        new TaskDialog
                        {
                            Character = "Char4",
                            Text = "tut3_text1",
                            Response = new TaskDialog()
                            {
                                Character = "Char7",
                                Text = "tut3_text2",
                            }
                        },
                    }
                }
            };
        }

        public static ObjectPack CreateTestStartPack()
        {
            // The start pack gives 1000 gold, 0 stars and 1 seed. It also holds one
            // pack_dynamitBundle in Packs, whose Id matches a Pack from CreateTestPacks. Resources
            // and Packs are separate arrays with the same AmountObject shape.
            return new ObjectPack
            {
                Resources = new[]
                {
                    new AmountObject()
                    {
                        ObjectId = StaticObjects.Gold.ToString(),
                        Amount = 1000
                    },
                    new AmountObject()
                    {
                        ObjectId = StaticObjects.Stars.ToString(),
                        Amount = 0
                    },
                    new AmountObject()
                    {
                        ObjectId = StaticObjects.Seeds.ToString(),
                        Amount = 1
                    }
                },

                Packs = new[]
                {
                    new AmountObject()
                    {
                        ObjectId = "pack_dynamitBundle",
                        Amount = 1
                    }
                }
            };
        }

        public static Match3 CreateTestMatch3()
        {
            // Lives start at their maximum, 5 of 5, and TimePerOneLiveRegeneration is 1500.
            // MovesPack has MoveCount 5 and TimeCount 30, and three price tiers costing 1, 2 and 3
            // gold; only the second and third tiers add a reward pack. The lives pack costs 1900
            // gold.
            return new Match3
            {
                InitialLivesCount = 5,
                MaxLivesCount = 5,
                TimePerOneLiveRegeneration = 1500,
                InitialLevel = 1,
                MovesPack = new MovePack()
                {
                    MoveCount = 5,
                    TimeCount = 30,
                    MovePackPrices = new MovePackPrice[]
                    {
                        new MovePackPrice()
                        {
                            // The first tier costs 1 gold and sets no Reward.
                            Price = new PricePack()
                            {
                                Resources = new[]
                                {
                                    new AmountObject()
                                    {
                                        ObjectId = StaticObjects.Gold.ToString(),
                                        Amount = 1
                                    }
                                },
                            },
                        },
                        new MovePackPrice()
                        {
                            Price = new PricePack()
                            {
                                Resources = new[]
                                {
                                    new AmountObject()
                                    {
                                        ObjectId = StaticObjects.Gold.ToString(),
                                        Amount = 2
                                    }
                                },
                            },
                            Reward = new ObjectPack()
                            {
                                Packs = new[]
                                {
                                    new AmountObject()
                                    {
                                        // The second tier's 2 gold also brings one
                                        // pack_dynamitBundle. The third tier's 3 gold brings one
                                        // pack_bombAndSpider.
                                        Amount = 1,
                                        ObjectId = "pack_dynamitBundle"
                                    }
                                }
                            }
                        },
                        new MovePackPrice()
                        {
                            Price = new PricePack()
                            {
                                Resources = new[]
                                {
                                    new AmountObject()
                                    {
                                        ObjectId = StaticObjects.Gold.ToString(),
                                        Amount = 3
                                    }
                                },
                            },
                            Reward = new ObjectPack()
                            {
                                Packs = new[]
                                {
                                    new AmountObject()
                                    {
                                        Amount = 1,
                                        ObjectId = "pack_bombAndSpider"
                                    }
                                }
                            }
                        }
                    }
                },
                LivesPackPrice = new PricePack()
                {
                    Resources = new[]
                    {
                        new AmountObject()
                        {
                            ObjectId = StaticObjects.Gold.ToString(),
                            Amount = 1900
                        }
                    }
                },
                Levels = new Match3Level[]
                {
                    new Match3Level
                    {
                        // There are three levels with these rewards: level 1 gives 100 gold and 1
                        // star, level 2 gives 5 stars, and level 3 gives 200 gold. InitialLevel 1
                        // matches the first entry.
                        Level = 1,
                        Reward = new ObjectPack()
                        {
                            Resources = new[]
                            {
                                new AmountObject()
                                {
                                    ObjectId = StaticObjects.Gold.ToString(),
                                    Amount = 100
                                },
                                // Enough for the first slot, which the tutorial builds next.
                                new AmountObject()
                                {
                                    ObjectId = StaticObjects.Stars.ToString(),
                                    Amount = 1
                                }
                            }
                        }
                    },
                    new Match3Level
                    {
                        Level = 2,
                        Reward = new ObjectPack()
                        {
                            Resources = new[]
                            {
                                new AmountObject()
                                {
                                    ObjectId = StaticObjects.Stars.ToString(),
                                    Amount = 5
                                }
                            }
                        }
                    },
                    new Match3Level
                    {
                        Level = 3,
                        Reward = new ObjectPack()
                        {
                            Resources = new[]
                            {
                                new AmountObject()
                                {
                                    ObjectId = StaticObjects.Gold.ToString(),
                                    Amount = 200
                                }
                            }
                        }
                    }
                }
            };
        }

        public static Match3Bonus[] CreateTestMatch3Bonuses()
        {
            // Returns six bonuses whose Ids are StaticSubtypes member names obtained with
            // ToString. CreateTestPacks uses the same names as its ObjectIds, which ties the
            // packs' contents to these bonus Ids.
            return new[]
            {
                new Match3Bonus
                {
                    Id = StaticSubtypes.Dynamite.ToString(),
                    Type = StaticTypes.Match3Bonus,
                },
                new Match3Bonus
                {
                    Id = StaticSubtypes.DynamiteBundle.ToString(),
                    Type = StaticTypes.Match3Bonus,
                },
                new Match3Bonus
                {
                    Id = StaticSubtypes.Barrel.ToString(),
                    Type = StaticTypes.Match3Bonus,
                },
                new Match3Bonus
                {
                    Id = StaticSubtypes.Bomb.ToString(),
                    Type = StaticTypes.Match3Bonus,
                },
                new Match3Bonus
                {
                    Id = StaticSubtypes.Spider.ToString(),
                    Type = StaticTypes.Match3Bonus,
                },
                new Match3Bonus
                {
                    Id = StaticSubtypes.Shovel.ToString(),
                    Type = StaticTypes.Match3Bonus,
                },
            };
        }

        public static Pack[] CreateTestPacks()
        {
            // Returns four packs. pack_dynamitBundle holds 2 DynamiteBundle, pack_spider holds 1
            // Spider, pack_bombAndSpider holds 1 Spider and 1 Bomb, and pack_shovel holds 1
            // Shovel. The shop packs, the gardener table, the start pack and the move-pack rewards
            // all refer to these pack Ids.
            return new[]
            {
                new Pack
                {
                    Id = "pack_dynamitBundle",
                    Type = StaticTypes.Pack,
                    Objects = new[]
                    {
                        new AmountObject()
                        {
                            ObjectId = StaticSubtypes.DynamiteBundle.ToString(),
                            Amount = 2
                        }
                    }
                },
                new Pack
                {
                    Id = "pack_spider",
                    Type = StaticTypes.Pack,
                    Objects = new[]
                    {
                        new AmountObject()
                        {
                            ObjectId = StaticSubtypes.Spider.ToString(),
                            Amount = 1
                        }
                    }
                },
                new Pack
                {
                    Id = "pack_bombAndSpider",
                    Type = StaticTypes.Pack,
                    Objects = new[]
                    {
                        new AmountObject()
                        {
                            ObjectId = StaticSubtypes.Spider.ToString(),
                            Amount = 1
                        },
                        new AmountObject()
                        {
                            ObjectId = StaticSubtypes.Bomb.ToString(),
                            Amount = 1
                        }
                    }
                },
                new Pack
                {
                    Id = "pack_shovel",
                    Type = StaticTypes.Pack,
                    Objects = new[]
                    {
                        new AmountObject()
                        {
                            ObjectId = StaticSubtypes.Shovel.ToString(),
                            Amount = 1
                        }
                    }
                }
            };
        }

        public static ShopPack[] CreateTestShopPacks()
        {
            // Each shop pack sells Amount units of the Product's ObjectId for a gold Cost and is
            // gated by Match3Level. The four bonus packs are sold three at a time: dynamitBundle
            // for 900 gold, spider for 1300, and bombAndSpider and shovel for 1900 each.
            return new[]
            {
                new ShopPack()
                {
                    Id = "shop.dynamitBundle",
                    Type = StaticTypes.ShopPack,
                    Match3Level = 1,
                    Purchase = new Purchase()
                    {
                        Product = new AmountObject()
                        {
                            ObjectId = "pack_dynamitBundle",
                            Amount = 3,
                        },
                        Cost = new PricePack()
                        {
                            Resources = new[]
                            {
                                new AmountObject()
                                {
                                    ObjectId = StaticObjects.Gold.ToString(),
                                    Amount = 900,
                                }
                            }
                        }
                    }

                },
                new ShopPack()
                {
                    Id = "shop.spider",
                    Type = StaticTypes.ShopPack,
                    Match3Level = 1,
                    Purchase = new Purchase()
                    {
                        Product = new AmountObject()
                        {
                            ObjectId = "pack_spider",
                            Amount = 3,
                        },
                        Cost = new PricePack()
                        {
                            Resources = new[]
                            {
                                new AmountObject()
                                {
                                    ObjectId = StaticObjects.Gold.ToString(),
                                    Amount = 1300,
                                }
                            }
                        }
                    }
                },
                new ShopPack()
                {
                    Id = "shop.bombAndSpider",
                    Type = StaticTypes.ShopPack,
                    Match3Level = 1,
                    Purchase = new Purchase()
                    {
                        Product = new AmountObject()
                        {
                            ObjectId = "pack_bombAndSpider",
                            Amount = 3,
                        },
                        Cost = new PricePack()
                        {
                            Resources = new[]
                            {
                                new AmountObject()
                                {
                                    ObjectId = StaticObjects.Gold.ToString(),
                                    Amount = 1900,
                                }
                            }
                        }
                    }
                },
                new ShopPack()
                {
                    Id = "shop.shovel",
                    Type = StaticTypes.ShopPack,
                    Match3Level = 1,
                    Purchase = new Purchase()
                    {
                        Product = new AmountObject()
                        {
                            ObjectId = "pack_shovel",
                            Amount = 3,
                        },
                        Cost = new PricePack()
                        {
                            Resources = new[]
                            {
                                new AmountObject()
                                {
                                    ObjectId = StaticObjects.Gold.ToString(),
                                    Amount = 1900,
                                }
                            }
                        }
                    }
                },
                new ShopPack()
                {
                    Id = "shop.boosters.Absolute1",
                    Match3Level = 1,
                    Type = StaticTypes.ShopPack,
                    Purchase = new Purchase()
                    {
                        Product = new AmountObject()
                        {
                            ObjectId = "Absolute1",
                            Amount = 1,
                        },
                        Cost = new PricePack()
                        {
                            Resources = new[]
                            {
                                new AmountObject()
                                {
                                    // This offer sells one Absolute1 booster, identified by the
                                    // booster's Id, for 100 gold at level 1.
                                    ObjectId = StaticObjects.Gold.ToString(),
                                    Amount = 100,
                                }
                            }
                        }
                    }
                },
                new ShopPack()
                {
                    Id = "shop.garden.seed1",
                    Match3Level = 1,
                    Type = StaticTypes.ShopPack,
                    Purchase = new Purchase()
                    {
                        Product = new AmountObject()
                        {
                            ObjectId = StaticObjects.Seeds.ToString(),
                            Amount = 1,
                        },
                        Cost = new PricePack()
                        {
                            Resources = new[]
                            {
                                new AmountObject()
                                {
                                    // There are three seed offers. seed1 gives 1 seed for 100 gold
                                    // at level 1, seed2 gives 1 seed for 1000 gold from level 10,
                                    // and seed3 gives 100 seeds for 1000 gold at level 1.
                                    ObjectId = StaticObjects.Gold.ToString(),
                                    Amount = 100,
                                }
                            }
                        }
                    }
                },
                new ShopPack()
                {
                    Id = "shop.garden.seed2",
                    Match3Level = 10,
                    Type = StaticTypes.ShopPack,
                    Purchase = new Purchase()
                    {
                        Product = new AmountObject()
                        {
                            ObjectId = StaticObjects.Seeds.ToString(),
                            Amount = 1,
                        },
                        Cost = new PricePack()
                        {
                            Resources = new[]
                            {
                                new AmountObject()
                                {
                                    ObjectId = StaticObjects.Gold.ToString(),
                                    Amount = 1000,
                                }
                            }
                        }
                    }
                },
                new ShopPack()
                {
                    Id = "shop.garden.seed3",
                    Match3Level = 1,
                    Type = StaticTypes.ShopPack,
                    Purchase = new Purchase()
                    {
                        Product = new AmountObject()
                        {
                            ObjectId = StaticObjects.Seeds.ToString(),
                            Amount = 100,
                        },
                        Cost = new PricePack()
                        {
                            Resources = new[]
                            {
                                new AmountObject()
                                {
                                    ObjectId = StaticObjects.Gold.ToString(),
                                    Amount = 1000,
                                }
                            }
                        }
                    }
                },
            };
        }

        #endregion

        #region Поля

        /// <summary>
        /// This is the tree that Init indexes. Reload replaces it as a whole, and the static
        /// loaders set it directly through object initializers.
        /// </summary>
        private StaticData _staticData;
        /// <summary>
        /// Returns the current tree itself rather than a copy, so changes made through it are seen
        /// by this storage. Changes that add, remove or renumber objects only reach the index after
        /// Init runs again.
        /// </summary>
        public StaticData StaticData => _staticData;

        /// <summary>
        /// Maps each Id to its object. Only Init fills it, and Init clears it first. Reload
        /// replaces the whole dictionary instance, so a reference taken from Objects before a
        /// Reload keeps pointing at the old dictionary.
        /// </summary>
        private Dictionary<string, BaseObject> _objects = new Dictionary<string, BaseObject>();

        #endregion

        #region Конструкторы

        /// <summary>
        /// Indexes the given data at once through Init, so lookups work straight after
        /// construction. A null staticData makes Init fail at _staticData.GetType() with a
        /// NullReferenceException. A repeated Id among the indexed fields makes the constructor
        /// throw.
        /// </summary>
        public StaticStorage(StaticData staticData)
        {
            _staticData = staticData;
            Init();
        }

        /// <summary>
        /// The static loaders and the test builder use this constructor and assign _staticData
        /// through an object initializer. It does not call Init, so the dictionary stays empty
        /// until Init runs.
        /// </summary>
        private StaticStorage()
        {
            _objects = new Dictionary<string, BaseObject>();
        }

        #endregion

        #region Методы

        /// <summary>
        /// Returns the Resources array held by the data rather than a copy, so a caller that
        /// changes its elements changes this storage.
        /// </summary>
        public Resource[] GetInitResources()
        {
            return _staticData.Resources;
        }

        /// <summary>
        /// Looks up the Id and then casts the object to T. Both failures throw ArgumentException:
        /// first for an unknown Id, then for an object whose runtime type is neither T nor derived
        /// from T. A null objectId fails earlier, inside Dictionary.TryGetValue, with an
        /// ArgumentNullException.
        /// </summary>
        public T Get<T>(string objectId) where T : BaseObject
        {
            BaseObject baseObject;
            if (!_objects.TryGetValue(objectId, out baseObject))
                throw new ArgumentException(string.Format("StaticData doesn't contains object with id '{0}'",objectId));
            // The as cast yields null instead of throwing, which lets the next line report the Id
            // and the requested type in its own message.
            var tmpObject = baseObject as T;
            if (tmpObject == null) throw new ArgumentException(string.Format("Object with id '{0}' is not typeof {1}", objectId,typeof(T)));
            return tmpObject;
        }

        /// <summary>
        /// Wraps Get, turns every exception into false and leaves baseObject at default(T), which
        /// is null for these reference types. This also covers a null objectId, which Get itself
        /// would let through as an ArgumentNullException.
        /// </summary>
        public bool TryGet<T>(string objectId, out T baseObject) where T : BaseObject
        {
            baseObject = default(T);

            try
            {
                baseObject = Get<T>(objectId);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false when the Id is unknown or the object does not implement ILevel. Otherwise
        /// it returns whether any entry of GetLevels has the requested Level. This method never
        /// throws for an unknown Id.
        /// </summary>
        public bool ObjectHasLevel(string objectId, int level)
        {
            BaseObject baseObject;
            if (!_objects.TryGetValue(objectId, out baseObject)) return false;

            var levels = baseObject as ILevel;

            return levels != null && levels.GetLevels().Any(x => x.Level == level);
        }

        /// <summary>
        /// Follows the same lookup steps as ObjectHasLevel but throws an ArgumentException at each
        /// failing step: unknown Id, no ILevel, no entry with that Level (a null GetLevels result
        /// counts as missing because of ?.), and finally an entry that is not a T. If several
        /// entries share the Level, FirstOrDefault returns the first one in GetLevels order.
        /// </summary>
        public T GetObjectLevel<T>(string objectId, int level) where T : ObjectLevel
        {
            BaseObject baseObject;
            if (!_objects.TryGetValue(objectId, out baseObject)) throw new ArgumentException(string.Format("StaticData doesn't contains object with id '{0}'", objectId));
            var levels = baseObject as ILevel;
            if (levels == null) throw new ArgumentException(string.Format("Object with id '{0}' doesn't have levels", objectId));
            var objectLevel = levels.GetLevels()?.FirstOrDefault(x => x.Level == level);
            if (objectLevel == null) throw new ArgumentException(string.Format("Object with id '{0}' doesn't have level '{1}'", objectId, level));
            var tmpObjectLevel = objectLevel as T;
            if (tmpObjectLevel == null) throw new ArgumentException(string.Format("Object with id '{0}' level '{1}' is not typeof {2}", objectId, level, typeof(T)));
            return tmpObjectLevel;
        }

        /// <summary>
        /// Returns true for any indexed Id whatever its type. It returns false before Init has run,
        /// even when the data contains the object.
        /// </summary>
        public bool ContainsObjectWithId(string objecyId)
        {
            return _objects.ContainsKey(objecyId);
        }

        /// <summary>
        /// Calls TryGet with T inferred as BaseObject, so the cast always succeeds for stored
        /// objects and only an unknown or null Id gives false.
        /// </summary>
        public bool IsObjectTypeOf(string objectId, StaticTypes type)
        {
            BaseObject baseObject;
            if (!TryGet(objectId, out baseObject)) return false;
            return baseObject.Type == type;
        }

        /// <summary>
        /// Returns false for an unknown Id or a null Subtypes array. Otherwise it returns true when
        /// any listed subtype equals the requested one.
        /// </summary>
        public bool IsObjectSubtypeOf(string objectId, StaticSubtypes subtype)
        {
            BaseObject baseObject;
            if (!TryGet(objectId, out baseObject)) return false;
            return baseObject.Subtypes?.Any(x => x == subtype) ?? false;
        }

        /// <summary>
        /// Exposes the live dictionary, so callers can see and change exactly what Get reads.
        /// XmlIgnore keeps XmlSerializer from trying to write this Dictionary if a StaticStorage
        /// instance is ever serialized.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, BaseObject> Objects => _objects;

        /// <summary>
        /// Parses the XML with StaticData as the root type, plus the known types from
        /// GetTypesForSerialization. The returned storage has not run Init, so Get and the other
        /// lookups find nothing until the caller calls Init. Malformed XML surfaces as an
        /// InvalidOperationException from Deserialize.
        /// </summary>
        public static StaticStorage LoadFromStringXml(string xml)
        {
            var serializer = new XmlSerializer(typeof(StaticData), GetTypesForSerialization());
            using (TextReader reader = new StringReader(xml))
            {
                var staticData = (StaticData)serializer.Deserialize(reader);
                return new StaticStorage
                {
                    _staticData = staticData
                };
            }
        }

        /// <summary>
        /// Downloads and parses the XML but returns only the data tree. Passing that tree to the
        /// public constructor is what indexes it.
        /// </summary>
        public static StaticData GetStaticDataFromRemoteUrl(string url)
        {
            var xml = DownloadRemoteXml(url);
            return LoadFromStringXml(xml).StaticData;
        }

        /// <summary>
        /// Rebuilds the index from the data by reflection. Type.GetFields() returns the public
        /// fields of StaticData, and only those carrying StaticObjectAttribute are read. Collection
        /// fields add each of their elements, a single object adds itself, and null fields are
        /// skipped. An Id that is already present, whether from the same field or another one,
        /// throws and leaves _objects partly filled. Sorting runs last. For example, if the Cards
        /// field is marked, its six test cards land under the keys Zmeegolov through Bulba.
        /// </summary>
        public void Init()
        {
            // Clearing first makes Init repeatable: a second call rebuilds the same contents
            // instead of throwing on every Id as a duplicate.
            _objects.Clear();
            
            var fields = _staticData.GetType().GetFields();
            foreach (var field in fields)
            {
                var staticObjectAttribute = field.GetCustomAttributes(typeof(StaticObjectAttribute), false).FirstOrDefault();
                if (staticObjectAttribute == null)
                {
                    continue;
                }

                var fieldValue = field.GetValue(_staticData);
                // The collection check comes first because arrays and lists are not BaseObject
                // themselves. Any field value that implements IEnumerable is walked element by
                // element.
                var arrValues = fieldValue as IEnumerable;
                if (arrValues != null)
                {
                    // The foreach casts each element to BaseObject. An element of another type
                    // throws InvalidCastException, a null element throws when value.Id is read,
                    // and a null Id throws ArgumentNullException from ContainsKey.
                    foreach (BaseObject value in arrValues)
                    {
                        if (_objects.ContainsKey(value.Id))
                            throw new Exception($"Duplicate for objectId {value.Id}");
                        _objects.Add(value.Id, value);
                    }
                }
                else
                {
                    // A field that is not a collection and is either null or not a BaseObject
                    // gives null here and is skipped without error.
                    var value = fieldValue as BaseObject;
                    if (value == null)
                    {
                        continue;
                    }

                    if (_objects.ContainsKey(value.Id))
                        throw new Exception($"Duplicate for objectId {value.Id}");
                    _objects.Add(value.Id, value);
                }
            }

            // Sorting after indexing does not disturb the dictionary, because the dictionary holds
            // the same object instances that the reordered arrays and lists hold.
            OrderParks();
        }

        /// <summary>
        /// Sorts each level of the park tree by Number, from the top down: parks, then each park's
        /// alleys, each alley's hills and each hill's slots. OrderBy is stable, so entries with
        /// equal Numbers keep their declared order. Each level is replaced by a new array or list
        /// of the same objects. A null level is left as it is, and its children are not visited.
        /// For example, alleys declared with Numbers 2 and 1 come out as 1, 2.
        /// </summary>
        private void OrderParks()
        {
            if (_staticData.Parks == null) return;
            _staticData.Parks = _staticData.Parks.OrderBy(x => x.Number).ToArray();

            foreach (var park in _staticData.Parks)
            {
                if (park.Alleys == null) continue;
                park.Alleys = park.Alleys.OrderBy(x => x.Number).ToList();
                foreach (var alley in park.Alleys)
                {
                    if (alley.Hills == null) continue;
                    alley.Hills = alley.Hills.OrderBy(x => x.Number).ToList();
                    foreach (var hill in alley.Hills)
                    {
                        if (hill.Slots == null) continue;

                        hill.Slots = hill.Slots.OrderBy(x => x.Number).ToList();
                    }
                }
            }
        }

        /// <summary>
        /// Loads and indexes a complete new storage first and only then swaps both fields. A
        /// download, parse or duplicate-Id failure therefore throws before anything changes, and
        /// the current data stays in use. The dictionary instance is replaced rather than refilled.
        /// </summary>
        public void Reload(string url)
        {
            var result = LoadFromStringXml(DownloadRemoteXml(url));
            if (result == null) return;

            result.Init();
            _staticData = result.StaticData;
            _objects = result._objects;
        }

        /// <summary>
        /// Returns null when the download or the parsing throws. On success, the finally block runs
        /// Init on the result before the caller receives it. An exception thrown by Init there,
        /// such as one for a duplicate Id, is not handled by the catch and reaches the caller.
        /// </summary>
        public static StaticStorage Create(string url,string version)
        {
            StaticStorage result = null;
            try
            {
                result = LoadFromStringXml(DownloadRemoteXml(url));

                return result;
            }
            catch
            {
                return null;
            }
            finally
            {
                result?.Init();
            }
        }
        #endregion


        /// <summary>
        /// Downloads the text with WebClient.DownloadString, which blocks until the whole response
        /// is read. Network and HTTP errors surface as WebException, and the client is disposed
        /// after each call.
        /// </summary>
        private static string DownloadRemoteXml(string url)
        {
            using (var webClient = new WebClient())
            {
                return webClient.DownloadString(url);
            }
        }

        public static StaticStorage CreateTestDataStaticStorage()
        {
            // Combines every CreateTest method into one StaticData, adding a nickname change price
            // of 500 gold and QuestEmotionCooldown 30 (TimeSpan.FromSeconds(30).TotalSeconds cast
            // to int). Init runs at the end, so any repeated Id among the indexed test objects
            // throws here, and the parks come back sorted by Number.
            var staticStorage = new StaticStorage()
            {
                _staticData = new StaticData()
                {
                    ChangeNicknamePrice = CreatePricePack(StaticDataExtensions.Gold(500)),
                    QuestEmotionCooldown = (int)TimeSpan.FromSeconds(30).TotalSeconds,
                    Resources = CreateTestResources(),
                    ShopPacks = CreateTestShopPacks(),
                    Boosters = CreateTestBosters(),
                    Match3 = CreateTestMatch3(),
                    AgumentReality = CreateTestAgumentReality(),
                    Packs = CreateTestPacks(),
                    Match3Bonuses = CreateTestMatch3Bonuses(),
                    Inapps = CreateTestInapps(),
                    StartPack = CreateTestStartPack(),
                    Parks = CreateTestParks(),
                    Gardens = CreateTestGardens(),
                    Plants = CreateTestPlants(),
                    Gardener = CreateTestGardener(),
                    Cards = CreateTestCards(),
                    Albums = CreateTestAlbums(),
                    Emotions = CreateTestEmotions(),
                    CityTreeStages = CreateTestCityTreeStages(),
                    CharacterFeeding = CreateTestCharacterFeeding(),
                    TutorialScenes = CreateTestTutorial(),
                }
            };

            staticStorage.Init();
            return staticStorage;
        }

        /// <summary>
        /// Returns true for any type carrying CompilerGeneratedAttribute. That covers anonymous
        /// types and also other compiler-generated classes, such as the closures behind the lambdas
        /// in this file. Such nested types report the enclosing namespace, so without this check
        /// they would pass the namespace filter.
        /// </summary>
        private static bool IsAnonymousType(Type type)
        {
            return type.GetCustomAttributes(typeof(CompilerGeneratedAttribute), false).Any();
        }

        /// <summary>
        /// Collects every type in this assembly's JaltaBex.Shared.StaticData namespace as known
        /// types for XmlSerializer. Compiler-generated types, the ILevel and IStaticStorage
        /// interfaces and Locale are left out. Types in sub-namespaces such as Hills or Types are
        /// not picked up by this filter. A new type placed in this namespace joins the list
        /// automatically, so it has to be something XmlSerializer can handle.
        /// </summary>
        public static Type[] GetTypesForSerialization()
        {
            return Assembly.GetExecutingAssembly().GetTypes()
                .Where(x => x.Namespace == "JaltaBex.Shared.StaticData" && !IsAnonymousType(x) &&
                            x != typeof(ILevel) && x != typeof(Locale) && x != typeof(IStaticStorage)).ToArray();
        }

        /// <summary>
        /// Works like LoadFromStringXml but reads from a file path through a StreamReader. Init is
        /// likewise not called. A missing file throws FileNotFoundException when the reader is
        /// created.
        /// </summary>
        public static StaticStorage LoadFromXml(string path)
        {
            var serializer = new XmlSerializer(typeof(StaticData), GetTypesForSerialization());
            using (var reader = new StreamReader(path))
            {
                var staticData = (StaticData)serializer.Deserialize(reader);
                return new StaticStorage
                {
                    _staticData = staticData
                };
            }
        }

        /// <summary>
        /// Writes the current StaticData with the same known types that LoadFromXml uses, so the
        /// file can be read back. The written order of parks, alleys, hills and slots is the Number
        /// order applied by Init. new StreamWriter(path) creates the file or overwrites an existing
        /// one.
        /// </summary>
        public void SaveToXml(string path)
        {
            var serializer = new XmlSerializer(typeof(StaticData), GetTypesForSerialization());
            using (var writer = new StreamWriter(path))
            {
                serializer.Serialize(writer, StaticData);
            }
        }

        /// <summary>
        /// Returns the stored PricePack itself, or null when the data has none.
        /// </summary>
        public PricePack GetChangeNicknamePrice()
        {
            return _staticData.ChangeNicknamePrice;
        }

        private static Resource[] CreateTestResources()
        {
            // Returns four resources: Gold starts at 1000, and Stars, Seeds and Cp start at 0.
            // Only Gold sets Subtypes, to a one-element array holding the default StaticSubtypes
            // value. Once these are indexed, IsObjectSubtypeOf with that default value returns
            // true for Gold, while the other three have null Subtypes and return false.
            return new[]
            {
                new Resource
                {
                    // These Ids are StaticObjects member names. The hand-built gold, stars and
                    // seeds amounts above use the same strings as their ObjectId, which is how
                    // those amounts refer to these resources.
                    Id = StaticObjects.Gold.ToString(),
                    InitValue = 1000,
                    Type = StaticTypes.Resource,
                    Subtypes = new StaticSubtypes[1]
                }, new Resource
                {
                    Id = StaticObjects.Stars.ToString(),
                    InitValue = 0,
                    Type = StaticTypes.Resource
                }, new Resource
                {
                    Id = StaticObjects.Seeds.ToString(),
                    InitValue = 0,
                    Type = StaticTypes.Resource
                }, new Resource
                {
                    Id = StaticObjects.Cp.ToString(),
                    InitValue = 0,
                    Type = StaticTypes.Resource
                }
            };
        }
    }
}
