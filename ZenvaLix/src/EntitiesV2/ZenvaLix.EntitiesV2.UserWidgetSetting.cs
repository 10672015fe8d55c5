/*
 * Stores a user's placement of a named widget in a section: size and grid position as strings, a
 * display name and a key/value list of extra settings. The string indexer looks a setting up by
 * key and adds an empty one when it is missing, so reading an unknown key changes the collection.
 * Equality and hashing follow UserWidgetSettingId, and persistence goes through the static helpers
 * on GetRepo.
 */
namespace ZenvaLix.EntitiesV2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.EntitiesV2;

    
    public class UserWidgetSetting : IEntity
    {
        Int32? _hashCode;

#region Constructors

		public UserWidgetSetting() 
		{
			// New settings start as a one-by-one widget at position (1, 1) with an empty property
			// collection, so the indexer works before any property is loaded.
			this.Width = "1";
			this.Height = "1";
			this.PositionX = "1";
			this.PositionY = "1";
			this.UserWidgetSettingProperties = new System.Collections.ObjectModel.Collection<UserWidgetSettingProperty>();
		}
#endregion

		public virtual UserWidgetSettingProperty this[string name]
		{
			get
			{
				// The key match is ordinal and case-sensitive; with duplicate keys the first one
				// found is returned.
				var itemProperty = UserWidgetSettingProperties.FirstOrDefault(x => x.Key == name);
				// A missing key gets a new property with an empty Value, added to the collection;
				// this["color"] on a new setting leaves one property keyed "color".
				if (itemProperty == null)
				{
					itemProperty = new UserWidgetSettingProperty();
					itemProperty.Key = name;
					itemProperty.Value = "";
			        UserWidgetSettingProperties.Add(itemProperty);
				}
				return itemProperty;
			}
		}

        public virtual User User { get; set; }

        /// <summary>
        /// Settable collection; the indexer reads and adds to whatever instance is assigned here.
        /// </summary>
        public virtual ICollection<UserWidgetSettingProperty> UserWidgetSettingProperties { get; set; }

        #region Primitive Properties
        
        public virtual Int32 UserWidgetSettingId { get; protected set; }
        
        public virtual Int32 Id
        {
            get { return UserWidgetSettingId; }
        }

        public virtual Guid Guid
        {
            get;
            set;
        } = Guid.NewGuid();

        public virtual String Section { get; set; }
        
        public virtual String WidgetName { get; set; }
        
        /// <summary>
        /// Size and position are strings that default to "1"; nothing here checks they are numeric.
        /// </summary>
        public virtual String Width { get; set; }
        
        public virtual String Height { get; set; }
        
        public virtual String PositionX { get; set; }
        
        public virtual String PositionY { get; set; }
        
        public virtual String DisplayName { get; set; }

        /// <summary>
        /// The cached hash keeps the value from the first call, even if the key is assigned later.
        /// </summary>
        public override int GetHashCode()
        {
            if (!_hashCode.HasValue) {
			    _hashCode = Id.GetHashCode();
		    }
		    return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            UserWidgetSetting other = obj as UserWidgetSetting;

            if (other == null)
                return false;
            
            // Two unsaved settings both have key 0; == on object operands then compares
            // references.
            if (object.Equals(other.Id, 0) && object.Equals(this.Id, 0))
                return (this == obj);

            return this.Id.Equals(other.Id);
        }

		public static bool operator == (UserWidgetSetting x, UserWidgetSetting y) {
			if (object.ReferenceEquals(x, y))
				return true;

			if ((object)x == null || (object)y == null)
				return false;

            return x.Equals(y);
        }

		public static bool operator != (UserWidgetSetting x, UserWidgetSetting y){
            return (!(x == y));
        }




        #endregion

        internal static IRepository<UserWidgetSetting> _repo;
        /// <summary>
        /// A set _repo is returned as is; otherwise the license is authenticated and a repository
        /// resolved from ObjectFactory on each call.
        /// </summary>
        internal static IRepository<UserWidgetSetting> GetRepo()
        {
            if(_repo != null)
                return _repo;

			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<UserWidgetSetting>>();
        }

        public static UserWidgetSetting Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static UserWidgetSetting SingleOrDefault(Expression<Func<UserWidgetSetting, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static UserWidgetSetting FirstOrDefault(Expression<Func<UserWidgetSetting, bool>> expression)
        {
			return GetRepo().Select(expression).FirstOrDefault();
        }

		public static bool Exists(Expression<Func<UserWidgetSetting, bool>> expression)
		{
			// Applies the predicate to All, leaving evaluation to the repository's query provider.
			return All().Any(expression);
		}

        public static IList<UserWidgetSetting> Find(Expression<Func<UserWidgetSetting, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

		public static IQueryable<UserWidgetSetting> All()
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

        public static void Delete(Expression<Func<UserWidgetSetting, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
    }
}
