/*
 * Defines an award that, when applied, attaches a fixed-amount Discount to the order and to each
 * given order line, and persists itself through a repository. Equality, hashing and the ==
 * operators compare the integer Id, and fall back to reference identity while the award is
 * unsaved. The static query and delete helpers and the instance Save and Delete all go through
 * GetRepo. GetRepo returns _repo when it is set; otherwise it runs the license check and resolves
 * a repository from ObjectFactory on every call.
 */
namespace ZenvaLix.EntitiesV2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using ZenvaLix.Infrastructure;

    [Serializable]
    public class AmountOffOrderLinesAward : Award, IEntity
    {
        private Nullable<int> _hashCode;

		public virtual int Id { get { return AmountOffOrderLinesAwardId; } }

        /// <summary>
        /// The hash is computed once from Id and cached, so it keeps that value even if Id changes
        /// later.
        /// </summary>
        public override int GetHashCode()
		{
			if (!_hashCode.HasValue) 
			    _hashCode = Id.GetHashCode();
			
			return _hashCode.Value;
		}

		public override bool Equals(object obj)
		{	
			AmountOffOrderLinesAward item = obj as AmountOffOrderLinesAward;
			
			if ((object)item == null) return false;

			// An Id of 0 marks an unsaved instance. Two new awards, both with Id 0, are equal only
			// if they are the same object; Id 5 against Id 0 compares 5 with 0 and gives false.
			bool otherIsTransient = Equals(item.Id, default(int));
			bool thisIsTransient = Equals(Id, default(int));
			
			if (otherIsTransient && thisIsTransient)
			    return ReferenceEquals(this, obj); //Only compare with // operator if both instances are transient.

			return Id.Equals(item.Id);
		}

		public static bool operator == (AmountOffOrderLinesAward x, AmountOffOrderLinesAward y)
		{
			if (ReferenceEquals(x, y)) return true;
			// Casting to object stops this operator from calling itself. After the ReferenceEquals
			// check at most one side can be null here, and that case gives false.
			if ((object)x == null || (object)y == null) return false;
			return x.Equals(y);
		}

		public static bool operator != (AmountOffOrderLinesAward x, AmountOffOrderLinesAward y)
		{
			return !(x == y);
		}

			public virtual int AmountOffOrderLinesAwardId { get; protected set; }

		public virtual decimal AmountOff { get; set; }

		/// <summary>
		/// When this is set, GetRepo returns it directly and skips both the license check and the
		/// factory lookup.
		/// </summary>
		internal static IRepository<AmountOffOrderLinesAward> _repo;

		internal static IRepository<AmountOffOrderLinesAward> GetRepo()
        {
            if (_repo != null)
                return _repo;

            ZenvaLix.Licensing.LicensingService.AuthenticateLicense(); 

            return ObjectFactory.Instance.Resolve<IRepository<AmountOffOrderLinesAward>>();
        }

		public static AmountOffOrderLinesAward Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static AmountOffOrderLinesAward SingleOrDefault(Expression<Func<AmountOffOrderLinesAward, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static AmountOffOrderLinesAward FirstOrDefault(Expression<Func<AmountOffOrderLinesAward, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(Expression<Func<AmountOffOrderLinesAward, bool>> expression)
        {
            return All().Any(expression);
        }

        public static IList<AmountOffOrderLinesAward> Find(Expression<Func<AmountOffOrderLinesAward, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

        public static IQueryable<AmountOffOrderLinesAward> All()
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

        public static void Delete(Expression<Func<AmountOffOrderLinesAward, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

		public override void Apply(PurchaseOrder order, IList<OrderLine> orderLines)
        {
            // Each line gets its own Discount carrying the full AmountOff, added to both the order
            // and that line. An empty list adds nothing.
            foreach (OrderLine orderLine in orderLines)
            {
                Discount discount = CreateDiscount(order, orderLines);
                discount.AmountOffTotal = AmountOff;

                order.AddDiscount(discount);
                orderLine.AddDiscount(discount);
            }
        }

        public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();
    }
}
