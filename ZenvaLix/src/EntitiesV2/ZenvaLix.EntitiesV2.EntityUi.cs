/*
 * Holds a UI registration for an entity type: a type name, a virtual path to its UI, a sort order
 * and per-culture descriptions. GetDescription resolves a description through a fallback chain of
 * exact culture, longest matching prefix, then the default culture, and finally builds an unsaved
 * blank one. Equality and hashing follow EntityUiId, and the static helpers read and write through
 * the repository returned by GetRepo.
 */
namespace ZenvaLix.EntitiesV2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Globalization;
    using ZenvaLix.EntitiesV2;

    
    public class EntityUi : IEntity
    {
        Int32? _hashCode;
        /// <summary>
        /// Initialised empty so GetDescription can run on a new instance before any description is
        /// loaded.
        /// </summary>
        private ICollection<EntityUiDescription> _entityUiDescriptions = new List<EntityUiDescription>();

        #region Constructors
        public EntityUi()
        {
                    
        }
        #endregion





		public virtual ICollection<EntityUiDescription> EntityUiDescriptions { 
			get { return _entityUiDescriptions; } //Not a good idea to hand out collections to independent parties
			protected set{ _entityUiDescriptions = value; }
		}

        /// <summary>
        /// Will try to get a description with the given cultureCode. If none exists, it will try to
        /// get the description of the culture's language, then the default culture description. If none exists,
        /// it will get a new, empty EntityUiDescription for the given cultureCode.
        /// </summary>
        public virtual EntityUiDescription GetDescription(string cultureCode)
        {
            // The exact match ignores case; SingleOrDefault throws if more than one stored
            // description matches.
            var currentDescription = EntityUiDescriptions.SingleOrDefault(x => string.Compare(x.CultureCode, cultureCode, true) == 0);

            if (currentDescription != null)
                return currentDescription;

            // check language
            currentDescription = EntityUiDescriptions.Where(x => cultureCode.StartsWith(x.CultureCode)).OrderByDescending(x => x.CultureCode.Length).FirstOrDefault();
			// The step above compares case-sensitively with StartsWith and keeps the longest
			// stored code that begins cultureCode; for "en-GB" with stored "en" and "fr", the "en"
			// description is returned.
			if (currentDescription != null)
				return currentDescription;

			// Reached only when no exact or prefix match exists; the default culture's Name is
			// compared ignoring case, and more than one match makes SingleOrDefault throw.
			var defaultCultureCode = new Globalization().DefaultCulture;
			currentDescription = EntityUiDescriptions.SingleOrDefault(x => string.Compare(x.CultureCode, defaultCultureCode.Name, true) == 0);

	        if (currentDescription != null)
		        return currentDescription;

	        // The blank description is not added to EntityUiDescriptions, so a caller has to
	        // attach it to keep it.
	        return GetNewDescription(cultureCode);
        }

		private EntityUiDescription GetNewDescription(string cultureCode)
		{
			// Points back to this EntityUi and carries the requested code, not the default
			// culture's, with an empty DisplayName.
			var entityUiDescription = new EntityUiDescription
			{
				EntityUi = this,
				CultureCode = cultureCode,
				DisplayName = ""
			};
			return entityUiDescription;
		}

        #region Primitive Properties
        
        public virtual Int32 EntityUiId { get; protected set; }
        
        public virtual Int32 Id
        {
            get { return EntityUiId; }
        }

        public virtual Guid Guid
        {
            get;
            set;
        } = Guid.NewGuid();

        public virtual String Type { get; set; }
        
        public virtual String VirtualPathUi { get; set; }
        
        public virtual Int32 SortOrder { get; set; }

        /// <summary>
        /// The first hash computed is cached, so a value taken before EntityUiId is assigned stays
        /// in use.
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
            EntityUi other = obj as EntityUi;

            if (other == null)
                return false;
            
            // Unsaved instances both have key 0; obj is typed object, so == falls back to
            // reference comparison.
            if (object.Equals(other.Id, 0) && object.Equals(this.Id, 0))
                return (this == obj);

            return this.Id.Equals(other.Id);
        }

		public static bool operator == (EntityUi x, EntityUi y) {
			if (object.ReferenceEquals(x, y))
				return true;

			if ((object)x == null || (object)y == null)
				return false;

            return x.Equals(y);
        }

		public static bool operator != (EntityUi x, EntityUi y){
            return (!(x == y));
        }




        #endregion

        internal static IRepository<EntityUi> _repo;
        /// <summary>
        /// Returns _repo if assigned; otherwise authenticates the license and resolves a repository
        /// from ObjectFactory, repeating both on each call.
        /// </summary>
        internal static IRepository<EntityUi> GetRepo()
        {
            if(_repo != null)
                return _repo;

			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<EntityUi>>();
        }

        public static EntityUi Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static EntityUi SingleOrDefault(Expression<Func<EntityUi, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static EntityUi FirstOrDefault(Expression<Func<EntityUi, bool>> expression)
        {
			return GetRepo().Select(expression).FirstOrDefault();
        }

		public static bool Exists(Expression<Func<EntityUi, bool>> expression)
		{
			// Evaluates the predicate against the full queryable from All.
			return All().Any(expression);
		}

        public static IList<EntityUi> Find(Expression<Func<EntityUi, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

		public static IQueryable<EntityUi> All()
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

        public static void Delete(Expression<Func<EntityUi, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
    }
}
