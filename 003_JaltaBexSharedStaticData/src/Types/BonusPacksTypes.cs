/*
 * String ids of bonus pack static objects; each is "pack_" followed by the pack name.
 */
namespace JaltaBex.Shared.StaticData.Types
{
    public static class BonusPacksTypes
	{
		public const string DynamitBundle = "pack_dynamitBundle";
		public const string Spider = "pack_spider";
        public const string BombAndSpider = "pack_bombAndSpider";
        public const string Shovel = "pack_shovel";
	}
}
