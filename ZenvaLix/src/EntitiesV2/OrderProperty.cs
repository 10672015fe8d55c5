using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Extensions;


namespace ZenvaLix.EntitiesV2
{
	public class OrderProperty:IEntity, ICloneable<OrderProperty>
		 
		{
			/// <summary>
			/// Cached on first call; an instance hashed before it is saved keeps the hash of Id 0.
			/// </summary>
			private int? _hashCode;
		internal static IRepository<OrderProperty> _repo;

		/// <summary>
		/// Don't use the Id field! You should use the specific id. The Id field is only for internal usage.
		/// </summary>
		public virtual int Id
		{
			get { return OrderPropertyId; }
		}

		/// <summary>
		/// Override Equals and GetHashCode to provide transient instance checking for NHibernate.
		/// </summary>
		public override int GetHashCode()
		{
			if (!_hashCode.HasValue)
				_hashCode = Id.GetHashCode();

			return _hashCode.Value;
		}

		/// <summary>
		/// Override this method to provide transient instance equality checking for NHibernate.
		/// </summary>
		public override bool Equals(object obj)
		{
			OrderProperty other = obj as OrderProperty;

			if (other == null)
				return false;

			// Only two unsaved instances, both with Id 0, fall back to reference equality.
			var thisIsTransient = Object.Equals(other.Id, 0);
			var otherIsTransient = Object.Equals(Id, 0);

            if (thisIsTransient && otherIsTransient)
                return ReferenceEquals(this, obj);

            return Id.Equals(other.Id);
		}

		public static bool operator ==(OrderProperty x, OrderProperty y)
		{
		    if (ReferenceEquals(x, y)) {return true;}

		    if ((object) x == null || (object) y == null)
		    {
		        return false;
		    }

		    return x.Equals(y);
		}

		public static bool operator !=(OrderProperty x, OrderProperty y)
		{
			return !(x == y);
		}

public virtual int OrderPropertyId { get;  protected set; } 
public virtual string Key { get; set; } 
public virtual string Value { get; set; } 
		/// <summary>
		/// Helper method to load the repository with the correct type.
		/// Internal so it is not serialized with the asbx service.
		/// </summary>
		internal static IRepository<OrderProperty> GetRepo()
		{
			if(_repo != null)
				return _repo;

			// The licence is checked on every call unless _repo has been set.
			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<OrderProperty>>();
		}

		/// <summary>
		/// Returns the element with the specified primarykey, or null if no element can be found.
		/// 
		/// <remarks>Get does not work when the PrimaryKey of the entity is an identity (auto incrementing),
		/// because how GetById is implemented with NHibernate. Please use 'SingleOrDefault' instead.
		/// More info here: http://sourceforge.net/p/nhibernate/mailman/message/2066600/</remarks>
		/// <example>
		/// Don't use this: OrderProperty.Get(1);
		/// Do use this: OrderProperty.SingleOrDefault(x => x.OrderPropertyId == 1);
		/// </example>
		/// </summary>
		public static OrderProperty Get(object id)
		{
		    return GetRepo().Get(id);
		}

		/// <summary>
		/// Perform an query filtering afterwards... e.g. OrderProperty.SingleOrDefault(o=> o.EmailAddress == "me@example.com");
		/// </summary>
		/// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
		public static OrderProperty SingleOrDefault(Expression<Func<OrderProperty, bool>> expression)
		{
		    return GetRepo().SingleOrDefault(expression);
		}

        /// <summary>
        /// Perform an query filtering afterwards on all ... e.g. OrderProperty.FirstOrDefault(o=> o.EmailAddress == "me@example.com");
        /// </summary>
        /// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
        public static OrderProperty FirstOrDefault(Expression<Func<OrderProperty, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}

		/// <summary>
		/// Will return true if any entries matching the query in the .Find(query)
		/// </summary>
		public static bool Exists(Expression<Func<OrderProperty, bool>> expression)
		{
			return All().Any(expression);
		}

		/// <summary>
		/// Query for results... e.g. OrderProperty.Find(o=> o.EmailAddress == "me@example.com");
		/// </summary>
		/// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
		public static IList<OrderProperty> Find(Expression<Func<OrderProperty, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		/// <summary>
		/// Return the underlying IQueryable. Use this for linq queries  e.g OrderProperty.All().Where(orderProperty => orderProperty.SomeValue = "Value").Select(orderProperty => orderProperty.Id);
		/// </summary>
		public static IQueryable<OrderProperty> All()
		{
			return GetRepo().Select();
		}

		/// <summary>
		/// Persist the instance
		/// </summary>
		public virtual void Save()
		{
			GetRepo().Save(this as OrderProperty);
		}

		/// <summary>
		/// Delete the instance
		/// </summary>
		public virtual void Delete()
		{
			GetRepo().Delete(this as OrderProperty);
		}

		/// <summary>
		/// Delete all OrderProperty instances with the specified expression
		/// </summary>
		public static void Delete(Expression<Func<OrderProperty, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		} 
		/// <summary>
		/// Not done by generator
		/// </summary>
		public virtual PurchaseOrder Order { get; set; } 
		/// <summary>
		/// Not done by generator
		/// </summary>
		public virtual OrderLine OrderLine { get; set; }


        /// <summary>
        /// Clones this instance and returns an exact copy that is decoupled from the original instance.
        /// </summary>
		public virtual OrderProperty Clone()
		{
			// Only Key and Value are copied; Order, OrderLine and the id are left unset, so the
			// copy is unsaved and can be attached to another order. It also gets its own new Guid.
			return new OrderProperty()
			{
				Key = Key,
				Value = Value
			};
		}

		/// <summary>
		/// The explicit ICloneable implementation hands back the same typed copy.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}
public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();
		public OrderProperty()
		{
    }
}
}
