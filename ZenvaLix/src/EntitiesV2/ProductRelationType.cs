using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Extensions;


namespace ZenvaLix.EntitiesV2
{
	public class ProductRelationType:IAuditCreatedEntity,IEntity,IAuditModifiedEntity,INamedEntity 
		{
			/// <summary>
			/// The hash code is fixed on first call and cached, so an instance hashed while
			/// transient keeps the hash of Id 0 after it is saved and gets a real id.
			/// </summary>
			private int? _hashCode;
		internal static IRepository<ProductRelationType> _repo;

		/// <summary>
		/// Don't use the Id field! You should use the specific id. The Id field is only for internal usage.
		/// </summary>
		public virtual int Id
		{
			get { return ProductRelationTypeId; }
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
			ProductRelationType other = obj as ProductRelationType;

			if (other == null)
				return false;

			// The names are crossed: thisIsTransient tests the other instance and otherIsTransient
			// tests this one, but the result is the same because both must be true.
			var thisIsTransient = Object.Equals(other.Id, 0);
			var otherIsTransient = Object.Equals(Id, 0);

            // Two unsaved instances both have Id 0, so only reference identity can tell them
            // apart; a saved one is compared to anything else by Id alone.
            if (thisIsTransient && otherIsTransient)
                return ReferenceEquals(this, obj);

            return Id.Equals(other.Id);
		}

		public static bool operator ==(ProductRelationType x, ProductRelationType y)
		{
		    if (ReferenceEquals(x, y)) {return true;}

		    // The cast to object stops this check from calling the overloaded == again and
		    // recursing.
		    if ((object) x == null || (object) y == null)
		    {
		        return false;
		    }

		    return x.Equals(y);
		}

		public static bool operator !=(ProductRelationType x, ProductRelationType y)
		{
			return !(x == y);
		}

public virtual int ProductRelationTypeId { get;  protected set; } 
public virtual string Name { get; set; } 
public virtual string Description { get; set; } 
public virtual System.DateTime CreatedOn { get; set; } 
public virtual string CreatedBy { get; set; } 
public virtual System.DateTime ModifiedOn { get; set; } 
public virtual string ModifiedBy { get; set; } 
		/// <summary>
		/// Helper method to load the repository with the correct type.
		/// Internal so it is not serialized with the asbx service.
		/// </summary>
		internal static IRepository<ProductRelationType> GetRepo()
		{
			// When _repo is set, the licence check and the container lookup are both skipped; the
			// resolved repository is never stored in _repo.
			if(_repo != null)
				return _repo;

			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<ProductRelationType>>();
		}

		/// <summary>
		/// Returns the element with the specified primarykey, or null if no element can be found.
		/// 
		/// <remarks>Get does not work when the PrimaryKey of the entity is an identity (auto incrementing),
		/// because how GetById is implemented with NHibernate. Please use 'SingleOrDefault' instead.
		/// More info here: http://sourceforge.net/p/nhibernate/mailman/message/2066600/</remarks>
		/// <example>
		/// Don't use this: ProductRelationType.Get(1);
		/// Do use this: ProductRelationType.SingleOrDefault(x => x.ProductRelationTypeId == 1);
		/// </example>
		/// </summary>
		public static ProductRelationType Get(object id)
		{
		    return GetRepo().Get(id);
		}

		/// <summary>
		/// Perform an query filtering afterwards... e.g. ProductRelationType.SingleOrDefault(o=> o.EmailAddress == "me@example.com");
		/// </summary>
		/// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
		public static ProductRelationType SingleOrDefault(Expression<Func<ProductRelationType, bool>> expression)
		{
		    return GetRepo().SingleOrDefault(expression);
		}

        /// <summary>
        /// Perform an query filtering afterwards on all ... e.g. ProductRelationType.FirstOrDefault(o=> o.EmailAddress == "me@example.com");
        /// </summary>
        /// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
        public static ProductRelationType FirstOrDefault(Expression<Func<ProductRelationType, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}

		/// <summary>
		/// Will return true if any entries matching the query in the .Find(query)
		/// </summary>
		public static bool Exists(Expression<Func<ProductRelationType, bool>> expression)
		{
			return All().Any(expression);
		}

		/// <summary>
		/// Query for results... e.g. ProductRelationType.Find(o=> o.EmailAddress == "me@example.com");
		/// </summary>
		/// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
		public static IList<ProductRelationType> Find(Expression<Func<ProductRelationType, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		/// <summary>
		/// Return the underlying IQueryable. Use this for linq queries  e.g ProductRelationType.All().Where(productRelationType => productRelationType.SomeValue = "Value").Select(productRelationType => productRelationType.Id);
		/// </summary>
		public static IQueryable<ProductRelationType> All()
		{
			return GetRepo().Select();
		}

		/// <summary>
		/// Persist the instance
		/// </summary>
		public virtual void Save()
		{
			GetRepo().Save(this as ProductRelationType);
		}

		/// <summary>
		/// Delete the instance
		/// </summary>
		public virtual void Delete()
		{
			GetRepo().Delete(this as ProductRelationType);
		}

		/// <summary>
		/// Delete all ProductRelationType instances with the specified expression
		/// </summary>
		public static void Delete(Expression<Func<ProductRelationType, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

        /// <summary>
        /// NHibernate can replace this list with its own collection through the protected setter.
        /// </summary>
        public virtual IList<ProductRelation> ProductRelations 
		{
		    get { return _productRelations; }
		    protected set { _productRelations = value; }
		}
		
/// <summary>
/// Sets the back reference before adding, so both sides of the relation agree in memory.
/// </summary>
public virtual void AddProductRelationType(ProductRelation productRelation)
		{
			productRelation.ProductRelationType = this as ProductRelationType;
			ProductRelations.Add(productRelation);
		}
/// <summary>
/// A new Guid is made for each instance built, including ones NHibernate builds before loading
/// stored values into them.
/// </summary>
public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();
		IList<ProductRelation> _productRelations = new List<ProductRelation>();
		public ProductRelationType()
		{
    }
}
}
