/*
 * Models a store that owns product catalogs, payment and shipping methods, redirect URLs and
 * dynamic properties defined by a Definition. Static lookups and instance save and delete go
 * through GetRepo, which hands back a soft-deletable repository. The property readers first add an
 * EntityProperty for each live definition field that lacks one, then filter Properties by
 * deletion, culture and the multilingual flag, so reading properties can grow the Properties
 * collection. Identity follows the numeric Id, mirrored from ProductCatalogGroupId, and the
 * availability methods return new lists filtered from the method collections held in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web.UI;
using ZenvaLix.Licensing;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.EntitiesV2
{
	/// <summary>Represents a Store</summary>
	
	[Serializable]
	public class ProductCatalogGroup :  ISoftDeletableEntity,  IEntity, IAuditCreatedEntity, IAuditModifiedEntity, INamedEntity, INamed, INamedReadOnly, IDynamicEntity		
	{
		#region Generated Code
		private int? _hashCode;
		
		/// <summary>
		/// Once this is set, GetRepo returns this shared instance, so the IncludeAll toggling in
		/// FirstOrDefault acts on the same repository that other callers use.
		/// </summary>
		internal static ISoftDeletableRepository<ProductCatalogGroup> _repo;

		/// <summary>
		/// The collections start out empty, so Add and the availability filters work on a new store
		/// before any collection is assigned.
		/// </summary>
		private ICollection<PaymentMethod> _paymentMethods = new List<PaymentMethod>();
		private ICollection<ShippingMethod> _shippingMethods = new List<ShippingMethod>();
		private ICollection<ProductCatalog> _productCatalogs = new List<ProductCatalog>();
		private ICollection<EntityProperty> _properties = new List<EntityProperty>();
		private ICollection<AuthenticationRedirectUrl> _redirectUrls = new List<AuthenticationRedirectUrl>();

		public virtual int Id
		{
			get
			{
				return ProductCatalogGroupId;
			}
		}
		public override int GetHashCode()
		{
			// The hash is taken from Id on the first call and then kept, so it stays the same even
			// if Id changes after saving.
			if (!_hashCode.HasValue)
			{
				_hashCode =  Id.GetHashCode();
			}

			return _hashCode.Value;
		}

		public override bool Equals(object obj)
		{
			ProductCatalogGroup other = obj as ProductCatalogGroup;

			if (other == null)
				return false;

			// Two unsaved stores both have Id 0, so they are equal only when they are the same
			// object.
			if (object.Equals(other.Id, 0) && object.Equals(Id, 0))
				return object.ReferenceEquals(this, obj);

			return Id.Equals(other.Id);
		}

		public static bool operator ==(ProductCatalogGroup x, ProductCatalogGroup y)
		{
			if (ReferenceEquals(x, y))
				return true;
		
			// The casts to object keep these null checks from calling this operator again.
			if ((object) x == null || (object) y == null )
				return false;

			return x.Equals(y);
		}

		public static bool operator !=(ProductCatalogGroup x, ProductCatalogGroup y)
		{
			return !(x == y);
		}
		
		public virtual int ProductCatalogGroupId
		{
			get;
			protected set;	
		
		}
		
		public virtual string Name
		{
			get;
			set;	
		}
		
		public virtual string Description
		{
			get;
			set;	
		}
		
		public virtual string DomainId
		{
			get;
			set;	
		}
		
		public virtual bool Deleted
		{
			get;
			set;	
		}
		
		public virtual bool CreateCustomersAsMembers
		{
			get;
			set;	
		}
		
		public virtual string MemberGroupId
		{
			get;
			set;	
		}
		
		public virtual string MemberTypeId
		{
			get;
			set;	
		}
		
		public virtual bool ProductReviewsRequireApproval 
		{
			get;
			set;	
		}
		
		public virtual DateTime CreatedOn
		{
			get;
			set;	
		}
		
		public virtual string CreatedBy
		{
			get;
			set;	
		}
		
		public virtual DateTime ModifiedOn
		{
			get;
			set;	
		}
		
		public virtual string ModifiedBy
		{
			get;
			set;	
		}
		
		public virtual string Secret
		{
			get;
			set;	
		}
		
		// This is hidden for the time being, since we do not want clients implementing it.
		internal static ISoftDeletableRepository<ProductCatalogGroup> GetRepo()
		{
            // The resolved repository is not stored in _repo, so every call made while _repo is
            // null repeats the license check and the lookup.
            if (_repo != null)
                return _repo;

			LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<ProductCatalogGroup>>();
        }
		
		public static ProductCatalogGroup Get(object id)
		{
			return GetRepo().Get(id);
		}

		public static ProductCatalogGroup SingleOrDefault(Expression<Func<ProductCatalogGroup, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}
		
		public static ProductCatalogGroup FirstOrDefault(Expression<Func<ProductCatalogGroup, bool>> expression)
		{
		    // IncludeAll is switched on for this one query only and set back to false right after,
		    // so the repository ends up with the flag off whatever value it had before.
		    ISoftDeletableRepository<ProductCatalogGroup> repo = GetRepo();
            repo.IncludeAll = true;
            ProductCatalogGroup first = repo.Select(expression).FirstOrDefault();           
            repo.IncludeAll = false;
		
			return first;
		}
		
		public static bool Exists(Expression<Func<ProductCatalogGroup, bool>> expression)
		{
			// Exists composes on All() and leaves IncludeAll untouched, unlike FirstOrDefault.
			return All().Any(expression);
		}
		
		public static IList<ProductCatalogGroup> Find(Expression<Func<ProductCatalogGroup, bool>> expression)
		{
		  return GetRepo().Select(expression).ToList();
		}
		
		public static IQueryable<ProductCatalogGroup> All()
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
        
        public static void Delete(Expression<Func<ProductCatalogGroup, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }		
		
		#region HasAndBelongsToMany

		public virtual ICollection<ProductCatalog> ProductCatalogs 
        { 
            get
            {
                return _productCatalogs;
            }
            set
            {
                _productCatalogs = value;
            }
        }
        
		#region EntityProperties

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

		
		#endregion
		
		/// <summary>
		/// Only this collection's setter is protected, so outside code changes the payment methods
		/// through the collection itself rather than by replacing it.
		/// </summary>
		public virtual ICollection<PaymentMethod> PaymentMethods 
        { 
            get
            {
                return _paymentMethods;
            }
            protected set
            {
                _paymentMethods = value;
            }
        }
        
        public virtual ICollection<ShippingMethod> ShippingMethods 
        { 
            get
            {
                return _shippingMethods;
            }
            set
            {
                _shippingMethods = value;
            }
        }
        
		public virtual ICollection<AuthenticationRedirectUrl> RedirectUrls 
        { 
            get
            {
                return _redirectUrls;
            }
            set
            {
                _redirectUrls = value;
            }
        }
        
		
		#endregion       

		#endregion
		
		#region Constructors

		public ProductCatalogGroup()
		{
		}

		#endregion
		
		#region CursorMethods
		
		// PAYMENTMETHOD
		
       	/// <summary>Gets the enabled payment methods that are not deleted.</summary>
		public virtual ICollection<PaymentMethod> GetAvailablePaymentMethods()
		{
			// A method must be both Enabled and not Deleted to appear; the result is a new list,
			// so adding to it or removing from it leaves PaymentMethods unchanged.
			return PaymentMethods.Where(x => x.Enabled && !x.Deleted).ToList();
		}
		
		/// <summary>Gets the enabled payment methods that are not deleted and are eligible for the given country.</summary>
		/// <param name="country">A filter on Country</param>
		public virtual ICollection<PaymentMethod> GetAvailablePaymentMethods(Country country)
		{
			if (country == null)
				throw new ArgumentNullException("country");

			// Countries are matched by CountryId rather than by reference, so a Country loaded
			// separately with the same id still matches, and a method with no eligible countries
			// never appears.
			return PaymentMethods
				.Where(x => x.Enabled && !x.Deleted && x.EligibleCountries.Any(y => y.CountryId == country.CountryId))
				.ToList();
		}
		
		// SHIPPINGMETHOD
		
       	/// <summary>Gets the shipping methods that are not deleted.</summary>
		public virtual ICollection<ShippingMethod> GetAvailableShippingMethods()
		{
			// Only the Deleted flag filters here, and the result is a new list apart from
			// ShippingMethods.
			return ShippingMethods.Where(x => !x.Deleted).ToList();
		}
		
		/// <summary>Gets the shipping methods that are eligible for the given country.</summary>
		/// <param name="country">A filter on Country</param>
		public virtual ICollection<ShippingMethod> GetAvailableShippingMethods(Country country)
		{
			if (country == null)
				throw new ArgumentNullException("country");
			
			// Deleted methods are excluded, as in the parameterless overload, and country
			// eligibility is checked.
			return ShippingMethods
				.Where(x => !x.Deleted && x.EligibleCountries.Any(y => y.CountryId == country.CountryId))
				.ToList();
		}
		
		#endregion
		
		public virtual Currency Currency { get; set; }
        public virtual EmailProfile EmailProfile { get; set; }
        public virtual OrderNumberSerie OrderNumberSerie { get; set; }

		
		#region ProductCatalogs
		public virtual void AddProductCatalog (ProductCatalog catalog)
		{
			// The back-reference is set before the catalog joins the collection, so both sides of
			// the association agree once this returns.
			catalog.ProductCatalogGroup = this;
			ProductCatalogs.Add(catalog);
		}

		/// <summary>
		/// Removes catalog association with this store.
		/// Note this does not delete the catalog.
		/// </summary>
		/// <param name="catalog">The catalog to remove.</param>
		public virtual void RemoveProductCatalog(ProductCatalog catalog)
		{
			// Clearing the back-reference first leaves the catalog pointing at no store once it
			// has left the collection.
			catalog.ProductCatalogGroup = null;
			ProductCatalogs.Remove(catalog);
		}
		#endregion

		#region RedirectUrls
		public virtual void AddRedirectUrl(AuthenticationRedirectUrl redirectUrl)
		{
			// The redirect URL's ProductCatalog back-reference is pointed at this store before the
			// URL joins RedirectUrls.
			redirectUrl.ProductCatalog = this;
			RedirectUrls.Add(redirectUrl);
		}
		#endregion

		/// <summary>
		/// A fresh Guid is assigned at construction, and AddMissingProperties copies it into each
		/// new EntityProperty's EntityId to tie that property to this store.
		/// </summary>
		public virtual Guid Guid
		{
			get;
			set;
		} = Guid.NewGuid();

		#region DefinitionMethods
		public virtual Definition Definition { get; set; }

        
        public virtual IDefinition GetDefinition()
        {
            return this.Definition;
        }

        public virtual IProperty GetProperty(string name)
        {
            // GetProperties calls AddMissingProperties again, but by then every field is present,
            // so the second pass adds nothing. When several properties share the name, the first
            // one wins.
            AddMissingProperties();
            return GetProperties().FirstOrDefault(x => x.GetDefinitionField().Name == name);
        }

        private void AddMissingProperties(string cultureCode = null)
        {
            // Without a Definition there are no fields to fill in, so nothing is added.
            if (this.Definition == null)
                return;

            // A null or empty cultureCode selects the non-multilingual fields and any other code
            // selects only the multilingual ones; for example "da-DK" picks just fields with
            // Multilingual true. Deleted fields are skipped either way.
            var definitionFields =
                Definition.GetDefinitionFields().Cast<DefinitionField>().Where(
                    x => !x.Deleted && x.Multilingual == !string.IsNullOrEmpty(cultureCode));

            foreach (var definitionField in definitionFields)
                if (!Properties.OfType<EntityProperty>().Any(x => x.DefinitionField == definitionField && x.CultureCode == cultureCode))
                    Properties.Add(new EntityProperty()
                    {
                        CultureCode = cultureCode,
                        EntityId = Guid,
                        DefinitionField = definitionField,
                        Guid = Guid.NewGuid(),
                        Value = "",
                        Version = 1// Need to set this to avoid not null database exception.
                    });
        }

        public virtual IProperty GetProperty(string name, string cultureCode)
        {
            // GetProperties(cultureCode) fills in any missing entries first; SingleOrDefault then
            // throws InvalidOperationException if two properties for this culture share a field
            // name.
            return GetProperties(cultureCode).SingleOrDefault(x => x.GetDefinitionField().Name == name);
        }

        public virtual ICollection<IProperty> GetProperties()
        {
            // With no Definition an empty list comes back and Properties is left as it is.
            if (this.Definition == null)
                return new List<IProperty>();

            AddMissingProperties();

            var validFieldsForCategory = GetDefinition().GetDefinitionFields().Cast<DefinitionField>();

            // A property passes only if its field is not deleted, is not multilingual, has a null
            // CultureCode and still belongs to the current Definition's fields; entries for fields
            // of an earlier Definition stay in Properties but are left out here.
            return Properties
                .Where(x => DefinitionFieldNotDeleted(x.DefinitionField) && PropertyMatchesMultilingualConfigurationForField(x) && x.DefinitionField.Multilingual == false && PropertyFieldValidForDefinition(x.DefinitionField, validFieldsForCategory))
                .OfType<IProperty>()
                .ToList();

        }

        private bool PropertyFieldValidForDefinition(DefinitionField definitionField, IEnumerable<DefinitionField> validFieldsForStore)
        {
            return validFieldsForStore.Contains(definitionField);
        }

        private bool DefinitionFieldNotDeleted(DefinitionField definitionField)
        {
            return definitionField.Deleted == false;
        }

        private bool PropertyMatchesMultilingualConfigurationForField(EntityProperty property)
        {
            // True when the culture code and the multilingual flag agree: no culture for a
            // single-language field, or some culture for a multilingual one.
            return (property.CultureCode == null && property.DefinitionField.Multilingual == false) || (property.CultureCode != null && property.DefinitionField.Multilingual == true);
        }

        public virtual ICollection<IProperty> GetProperties(string cultureCode)
        {
            if (this.Definition == null)
                return new List<IProperty>();

            AddMissingProperties(cultureCode);

            var validFieldsForStore = GetDefinition().GetDefinitionFields().Cast<DefinitionField>();

            // Culture codes are compared with ==, so the match is exact and case-sensitive; only
            // non-deleted multilingual fields of the current Definition are returned.
            return Properties.Where(x =>
                !x.DefinitionField.Deleted &&
                x.CultureCode == cultureCode && !x.DefinitionField.Deleted && x.DefinitionField.Multilingual == true && validFieldsForStore.Contains(x.DefinitionField)).Cast<IProperty>().ToList();
        }
        #endregion
    }
}
