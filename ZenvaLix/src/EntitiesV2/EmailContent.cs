using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure;
using System.Linq.Expressions;
// BaseClass template, write your own methods in the Data entity.
namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// E-mail subject and content id for one culture, linked to a profile and e-mail type.
    /// </summary>
    public class EmailContent : IEntity
    {
        /// <summary>
        /// Computed once; hashing before save keeps the Id 0 hash after the save.
        /// </summary>
        private int? _hashCode;

		internal static IRepository<EmailContent> _repo;

        public virtual int Id { get { return EmailContentId;} }
		public override int GetHashCode()
		{
			if (!_hashCode.HasValue)
		    {
		        _hashCode = Id.GetHashCode();
		    }
		    return _hashCode.Value;
		}
		public override bool Equals(object obj)
        {
            var val = obj as EmailContent;
            if (val == null) { return false; }

            // Id 0 means the content is not yet saved.
            bool thisIsNew = Object.Equals(val.Id, default(Int32));
            bool valIsNew = Object.Equals(Id, default(Int32));

            // Unsaved contents are equal only by reference.
            if (thisIsNew && valIsNew) { return ((object)this) == obj; }
            // Saved contents are equal when their Ids match, whatever their subject or culture.
            return Id.Equals(val.Id);
        }
        public static bool operator ==(EmailContent x, EmailContent y)
        {
            if (ReferenceEquals(x, y)) { return true; }
            if(((object)x == null) || ((object)y == null))
                return false;
            return x.Equals(y);
        }

        public static bool operator !=(EmailContent x, EmailContent y)
       {
           return !(x == y);
       }

		
        					public virtual int EmailContentId { get; protected set; }
		
		
        					public virtual string CultureCode { get; set; }
		
		
        					public virtual string Subject { get; set; }
		
		
        					public virtual string ContentId { get; set; }



        /// <summary>
        /// Licence check and resolve happen only while no repository is assigned to _repo.
        /// </summary>
        internal static IRepository<EmailContent> GetRepo()
        {
            if (_repo != null)
                return _repo;

            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();

            return ObjectFactory.Instance.Resolve<IRepository<EmailContent>>();

        }

		public static EmailContent Get(object id)
		{
			return ((IRepository<EmailContent>)GetRepo()).Get(id);
		}
		/// <summary>
		/// Returns the first EmailContent. If there is more than one element with the expression will an exception be thrown.
        /// <example>
        ///    myEntities = Uc_EmailContent.Where(e => e.Name == "foo")
        /// </example>
		/// </summary>
		/// <returns>If nothing can be found in the database will null be returned.</returns>
		public static EmailContent SingleOrDefault(Expression<Func<EmailContent, bool>> expression)
		{
			// Throws when more than one content matches the expression.
			return GetRepo().SingleOrDefault(expression);
		}
		/// <summary>
        /// Returns the first EmailContent. If there are several instances will <c>First</c> return the first instance.
        /// <example>
        ///    myEntities = Uc_EmailContent.Where(e => e.Name == "foo")
        /// </example>        
		/// </summary>
		/// <returns>If nothing can be found in the database will null be returned.</returns>
		public static EmailContent FirstOrDefault(Expression<Func<EmailContent, bool>> expression)
		{
			// First match of the query, or null when none.
			return GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<EmailContent, bool>> expression)
		{
		    // Goes through All, so the licence check runs here too.
		    return All().Any(expression);
		}
		public static IList<EmailContent> Find(Expression<Func<EmailContent, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}
		public static IQueryable<EmailContent> All() 
		{
			return GetRepo().Select();
		}

		public virtual void Save()
		{ 
			((IRepository<EmailContent>)GetRepo()).Save(this);
		}
		public virtual void Delete()
		{
			((IRepository<EmailContent>)GetRepo()).Delete(this);
		}
        public static void Delete(Expression<Func<EmailContent, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

        
        /// <summary>
        /// Many-to-one relationship.        
        /// </summary>
		public virtual EmailProfile EmailProfile {get; set;}

        
        /// <summary>
        /// Many-to-one relationship.        
        /// </summary>
		public virtual EmailType EmailType {get; set;}

        public virtual Guid Guid { get; set; } = Guid.NewGuid();

    }

}
