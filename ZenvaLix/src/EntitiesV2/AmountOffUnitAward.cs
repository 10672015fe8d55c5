/*
 * Defines an award that discounts each given order line by a fixed amount per unit and persists
 * itself through a repository. Identity follows the integer Id; an unsaved instance (Id 0) is
 * equal only to itself by reference. The static lookups and the instance Save and Delete share
 * GetRepo, which uses an assigned _repo and otherwise authenticates the license and resolves a
 * repository from ObjectFactory. Apply links each discount with its line in both directions, so
 * the order, the discount and the line all refer to one another.
 */
namespace ZenvaLix.EntitiesV2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using ZenvaLix.Infrastructure;

    [Serializable]
    public class AmountOffUnitAward : Award, IEntity
    {
        private Nullable<int> _hashCode;

		public virtual int Id { get { return AmountOffUnitAwardId; } }

        public override int GetHashCode()
		{
			if (!_hashCode.HasValue) 
			    _hashCode = Id.GetHashCode();
			
			return _hashCode.Value;
		}

		public override bool Equals(object obj)
		{	
			AmountOffUnitAward item = obj as AmountOffUnitAward;
			
			if ((object)item == null) return false;

			bool otherIsTransient = Equals(item.Id, default(int));
			bool thisIsTransient = Equals(Id, default(int));
			
			if (otherIsTransient && thisIsTransient)
			    return ReferenceEquals(this, obj); //Only compare with // operator if both instances are transient.

			return Id.Equals(item.Id);
		}

		public static bool operator == (AmountOffUnitAward x, AmountOffUnitAward y)
		{
			// If both operands are null or are the same instance, this returns true before any
			// member is read.
			if (ReferenceEquals(x, y)) return true;
			if ((object)x == null || (object)y == null) return false;
			return x.Equals(y);
		}

		public static bool operator != (AmountOffUnitAward x, AmountOffUnitAward y)
		{
			return !(x == y);
		}

			public virtual int AmountOffUnitAwardId { get; protected set; }

		public virtual decimal AmountOff { get; set; }

		internal static IRepository<AmountOffUnitAward> _repo;

		internal static IRepository<AmountOffUnitAward> GetRepo()
        {
            if (_repo != null)
                return _repo;

            // The license check runs before every factory resolve, because the resolved repository
            // is returned without being stored in _repo.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense(); 

            return ObjectFactory.Instance.Resolve<IRepository<AmountOffUnitAward>>();
        }

		public static AmountOffUnitAward Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static AmountOffUnitAward SingleOrDefault(Expression<Func<AmountOffUnitAward, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static AmountOffUnitAward FirstOrDefault(Expression<Func<AmountOffUnitAward, bool>> expression)
        {
            // Takes the first match of Select(expression); an empty result gives null.
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(Expression<Func<AmountOffUnitAward, bool>> expression)
        {
            return All().Any(expression);
        }

        public static IList<AmountOffUnitAward> Find(Expression<Func<AmountOffUnitAward, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

        public static IQueryable<AmountOffUnitAward> All()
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

        public static void Delete(Expression<Func<AmountOffUnitAward, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

		public override void Apply(PurchaseOrder order, IList<OrderLine> orderLines)
        {
            foreach (var orderLine in orderLines)
            {
                Discount discount = CreateDiscount(order, orderLines);
                // The amount scales with quantity: AmountOff 2.50 on a line with Quantity 4 gives
                // an AmountOffTotal of 10.00.
                discount.AmountOffTotal = AmountOff * orderLine.Quantity;

                order.AddDiscount(discount);
                // The discount records its line here, as well as the line recording the discount
                // on the next call, so each discount belongs to exactly one line.
                discount.AddOrderLine(orderLine);
                orderLine.AddDiscount(discount);
            }
        }

        public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();
    }
}
