/*
 * Models a payment method as a persisted entity with identity-based equality, static data-access
 * helpers and child collections of fees, descriptions, eligible countries, product catalog groups
 * and dynamic properties. Every static helper goes through GetRepo, which either returns the
 * preset _repo or authenticates the license and resolves a repository from ObjectFactory. The Add
 * methods for fees, descriptions and properties set the child's back-reference before adding it to
 * its collection. Dynamic properties are filled in on read: GetProperties first creates empty
 * properties for any definition field that lacks one, then filters by the current Definition.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Transactions.Payments;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Extensions;


namespace ZenvaLix.EntitiesV2
{
    public partial class PaymentMethod  : ISoftDeletableEntity, IEntity, IAuditModifiedEntity, INamedEntity, IDynamicEntity
    {
	
	
        #region HashCode and Equals
        /// <summary>
        /// Caches the hash after the first GetHashCode call, so the hash keeps the value computed
        /// from the Id at that moment even if PaymentMethodId is assigned later.
        /// </summary>
        private int? _hashCode;
        public virtual int Id
        {
            get
            {
                return PaymentMethodId;
            }
        }
        
        public override int GetHashCode() 
        {
			if (_hashCode == null)
            {
                _hashCode = Id.GetHashCode();
            }

            return (int)_hashCode;
        }

        /// <summary>
        /// Two instances whose Id is 0 (the int default) are equal only if they are the same
        /// object; otherwise equality compares Id alone. For example, two new unsaved instances
        /// differ, while two instances loaded with Id 5 are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            PaymentMethod other = obj as PaymentMethod;

            if (other == null)
                return false;

            if (object.Equals(other.Id, default(int)) && object.Equals(this.Id, default(int)))
                return object.ReferenceEquals(this, obj);

            return this.Id.Equals(other.Id);
        }

        /// <summary>
        /// The reference checks run first, so two nulls compare equal and a single null compares
        /// unequal without calling Equals on a null instance.
        /// </summary>
        public static bool operator ==(PaymentMethod x, PaymentMethod y)
        {
            if (object.ReferenceEquals(x, y))
                return true;

            if (object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null))
                return false;

            return x.Equals(y);
        }

        public static bool operator !=(PaymentMethod x, PaymentMethod y)
        {
            return !(x == y);
        }
		#endregion
		
        
        
        virtual public int PaymentMethodId
        {
            get;
            // The setter is protected, so outside code cannot assign the key, and Id and equality
            // follow whatever the persistence layer sets.
            protected set;
        }

        virtual public string Name
        {
            get;
            set;
        }

        virtual public decimal FeePercent
        {
            get;
            set;
        }

        virtual public string ImageMediaId
        {
            get;
            set;
        }

        virtual public string PaymentMethodServiceName
        {
            get;
            set;
        }

        virtual public Guid Guid
        {
            get;
            // Each new instance gets a fresh Guid, and it keeps that value unless it is
            // overwritten.
            set;
        } = Guid.NewGuid();

        virtual public bool Enabled
        {
            get;
            set;
        }

        virtual public bool Deleted
        {
            get;
            set;
        }

        virtual public DateTime ModifiedOn
        {
            get;
            set;
        }

        virtual public string ModifiedBy
        {
            get;
            set;
        }

        virtual public string Pipeline
        {
            get;
            set;
        }
        	
        #region Repository Requirements
        /// <summary>
        /// When set, _repo replaces the license check and the ObjectFactory lookup for every static
        /// helper.
        /// </summary>
        internal static ISoftDeletableRepository<PaymentMethod> _repo;

        /// <summary>
        /// If _repo is null, each call authenticates the license again and resolves a repository,
        /// because the result is not stored back into _repo.
        /// </summary>
        internal static ISoftDeletableRepository<PaymentMethod> GetRepo()
        {
            if (_repo != null)
                return _repo;

            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<PaymentMethod>>();
        }

        public static PaymentMethod Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static PaymentMethod SingleOrDefault(Expression<Func<PaymentMethod, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        /// <summary>
        /// Unlike Find and SingleOrDefault, this method turns on IncludeAll on the resolved
        /// repository for this one query and turns it off again after FirstOrDefault has run.
        /// </summary>
        public static PaymentMethod FirstOrDefault(Expression<Func<PaymentMethod, bool>> expression)
        {
            var repo = GetRepo();
            repo.IncludeAll = true;
            var foundPaymentMethod = repo.Select(expression).FirstOrDefault();
            repo.IncludeAll = false;
            return foundPaymentMethod;
        }
        
        /// <summary>
        /// Runs Any over the full All() query rather than calling a dedicated repository method.
        /// </summary>
        public static bool Exists(Expression<Func<PaymentMethod, bool>> expression)
        {
            return All().Any(expression);
        }

        public static IList<PaymentMethod> Find(Expression<Func<PaymentMethod, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }
		
        public static IQueryable<PaymentMethod> All()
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
		
        /// <summary>
        /// Deletes through the repository's DeleteMany without loading or calling Delete on each
        /// instance.
        /// </summary>
        public static void Delete(Expression<Func<PaymentMethod, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
		#endregion
		
        
        
		        virtual public Definition Definition { get; set;}
		        
        private ICollection<PaymentMethodFee> _paymentMethodFees = new System.Collections.Generic.List<PaymentMethodFee>();
        virtual public ICollection<PaymentMethodFee> PaymentMethodFees   
        {
            get
            {
                return _paymentMethodFees;
            }
            set
            {
                _paymentMethodFees = value;	
            }
        }
		        
        private ICollection<Country> _eligibleCountries = new System.Collections.Generic.List<Country>();
        virtual public ICollection<Country> EligibleCountries   
        {
            get
            {
                return _eligibleCountries;
            }
            set
            {
                _eligibleCountries = value;	
            }
        }
		        
        private ICollection<PaymentMethodDescription> _paymentMethodDescriptions = new System.Collections.Generic.List<PaymentMethodDescription>();
        virtual public ICollection<PaymentMethodDescription> PaymentMethodDescriptions   
        {
            get
            {
                return _paymentMethodDescriptions;
            }
            set
            {
                _paymentMethodDescriptions = value;	
            }
        }
		        
        private ICollection<ProductCatalogGroup> _eligibleProductCatalogGroups = new System.Collections.Generic.List<ProductCatalogGroup>();
        virtual public ICollection<ProductCatalogGroup> EligibleProductCatalogGroups   
        {
            get
            {
                return _eligibleProductCatalogGroups;
            }
            set
            {
                _eligibleProductCatalogGroups = value;	
            }
        }
		        
        private ICollection<PaymentMethodProperty> _paymentMethodProperties = new System.Collections.Generic.List<PaymentMethodProperty>();
        virtual public ICollection<PaymentMethodProperty> PaymentMethodProperties   
        {
            get
            {
                return _paymentMethodProperties;
            }
            set
            {
                _paymentMethodProperties = value;	
            }
        }
			
        #region Custom Entity Methods
        /// <summary>
        /// Sets the back-reference first, so the description points at this payment method as soon
        /// as it is in the collection.
        /// </summary>
        public virtual void AddPaymentMethodDescription(PaymentMethodDescription paymentMethodDescription)
        {
            paymentMethodDescription.PaymentMethod = this;
            this.PaymentMethodDescriptions.Add(paymentMethodDescription);
        }
        
		public virtual void AddPaymentMethodFee(PaymentMethodFee paymentMethodFee)
        {
            paymentMethodFee.PaymentMethod = this;
            this.PaymentMethodFees.Add(paymentMethodFee);
        }
        
        
        /// <summary>
        /// Matches the culture code without regard to case, so "en-US" finds a description stored
        /// as "EN-us". More than one match makes SingleOrDefault throw. If nothing matches, a new
        /// description for this culture is returned but not added to PaymentMethodDescriptions.
        /// </summary>
        public virtual PaymentMethodDescription GetDescription(string cultureCode)
        {
            var paymentMethodDescription = this.PaymentMethodDescriptions.SingleOrDefault(x => string.Compare(x.CultureCode, cultureCode, true) == 0);

            if (paymentMethodDescription == null)
            {
                paymentMethodDescription = new PaymentMethodDescription() { PaymentMethod = this, CultureCode = cultureCode };
            }

            return paymentMethodDescription;
        }

        [Obsolete("Use GetFeeForPricegroup instead. This method will be removed in a later version of Zenvalix.")]
        public virtual PaymentMethodFee GetFeeForCurrency(Currency currency)
        {
            if (currency == null)
                throw new ArgumentNullException("currency");

            // Compares the currency of each fee's price group with the given currency. The first
            // fee that matches wins.
            var paymentMethodFee = this.PaymentMethodFees.FirstOrDefault(x => x.PriceGroup.Currency == currency);

            if (paymentMethodFee == null)
            {
                // The fallback fee holds a new, empty PriceGroup rather than one for the requested
                // currency, and it is not added to PaymentMethodFees.
                paymentMethodFee = new PaymentMethodFee()
                    {
                        PaymentMethod = this,
                        PriceGroup = new PriceGroup()
                    };
            }

            return paymentMethodFee;
        }
        
        /// <summary>
        /// Throws on a null price group. Otherwise returns the first fee whose PriceGroup compares
        /// equal to the argument. If none does, it returns a detached fee with a new, empty
        /// PriceGroup, not the one passed in.
        /// </summary>
        public virtual PaymentMethodFee GetFeeForPriceGroup(PriceGroup priceGroup)
        {
            if (priceGroup == null)
                throw new ArgumentNullException("priceGroup");

            var paymentMethodFee = this.PaymentMethodFees.FirstOrDefault(x => x.PriceGroup == priceGroup);

            if (paymentMethodFee == null)
            {
                paymentMethodFee = new PaymentMethodFee()
                    {
                        PaymentMethod = this,
                        PriceGroup = new PriceGroup()
                    };
            }

            return paymentMethodFee;
        }

        /// <summary>
        /// Get the service that is referenced in the PaymentMethodServiceName. If no payment service name is supplied, the default service is returned. 
        /// </summary>
        public virtual IPaymentMethodService GetPaymentMethodService()
        {
            // A null, empty or whitespace-only name falls back to the fixed default service name,
            // and the service is then resolved by name from ObjectFactory.
            var paymentMethodServiceName = string.IsNullOrWhiteSpace(this.PaymentMethodServiceName) ? "Default Payment Method Service" : this.PaymentMethodServiceName;
            return ObjectFactory.Instance.Resolve<IPaymentMethodService>(paymentMethodServiceName);
        }

        public virtual void ClearEligibleCountries()
        {
            EligibleCountries.Clear();
        }

        /// <summary>
        /// Unlike the fee and description adders, this sets no back-reference on the added item and
        /// does not check for duplicates.
        /// </summary>
        public virtual void AddEligibleCountry(Country country)
        {
            EligibleCountries.Add(country);
        }

        public virtual void ClearEligibleProductCatalogGroups()
        {
            EligibleProductCatalogGroups.Clear();
        }
        
        public virtual void AddEligibleProductCatalogGroup(ProductCatalogGroup productCatalogGroup)
        {
            EligibleProductCatalogGroups.Add(productCatalogGroup);
        }
        #endregion

        public PaymentMethod()
        {
		}
        
        #region IDynamicEntity Members

        public virtual IDefinition GetDefinition()
        {
            return Definition;
        }

        /// <summary>
        /// GetProperties() includes properties of every culture, so a multilingual field stored for
        /// several cultures gives several matches, and SingleOrDefault then throws.
        /// </summary>
        public virtual IProperty GetProperty(string name)
        {
            return GetProperties().SingleOrDefault(x => x.GetDefinitionField().Name == name);
        }

        public virtual IProperty GetProperty(string name, string cultureCode)
        {
            return GetProperties().SingleOrDefault(x => x.GetDefinitionField().Name == name && x.CultureCode == cultureCode);
        }

        public virtual ICollection<IProperty> GetProperties()
        {
            // Adds missing non-multilingual properties before filtering, so each live field of the
            // definition has a property to return.
            AddMissingProperties();
            
            // Properties whose field is deleted or belongs to another Definition stay in the
            // collection but are left out of the result.
            return PaymentMethodProperties.
                        Where(x => !x.DefinitionField.Deleted && x.DefinitionField.Definition==this.Definition).
                        OfType<IProperty>().
                        ToList();
        }

        /// <summary>
        /// Only properties with exactly this culture code are returned, after any missing
        /// multilingual ones for that culture are created.
        /// </summary>
        public virtual ICollection<IProperty> GetProperties(string cultureCode)
        {
            AddMissingProperties(cultureCode);

            return PaymentMethodProperties.
                        Where(x => !x.DefinitionField.Deleted && x.DefinitionField.Definition==this.Definition && x.CultureCode == cultureCode).
                        OfType<IProperty>().
                        ToList();
        }


        /// <summary>
        /// With no culture code, only non-multilingual fields are considered. With a culture code
        /// such as "da-DK", only multilingual fields are considered. Each non-deleted field that
        /// has no property with that culture code gets a new property whose Value is null. Without
        /// a Definition, nothing is added.
        /// </summary>
        private void AddMissingProperties(string cultureCode = null)
        {
            if(Definition == null)
                return;
            foreach (DefinitionField definitionField in
                Definition.GetDefinitionFields()
                    .Cast<DefinitionField>()
                    .Where(x => !x.Deleted && x.Multilingual == !string.IsNullOrEmpty(cultureCode)))           
            {
                if (!PaymentMethodProperties.Any(x => x.DefinitionField == definitionField && x.CultureCode == cultureCode))
                {
                    var property = new PaymentMethodProperty()
                                       {
                                           CultureCode = cultureCode,
                                           Value = null,
                                           DefinitionField = definitionField
                                       };
                    AddProperty(property);
                }
            }
        }

        /// <summary>
        /// Sets the back-reference before adding, the same way the public Add methods handle fees
        /// and descriptions.
        /// </summary>
        private void AddProperty(PaymentMethodProperty property)
        {
            property.PaymentMethod = this;
            PaymentMethodProperties.Add(property);
        }

        #endregion
    }
}
