/*
 * Helpers that build, merge, scale and classify amount records, each an object id paired with a
 * float amount. Static-data amounts map to DTO amounts, and two lists merge into one record per
 * id. Scaling returns new records, never touching the input. A single amount is filed into a pack
 * by the type that static storage holds for its id. The int and float shortcuts at the end make a
 * record for one of four fixed currency ids from a plain number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using AmountObject = JaltaBex.Shared.Dto.Entity.AmountObject;
using ObjectPack = JaltaBex.Shared.Dto.Entity.ObjectPack;

namespace JaltaBex.Shared.Bl.Extensions
{
    public static class AmountObjectExtensions
    {
        public static AmountObject ToDto( this StaticData.AmountObject amountObject )
        {
            if (amountObject == null)
                return null;

            return new AmountObject
            {
                ObjectId = amountObject.ObjectId,
                Amount = amountObject.Amount
            };
        }

        public static IList<AmountObject> Join( this IEnumerable<AmountObject> left,
                                                        IEnumerable<AmountObject> right )
        {
            // Null inputs act as empty through Protect. The first record seen for an id is stored
            // as a clone, and later records with that id add their amounts to it. For example,
            // left [Gold 5] and right [Gold 3, Seeds 2] give one Gold record of 8 and one Seeds
            // record of 2.
            var dictionary = new Dictionary<string, AmountObject>();
            foreach( var obj in left.Protect().Concat( right.Protect() ) )
            {
                if( !dictionary.ContainsKey( obj.ObjectId ) )
                    dictionary.Add( obj.ObjectId, obj.Clone() );
                else
                    dictionary[obj.ObjectId].Amount += obj.Amount;
            }
            return dictionary.Values.ToList();
        }

        public static AmountObject Multiply( this AmountObject amountObject, float mul )
        {
            if (amountObject == null)
                return null;

            return new AmountObject
            {
                ObjectId = amountObject.ObjectId,
                Amount = amountObject.Amount*mul
            };
        }

        public static AmountObject Divide( this AmountObject amountObject, float div )
        {
            if (amountObject == null)
                return null;
            // A divisor whose magnitude is below 1e-7 is refused, whether it is zero or a tiny
            // positive or negative value, so the result never becomes infinite.
            if( Math.Abs( div - 0.0f ) < 0.0000001 ) throw new Exception( "Divide on zero or very little number" );

            return new AmountObject
            {
                ObjectId = amountObject.ObjectId,
                Amount = amountObject.Amount / div
            };
        }

        public static ObjectPack ToObjectPack(this AmountObject amountObject, IStaticStorage staticStorage)
        {
            // Only the stored object's Type decides the slot. The amount goes into exactly one of
            // four pack slots, and the other slots are not assigned here.
            var obj = staticStorage.Get<BaseObject>( amountObject.ObjectId );

            // Resources get a clone of the record, while the other three slots get a new record
            // built from its id and amount.
            if ( obj.Type == StaticTypes.Resource )
                    return new ObjectPack
                               {
                                    Resources = new[] {amountObject.Clone()}
                               };
            if (obj.Type == StaticTypes.Booster)
                    return new ObjectPack
                               {
                                    Boosters = new[] {new AmountObject{ Amount = amountObject.Amount, ObjectId = amountObject.ObjectId}}
                               };
            if (obj.Type == StaticTypes.Pack)
                    return new ObjectPack
                               {
                                    Packs = new[] {new AmountObject { Amount = amountObject.Amount, ObjectId = amountObject.ObjectId }}
                               };
            if (obj.Type == StaticTypes.Card)
                return new ObjectPack
                {
                    Cards = new[] { new AmountObject { Amount = amountObject.Amount, ObjectId = amountObject.ObjectId } }
                };

            // Any type other than these four throws NotSupportedException.
            throw new NotSupportedException();
        }

        public static bool IsNullOrEmpty(this IEnumerable<AmountObject> value)
        {
            // Counts as empty when null, when it has no elements (All is true on an empty
            // sequence), or when every amount is zero or below. For example, [Gold 0, Seeds -1] is
            // empty, but [Gold 0, Seeds 1] is not.
            return value == null || value.All(x => x.Amount <= 0);
        }

        public static AmountObject Gold(this float value)
        {
            // Each shortcut takes its id from ToString on the matching StaticObjects member, so
            // these ids match the ones Wallet compares against.
            return new AmountObject { Amount = value, ObjectId = StaticObjects.Gold.ToString() };
        }

        public static AmountObject Seeds(this float value)
        {
            return new AmountObject { Amount = value, ObjectId = StaticObjects.Seeds.ToString() };
        }

        public static AmountObject Cp(this float value)
       {
            return new AmountObject { Amount = value, ObjectId = StaticObjects.Cp.ToString() };
        }

        /// <summary>
        /// The int overloads widen the value to float, so counts above 2^24 can lose exact
        /// precision.
        /// </summary>
        public static AmountObject Gold(this int value)
        {
            return new AmountObject { Amount = value, ObjectId = StaticObjects.Gold.ToString() };
        }

        public static AmountObject Stars(this int value)
        {
            return new AmountObject { Amount = value, ObjectId = StaticObjects.Stars.ToString() };
        }

	    public static AmountObject Stars(this float value)
	    {
	        return new AmountObject {Amount = value, ObjectId = StaticObjects.Stars.ToString()};
	    }

        public static AmountObject Seeds(this int value)
        {
            return new AmountObject { Amount = value, ObjectId = StaticObjects.Seeds.ToString() };
        }

        public static AmountObject Cp(this int value)
        {
            return new AmountObject { Amount = value, ObjectId = StaticObjects.Cp.ToString() };
        }
    }
}
