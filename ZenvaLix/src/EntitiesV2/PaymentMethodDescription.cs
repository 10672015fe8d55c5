/*
 * Holds one culture-specific display name and description for a payment method, with static
 * lookups and instance save and delete that all go through GetRepo. Identity rests on the numeric
 * Id, which mirrors PaymentMethodDescriptionId, so equality, hashing and the == operator agree
 * with one another. Each query passes its expression on to the repository, so the filtering
 * happens there and not in this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Licensing;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.EntitiesV2
{
	/// <summary>Represents a PaymentMethodDescription</summary>
	[Serializable]
	public class PaymentMethodDescription :  IEntity		
	{
		#region Generated Code
		private int? _hashCode;

		/// <summary>
		/// When this is set, GetRepo returns it directly and skips both the license check and the
		/// container lookup.
		/// </summary>
		internal static IRepository<PaymentMethodDescription> _repo;
        
        public virtual Guid Guid { get; set; } = Guid.NewGuid();

		public virtual int Id
		{
			get
			{
				return PaymentMethodDescriptionId;
			}
		}
		/// <summary>
		/// The hash is taken from Id on the first call and then kept, so later calls return that
		/// same value even if Id has changed since.
		/// </summary>
		public override int GetHashCode()
		{
			if (!_hashCode.HasValue)
			{
				_hashCode =  Id.GetHashCode();
			}

			return _hashCode.Value;
		}

		public override bool Equals(object obj)
		{
			PaymentMethodDescription other = obj as PaymentMethodDescription;

			if (other == null)
				return false;

			// Two unsaved instances both have Id 0, so they are equal only when they are the same
			// object; saved ones, say both with Id 7, are equal by Id alone.
			if (object.Equals(other.Id, 0) && object.Equals(Id, 0))
				return object.ReferenceEquals(this, obj);

			return Id.Equals(other.Id);
		}

		public static bool operator ==(PaymentMethodDescription x, PaymentMethodDescription y)
		{
			if (ReferenceEquals(x, y))
				return true;
		
			// The casts to object keep these null checks from calling this operator again.
			if ((object) x == null || (object) y == null )
				return false;

			return x.Equals(y);
		}

		public static bool operator !=(PaymentMethodDescription x, PaymentMethodDescription y)
		{
			return !(x == y);
		}
		
		public virtual int PaymentMethodDescriptionId
		{
			get;
			protected set;	
		
		}
		
		public virtual string CultureCode
		{
			get;
			set;	
		}
		
		public virtual string DisplayName
		{
			get;
			set;	
		}
		
		public virtual string Description
		{
			get;
			set;	
		}
		// This is hidden for the time being, since we do not want clients implementing it.
		internal static IRepository<PaymentMethodDescription> GetRepo()
		{
            // The resolved repository is not stored in _repo, so while _repo is null every call
            // repeats the license check and the container lookup.
            if (_repo != null)
                return _repo;

			LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<PaymentMethodDescription>>();
        }
		
		public static PaymentMethodDescription Get(object id)
		{
			return GetRepo().Get(id);
		}

		public static PaymentMethodDescription SingleOrDefault(Expression<Func<PaymentMethodDescription, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}
		
		public static PaymentMethodDescription FirstOrDefault(Expression<Func<PaymentMethodDescription, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}
		
		public static bool Exists(Expression<Func<PaymentMethodDescription, bool>> expression)
		{
			// Builds on All(), so the predicate is applied to the repository's full query.
			return All().Any(expression);
		}
		
		public static IList<PaymentMethodDescription> Find(Expression<Func<PaymentMethodDescription, bool>> expression)
		{
		  return GetRepo().Select(expression).ToList();
		}
		
		public static IQueryable<PaymentMethodDescription> All()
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
        
        public static void Delete(Expression<Func<PaymentMethodDescription, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }		
		#endregion
		
		#region Constructors

		public PaymentMethodDescription()
		{
		}

		#endregion
		
		public virtual PaymentMethod PaymentMethod { get; set; }
	}
}
