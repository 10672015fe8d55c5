using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// ProductDescription table
    /// </summary>
    public class ProductDescription : IEntity
    {
        /// <summary>
        /// Starts as an empty list so AddProductDescriptionProperty works on a new description, but
        /// the public setter can replace it with null.
        /// </summary>
        private ICollection<ProductDescriptionProperty> _productDescriptionProperties = new List<ProductDescriptionProperty>();

        /// <summary>
        /// Cached on first call; the hash stays at the value it had then, even after the id
        /// changes.
        /// </summary>
        private int? _hashCode;
        /// <summary>
        /// When set, GetRepo returns this and skips the licence check.
        /// </summary>
        internal static IRepository<ProductDescription> _repo;

        /// <summary>
        /// Gets the product description id.
        /// </summary>
        public virtual int Id
        {
            get { return ProductDescriptionId; }
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
                _hashCode = Id.GetHashCode();
            }
            return _hashCode.Value;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            ProductDescription other = obj as ProductDescription;
            if (other == null)
                return false;

            var objId = Id;
            var otherId = other.Id;
            
            // Two unsaved descriptions (both id 0) are equal only when they are the same instance;
            // otherwise every new description would equal every other new one.
            if (Object.Equals(otherId, default(int)) && Object.Equals(objId, default(int)))
            {
                return (this == obj);
            }

            // Once either side has an id, two copies of one row compare equal.
            return objId.Equals(otherId);
        }

        /// <summary>
        /// A product description can only be equal to another if the ids are the same
        /// </summary>
        /// <param name="x">The first description.</param>
        /// <param name="y">The second description.</param>
        /// <returns></returns>
        public static bool operator ==(ProductDescription x, ProductDescription y)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)x == null) || ((object)y == null))
            {
                return false;
            }
            return x.Equals(y);
        }

        /// <summary>
        /// Determines if two product descriptions are not equal based on the ids
        /// </summary>
        /// <param name="x">The first description.</param>
        /// <param name="y">The second description.</param>
        /// <returns></returns>
        public static bool operator !=(ProductDescription x, ProductDescription y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Gets or protected sets the product description id.
        /// </summary>
        /// <value>The product description id.</value>
        public virtual int ProductDescriptionId { get; protected set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public virtual string DisplayName { get; set; }
        /// <summary>
        /// Gets or sets the short description.
        /// </summary>
        /// <value>The short description.</value>
        public virtual string ShortDescription { get; set; }
        /// <summary>
        /// Gets or sets the long description.
        /// </summary>
        /// <value>The long description.</value>
        public virtual string LongDescription { get; set; }
        /// <summary>
        /// Gets or sets the culture code.
        /// </summary>
        /// <value>The culture code.</value>
        public virtual string CultureCode { get; set; }
               
        /// <summary>
        /// Gets or sets the product description properties.
        /// </summary>
        /// <value>The product description properties.</value>
        public virtual ICollection<ProductDescriptionProperty> ProductDescriptionProperties {
            get { return _productDescriptionProperties; }
            // The setter does not set the back-reference on the items it is given; only
            // AddProductDescriptionProperty does.
            set { _productDescriptionProperties = value;}
        }
        /// <summary>
        /// Gets or sets the product.
        /// </summary>
        /// <value>The product.</value>
        public virtual Product Product { get; set; }

        /// <summary>
        /// Gets the GUID.
        /// </summary>
        /// <value>The GUID.</value>
        public virtual Guid Guid { get; set; } = System.Guid.NewGuid();

        /// <summary>
        /// Every static query and every Save or Delete checks the licence unless _repo is set.
        /// </summary>
        internal static IRepository<ProductDescription> GetRepo()
        {
            if(_repo != null)
				return _repo;

			LicensingService.AuthenticateLicense();

            // Resolved again on each call, since the result is not kept in _repo.
            return ObjectFactory.Instance.Resolve<IRepository<ProductDescription>>();
        }

        public static ProductDescription Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static ProductDescription SingleOrDefault(Expression<Func<ProductDescription, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static ProductDescription FirstOrDefault(Expression<Func<ProductDescription, bool>> expression)
        {
            // Returns the first match and does not throw when several descriptions match, unlike
            // SingleOrDefault.
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(Expression<Func<ProductDescription, bool>> expression)
        {
            return All().Any(expression);
        }

        public static IList<ProductDescription> Find(Expression<Func<ProductDescription, bool>> expression)
        {
            return GetRepo().Select(expression).ToList<ProductDescription>();
        }

        public static IQueryable<ProductDescription> All()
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

        public static void Delete(Expression<Func<ProductDescription, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

        /// <summary>
        /// Adds a product description property
        /// </summary>
        /// <param name="productDescriptionProperty">The product description property.</param>
        public virtual void AddProductDescriptionProperty(ProductDescriptionProperty productDescriptionProperty)
        {
            if (productDescriptionProperty == null)
                throw new ArgumentNullException("productDescriptionProperty");

            // The back-reference is set so each property points at the description that owns it.
            productDescriptionProperty.ProductDescription = this;
            ProductDescriptionProperties.Add(productDescriptionProperty);
        }
    }

}
