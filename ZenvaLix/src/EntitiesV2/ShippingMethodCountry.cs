/*
 * Represents a row linking a shipping method to a country, keyed by CountryId alone, with
 * ShippingMethodId as a plain settable column and lists of related countries and shipping methods.
 * Static helpers obtain a licence-checked Repository from GetRepo, returning deferred IQueryable
 * results from All and Exists and executed results from Find and SingleOrDefault. Equality and Id
 * follow CountryId only, and SetKeyValue sets it by reflection under the name KeyName gives.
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
    public class ShippingMethodCountry : IEntity
    {		
		IRepository<ShippingMethodCountry> _repo;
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
		/// Authenticates the licence, then wraps the ISessionProvider resolved from ObjectFactory
		/// in a fresh Repository on every call.
		/// </summary>
		internal static IRepository<ShippingMethodCountry> GetRepo(string connectionString, string providerName) {
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ISessionProvider provider = ObjectFactory.Instance.Resolve<ISessionProvider>();
			return new Repository<ShippingMethodCountry>(provider);
		}

		internal static IRepository<ShippingMethodCountry> GetRepo() {
			return GetRepo("", "");
		}

        public static ShippingMethodCountry SingleOrDefault(System.Linq.Expressions.Expression<Func<ShippingMethodCountry, bool>> expression) {
            var repo = GetRepo();
            return repo.SingleOrDefault(expression);
        }

        public static ShippingMethodCountry SingleOrDefault(System.Linq.Expressions.Expression<Func<ShippingMethodCountry, bool>> expression, string connectionString, string providerName) {
            return null;
        }

        public static bool Exists(System.Linq.Expressions.Expression<Func<ShippingMethodCountry, bool>> expression, string connectionString, string providerName) {
            return ShippingMethodCountry.All(connectionString, providerName).Any(expression);
        }

        /// <summary>
        /// Any runs as part of the All() query, so the predicate is translated by the provider.
        /// </summary>
        public static bool Exists(System.Linq.Expressions.Expression<Func<ShippingMethodCountry, bool>> expression) {
            return ShippingMethodCountry.All().Any(expression);
        }
		
		/// <summary>
		/// ToList executes the query immediately and returns the matches found at that moment.
		/// </summary>
		public static IList<ShippingMethodCountry> Find(System.Linq.Expressions.Expression<Func<ShippingMethodCountry, bool>> expression) {
			IRepository<ShippingMethodCountry> repo = GetRepo();
			return repo.Select(expression).ToList();
		}
		
		public static IList<ShippingMethodCountry> Find(System.Linq.Expressions.Expression<Func<ShippingMethodCountry, bool>> expression, string connectionString, string providerName) {
			IRepository<ShippingMethodCountry> repo = GetRepo(connectionString, providerName);
			return repo.Select(expression).ToList();
		}

        public static IQueryable<ShippingMethodCountry> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).Select();
        }

        /// <summary>
        /// Returns the repository query unexecuted; it runs when enumerated or further composed and
        /// consumed.
        /// </summary>
        public static IQueryable<ShippingMethodCountry> All() {
			return GetRepo().Select();
        }

        /// <summary>
        /// Id is the country id, so one country linked to two shipping methods yields two rows with
        /// the same Id.
        /// </summary>
        public virtual int Id { get { return CountryId; } }

        /// <summary>
        /// SetKeyValue finds the key property by this string; it must match CountryId exactly or
        /// GetProperty returns null and SetValue throws.
        /// </summary>
        public virtual string KeyName()
        {
            return "CountryId";
        }

        public virtual object KeyValue()
        {
            return CountryId;
        }

        public virtual void SetKeyValue(object value)
        {
            // Null and DBNull.Value are ignored and CountryId keeps its value.
            if (value != null && value != DBNull.Value)
            {
                // Converts the boxed value to int, e.g. a long 33 becomes 33.
                var val = value.ChangeTypeTo<int>();
                 // Reflection reaches CountryId's private setter.
                 GetType().GetProperty(KeyName()).SetValue(this, val,null);
            }
        }

		public override bool Equals(object obj) {
			// Exact type match only; any other runtime type is compared by reference through
			// base.Equals.
			if(obj != null && obj.GetType().Equals(typeof(ShippingMethodCountry))) {
				ShippingMethodCountry compare = (ShippingMethodCountry)obj;
				// (shipping 1, country 33) equals (shipping 2, country 33) because only CountryId
				// is compared.
				return object.Equals(compare.KeyValue(), this.KeyValue());
			}
			return base.Equals(obj);
		}

		public static string GetKeyColumn() {
			return "CountryId";
		}

		public static string GetDescriptorColumn() {
			// The descriptor column is the key column itself.
			return "CountryId";
		}

        #region Associated Table Properties
        public virtual IList<Country> Countries { get; set; }
        public virtual IList<ShippingMethod> ShippingMethods { get; set; }
        #endregion

        #region ForeignKey Table Properties
		#endregion

        #region PrimaryKey Properties
        
        /// <summary>
        /// Not part of identity; Id, KeyValue and Equals never read it.
        /// </summary>
        public virtual int ShippingMethodId {get; set; }
        /// <summary>
        /// Private setter: from outside, change it only with SetKeyValue.
        /// </summary>
        public virtual int CountryId {get; private set; }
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
		/// Deletes every matching row in one DeleteMany call on the repository.
		/// </summary>
		public static void Delete(System.Linq.Expressions.Expression<Func<ShippingMethodCountry, bool>> expression) {
			IRepository<ShippingMethodCountry> repo = GetRepo();
            repo.DeleteMany(expression);
		}
        #endregion
    }
}
