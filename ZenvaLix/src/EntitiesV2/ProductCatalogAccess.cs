/*
 * Represents a row pairing a MemberGroupId key with a ProductCatalogId, plus a reference to one
 * catalog and a list of catalogs. Static helpers get a licence-checked Repository from GetRepo.
 * They either return a deferred IQueryable or, in Find and SingleOrDefault, run the query at once.
 * Equals and GetHashCode both come from KeyValue, so two instances with the same MemberGroupId act
 * as one in hashed collections whatever their ProductCatalogId.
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
    public class ProductCatalogAccess : IEntity
    {		
		IRepository<ProductCatalogAccess> _repo;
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
		/// Each call checks the licence, resolves ISessionProvider from ObjectFactory and builds a
		/// fresh Repository; the data-reading helpers below start here.
		/// </summary>
		internal static IRepository<ProductCatalogAccess> GetRepo(string connectionString, string providerName) {
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ISessionProvider provider = ObjectFactory.Instance.Resolve<ISessionProvider>();
			return new Repository<ProductCatalogAccess>(provider);
		}

		internal static IRepository<ProductCatalogAccess> GetRepo() {
			return GetRepo("", "");
		}

        public static ProductCatalogAccess SingleOrDefault(System.Linq.Expressions.Expression<Func<ProductCatalogAccess, bool>> expression) {
            var repo = GetRepo();
            return repo.SingleOrDefault(expression);
        }

        public static ProductCatalogAccess SingleOrDefault(System.Linq.Expressions.Expression<Func<ProductCatalogAccess, bool>> expression, string connectionString, string providerName) {
            return null;
        }

        public static bool Exists(System.Linq.Expressions.Expression<Func<ProductCatalogAccess, bool>> expression, string connectionString, string providerName) {
            return ProductCatalogAccess.All(connectionString, providerName).Any(expression);
        }

        public static bool Exists(System.Linq.Expressions.Expression<Func<ProductCatalogAccess, bool>> expression) {
            // Any is composed onto All(), so the provider evaluates the predicate as part of the
            // query.
            return ProductCatalogAccess.All().Any(expression);
        }
		
		/// <summary>
		/// ToList runs the query now; later data changes do not alter the returned list.
		/// </summary>
		public static IList<ProductCatalogAccess> Find(System.Linq.Expressions.Expression<Func<ProductCatalogAccess, bool>> expression) {
			IRepository<ProductCatalogAccess> repo = GetRepo();
			return repo.Select(expression).ToList();
		}
		
		public static IList<ProductCatalogAccess> Find(System.Linq.Expressions.Expression<Func<ProductCatalogAccess, bool>> expression, string connectionString, string providerName) {
			IRepository<ProductCatalogAccess> repo = GetRepo(connectionString, providerName);
			return repo.Select(expression).ToList();
		}

        public static IQueryable<ProductCatalogAccess> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).Select();
        }

        public static IQueryable<ProductCatalogAccess> All() {
			return GetRepo().Select();
        }

        /// <summary>
        /// Identity ignores ProductCatalogId: rows (catalog 1, group 5) and (catalog 2, group 5)
        /// both report Id 5.
        /// </summary>
        public virtual int Id { get { return MemberGroupId; } }

        /// <summary>
        /// Has to match the key property's exact name, since SetKeyValue finds the property by this
        /// string; a mismatch gives a null PropertyInfo and SetValue throws.
        /// </summary>
        public virtual string KeyName()
        {
            return "MemberGroupId";
        }

        public virtual object KeyValue()
        {
            return MemberGroupId;
        }

        public virtual void SetKeyValue(object value)
        {
            // Null and DBNull.Value are skipped, leaving MemberGroupId unchanged (0 on a new
            // instance).
            if (value != null && value != DBNull.Value)
            {
                var val = value.ChangeTypeTo<int>();
                 // Reflection writes the converted int, reaching the protected setter of
                 // MemberGroupId.
                 GetType().GetProperty(KeyName()).SetValue(this, val,null);
            }
        }

		public override bool Equals(object obj) {
			// Exact runtime type only; a subclass instance goes to base.Equals and compares by
			// reference.
			if(obj != null && obj.GetType().Equals(typeof(ProductCatalogAccess))) {
				ProductCatalogAccess compare = (ProductCatalogAccess)obj;
				// With two arguments this binds to the static object.Equals, not to this override,
				// and compares the boxed ints by value.
				return Equals(compare.KeyValue(), this.KeyValue());
			}
			return base.Equals(obj);
		}

		/// <summary>
		/// An int hashes to itself, so MemberGroupId 12 gives 12, matching Equals. Changing the key
		/// with SetKeyValue while the instance sits in a HashSet or dictionary leaves it filed
		/// under the old hash.
		/// </summary>
		public override int GetHashCode() {
			return KeyValue().GetHashCode();
		}

		public static string GetKeyColumn() {
			return "MemberGroupId";
		}

		public static string GetDescriptorColumn() {
			// Descriptor and key are the same column here.
			return "MemberGroupId";
		}

        #region Associated Table Properties
        public virtual IList<ProductCatalog> ProductCatalogs { get; set; }
        #endregion

        #region ForeignKey Table Properties
        public virtual ProductCatalog ProductCatalog { get; set; }
		#endregion

        #region PrimaryKey Properties
        
        public virtual int ProductCatalogId {get; set; }
        /// <summary>
        /// Protected setter: subclasses can assign it; other callers use SetKeyValue.
        /// </summary>
        public virtual int MemberGroupId {get; protected set; }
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
		/// Deletes all rows matching the predicate through DeleteMany in a single repository call.
		/// </summary>
		public static void Delete(System.Linq.Expressions.Expression<Func<ProductCatalogAccess, bool>> expression) {
			IRepository<ProductCatalogAccess> repo = GetRepo();
            repo.DeleteMany(expression);
		}
        #endregion
    }
}
