/*
 * Tracks a player's resource balances by object id and changes the record objects from the list it
 * was given, so that list sees the new amounts. All access goes through GetResource. For a valid
 * resource id not yet held, GetResource creates a zero record and also appends it to the original
 * list. Add and Remove raise a change event with the new amount for the four currency ids. Pay
 * changes amounts with neither events nor a balance check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using AmountObject = JaltaBex.Shared.Dto.Entity.AmountObject;

namespace JaltaBex.Shared.Bl
{
    public class Wallet
    {
        private readonly IStaticStorage _staticStorage;
        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action<Wallet, float> OnStarsChange = (a, h) => { };
        public event Action<Wallet, float> OnCpChange = (a, h) => { };
        public event Action<Wallet, float> OnGoldChange = (a, h) => { };
        public event Action<Wallet, float> OnSeedsChange = (a, h) => { };
        /// <summary>
        /// These are the same record objects as in the constructor's list, and the wallet changes
        /// their amounts in place.
        /// </summary>
        private readonly Dictionary<string, AmountObject> _resources;
        private readonly IList<AmountObject> _originResources;
        private readonly Player _player;

        public float Gold => GetResource(StaticObjects.Gold.ToString()).Amount;
        public float Stars => GetResource(StaticObjects.Stars.ToString()).Amount;
        public float Cp => GetResource(StaticObjects.Cp.ToString()).Amount;
        public float Seeds => GetResource(StaticObjects.Seeds.ToString()).Amount;

        public Wallet(IStaticStorage staticStorage, IList<AmountObject> resources, Player player)
        {
            _staticStorage = staticStorage;
            _originResources = resources;
            _player = player;
            _resources = new Dictionary<string, AmountObject>();
            Init(resources);
        }

        private void Init(IList<AmountObject> resources)
        {
            foreach (var resource in resources)
            {
                if (!_staticStorage.IsObjectTypeOf(resource.ObjectId, StaticTypes.Resource))
                    throw new ArgumentException(string.Format("Object with id {0} is not of type '{1}'", resource.ObjectId,
                        StaticTypes.Resource));
                // A non-resource id throws, and so does a duplicate id, because Dictionary.Add
                // rejects it. Records before the failing one are already stored.
                _resources.Add(resource.ObjectId, resource);
            }
        }

        public void Add(params AmountObject[] resources)
        {
            if (resources == null) throw new ArgumentNullException("resources");
            foreach (var r in resources)
            {
                // A valid id not held yet starts at 0. A negative amount lowers the balance.
                AmountObject resource = GetResource(r.ObjectId);
                resource.Amount += r.Amount;
                InvokeResourceChange(resource);
            }
        }

        public void Remove(params AmountObject[] resources)
        {
            if (resources == null) throw new ArgumentNullException("resources");
            foreach (var r in resources)
            {
                // If a later item fails the check, earlier items in the same call stay removed and
                // their events have already fired.
                AmountObject resource = GetResource(r.ObjectId);
                // Checked before the subtraction, so a refused removal leaves the amount as it was.
                if (resource.Amount < r.Amount)
                    throw new InvalidOperationException(
                        string.Format("Amount existed resource:{0} in wallet can't be smaller than resource to remove",
                            resource.ObjectId));
                resource.Amount -= r.Amount;

                InvokeResourceChange(resource);
            }
        }

        private void InvokeResourceChange(AmountObject resource)
        {
            // Ids other than the four currencies change without raising any event.
            if (resource.ObjectId == StaticObjects.Gold.ToString()) OnGoldChange(this, resource.Amount);
            else if (resource.ObjectId == StaticObjects.Cp.ToString()) OnCpChange(this, resource.Amount);
            else if (resource.ObjectId == StaticObjects.Stars.ToString()) OnStarsChange(this, resource.Amount);
            else if (resource.ObjectId == StaticObjects.Seeds.ToString()) OnSeedsChange(this, resource.Amount);
        }

        private AmountObject GetResource(string resourceId)
        {
            AmountObject resource;
            // Because the record is created on first use, even a read such as Gold or EnoughtTo
            // adds a zero entry to the original list. That list must therefore accept Add.
            _resources.TryGetValue(resourceId, out resource);
            if (resource != null) return resource;
            if (!_staticStorage.IsObjectTypeOf(resourceId, StaticTypes.Resource))
                throw new ArgumentException(string.Format("Object with id {0} is not of type '{1}'", resourceId,
                    StaticTypes.Resource));
            resource = new AmountObject {Amount = 0, ObjectId = resourceId};
            _resources.Add(resource.ObjectId, resource);
            _originResources.Add(resource);
            return resource;
        }

        public bool EnoughtTo(params AmountObject[] resources)
        {
            if (resources == null) throw new ArgumentException("resources");
            // For example, holding 5 gold, a request for 5 passes and a request for 6 fails. An
            // empty request passes.
            return resources.All(x => this.GetResource(x.ObjectId).Amount >= x.Amount);
        }

        public void Pay(params AmountObject[] resources)
        {
            if (resources == null) throw new ArgumentException("resources");
            foreach (var r in resources)
            {
                var resource = this.GetResource(r.ObjectId);
                // With no check here, a balance can fall below zero, and no event is raised.
                resource.Amount -= r.Amount;
            }
        }

        /// <summary>
        /// Raises OnCpChange directly, as Add would for Cp.
        /// </summary>
        internal void AddCp(int value)
        {
            var resource = GetResource(StaticObjects.Cp.ToString());
            resource.Amount += value;
            OnCpChange.Invoke(this, resource.Amount);
        }
    }
}
