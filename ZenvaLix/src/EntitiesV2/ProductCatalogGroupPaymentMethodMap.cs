/*
 * Represents a join row between a product catalog group and a payment method, identified by
 * PaymentMethodId alone, with lists of related groups and payment methods. Static helpers obtain a
 * licence-checked Repository through GetRepo. All and Exists stay deferred as IQueryable, while
 * Find and SingleOrDefault execute immediately. Key handling runs through KeyName, KeyValue and
 * SetKeyValue, and Equals compares KeyValue results, so ProductCatalogGroupId has no part in
 * identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SubSonic;
using SubSonic.Extensions;
using SubSonic.Schema;
using SubSonic.DataProviders;
using System.Data;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.EntitiesV2 {
    public class ProductCatalogGroupPaymentMethodMap : IEntity
    {		
		IRepository<ProductCatalogGroupPaymentMethodMap> _repo;
        bool _isNew = false;
        bool _isLoaded = false;
				
        public virtual bool IsNew()
        {
            return _isNew;
        }
        public virtual void SetIsNew(bool isNew)
        {
            _isNew = isNew;
        }
        public virtual bool IsLoaded()
        {
            return _isLoaded;
        }
		
		/// <summary>
		/// Runs the licence check, resolves ISessionProvider from ObjectFactory and returns a new
		/// Repository each time it is called.
		/// </summary>
		internal static IRepository<ProductCatalogGroupPaymentMethodMap> GetRepo(string connectionString, string providerName) {
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ISessionProvider provider = ObjectFactory.Instance.Resolve<ISessionProvider>();
			return new Repository<ProductCatalogGroupPaymentMethodMap>(provider);
		}

		internal static IRepository<ProductCatalogGroupPaymentMethodMap> GetRepo() {
			return GetRepo("", "");
		}

        /// <summary>
        /// The repository resolves the single match for the predicate; no match yields null.
        /// </summary>
        public static ProductCatalogGroupPaymentMethodMap SingleOrDefault(System.Linq.Expressions.Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression) {
            var repo = GetRepo();
            return repo.SingleOrDefault(expression);
        }

        public static ProductCatalogGroupPaymentMethodMap SingleOrDefault(System.Linq.Expressions.Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression, string connectionString, string providerName) {
            return null;
        }

        public static bool Exists(System.Linq.Expressions.Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression, string connectionString, string providerName) {
            return ProductCatalogGroupPaymentMethodMap.All(connectionString, providerName).Any(expression);
        }

        /// <summary>
        /// Applies Any to the deferred All() query, so existence is decided inside the query rather
        /// than over loaded objects.
        /// </summary>
        public static bool Exists(System.Linq.Expressions.Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression) {
            return ProductCatalogGroupPaymentMethodMap.All().Any(expression);
        }
		
		/// <summary>
		/// Executes immediately through ToList; the result is a snapshot of matches at call time.
		/// </summary>
		public static IList<ProductCatalogGroupPaymentMethodMap> Find(System.Linq.Expressions.Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression) {
			IRepository<ProductCatalogGroupPaymentMethodMap> repo = GetRepo();
			return repo.Select(expression).ToList();
		}
		
		public static IList<ProductCatalogGroupPaymentMethodMap> Find(System.Linq.Expressions.Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression, string connectionString, string providerName) {
			IRepository<ProductCatalogGroupPaymentMethodMap> repo = GetRepo(connectionString, providerName);
			return repo.Select(expression).ToList();
		}

        public static IQueryable<ProductCatalogGroupPaymentMethodMap> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).Select();
        }

        /// <summary>
        /// Returns the unexecuted whole-table query; filtering and paging compose onto it before it
        /// runs.
        /// </summary>
        public static IQueryable<ProductCatalogGroupPaymentMethodMap> All() {
			return GetRepo().Select();
        }

        public virtual int Id { get { return PaymentMethodId; } }

        /// <summary>
        /// SetKeyValue resolves the key property by this exact string, so renaming PaymentMethodId
        /// without changing it makes GetProperty return null and SetValue throw.
        /// </summary>
        public virtual string KeyName()
        {
            return "PaymentMethodId";
        }

        public virtual object KeyValue()
        {
            return PaymentMethodId;
        }

        public virtual void SetKeyValue(object value)
        {
            // A null or DBNull.Value argument is ignored and the key keeps its current value.
            if (value != null && value != DBNull.Value)
            {
                // Converts the boxed value to int, e.g. a long 4 becomes 4.
                var val = value.ChangeTypeTo<int>();
                 // Reflection gets past the private setter of PaymentMethodId.
                 GetType().GetProperty(KeyName()).SetValue(this, val,null);
            }
        }

		public override bool Equals(object obj) {
			// Only exact ProductCatalogGroupPaymentMethodMap instances compare by key; other types
			// use reference equality via base.Equals.
			if(obj != null && obj.GetType().Equals(typeof(ProductCatalogGroupPaymentMethodMap))) {
				ProductCatalogGroupPaymentMethodMap compare = (ProductCatalogGroupPaymentMethodMap)obj;
				// Only the key is compared: (group 1, payment 4) equals (group 2, payment 4).
				return object.Equals(compare.KeyValue(), this.KeyValue());
			}
			return base.Equals(obj);
		}

		public static string GetKeyColumn() {
			return "PaymentMethodId";
		}

		public static string GetDescriptorColumn() {
			// Returns the key column again, so descriptor and key are the same field.
			return "PaymentMethodId";
		}

        #region Associated Table Properties
        public virtual IList<ProductCatalogGroup> ProductCatalogGroups { get; set; }
        public virtual IList<PaymentMethod> PaymentMethods { get; set; }
        #endregion

        #region ForeignKey Table Properties
		#endregion

        #region PrimaryKey Properties
        
        /// <summary>
        /// Plain settable column; Id, KeyValue and Equals ignore it.
        /// </summary>
        public virtual int ProductCatalogGroupId {get; set; }
        /// <summary>
        /// Private setter: outside code sets it only through SetKeyValue.
        /// </summary>
        public virtual int PaymentMethodId {get; private set; }
        #endregion

        #region Columns Struct
        #endregion

        #region Columns Properties
		#endregion

        #region Typed Columns
        #endregion

        #region Querying
		#endregion
        
        #region Update
		
        
        
        public virtual void Update() {
        }
		
		#endregion
		
		#region Insert
        
        public virtual void Add() {
        }
		
		#endregion
		
		#region Save
		
		
		public virtual void Save() {
		}
		#endregion
    
        #region Delete
	    public virtual void Delete() {
		}

		/// <summary>
		/// Removes every row the predicate matches in one DeleteMany call.
		/// </summary>
		public static void Delete(System.Linq.Expressions.Expression<Func<ProductCatalogGroupPaymentMethodMap, bool>> expression) {
			IRepository<ProductCatalogGroupPaymentMethodMap> repo = GetRepo();
            repo.DeleteMany(expression);
		}
        #endregion
    }
}
