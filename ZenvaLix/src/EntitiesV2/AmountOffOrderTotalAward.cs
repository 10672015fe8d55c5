/*
 * Defines an award that takes one fixed amount off an order as a whole and persists itself through
 * a repository. Equality, hashing and the == operators compare the integer Id, treat Id 0 as
 * unsaved, and then compare references instead. Exists, Find, the other static queries and the
 * deletes go through GetRepo, which runs the license check and a factory resolve on each call
 * unless _repo is already set. Apply builds a single Discount and, under differentiated tax,
 * shares it across every order line.
 */
namespace ZenvaLix.EntitiesV2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using ZenvaLix.Extensions;
    using ZenvaLix.Infrastructure;

    [Serializable]
    public class AmountOffOrderTotalAward : Award, IEntity
    {
        private Nullable<int> _hashCode;

		public virtual int Id { get { return AmountOffOrderTotalAwardId; } }

        public override int GetHashCode()
		{
			// The first call fixes the hash. If it runs before Id is assigned, the cached value is
			// the hash of 0.
			if (!_hashCode.HasValue) 
			    _hashCode = Id.GetHashCode();
			
			return _hashCode.Value;
		}

		public override bool Equals(object obj)
		{	
			AmountOffOrderTotalAward item = obj as AmountOffOrderTotalAward;
			
			if ((object)item == null) return false;

			bool otherIsTransient = Equals(item.Id, default(int));
			bool thisIsTransient = Equals(Id, default(int));
			
			if (otherIsTransient && thisIsTransient)
			    return ReferenceEquals(this, obj); //Only compare with // operator if both instances are transient.

			// This is reached when at least one side is saved. A saved award never equals an
			// unsaved one, because their Ids differ.
			return Id.Equals(item.Id);
		}

		public static bool operator == (AmountOffOrderTotalAward x, AmountOffOrderTotalAward y)
		{
			if (ReferenceEquals(x, y)) return true;
			if ((object)x == null || (object)y == null) return false;
			return x.Equals(y);
		}

		public static bool operator != (AmountOffOrderTotalAward x, AmountOffOrderTotalAward y)
		{
			return !(x == y);
		}

			public virtual int AmountOffOrderTotalAwardId { get; protected set; }

		public virtual decimal AmountOff { get; set; }

		internal static IRepository<AmountOffOrderTotalAward> _repo;

		internal static IRepository<AmountOffOrderTotalAward> GetRepo()
        {
            if (_repo != null)
                return _repo;

            ZenvaLix.Licensing.LicensingService.AuthenticateLicense(); 

            return ObjectFactory.Instance.Resolve<IRepository<AmountOffOrderTotalAward>>();
        }

		public static AmountOffOrderTotalAward Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static AmountOffOrderTotalAward SingleOrDefault(Expression<Func<AmountOffOrderTotalAward, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static AmountOffOrderTotalAward FirstOrDefault(Expression<Func<AmountOffOrderTotalAward, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(Expression<Func<AmountOffOrderTotalAward, bool>> expression)
        {
            // Any runs on the IQueryable from All, so the predicate stays an expression for the
            // query provider rather than becoming a compiled delegate.
            return All().Any(expression);
        }

        public static IList<AmountOffOrderTotalAward> Find(Expression<Func<AmountOffOrderTotalAward, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

        public static IQueryable<AmountOffOrderTotalAward> All()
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

        public static void Delete(Expression<Func<AmountOffOrderTotalAward, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

		public override void Apply(PurchaseOrder order, IList<OrderLine> orderLines)
        {
            // Only one Discount is created however many lines are passed, so the order receives
            // AmountOff once.
            Discount discount = CreateDiscount(order, orderLines);
            discount.AmountOffTotal = AmountOff;

            // With differentiated tax, the same Discount object is also attached to every line in
            // order.OrderLines, not only to the lines in the orderLines argument.
            if (order.UsesDifferentiatedTax())
            {
                order.OrderLines.ForEach(x => x.AddDiscount(discount));
            }
            
            order.AddDiscount(discount);
        }

        public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();
    }
}
