/*
 * Decides whether a purchase order qualifies for a marketing target by checking if any of its
 * shipments uses one of the shipping method IDs held in a semicolon-separated string, and stores
 * such targets through a repository. IsSatisfiedBy reads the order's shipment method IDs and
 * intersects them with the IDs that GetSelectedShipmentTargetIds parses from that string on every
 * check. Equality and hashing follow the database key, and the static helpers reach storage
 * through GetRepo.
 */
namespace ZenvaLix.EntitiesV2
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Marketing.Targets;

    
    public class ShippingMethodsTarget : Target, IPurchaseOrderTarget, IEntity
    {
        /// <summary>
        /// Cached on first use, so the hash stays whatever Id was at that moment.
        /// </summary>
        Int32? _hashCode;
        #region Extended Properties
        public virtual bool IsSatisfiedBy(PurchaseOrder purchaseOrder)
        {
            // Reads ShippingMethod on every shipment, so each shipment needs one loaded.
            var shippingMethodsIds = purchaseOrder.Shipments.Select(x => x.ShippingMethod.ShippingMethodId);
            
            // True when at least one ID overlaps. Example: stored "3;7" and shipments using 7 and
            // 9 give the intersection {7}, so the result is true; an order with no shipments gives
            // false.
            return GetSelectedShipmentTargetIds().Intersect(shippingMethodsIds).Any();
        }

        IEnumerable<int> GetSelectedShipmentTargetIds()
        {
            // A null or empty list yields no IDs, so no order satisfies the target.
            if (string.IsNullOrEmpty(this.ShippingMethodsIdsList))
            {
                return new Collection<int>();
            }
            // RemoveEmptyEntries drops gaps, so "3;;7;" gives the entries "3" and "7"; int.Parse
            // throws FormatException on any non-numeric entry.
            var shippingMethodIds = this.ShippingMethodsIdsList.Split(new[]{';'}, StringSplitOptions.RemoveEmptyEntries);
            var list = new List<int>();
            list.AddRange(shippingMethodIds.Select(int.Parse));
            return list;
        }


        #endregion

        #region Primitive Properties
        
        public virtual Int32 ShippingMethodsTargetId { get; protected set; }
        
        public virtual Int32 Id
        {
            get { return ShippingMethodsTargetId; }
        }

        public virtual Guid Guid
        {
            get;
            set;
        } = Guid.NewGuid();

        /// <summary>
        /// Semicolon-separated integer shipping method IDs, parsed by GetSelectedShipmentTargetIds.
        /// </summary>
        public virtual String ShippingMethodsIdsList { get; set; }
        

        public override int GetHashCode()
        {
            if (!_hashCode.HasValue) {
			    _hashCode = Id.GetHashCode();
		    }
		    return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            ShippingMethodsTarget other = obj as ShippingMethodsTarget;

            if (other == null)
                return false;
            
            // While both entities are unsaved, obj is typed object, so == compares references and
            // distinct new targets stay unequal.
            if (object.Equals(other.Id, 0) && object.Equals(this.Id, 0))
                return (this == obj);

            return this.Id.Equals(other.Id);
        }

		public static bool operator == (ShippingMethodsTarget x, ShippingMethodsTarget y) {
			if (object.ReferenceEquals(x, y))
				return true;

			if ((object)x == null || (object)y == null)
				return false;

            return x.Equals(y);
        }

		public static bool operator != (ShippingMethodsTarget x, ShippingMethodsTarget y){
            return (!(x == y));
        }




        #endregion

        internal static IRepository<ShippingMethodsTarget> _repo;
        /// <summary>
        /// Returns _repo when it is set; otherwise authenticates the license and resolves a
        /// repository from ObjectFactory on each call.
        /// </summary>
        internal static IRepository<ShippingMethodsTarget> GetRepo()
        {
            if(_repo != null)
                return _repo;

			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<ShippingMethodsTarget>>();
        }

        public static ShippingMethodsTarget Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static ShippingMethodsTarget SingleOrDefault(Expression<Func<ShippingMethodsTarget, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static ShippingMethodsTarget FirstOrDefault(Expression<Func<ShippingMethodsTarget, bool>> expression)
        {
			return GetRepo().Select(expression).FirstOrDefault();
        }

		public static bool Exists(Expression<Func<ShippingMethodsTarget, bool>> expression)
		{
			// Runs the predicate through All, so its translation depends on the repository's query
			// provider.
			return All().Any(expression);
		}

        public static IList<ShippingMethodsTarget> Find(Expression<Func<ShippingMethodsTarget, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

		public static IQueryable<ShippingMethodsTarget> All()
		{
			return GetRepo().Select();
		}



        public virtual void Save()
        {
            GetRepo().Save(this);
        }

        public virtual void Delete()
        {
            GetRepo().Delete(this);
        }

        public static void Delete(Expression<Func<ShippingMethodsTarget, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
    }
}
