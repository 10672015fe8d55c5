/*
 * Stores one property value of a product as a string tied to a product definition field, and
 * exposes it through GetDefinitionField, GetValue and SetValue. SetValue turns incoming values
 * into a culture-neutral string chosen by the field's data type definition name, and CultureCode
 * always reports the invariant culture, so these values are not per-language. Equality and hashing
 * follow ProductPropertyId, and storage goes through the static helpers on GetRepo.
 */
namespace ZenvaLix.EntitiesV2
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using ZenvaLix.EntitiesV2.Definitions;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Configuration;
    using ZenvaLix.EntitiesV2;

    
    public class ProductProperty : IEntity, IProperty
    {
        Int32? _hashCode;
        #region Extended Properties




        public virtual IDefinitionField GetDefinitionField() {
            return this.ProductDefinitionField;
        }

        /// <summary>
        /// Returns the stored string as it is; nothing here converts it back to the field's data
        /// type.
        /// </summary>
        public virtual object GetValue() {
            return Value;
        }

        public virtual void SetValue(object value) {
            // Null becomes an empty string; any other value needs ProductDefinitionField and its
            // DataType set, since their definition name selects the conversion.
            Value = (value == null) ? string.Empty : TypeConversionHelpers.GetCultureNeutralValue(value, this.ProductDefinitionField.DataType.DefinitionName);
        }

		public virtual string CultureCode
		{
			// Fixed to the invariant culture, whatever product or field is attached.
			get { return System.Globalization.CultureInfo.InvariantCulture.ToString();; }
		} 
        
        #endregion

        #region Primitive Properties
        
        public virtual Int32 ProductPropertyId { get; protected set; }
        
        public virtual Int32 Id
        {
            get { return ProductPropertyId; }
        }

        public virtual Guid Guid
        {
            get;
            set;
        } = Guid.NewGuid();

        /// <summary>
        /// Holds the culture-neutral string that SetValue writes; assigning it directly skips that
        /// conversion.
        /// </summary>
        public virtual String Value { get; set; }

        public virtual ProductDefinitionField ProductDefinitionField { get; set; }

        public virtual Product Product { get; set; }
        
		/// <summary>
		/// Caches the first hash, which stays in use even after ProductPropertyId changes.
		/// </summary>
		public override int GetHashCode()
        {
            if (!_hashCode.HasValue) {
			    _hashCode = Id.GetHashCode();
		    }
		    return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            ProductProperty other = obj as ProductProperty;

            if (other == null)
                return false;
            
            // When both keys are 0, == on object operands compares references, so unsaved
            // properties are equal only to themselves.
            if (object.Equals(other.Id, 0) && object.Equals(this.Id, 0))
                return (this == obj);

            return this.Id.Equals(other.Id);
        }

		public static bool operator == (ProductProperty x, ProductProperty y) {
			if (object.ReferenceEquals(x, y))
				return true;

			if ((object)x == null || (object)y == null)
				return false;

            return x.Equals(y);
        }

		public static bool operator != (ProductProperty x, ProductProperty y){
            return (!(x == y));
        }




        #endregion

        internal static IRepository<ProductProperty> _repo;
        /// <summary>
        /// Uses _repo when set; otherwise each call authenticates the license and resolves a
        /// repository from ObjectFactory.
        /// </summary>
        internal static IRepository<ProductProperty> GetRepo()
        {
            if(_repo != null)
                return _repo;

			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<ProductProperty>>();
        }

        public static ProductProperty Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static ProductProperty SingleOrDefault(Expression<Func<ProductProperty, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static ProductProperty FirstOrDefault(Expression<Func<ProductProperty, bool>> expression)
        {
			return GetRepo().Select(expression).FirstOrDefault();
        }

		public static bool Exists(Expression<Func<ProductProperty, bool>> expression)
		{
			// Runs the predicate against All, so it is applied by the repository's query provider.
			return All().Any(expression);
		}

        public static IList<ProductProperty> Find(Expression<Func<ProductProperty, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

		public static IQueryable<ProductProperty> All()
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

        public static void Delete(Expression<Func<ProductProperty, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
    }
}
