/*
 * Extension methods that turn an int into an AmountObject for one fixed resource, using the
 * StaticObjects member name as ObjectId, so 5.Gold() gives ObjectId "Gold" with Amount 5.
 */
using JaltaBex.Shared.StaticData.Types;

namespace JaltaBex.Shared.StaticData.Extensions
{
    public static class StaticDataExtensions
    {
        public static AmountObject Gold(this int amount)
        {
            // The int is widened to the float Amount field.
            return new AmountObject() { ObjectId = StaticObjects.Gold.ToString(), Amount = amount };
        }

        public static AmountObject Cp(this int amount)
        {
            return new AmountObject() { ObjectId = StaticObjects.Cp.ToString(), Amount = amount };
        }

        public static AmountObject Stars(this int amount)
        {
            return new AmountObject() { ObjectId = StaticObjects.Stars.ToString(), Amount = amount };
        }

        public static AmountObject Seeds(this int amount)
        {
            return new AmountObject() { ObjectId = StaticObjects.Seeds.ToString(), Amount = amount };
        }
    }
}
