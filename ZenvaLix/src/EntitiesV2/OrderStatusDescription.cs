/*
 * Represents an order status description row keyed by the integer OrderStatusId, with display
 * name, description and culture code columns and a list of related OrderStatus objects. The static
 * helpers that read or delete data get a Repository from GetRepo, which runs the licence check
 * first. All returns a deferred IQueryable that Exists narrows with Any, while Find and
 * SingleOrDefault run at once. Identity rests on the key alone: Id, KeyValue and Equals read
 * OrderStatusId, and SetKeyValue writes it by reflection under the name KeyName returns.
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
    public class OrderStatusDescription : IEntity
    {		
		IRepository<OrderStatusDescription> _repo;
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
		/// Calls AuthenticateLicense, then resolves the ISessionProvider from ObjectFactory and
		/// wraps it in a new Repository, so the check runs once for each helper call that reaches
		/// here.
		/// </summary>
		internal static IRepository<OrderStatusDescription> GetRepo(string connectionString, string providerName) {
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            ISessionProvider provider = ObjectFactory.Instance.Resolve<ISessionProvider>();
			return new Repository<OrderStatusDescription>(provider);
		}

		internal static IRepository<OrderStatusDescription> GetRepo() {
			return GetRepo("", "");
		}

        public static OrderStatusDescription SingleOrDefault(System.Linq.Expressions.Expression<Func<OrderStatusDescription, bool>> expression) {
            var repo = GetRepo();
            return repo.SingleOrDefault(expression);
        }

        public static OrderStatusDescription SingleOrDefault(System.Linq.Expressions.Expression<Func<OrderStatusDescription, bool>> expression, string connectionString, string providerName) {
            return null;
        }

        public static bool Exists(System.Linq.Expressions.Expression<Func<OrderStatusDescription, bool>> expression, string connectionString, string providerName) {
            return OrderStatusDescription.All(connectionString, providerName).Any(expression);
        }

        /// <summary>
        /// Composes Any onto the deferred All() query, so the predicate goes to the query provider
        /// and is not applied to objects already loaded.
        /// </summary>
        public static bool Exists(System.Linq.Expressions.Expression<Func<OrderStatusDescription, bool>> expression) {
            return OrderStatusDescription.All().Any(expression);
        }
		
		/// <summary>
		/// ToList executes the query at once, so the list holds the matches as of this call.
		/// </summary>
		public static IList<OrderStatusDescription> Find(System.Linq.Expressions.Expression<Func<OrderStatusDescription, bool>> expression) {
			IRepository<OrderStatusDescription> repo = GetRepo();
			return repo.Select(expression).ToList();
		}
		
		public static IList<OrderStatusDescription> Find(System.Linq.Expressions.Expression<Func<OrderStatusDescription, bool>> expression, string connectionString, string providerName) {
			IRepository<OrderStatusDescription> repo = GetRepo(connectionString, providerName);
			return repo.Select(expression).ToList();
		}

        public static IQueryable<OrderStatusDescription> All(string connectionString, string providerName) {
            return GetRepo(connectionString, providerName).Select();
        }

        /// <summary>
        /// Nothing runs here: the repository's Select() comes back unexecuted for callers to
        /// compose further.
        /// </summary>
        public static IQueryable<OrderStatusDescription> All() {
			return GetRepo().Select();
        }

        public virtual int Id { get { return OrderStatusId; } }

        /// <summary>
        /// Must equal the key property's name, because SetKeyValue looks the property up by this
        /// string; on a mismatch GetProperty returns null and the SetValue call throws.
        /// </summary>
        public virtual string KeyName()
        {
            return "OrderStatusId";
        }

        public virtual object KeyValue()
        {
            return OrderStatusId;
        }

        public virtual void SetKeyValue(object value)
        {
            // Null and DBNull.Value are skipped, so a database NULL leaves OrderStatusId as it
            // was, which is 0 on a fresh instance.
            if (value != null && value != DBNull.Value)
            {
                // ChangeTypeTo converts the boxed value to int; for example, a long 42 becomes 42.
                var val = value.ChangeTypeTo<int>();
                 GetType().GetProperty(KeyName()).SetValue(this, val,null);
            }
        }

		public override bool Equals(object obj) {
			// Only an object whose runtime type is exactly OrderStatusDescription is compared by
			// key. Any other type, subclasses included, falls back to reference equality in
			// base.Equals.
			if(obj != null && obj.GetType().Equals(typeof(OrderStatusDescription))) {
				OrderStatusDescription compare = (OrderStatusDescription)obj;
				// Instances with OrderStatusId 3 are equal even when their DisplayName or
				// CultureCode differ.
				return object.Equals(compare.KeyValue(), this.KeyValue());
			}
			return base.Equals(obj);
		}

		public static string GetKeyColumn() {
			return "OrderStatusId";
		}

		public static string GetDescriptorColumn() {
			return "DisplayName";
		}

        #region Associated Table Properties
        public virtual IList<OrderStatus> OrderStatuses { get; set; }
        #endregion

        #region ForeignKey Table Properties
		#endregion

        #region PrimaryKey Properties
        
        /// <summary>
        /// Private setter: outside this class the key changes only through SetKeyValue.
        /// </summary>
        public virtual int OrderStatusId {get; private set; }
        #endregion

        #region Columns Struct
        #endregion

        #region Columns Properties
		public virtual string DisplayName {get; set; }
        public virtual string Description {get; set; }
        public virtual string CultureCode {get; set; }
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
		/// DeleteMany removes every row the predicate matches, so a broad predicate deletes many
		/// rows in one call.
		/// </summary>
		public static void Delete(System.Linq.Expressions.Expression<Func<OrderStatusDescription, bool>> expression) {
			IRepository<OrderStatusDescription> repo = GetRepo();
            repo.DeleteMany(expression);
		}
        #endregion
    }
}
