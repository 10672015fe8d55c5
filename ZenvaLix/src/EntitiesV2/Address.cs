using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure;
using System.Linq.Expressions;
// BaseClass template, write your own methods in the Data entity.
namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Address entity, equal by AddressId once saved and by reference while unsaved.
    /// </summary>
    public class Address : IEntity, IAddress
    {
        /// <summary>
        /// Cached after the first call; an address hashed before saving keeps the Id 0 hash
        /// afterwards.
        /// </summary>
        private int? _hashCode;

		internal static IRepository<Address> _repo;

        public virtual int Id { get { return AddressId;} }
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
            var val = obj as Address;
            if (val == null) { return false; }

            // Id 0 means the address has not been saved yet.
            bool thisIsNew = Object.Equals(val.Id, default(Int32));
            bool valIsNew = Object.Equals(Id, default(Int32));

            // Both unsaved: equal only when they are the same object.
            if (thisIsNew && valIsNew) { return ((object)this) == obj; }
            // Once either side has an Id, only the Ids are compared, not the field values.
            return Id.Equals(val.Id);
        }
        public static bool operator ==(Address x, Address y)
        {
            // Covers the same reference and both null.
            if (ReferenceEquals(x, y)) { return true; }
            if(((object)x == null) || ((object)y == null))
                return false;
            return x.Equals(y);
        }

        public static bool operator !=(Address x, Address y)
       {
           return !(x == y);
       }

		
        					public virtual int AddressId { get; protected set; }
		
		
        					public virtual string Line1 { get; set; }
		
		
        					public virtual string Line2 { get; set; }
		
		
        					public virtual string PostalCode { get; set; }
		
		
        					public virtual string City { get; set; }
		
		
        					public virtual string State { get; set; }
		
		
        					public virtual string Attention { get; set; }
		
		
        					public virtual string CompanyName { get; set; }
		
		
        					public virtual string AddressName { get; set; }
		
		
        					public virtual string FirstName { get; set; }
		
		
        					public virtual string LastName { get; set; }
		
		
        					public virtual string EmailAddress { get; set; }
		
		
        					public virtual string PhoneNumber { get; set; }
		
		
        					public virtual string MobilePhoneNumber { get; set; }



        /// <summary>
        /// Checks the licence before first data access unless a repository is assigned to _repo.
        /// </summary>
        internal static IRepository<Address> GetRepo()
        {
            if (_repo != null)
                return _repo;

            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();

            return ObjectFactory.Instance.Resolve<IRepository<Address>>();

        }

		public static Address Get(object id)
		{
			return ((IRepository<Address>)GetRepo()).Get(id);
		}
		/// <summary>
		/// Returns the first Address. If there is more than one element with the expression will an exception be thrown.
        /// <example>
        ///    myEntities = Uc_Address.Where(e => e.Name == "foo")
        /// </example>
		/// </summary>
		/// <returns>If nothing can be found in the database will null be returned.</returns>
		public static Address SingleOrDefault(Expression<Func<Address, bool>> expression)
		{
			// Throws when more than one address matches, returns null when none does.
			return GetRepo().SingleOrDefault(expression);
		}
		/// <summary>
        /// Returns the first Address. If there are several instances will <c>First</c> return the first instance.
        /// <example>
        ///    myEntities = Uc_Address.Where(e => e.Name == "foo")
        /// </example>        
		/// </summary>
		/// <returns>If nothing can be found in the database will null be returned.</returns>
		public static Address FirstOrDefault(Expression<Func<Address, bool>> expression)
		{
			// With several matches the first returned by the query is taken.
			return GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<Address, bool>> expression)
		{
		    return All().Any(expression);
		}
		public static IList<Address> Find(Expression<Func<Address, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}
		public static IQueryable<Address> All() 
		{
			return GetRepo().Select();
		}

		public virtual void Save()
		{ 
			((IRepository<Address>)GetRepo()).Save(this);
		}
		public virtual void Delete()
		{
			((IRepository<Address>)GetRepo()).Delete(this);
		}
        public static void Delete(Expression<Func<Address, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

        
        /// <summary>
        /// Many-to-one relationship.        
        /// </summary>
		public virtual Country Country {get; set;}

        
        /// <summary>
        /// Many-to-one relationship.        
        /// </summary>
		public virtual Customer Customer {get; set;}

        
        /// <summary>
        /// Many-to-one relationship.        
        /// </summary>
		public virtual PurchaseOrder PurchaseOrder {get; set;}


        /// <summary>
        /// Readonly alias of AddressName
        /// </summary>
        public virtual string Name { get { return AddressName; } }

        /// <summary>
        /// Fresh Guid for every new instance.
        /// </summary>
        public virtual Guid Guid { get; set; } = Guid.NewGuid();

    }

}
