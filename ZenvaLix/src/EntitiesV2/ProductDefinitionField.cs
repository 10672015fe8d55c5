/*
 * Describes one field of a product definition: its flags, its data type and the per-culture
 * display names and descriptions held in ProductDefinitionFieldDescriptions. Static lookups and
 * save and delete go through GetRepo, and identity follows the numeric Id. The display-name and
 * description methods search the description collection by culture and fall back to Name or null,
 * but they compare codes differently and treat an empty display name differently. The same culture
 * can therefore resolve differently depending on which overload is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Licensing;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.EntitiesV2
{
	/// <summary>Represents a ProductDefinitionField</summary>
	[Serializable]
	public class ProductDefinitionField : IDefinitionField, ISoftDeletableEntity, IEntity, INamedEntity, ISortable, INamed, INamedReadOnly
	{
		#region Generated Code
		private int? _hashCode;

		/// <summary>
		/// When this is set, GetRepo returns it directly and skips the license check and the
		/// container lookup.
		/// </summary>
		internal static ISoftDeletableRepository<ProductDefinitionField> _repo;

		/// <summary>
		/// The collection starts empty, so the display-name methods fall back to Name on a new
		/// field.
		/// </summary>
		private ICollection<ProductDefinitionFieldDescription> _productDefinitionFieldDescriptions = new List<ProductDefinitionFieldDescription>();
		
		public virtual Guid Guid { get; set; } = Guid.NewGuid();
		
		public virtual int Id
		{
			get
			{
				return ProductDefinitionFieldId;
			}
		}
		public override int GetHashCode()
		{
			if (!_hashCode.HasValue)
			{
				// The hash is taken from Id on the first call and then kept, so it stays the same
				// even if Id changes later.
				_hashCode =  Id.GetHashCode();
			}

			return _hashCode.Value;
		}

		public override bool Equals(object obj)
		{
			ProductDefinitionField other = obj as ProductDefinitionField;

			if (other == null)
				return false;

			// Two unsaved fields both have Id 0, so they are equal only when they are the same
			// object.
			if (object.Equals(other.Id, 0) && object.Equals(Id, 0))
				return object.ReferenceEquals(this, obj);

			return Id.Equals(other.Id);
		}

		public static bool operator ==(ProductDefinitionField x, ProductDefinitionField y)
		{
			if (ReferenceEquals(x, y))
				return true;
		
			if ((object) x == null || (object) y == null )
				return false;

			return x.Equals(y);
		}

		public static bool operator !=(ProductDefinitionField x, ProductDefinitionField y)
		{
			return !(x == y);
		}
		
		public virtual int ProductDefinitionFieldId
		{
			get;
			protected set;	
		
		}
		
		public virtual string Name
		{
			get;
			set;	
		}
		
		public virtual bool DisplayOnSite
		{
			get;
			set;	
		}
		
		public virtual bool IsVariantProperty
		{
			get;
			set;	
		}
		
		public virtual bool Multilingual
		{
			get;
			set;	
		}
		
		public virtual bool RenderInEditor
		{
			get;
			set;	
		}
		
		public virtual bool Searchable
		{
			get;
			set;	
		}
		
		public virtual bool Deleted
		{
			get;
			set;	
		}
		
		public virtual int SortOrder
		{
			get;
			set;	
		}
		
		public virtual bool Facet
		{
			get;
			set;	
		}
		// This is hidden for the time being, since we do not want clients implementing it.
		internal static ISoftDeletableRepository<ProductDefinitionField> GetRepo()
		{
			// The resolved repository is not stored in _repo, so every call made while _repo is
			// null repeats the license check and the lookup.
			if (_repo != null)
				return _repo;

			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<ProductDefinitionField>>();
		}
		
		public static ProductDefinitionField Get(object id)
		{
			return GetRepo().Get(id);
		}

		public static ProductDefinitionField SingleOrDefault(Expression<Func<ProductDefinitionField, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}
		
		public static ProductDefinitionField FirstOrDefault(Expression<Func<ProductDefinitionField, bool>> expression)
		{
		    ISoftDeletableRepository<ProductDefinitionField> repo = GetRepo();
            // IncludeAll is switched on for this query only and set back to false right after,
            // leaving the repository with the flag off.
            repo.IncludeAll = true;
            ProductDefinitionField first = repo.Select(expression).FirstOrDefault();           
            repo.IncludeAll = false;
		
			return first;
		}
		
		public static bool Exists(Expression<Func<ProductDefinitionField, bool>> expression)
		{
			return All().Any(expression);
		}
		
		public static IList<ProductDefinitionField> Find(Expression<Func<ProductDefinitionField, bool>> expression)
		{
		  return GetRepo().Select(expression).ToList();
		}
		
		public static IQueryable<ProductDefinitionField> All()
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
        
        public static void Delete(Expression<Func<ProductDefinitionField, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }		
		
		#region HasAndBelongsToMany

		public virtual ICollection<ProductDefinitionFieldDescription> ProductDefinitionFieldDescriptions 
        { 
            get
            {
                return _productDefinitionFieldDescriptions;
            }
            set
            {
                _productDefinitionFieldDescriptions = value;
            }
        }
        
		
		#endregion       

		#endregion
		
		#region Constructors

		public ProductDefinitionField()
		{
		}

		#endregion

		/// <summary>
		/// Both lookups use SingleOrDefault, which throws InvalidOperationException if two
		/// descriptions share the culture being tried. A matching description's DisplayName is
		/// returned as it is, even when empty, unlike in the string overload.
		/// </summary>
		public virtual string GetDisplayName(ILocalizationContext localizationContext)
        {
            // First try finding the descriptions for the culture requested (eg. store and language code from query string or HTTP header).
            var productDefinitionFieldDescription =
                this.ProductDefinitionFieldDescriptions.SingleOrDefault(
                    x => x.CultureCode == localizationContext.CurrentCulture.ToString());
            
            if (productDefinitionFieldDescription != null) 
                return productDefinitionFieldDescription.DisplayName;
            
            // Second try finding the descriptions for the default culture.
            productDefinitionFieldDescription =
                this.ProductDefinitionFieldDescriptions.SingleOrDefault(
                    x => x.CultureCode == localizationContext.DefaultCulture.ToString());
            
            if (productDefinitionFieldDescription != null) 
                return productDefinitionFieldDescription.DisplayName;

            // Simply return name by default.
            return Name;
        }

        public virtual string GetDisplayName()
        {
            return GetDisplayName(Globalization.CultureCode);
        }

        /// <summary>
        /// An empty DisplayName counts as a miss here and yields Name. Codes compare with ==, so
        /// "en-us" does not find a description stored as "en-US". If several descriptions share a
        /// code, the first is used.
        /// </summary>
        public virtual string GetDisplayName(string cultureCode)
        {
            if (string.IsNullOrEmpty(cultureCode))
                return Name;

            var productCategoryDescription = ProductDefinitionFieldDescriptions.FirstOrDefault(x => x.CultureCode == cultureCode);

            if (productCategoryDescription == null || string.IsNullOrEmpty(productCategoryDescription.DisplayName))
                return Name;

            return productCategoryDescription.DisplayName;
        }

	    public virtual string GetDescription()
        {
            return GetDescription(Globalization.CultureCode);
        }

        public virtual string GetDescription(string cultureCode)
        {
            // The lookup ignores case, so "EN-us" finds a description stored as "en-US"; with no
            // match the result is null rather than Name.
            ProductDefinitionFieldDescription description = GetDescriptionInternal(cultureCode);

            if (description == null)
                return null;

            return description.Description;
        }

        public virtual ICollection<IProperty> GetMetaData()
        {
            // The list is built anew on each call and holds one property that carries the current
            // IsVariantProperty value.
            IProperty isVariantPropertyProperty = new GenericProperty(new GenericDefinitionField(DataType.Get(6), "IsVariantProperty", "IsVariantProperty"));
            isVariantPropertyProperty.SetValue(IsVariantProperty);

            return new List<IProperty>()
                {
                    isVariantPropertyProperty
                };
        }

        public virtual void SetMetaData(ICollection<IProperty> list)
        {
            throw new NotImplementedException();
        }

        private ProductDefinitionFieldDescription GetDescriptionInternal(string cultureCode)
        {
            // string.Compare with ignoreCase true makes the match case-insensitive, and a null
            // cultureCode matches only a description whose CultureCode is also null.
            return ProductDefinitionFieldDescriptions.FirstOrDefault(x => string.Compare(x.CultureCode, cultureCode, true) == 0);
        }

        public virtual DataType DataType { get; set; }

        public virtual ProductDefinition ProductDefinition { get; set; }

		public virtual void AddProductDefinitionFieldDescription(ProductDefinitionFieldDescription productDefinitionFieldDescription)
		{
			// A null description is rejected before anything changes, so this method never adds a
			// null entry to the collection.
			if (productDefinitionFieldDescription == null)
				throw new ArgumentNullException("productDefinitionFieldDescription");

			// The back-reference is set before the description joins the collection, so both sides
			// agree once this returns.
			productDefinitionFieldDescription.ProductDefinitionField = this;
			ProductDefinitionFieldDescriptions.Add(productDefinitionFieldDescription);
		}
	}
}
