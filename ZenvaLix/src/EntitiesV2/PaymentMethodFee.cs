/*
 * Defines a persisted record that pairs a decimal Fee with a PaymentMethod and a PriceGroup, and
 * carries a Guid alongside its integer key. Equality and hashing follow the key; a key of 0 is
 * treated as unsaved and compared by reference. Reads, existence checks, finds and deletes are
 * static helpers over the repository from GetRepo. Save and Delete act on the current instance
 * through that same repository.
 */
namespace ZenvaLix.EntitiesV2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using ZenvaLix.Infrastructure;

    [Serializable]
    public class PaymentMethodFee : IEntity
    {
        /// <summary>
        /// This is nullable so that GetHashCode can tell whether a hash has been cached yet.
        /// </summary>
        private Nullable<int> _hashCode;

		public virtual int Id { get { return PaymentMethodFeeId; } }

        public override int GetHashCode()
		{
			if (!_hashCode.HasValue) 
			    _hashCode = Id.GetHashCode();
			
			return _hashCode.Value;
		}

		public override bool Equals(object obj)
		{	
			PaymentMethodFee item = obj as PaymentMethodFee;
			
			if ((object)item == null) return false;

			bool otherIsTransient = Equals(item.Id, default(int));
			bool thisIsTransient = Equals(Id, default(int));
			
			if (otherIsTransient && thisIsTransient)
			    return ReferenceEquals(this, obj); //Only compare with // operator if both instances are transient.

			return Id.Equals(item.Id);
		}

		public static bool operator == (PaymentMethodFee x, PaymentMethodFee y)
		{
			if (ReferenceEquals(x, y)) return true;
			if ((object)x == null || (object)y == null) return false;
			return x.Equals(y);
		}

		public static bool operator != (PaymentMethodFee x, PaymentMethodFee y)
		{
			return !(x == y);
		}

			/// <summary>
			/// The setter is protected, so code outside this class and its subclasses cannot assign
			/// the key that identity depends on.
			/// </summary>
			public virtual int PaymentMethodFeeId { get; protected set; }

		public virtual decimal Fee { get; set; }

		internal static IRepository<PaymentMethodFee> _repo;

		internal static IRepository<PaymentMethodFee> GetRepo()
        {
            if (_repo != null)
                return _repo;

            ZenvaLix.Licensing.LicensingService.AuthenticateLicense(); 

            return ObjectFactory.Instance.Resolve<IRepository<PaymentMethodFee>>();
        }

		public static PaymentMethodFee Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static PaymentMethodFee SingleOrDefault(Expression<Func<PaymentMethodFee, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static PaymentMethodFee FirstOrDefault(Expression<Func<PaymentMethodFee, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(Expression<Func<PaymentMethodFee, bool>> expression)
        {
            // This is built on All, so the predicate is applied to the full query rather than
            // passed to the repository's Select overload.
            return All().Any(expression);
        }

        public static IList<PaymentMethodFee> Find(Expression<Func<PaymentMethodFee, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

        public static IQueryable<PaymentMethodFee> All()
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

        public static void Delete(Expression<Func<PaymentMethodFee, bool>> expression)
        {
            // The predicate is passed to DeleteMany, so the matching records are removed in one
            // repository call rather than one Delete per instance.
            GetRepo().DeleteMany(expression);
        }

		public virtual ZenvaLix.EntitiesV2.PaymentMethod PaymentMethod { get; set; }

		public virtual ZenvaLix.EntitiesV2.PriceGroup PriceGroup { get; set; }

		/// <summary>
		/// Each new instance gets a fresh value on construction, and keeps a distinct Guid until
		/// the setter replaces it.
		/// </summary>
		public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();
    }
}
