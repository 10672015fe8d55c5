/*
 * Holds one key/value pair belonging to a widget setting, such as the ones UserWidgetSetting's
 * indexer creates on demand, and persists it through static repository helpers. Key and value are
 * free strings. Equality follows the database key, with reference identity while unsaved, and
 * GetRepo supplies the repository for every query and write.
 */
namespace ZenvaLix.EntitiesV2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.EntitiesV2;

    
    public class UserWidgetSettingProperty : IEntity
    {
        /// <summary>
        /// Computed once; a hash taken before the key is assigned stays 0's hash afterwards.
        /// </summary>
        Int32? _hashCode;

        #region Primitive Properties
        
        public virtual Int32 UserWidgetSettingPropertyId { get; protected set; }
        
        public virtual Int32 Id
        {
            get { return UserWidgetSettingPropertyId; }
        }

        public virtual Guid Guid
        {
            get;
            set;
        } = Guid.NewGuid();

        /// <summary>
        /// Matched ordinally by UserWidgetSetting's indexer; nothing here enforces uniqueness of
        /// keys.
        /// </summary>
        public virtual String Key { get; set; }
        
        public virtual String Value { get; set; }

        public override int GetHashCode()
        {
            if (!_hashCode.HasValue) {
			    _hashCode = Id.GetHashCode();
		    }
		    return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            UserWidgetSettingProperty other = obj as UserWidgetSettingProperty;

            if (other == null)
                return false;
            
            // With both keys at 0, obj is typed object, so == compares references and new pairs
            // are equal only to themselves.
            if (object.Equals(other.Id, 0) && object.Equals(this.Id, 0))
                return (this == obj);

            return this.Id.Equals(other.Id);
        }

		public static bool operator == (UserWidgetSettingProperty x, UserWidgetSettingProperty y) {
			if (object.ReferenceEquals(x, y))
				return true;

			if ((object)x == null || (object)y == null)
				return false;

            return x.Equals(y);
        }

		public static bool operator != (UserWidgetSettingProperty x, UserWidgetSettingProperty y){
            return (!(x == y));
        }




        #endregion

        internal static IRepository<UserWidgetSettingProperty> _repo;
        /// <summary>
        /// Returns _repo when assigned; otherwise authenticates the license and resolves a
        /// repository from ObjectFactory every time.
        /// </summary>
        internal static IRepository<UserWidgetSettingProperty> GetRepo()
        {
            if(_repo != null)
                return _repo;

			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<UserWidgetSettingProperty>>();
        }

        public static UserWidgetSettingProperty Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static UserWidgetSettingProperty SingleOrDefault(Expression<Func<UserWidgetSettingProperty, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static UserWidgetSettingProperty FirstOrDefault(Expression<Func<UserWidgetSettingProperty, bool>> expression)
        {
			// Filters through the repository's Select and takes the first result, so which one
			// comes first depends on the provider's ordering.
			return GetRepo().Select(expression).FirstOrDefault();
        }

		public static bool Exists(Expression<Func<UserWidgetSettingProperty, bool>> expression)
		{
			// Runs the predicate against the queryable from All.
			return All().Any(expression);
		}

        public static IList<UserWidgetSettingProperty> Find(Expression<Func<UserWidgetSettingProperty, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

		public static IQueryable<UserWidgetSettingProperty> All()
		{
			return GetRepo().Select();
		}



        public virtual void Save()
        {
            // Hands this instance to the repository; nothing here sets a parent widget setting.
            GetRepo().Save(this);
        }

        public virtual void Delete()
        {
            GetRepo().Delete(this);
        }

        public static void Delete(Expression<Func<UserWidgetSettingProperty, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
    }
}
