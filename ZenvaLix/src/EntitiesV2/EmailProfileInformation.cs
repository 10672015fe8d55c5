/*
 * Persisted row that holds the sender name and sender address for one EmailProfile and EmailType
 * pair, plus copy and blind-copy addresses. Identity follows the database id: rows with id 0 are
 * equal only to themselves, saved rows are equal when their ids match, and the hash code is kept
 * from its first call. Static helpers and the instance Save and Delete all reach the store through
 * GetRepo. GetRepo returns the assigned _repo, or else checks the licence and resolves a
 * repository from ObjectFactory. EmailProfile.GetProfileInformation looks rows up through Find.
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
    public partial class EmailProfileInformation  : IEntity
    {
	
	
        #region HashCode and Equals
        /// <summary>
        /// The hash is cached on first call, so it stays stable for set membership across saving.
        /// </summary>
        private int? _hashCode;
        public virtual int Id
        {
            get
            {
                // Id mirrors EmailProfileInformationId, which stays 0 until its protected setter
                // is used.
                return EmailProfileInformationId;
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
            EmailProfileInformation other = obj as EmailProfileInformation;

            if (other == null)
                return false;

            // Unsaved instances, with Id 0, are equal only to themselves.
            if (object.Equals(other.Id, default(int)) && object.Equals(this.Id, default(int)))
                return object.ReferenceEquals(this, obj);

            // For example, ids 7 and 7 are equal, while ids 0 and 7 reach this line and compare
            // unequal.
            return this.Id.Equals(other.Id);
        }

        public static bool operator ==(EmailProfileInformation x, EmailProfileInformation y)
        {
            if (object.ReferenceEquals(x, y))
                return true;

            // ReferenceEquals is used instead of == so these checks do not re-enter this operator.
            if (object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null))
                return false;

            return x.Equals(y);
        }

        public static bool operator !=(EmailProfileInformation x, EmailProfileInformation y)
        {
            return !(x == y);
        }
		#endregion
		
        
        
        /// <summary>
        /// Only this class or a subclass can assign the key, so new rows start with id 0.
        /// </summary>
        virtual public int EmailProfileInformationId
        {
            get;
            protected set;
        }

        virtual public string FromName
        {
            get;
            set;
        }

        virtual public string FromAddress
        {
            get;
            set;
        }

        virtual public string CcAddress
        {
            get;
            set;
        }

        virtual public string BccAddress
        {
            get;
            set;
        }

        /// <summary>
        /// A new random Guid is made per instance, and neither Equals nor GetHashCode uses it.
        /// </summary>
        virtual public Guid Guid
        {
            get;
            set;
        } = Guid.NewGuid();
        	
        #region Repository Requirements
        internal static IRepository<EmailProfileInformation> _repo;

        /// <summary>
        /// An assigned _repo bypasses both the container and the license check.
        /// </summary>
        internal static IRepository<EmailProfileInformation> GetRepo()
        {
            if (_repo != null)
                return _repo;

            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<EmailProfileInformation>>();
        }

        public static EmailProfileInformation Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static EmailProfileInformation SingleOrDefault(Expression<Func<EmailProfileInformation, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        /// <summary>
        /// This uses the plain repository without an IncludeAll switch, since this entity is not
        /// soft-deletable.
        /// </summary>
        public static EmailProfileInformation FirstOrDefault(Expression<Func<EmailProfileInformation, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
        }
        
        public static bool Exists(Expression<Func<EmailProfileInformation, bool>> expression)
        {
            // The filter runs as Any over All(), so nothing is loaded beyond what the repository
            // needs to answer the query.
            return All().Any(expression);
        }

        public static IList<EmailProfileInformation> Find(Expression<Func<EmailProfileInformation, bool>> expression)
        {
            // ToList loads every match. For EmailProfile.GetProfileInformation, this means all
            // rows for the profile and type are fetched before FirstOrDefault picks one.
            return GetRepo().Select(expression).ToList();
        }
		
        public static IQueryable<EmailProfileInformation> All()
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
		
        public static void Delete(Expression<Func<EmailProfileInformation, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
		#endregion
		
        
        
		        /// <summary>
		        /// This row links an EmailProfile to an EmailType and holds the sender and copy
		        /// addresses for that pair.
		        /// </summary>
		        virtual public EmailProfile EmailProfile { get; set;}
		        /// <summary>
		        /// Both navigation properties start null. EmailProfile.AddEmailProfileInformation
		        /// sets EmailProfile, while EmailType must be assigned by the caller.
		        /// </summary>
		        virtual public EmailType EmailType { get; set;}
			

        /// <summary>
        /// Only the Guid initializer gives a value; every other member keeps its default.
        /// </summary>
        public EmailProfileInformation()
        {
		}
    }
}
