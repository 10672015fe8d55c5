/*
 * Soft-deletable, audited email type with a Name, a Description and a list of EmailParameter
 * entries. Equality is by database id, unsaved instances with id 0 are equal only to themselves,
 * and the hash code is kept from its first use. All data access goes through GetRepo, which
 * returns the assigned _repo or else checks the licence and resolves an ISoftDeletableRepository
 * from ObjectFactory. FirstOrDefault switches the repository's IncludeAll flag on for its one
 * query, while the other lookups leave the flag as it is. EmailProfile matches its content and
 * account rows against instances of this type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;


namespace ZenvaLix.EntitiesV2
{
    public partial class EmailType  : ISoftDeletableEntity, IEntity, IAuditCreatedEntity, IAuditModifiedEntity, INamedEntity
    {
	
	
        #region HashCode and Equals
        /// <summary>
        /// The hash is cached on first use, so an instance hashed before save keeps the hash of Id
        /// 0.
        /// </summary>
        private int? _hashCode;
        public virtual int Id
        {
            get
            {
                // Id reads EmailTypeId, which starts at 0 because its setter is protected.
                return EmailTypeId;
            }
        }
        
        public override int GetHashCode() 
        {
			if (_hashCode == null)
            {
                _hashCode = Id.GetHashCode();
            }

            // The cast cannot fail, because the branch above fills _hashCode whenever it was null.
            return (int)_hashCode;
        }

        public override bool Equals(object obj)
        {
            EmailType other = obj as EmailType;

            if (other == null)
                return false;

            // Two unsaved instances are equal only when they are the same reference.
            if (object.Equals(other.Id, default(int)) && object.Equals(this.Id, default(int)))
                return object.ReferenceEquals(this, obj);

            // Once either id is set, only ids are compared, so two separately loaded objects with
            // id 3 are equal.
            return this.Id.Equals(other.Id);
        }

        public static bool operator ==(EmailType x, EmailType y)
        {
            if (object.ReferenceEquals(x, y))
                return true;

            // ReferenceEquals avoids calling this operator again while testing for null.
            if (object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null))
                return false;

            return x.Equals(y);
        }

        public static bool operator !=(EmailType x, EmailType y)
        {
            return !(x == y);
        }
		#endregion
		
        
        
        /// <summary>
        /// Only this class or a subclass can assign the key, so new instances hold 0.
        /// </summary>
        virtual public int EmailTypeId
        {
            get;
            protected set;
        }

        virtual public string Name
        {
            get;
            set;
        }

        virtual public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Each instance gets its own random Guid at construction, and equality ignores it.
        /// </summary>
        virtual public Guid Guid
        {
            get;
            set;
        } = Guid.NewGuid();

        virtual public DateTime CreatedOn
        {
            get;
            set;
        }
        
        virtual public string CreatedBy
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

        /// <summary>
        /// Deleted is the soft-delete flag the ISoftDeletableEntity contract asks for, and nothing
        /// in this class sets it.
        /// </summary>
        virtual public bool Deleted
        {
            get;
            set;
        }
        	
        #region Repository Requirements
        internal static ISoftDeletableRepository<EmailType> _repo;

        /// <summary>
        /// The license is checked on every resolve unless _repo is assigned.
        /// </summary>
        internal static ISoftDeletableRepository<EmailType> GetRepo()
        {
            if (_repo != null)
                return _repo;

            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<EmailType>>();
        }

        public static EmailType Get(object id)
        {
            // Get does not touch IncludeAll, so it runs with whatever value the repository
            // currently holds.
            return GetRepo().Get(id);
        }

        public static EmailType SingleOrDefault(Expression<Func<EmailType, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static EmailType FirstOrDefault(Expression<Func<EmailType, bool>> expression)
        {
            var repo = GetRepo();
            // IncludeAll is switched off again afterwards, but not if the query throws.
            repo.IncludeAll = true;
            var foundEmailType = repo.Select(expression).FirstOrDefault();
            // The flag is reset to false rather than to its earlier value, so a caller that had
            // set IncludeAll to true finds it false afterwards.
            repo.IncludeAll = false;
            return foundEmailType;
        }
        
        /// <summary>
        /// This goes through All(), which uses the repository's default filter, unlike
        /// FirstOrDefault.
        /// </summary>
        public static bool Exists(Expression<Func<EmailType, bool>> expression)
        {
            return All().Any(expression);
        }

        public static IList<EmailType> Find(Expression<Func<EmailType, bool>> expression)
        {
            // ToList runs the query at once and returns a materialised list.
            return GetRepo().Select(expression).ToList();
        }
		
        public static IQueryable<EmailType> All()
        {
            // The returned IQueryable is deferred and runs only when enumerated.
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
		
        public static void Delete(Expression<Func<EmailType, bool>> expression)
        {
            // The soft-deletable repository's DeleteMany decides whether matching rows are removed
            // or only flagged.
            GetRepo().DeleteMany(expression);
        }
		#endregion
		
        
        
		/// <summary>
		/// The setter is protected, so callers change the contents of the list rather than replace
		/// it.
		/// </summary>
		public virtual ICollection<EmailParameter> EmailParameters   
        {
            get;
            protected set;
        } = new System.Collections.Generic.List<EmailParameter>();
		

        /// <summary>
        /// Only the initializers run here, so EmailParameters starts as an empty List and Guid gets
        /// a new value.
        /// </summary>
        public EmailType()
        {
		}
    }
}
