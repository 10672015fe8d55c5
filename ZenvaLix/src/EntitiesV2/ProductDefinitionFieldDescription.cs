/*
 * Defines a persisted record holding culture code, display name and description text for a
 * ProductDefinitionField. Its identity is the integer key: Equals, GetHashCode and the ==
 * operators compare it, and fall back to reference identity when both keys are 0. All data access,
 * static or instance, goes through GetRepo. GetRepo uses an assigned _repo, or otherwise performs
 * the license check and resolves a repository from ObjectFactory. The query helpers take
 * expression trees, so each filter reaches the repository as an expression rather than as compiled
 * code.
 */
namespace ZenvaLix.EntitiesV2
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using ZenvaLix.Infrastructure;

    [Serializable]
    public class ProductDefinitionFieldDescription : IEntity
    {
        private Nullable<int> _hashCode;

		/// <summary>
		/// This is a read-only view of ProductDefinitionFieldDescriptionId, and equality and
		/// hashing use it.
		/// </summary>
		public virtual int Id { get { return ProductDefinitionFieldDescriptionId; } }

        public override int GetHashCode()
		{
			if (!_hashCode.HasValue) 
			    _hashCode = Id.GetHashCode();
			
			return _hashCode.Value;
		}

		public override bool Equals(object obj)
		{	
			ProductDefinitionFieldDescription item = obj as ProductDefinitionFieldDescription;
			
			if ((object)item == null) return false;

			bool otherIsTransient = Equals(item.Id, default(int));
			bool thisIsTransient = Equals(Id, default(int));
			
			if (otherIsTransient && thisIsTransient)
			    return ReferenceEquals(this, obj); //Only compare with // operator if both instances are transient.

			// For saved instances, two distinct objects with the same key are equal; for example,
			// two objects both loaded with Id 7.
			return Id.Equals(item.Id);
		}

		public static bool operator == (ProductDefinitionFieldDescription x, ProductDefinitionFieldDescription y)
		{
			if (ReferenceEquals(x, y)) return true;
			if ((object)x == null || (object)y == null) return false;
			return x.Equals(y);
		}

		public static bool operator != (ProductDefinitionFieldDescription x, ProductDefinitionFieldDescription y)
		{
			// This is defined through ==, so both operators agree, including on null operands.
			return !(x == y);
		}

			public virtual int ProductDefinitionFieldDescriptionId { get; protected set; }

		public virtual string CultureCode { get; set; }

		public virtual string DisplayName { get; set; }

		public virtual string Description { get; set; }

		internal static IRepository<ProductDefinitionFieldDescription> _repo;

		internal static IRepository<ProductDefinitionFieldDescription> GetRepo()
        {
            if (_repo != null)
                return _repo;

            ZenvaLix.Licensing.LicensingService.AuthenticateLicense(); 

            // A new resolve happens on each call; only an assigned _repo skips it.
            return ObjectFactory.Instance.Resolve<IRepository<ProductDefinitionFieldDescription>>();
        }

		public static ProductDefinitionFieldDescription Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static ProductDefinitionFieldDescription SingleOrDefault(Expression<Func<ProductDefinitionFieldDescription, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static ProductDefinitionFieldDescription FirstOrDefault(Expression<Func<ProductDefinitionFieldDescription, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(Expression<Func<ProductDefinitionFieldDescription, bool>> expression)
        {
            return All().Any(expression);
        }

        public static IList<ProductDefinitionFieldDescription> Find(Expression<Func<ProductDefinitionFieldDescription, bool>> expression)
        {
            // ToList runs the query at once, so the returned list does not reflect later changes.
            return GetRepo().Select(expression).ToList();
        }

        public static IQueryable<ProductDefinitionFieldDescription> All()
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

        public static void Delete(Expression<Func<ProductDefinitionFieldDescription, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

		/// <summary>
		/// This is the only link to a ProductDefinitionField; no separate key value is kept for it.
		/// </summary>
		public virtual ZenvaLix.EntitiesV2.ProductDefinitionField ProductDefinitionField { get; set; }

		public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();
    }
}
