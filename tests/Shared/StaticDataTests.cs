/*
 * Checks the sample static data the client loads. Objects must resolve by id and type after a JSON
 * round trip with type names and after an XML save and load. Ids that the game's code and other
 * entries refer to must exist. AssertResolves holds the expectations both round trips share.
 */
using System.IO;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using Newtonsoft.Json;
using Xunit;

namespace JaltaBex.Tests.Shared
{
    public class StaticDataTests
    {
        // What the client needs from the sample data: objects resolve by id with their type.
        private static void AssertResolves(StaticStorage storage)
        {
            Assert.Equal(3, storage.Get<ShopPack>("shop.spider").Purchase.Product.Amount);
            Assert.True(storage.TryGet<Pack>("pack_shovel", out var pack));
            Assert.Equal("pack_shovel", pack.Id);
            // A type mismatch gives false rather than a wrong-typed object: shop.spider exists but
            // is a ShopPack, not a Pack.
            Assert.False(storage.TryGet<Pack>("shop.spider", out _));
            Assert.True(storage.IsObjectTypeOf(StaticObjects.Gold.ToString(), StaticTypes.Resource));
            Assert.True(storage.IsObjectSubtypeOf("Match3LifeBooster", StaticSubtypes.Match3Life));
            // Levels must come back as the concrete Match3Level type.
            Assert.IsType<Match3Level>(storage.StaticData.Match3.Levels[0]);
            Assert.Equal("Park1Alley1Hill2", storage.StaticData.Parks[0].Alleys[0].Hills[1].Id);
        }

        [Fact]
        public void Json_round_trip_as_the_client_reads_it()
        {
            // TypeNameHandling.Auto writes a type name where the runtime type differs from the
            // declared one, and both calls must use it so polymorphic entries return as their own
            // types.
            var settings = new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.Auto};
            var json = JsonConvert.SerializeObject(StaticStorage.CreateTestDataStaticStorage().StaticData, settings);

            // The storage is built straight from the deserialized data, while the XML case calls
            // Init after loading and before any lookup.
            AssertResolves(new StaticStorage(JsonConvert.DeserializeObject<StaticData>(json, settings)));
        }

        [Fact]
        public void Xml_round_trip()
        {
            var path = Path.GetTempFileName();
            try
            {
                StaticStorage.CreateTestDataStaticStorage().SaveToXml(path);
                var storage = StaticStorage.LoadFromXml(path);
                storage.Init();
                AssertResolves(storage);
            }
            finally
            {
                // Deleted in finally so a failed assertion does not leave the temp file behind.
                File.Delete(path);
            }
        }

        [Fact]
        public void Sample_ids_read_by_the_code_exist()
        {
            var storage = StaticStorage.CreateTestDataStaticStorage();
            // Each bonus pack type id the code uses must name a Pack, and the id serves as the
            // failure message.
            foreach (var id in new[] {BonusPacksTypes.DynamitBundle, BonusPacksTypes.Spider, BonusPacksTypes.BombAndSpider, BonusPacksTypes.Shovel})
                Assert.True(storage.IsObjectTypeOf(id, StaticTypes.Pack), id);
            // References from shop packs, grow rewards and the start pack must point to existing
            // objects, and a failure reports the entry concerned.
            foreach (var shopPack in storage.StaticData.ShopPacks)
                Assert.True(storage.ContainsObjectWithId(shopPack.Purchase.Product.ObjectId), shopPack.Id);
            foreach (var item in storage.StaticData.Gardener.GrowRewardTable)
                Assert.True(storage.ContainsObjectWithId(item.ObjectId), item.ObjectId);
            foreach (var item in storage.StaticData.StartPack.Packs)
                Assert.True(storage.ContainsObjectWithId(item.ObjectId), item.ObjectId);
            // Two subtypes sharing a name would make by-name subtype checks ambiguous.
            Assert.NotEqual(StaticSubtypes.Cgp.ToString(), StaticSubtypes.Dynamite.ToString());
        }
    }
}
