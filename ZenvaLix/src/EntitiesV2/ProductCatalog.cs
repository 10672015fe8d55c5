using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    ///		Table storing product catalog definition
    /// </summary>
    public class ProductCatalog : ISoftDeletableEntity, IEntity, IAuditCreatedEntity, IAuditModifiedEntity, ISortable, INamedEntity, INamed, INamedReadOnly, IDynamicEntity
    {
        private int? _hashCode;
        internal static ISoftDeletableRepository<ProductCatalog> _repo = null;
        /// <summary>
		///		ZenvaLix entity id
		///		<para>References <see cref="ZenvaLix.EntitiesV2.ProductCatalog.ProductCatalog" /></para>
		/// </summary>
        public virtual int Id 
        {
        	get { return ProductCatalogId; }
        }

        /// <summary>
        /// Gets the hash code of the ZenvaLix.EntitiesV2.ProductCatalog.ProductCatalog.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Cached on first use; a catalog hashed before its first save keeps the hash of Id 0
            // afterwards.
            if (!_hashCode.HasValue)
                _hashCode = Id.GetHashCode();
            return _hashCode.Value;
        }
        
        public override bool Equals(Object obj)
	    {
	        var p = obj as ProductCatalog;
            if ((Object)p == null)
                return false;
        
            // Unsaved catalogs all share Id 0, so they are equal only to themselves.
            if (p.Id.Equals(0) && Id.Equals(0))
                 return Object.ReferenceEquals(this, obj);

			return Id.Equals(p.Id);
	    }

        public static bool operator ==(ProductCatalog x, ProductCatalog y) 
        {
            if (ReferenceEquals(x, y))
                return true;
            if (((Object)x == null) || ((Object)y == null))
                return false;
            return x.Equals(y);
        }

        public static bool operator !=(ProductCatalog x, ProductCatalog y)
        {
        	return !(x == y);
	    }
        
        #region Properties
        
		/// <summary>
		///		ZenvaLix entity
		///		<para>Property of type int and is auto incrementing since it is a primary key field</para>
		///		<para>Is an auto incrementing field since it is the identity/primary key field for the table</para>
		///		<para>Is the primary key field for the table</para>
		///		<para>References itself</para>
		/// </summary>
        public virtual int ProductCatalogId { get; protected set; }
    
		/// <summary>
		///		ZenvaLix entity
		///		<para>Property of type string and is not nullable</para>
		/// </summary>
        public virtual String Name { get; set; }
    
		public virtual bool ShowPricesIncludingVAT { get; set; }
    
		public virtual bool DisplayOnWebSite { get; set; }
    
		public virtual bool LimitedAccess { get; set; }
    
		/// <summary>
		///		Has the product catalog been deleted (is only kept for history reasons and not shown)
		/// </summary>
        public virtual bool Deleted { get; set; }

		/// <summary>
		///		ZenvaLix entity
		///		<para>Property of type DateTime and is not nullable</para>
		/// </summary>
        public virtual DateTime CreatedOn { get; set; }
    
		/// <summary>
		///		ZenvaLix entity
		///		<para>Property of type DateTime and is not nullable</para>
		/// </summary>
        public virtual DateTime ModifiedOn { get; set; }
    
		/// <summary>
		///		ZenvaLix entity
		///		<para>Property of type string and is not nullable</para>
		/// </summary>
        public virtual String CreatedBy { get; set; }
    
		/// <summary>
		///		ZenvaLix entity
		///		<para>Property of type string and is not nullable</para>
		/// </summary>
        public virtual String ModifiedBy { get; set; }
    
		/// <summary>
		///		ZenvaLix entity
		///		<para>Property of type int and is not nullable</para>
		/// </summary>
        public virtual int SortOrder { get; set; }
    
		public virtual PriceGroup PriceGroup
		{
			get
			{
				return _priceGroup;
			}
			set
			{
				_priceGroup = value;
			}
		}

        public virtual IList<Category> GetRootCategories()
        {
            // Root categories are those without a parent, ordered by SortOrder; this reads the
            // loaded Categories collection, not a fresh query.
            return Categories.Where(category => category.ParentCategory == null).OrderBy(x => x.SortOrder).ToList();
        }

		/// <summary>
		///		ZenvaLix entity guid
		///		<para>Property of type Guid and is not nullable</para>
		/// </summary>
		public virtual Guid Guid { get; set; } = Guid.NewGuid()  ;
        private PriceGroup _priceGroup;
        private Definition _definition;
		/// <summary>
		///		Product catalog group relation
		///		<para>Property of type <see cref="ZenvaLix.EntitiesV2.ProductCatalogGroup.ProductCatalogGroup" /> and is nullable since it does not have [NotNull]</para>
		/// </summary>
        public virtual ProductCatalogGroup ProductCatalogGroup { get; set; }
    
        public virtual ProductCatalogDescription GetDescription(String cultureCode)
		{
			// Culture codes are compared ignoring case, so "en-GB" and "en-gb" find the same
			// description.
			var desc = ProductCatalogDescriptions.FirstOrDefault(x => string.Compare(x.CultureCode, cultureCode, true) == 0);

			if (desc == null)
			{
				// A missing culture gets a new empty description added to the catalog, so asking
				// for a description changes the collection and is stored on the next save.
				desc = new ProductCatalogDescription {ProductCatalog = this, CultureCode = cultureCode, DisplayName="" };
				AddDescription(desc);
			}
			return desc;
		}
		
		/// <summary>
		///		A list of the categories inside a product catalog
		///		<para>Property of type IList<<see cref="ZenvaLix.EntitiesV2.Category" />></para>
		///		<para>Foreign key on table <see href="ZenvaLix.EntitiesV2.ProductCatalog.Categories" /></para>
		/// </summary>
		private ICollection<Category> _categories = new List<Category>() ;
		public virtual ICollection<Category> Categories 
		{
			get { return _categories; }
			set { _categories = value; }
		}
    
		private ICollection<ProductCatalogDescription> _productCatalogDescriptions = new List<ProductCatalogDescription>() ;
		public virtual ICollection<ProductCatalogDescription> ProductCatalogDescriptions 
		{
			get { return _productCatalogDescriptions; }
			set { _productCatalogDescriptions = value; }
		}
    
		private ICollection<PriceGroup> _allowedPriceGroups = new List<PriceGroup>() ;
		public virtual ICollection<PriceGroup> AllowedPriceGroups 
		{
			get { return _allowedPriceGroups; }
			set { _allowedPriceGroups = value; }
		}
		
		/// <summary>
		///		Adds an instance of ZenvaLix.EntitiesV2.Category.Category to the ZenvaLix.EntitiesV2.ProductCatalog.ProductCatalog's Categories collection
		/// </summary>
		/// <param name="category">
		///		An instance of type ZenvaLix.EntitiesV2.Category.Category
		/// </param>
		public virtual void AddCategory(Category category)
		{
			if (category == null)
			{
				throw new ArgumentNullException("category");
			}
			
			// Sets the back reference before adding, so both sides of the relation agree when the
			// catalog is saved.
			category.ProductCatalog = this;
			_categories.Add(category);
			
		}

		/// <summary>
		///		Adds an instance of ZenvaLix.EntitiesV2.ProductCatalogDescription.ProductCatalogDescription to the ZenvaLix.EntitiesV2.ProductCatalog.ProductCatalog's ProductCatalogDescriptions collection
		/// </summary>
		/// <param name="productCatalogDescription">
		///		An instance of type ZenvaLix.EntitiesV2.ProductCatalogDescription.ProductCatalogDescription
		/// </param>
		public virtual void AddDescription(ProductCatalogDescription productCatalogDescription)
		{
			if (productCatalogDescription == null)
			{
				throw new ArgumentNullException("productCatalogDescription");
			}
			
			// The description is tied to this catalog before it joins the collection, keeping both
			// ends of the relation consistent.
			productCatalogDescription.ProductCatalog = this;
			ProductCatalogDescriptions.Add(productCatalogDescription);
			
		}

		/// <summary>
		///		Adds an instance of ZenvaLix.EntitiesV2.PriceGroup.PriceGroup to the ZenvaLix.EntitiesV2.ProductCatalog.ProductCatalog's AllowedPriceGroups collection
		/// </summary>
		/// <param name="priceGroup">
		///		An instance of type ZenvaLix.EntitiesV2.PriceGroup.PriceGroup
		/// </param>
		public virtual void AddAllowedPriceGroup(PriceGroup priceGroup)
		{
		    // Keeps the allowed list free of duplicates; Contains goes through the entity Equals,
		    // so two saved groups with the same Id count as one.
		    if (!_allowedPriceGroups.Contains(priceGroup))
    			_allowedPriceGroups.Add(priceGroup);
		}

		public virtual void RemoveAllowedPriceGroup(PriceGroup priceGroup)
		{
			// Removing a group that is not in the list does nothing; the current PriceGroup is
			// left unchanged even if it is the one removed.
			_allowedPriceGroups.Remove(priceGroup);
		}
		
		public virtual void UpdatePriceGroup(PriceGroup newPriceGroup)
		{
			// Uses PriceGroup equality, so a different instance with the same Id counts as no
			// change.
			if (PriceGroup == newPriceGroup)
				return;

			// The new group is made allowed first, so the catalog's current price group is always
			// one of its allowed groups after this call.
			AddAllowedPriceGroup(newPriceGroup);

			PriceGroup = newPriceGroup;
		}

		public virtual Definition Definition
		{
			get
			{
				return _definition;
			}
			set
			{
				_definition = value;
			}
		}

		private ICollection<EntityProperty> _properties = new List<EntityProperty>();
    
		public virtual ICollection<EntityProperty> Properties
		{
			get
			{
				return _properties;
			}
			set
			{
				_properties = value;
			}
		}

		public virtual IDefinition GetDefinition()
		{
			return Definition;
		}

		public virtual IProperty GetProperty(string name)
		{
			// Fills in empty properties for every non-multilingual field first, so a field defined
			// but never set is still found.
			AddMissingProperties(null);
			return GetProperties().FirstOrDefault(x => x.GetDefinitionField().Name == name);
		}

		private void AddMissingProperties(string cultureCode)
		{
			// Without a definition there are no fields to create properties for.
			if (Definition == null)
				return;

			// A null or empty cultureCode selects the non-multilingual fields, any other value the
			// multilingual ones; deleted fields are skipped.
			foreach (var definitionField in Definition.GetDefinitionFields().Cast<DefinitionField>().Where(x => x.Deleted == false && x.Multilingual == !string.IsNullOrEmpty(cultureCode)))
			{
				// A property is created only once per field and culture, so repeated calls do not
				// add duplicates.
				if (!Properties.OfType<EntityProperty>().Any(x => x.DefinitionField == definitionField && x.CultureCode == cultureCode))
				{
					// New properties start at Version 1 with an empty Value and are keyed to the
					// catalog through its Guid, not its Id.
					Properties.Add(new EntityProperty()
					{
						CultureCode = cultureCode,
						EntityId = Guid,
						DefinitionField = definitionField,
						Guid = Guid.NewGuid(),
						Value = "",
						Version = 1
					});
				}
			}
		}

		public virtual IProperty GetProperty(string name, string cultureCode)
		{
			// SingleOrDefault throws if two properties for the same field and culture exist,
			// rather than picking one.
			return GetProperties(cultureCode).SingleOrDefault(x => x.GetDefinitionField().Name == name);
		}

		public virtual ICollection<IProperty> GetProperties()
		{
			if (Definition == null)
				return new List<IProperty>();

			AddMissingProperties(null);

			var validFieldsForCatalog = GetDefinition().GetDefinitionFields().Cast<DefinitionField>();
			// Keeps only non-multilingual properties whose field is not deleted and still belongs
			// to the current definition; properties left from an earlier definition stay stored
			// but are hidden.
			return Properties.Where(x => DefinitionFieldNotDeleted(x.DefinitionField) && PropertyMatchesMultilingualConfigurationForField(x) && x.DefinitionField.Multilingual == false && PropertyFieldValidForDefinition(x.DefinitionField, validFieldsForCatalog)).OfType<IProperty>().ToList();
		}

		private bool PropertyFieldValidForDefinition(DefinitionField definitionField, IEnumerable<DefinitionField> validFieldsForCategory)
		{
			return validFieldsForCategory.Contains(definitionField);
		}

		private bool DefinitionFieldNotDeleted(DefinitionField definitionField)
		{
			return !definitionField.Deleted;
		}

		private bool PropertyMatchesMultilingualConfigurationForField(EntityProperty property)
		{
			// A property with no culture is valid only for a non-multilingual field, and one with
			// a culture only for a multilingual field.
			return (property.CultureCode == null && property.DefinitionField.Multilingual == false) ||
			       (property.CultureCode != null && property.DefinitionField.Multilingual);
		}

		public virtual ICollection<IProperty> GetProperties(string cultureCode)
		{
			if (Definition == null)
				return new List<IProperty>();

			// Creates missing properties for this culture only; with a null culture it creates
			// non-multilingual ones, which the filter below then drops.
			AddMissingProperties(cultureCode);

			var validFieldsForCategory = GetDefinition().GetDefinitionFields().Cast<DefinitionField>();
			// Only multilingual, non-deleted fields of the current definition with an exactly
			// matching culture code are returned; the culture match here is case sensitive, unlike
			// GetDescription.
			return Properties.Where(x => x.DefinitionField.Deleted == false && x.CultureCode == cultureCode && x.DefinitionField.Deleted == false && x.DefinitionField.Multilingual == true && validFieldsForCategory.Contains(x.DefinitionField)).Cast<IProperty>().ToList();
		}
		
        #region Methods
        
        internal static ISoftDeletableRepository<ProductCatalog> GetRepo()
        {
        	if (_repo != null)
				return _repo;
			
			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<ProductCatalog>>();
        }

        public static ProductCatalog Get(object id)
        {
        	return GetRepo().Get(id);
        }

        public static ProductCatalog SingleOrDefault(Expression<Func<ProductCatalog, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static ProductCatalog FirstOrDefault(Expression<Func<ProductCatalog, bool>> expression)
        {
            var repository = GetRepo();
            // IncludeAll is set on the repository just for this query and reset afterwards; if the
            // query throws, the reset is skipped and the flag stays on for later callers.
            repository.IncludeAll = true;
            var productCatalog = repository.Select(expression).FirstOrDefault();
            repository.IncludeAll = false;
            return productCatalog;
        }

		/// <summary>
		///		Checks if a given ZenvaLix.EntitiesV2.ProductCatalog.ProductCatalog exists in the database using the given expression
		/// </summary>
		/// <returns>
		///		Returns whether a given ZenvaLix.EntitiesV2.ProductCatalog.ProductCatalog exists in the database using the given expression
		/// </returns>
		public static bool Exists(Expression<Func<ProductCatalog, bool>> expression)
		{
			return All().Any(expression);
		}

        public static IList<ProductCatalog> Find(Expression<Func<ProductCatalog, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

        /// <summary>
        ///		Returns a queryable collection of type of ZenvaLix.EntitiesV2.ProductCatalog.ProductCatalog
        /// </summary>
        /// <returns>
        ///		Returns a queryable collection of type of ZenvaLix.EntitiesV2.ProductCatalog.ProductCatalog
        /// </returns>
        public static IQueryable<ProductCatalog> All()
        {
            return GetRepo().Select();
        }
        
        /// <summary>
        ///		Saves a ZenvaLix.EntitiesV2.ProductCatalog.ProductCatalog entity and its underlying table using the classes inserting or updating methods
        /// </summary>
        public virtual void Save()
        {
        	GetRepo().Save(this);
        }
        
        /// <summary>
        ///		Deletes a ZenvaLix.EntitiesV2.ProductCatalog.ProductCatalog entity from its underlying table
        /// </summary>
        public virtual void Delete()
        {
        	GetRepo().Delete(this);
        }
        
        public static void Delete(Expression<Func<ProductCatalog, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
        
        #endregion
        #endregion
    }
}
