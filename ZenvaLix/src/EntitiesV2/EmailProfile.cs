/*
 * EmailProfile is a persisted, soft-deletable entity that groups email content by culture and
 * email type, and account information by email type. Static helpers resolve a repository through
 * GetRepo and delegate to it, and equality follows EmailProfileId. Both child collections have
 * protected setters. Outside code therefore adds children through AddEmailContent and
 * AddEmailProfileInformation, which also point each child back at this profile. The typed
 * GetContent looks up content in memory and returns an unsaved blank when nothing matches.
 */
namespace ZenvaLix.EntitiesV2{
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Collections.Generic;
    
    
    public class EmailProfile : ISoftDeletableEntity, IAuditCreatedEntity, IAuditModifiedEntity, INamedEntity
    {
		
		private ICollection<EmailContent> _emailContents = new List<EmailContent>();
		private ICollection<EmailProfileInformation> _emailProfileInformations = new List<EmailProfileInformation>();

		
		#region Unused

        public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();

        #endregion

        #region IEntity
        public virtual int Id { get { return EmailProfileId; } }

        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
                _hashCode = Id.GetHashCode();
            }
            return _hashCode.Value;
        } private int? _hashCode;

        public override bool Equals(object obj)
        {
            var other = obj as EmailProfile;

            if (other == null) return false;

            // Both Ids being 0 means both profiles are unsaved, so only the same object counts as
            // equal.
            var idsAreNotSet = object.Equals(other.Id, 0) && object.Equals(this.Id, 0);
            
            if(idsAreNotSet)
            {
                return object.ReferenceEquals(this, obj);
            }

            return this.Id.Equals(other.Id);
        }

        public static bool operator ==(EmailProfile x, EmailProfile y)
        {
            if (object.ReferenceEquals(x, y))
                return true;

            if (((object)x == null) || ((object)y == null))
                return false;

            return x.Equals(y);
        }

        public static bool operator !=(EmailProfile x, EmailProfile y)
        {
            return !(x == y);
        }
        #endregion

        
        #region EntitiesCollumns
        
        public virtual int EmailProfileId { get; protected set; }
        public virtual string Name { get; set; }
        public virtual System.DateTime ModifiedOn { get; set; }
        public virtual string ModifiedBy { get; set; }
        public virtual System.DateTime CreatedOn { get; set; }
        public virtual string CreatedBy { get; set; }
        public virtual bool Deleted { get; set; }

        #endregion

        #region Repo
        internal static ISoftDeletableRepository<EmailProfile> _repo;

        /// <summary>
        /// A preset _repo skips both the license check and the resolve.
        /// </summary>
        internal static ISoftDeletableRepository<EmailProfile> GetRepo(){
            if(_repo != null)
                return _repo;
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            var repo =  ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ISoftDeletableRepository<EmailProfile>>();
            return repo;
        }

        #endregion

        #region Methods
        #region Get

        public static EmailProfile Get(object id){
            var repo = GetRepo();
            return repo.Get(id);
        }

        #endregion

        #region Get - FilterExpression

        public static EmailProfile SingleOrDefault(Expression<Func<EmailProfile, bool>> expression){
            var repo = GetRepo();
            return repo.SingleOrDefault(expression);
        }

        public static EmailProfile FirstOrDefault(Expression<Func<EmailProfile, bool>> expression){
            var repo = GetRepo();
            // The flag is reset to false right after the first match is read.
            repo.IncludeAll =  true;
            var entity = repo.Select(expression).FirstOrDefault();
                repo.IncludeAll =  false;
                return entity;
        }

        public static bool Exists(Expression<Func<EmailProfile, bool>> expression){
            return All().Any(expression);
        }


        #endregion

        #region Find

        public static IList<EmailProfile> Find(System.Linq.Expressions.Expression<System.Func<EmailProfile, bool>> expression){
            var repo = GetRepo();

            
            return repo.Select(expression).ToList();
        }

        #endregion


        #region All
        public static IQueryable<EmailProfile> All()
        {
            var repo = GetRepo();
            return repo.Select();
        }
        #endregion

        #region Save
        public virtual void Save(){
                GetRepo().Save(this);
        }
        #endregion
        #region Delete
        public virtual void Delete(){
            GetRepo().Delete(this);
        }
        public static void Delete(System.Linq.Expressions.Expression<System.Func<EmailProfile, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
        #endregion

        public virtual EmailContent GetContent(EmailType emailType, string cultureCode) {
          // The culture is matched without regard to case. SingleOrDefault throws
          // InvalidOperationException if two contents share the same culture and type.
          var content = EmailContents.SingleOrDefault(x => string.Compare(x.CultureCode, cultureCode, true) == 0 && x.EmailType == emailType);
          // When nothing matches, a new EmailContent is returned that already points to this
          // profile. It is not added to EmailContents and is not saved.
          return content ?? GetNewContent(cultureCode, emailType);
        }

        public virtual EmailProfileInformation GetProfileInformation(EmailType type) {
          // This queries through the static EmailProfileInformation.Find using this profile's
          // EmailProfileId, rather than reading the in-memory EmailProfileInformations collection.
          // For an unsaved profile, the id compared is 0. The first match is returned, or null if
          // there is none.
          return EmailProfileInformation.Find(x => x.EmailProfile.EmailProfileId == EmailProfileId && x.EmailType == type).FirstOrDefault();
        }

        public virtual EmailContent GetContent(string emailTypeName, string cultureCode) {
          // Unlike the EmailType overload, this returns null when nothing matches. The type is
          // matched by its Name with case-sensitive string equality, while the culture still
          // ignores case. A content with a null EmailType makes this throw.
          return EmailContents.SingleOrDefault(x => string.Compare(x.CultureCode, cultureCode, true) == 0 && x.EmailType.Name == emailTypeName);
        }

        private EmailContent GetNewContent(string cultureCode, EmailType emailType) {
          return new EmailContent {CultureCode = cultureCode, EmailProfile = this, EmailType = emailType};
        }

        #region Navigation properties / Associations

        /// <summary>
		/// email content for several languages and email types
		/// </summary>
        public virtual System.Collections.Generic.ICollection<EmailContent> EmailContents { get { return this._emailContents; } protected set { this._emailContents = value; } }
		/// <summary>
        /// email account information specific to each email type
		/// </summary>
        public virtual System.Collections.Generic.ICollection<EmailProfileInformation> EmailProfileInformations { get { return this._emailProfileInformations; } protected set { this._emailProfileInformations = value; } }

		public virtual void AddEmailContent(EmailContent emailContent)
		{
			// There is no check for existing content with the same culture and type, and such a
			// duplicate would make the typed GetContent throw.
			emailContent.EmailProfile = this;
			this.EmailContents.Add(emailContent);
		}
		public virtual void AddEmailProfileInformation(EmailProfileInformation profileInformation)
		{
			profileInformation.EmailProfile = this;
			// The back reference is set here, and no duplicate check is made.
			this.EmailProfileInformations.Add(profileInformation);
		}
        #endregion
        #endregion
    }
}
