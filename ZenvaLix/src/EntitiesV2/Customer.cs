using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Customer entity whose identity is CustomerId. It is not soft-deletable, so it uses the plain
    /// repository.
    /// </summary>
    public class Customer : IEntity
    {
		/// <summary>
		/// The hash is fixed at first use. An instance that is unsaved when first hashed keeps 0
		/// after it gets an id.
		/// </summary>
		int? _hashCode = null;

		#region collections

        private IList<Address> _addresses = new List<Address>();
        #endregion

		public virtual int Id
		{
			get { return CustomerId; }
		}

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
			var refObject = obj as Customer;

			if (refObject == null)
				return false;

			// Two unsaved customers (id 0) are equal only by reference.
			bool refEqualsToZero = object.Equals(refObject.Id, 0);
			bool idEqualsToZero = object.Equals(Id, 0);

			if (refEqualsToZero && idEqualsToZero)
				return (this == obj);

			return Id.Equals(refObject.Id);
		}

		public static bool operator ==(Customer x, Customer y)
		{
			if (ReferenceEquals(x, y))
				return true;

			if ((object)x == null || (object)y == null)
				return false;

			return x.Equals(y);
		}

		public static bool operator !=(Customer x, Customer y)
		{
			return !(x == y);
		}
		/// <summary>
		/// When set, this repository replaces the container lookup and the licence check.
		/// </summary>
		internal static IRepository<Customer> _repo = null;

		/// <summary>
		/// Gets the repo.
		/// </summary>
		/// <returns></returns>
		internal static IRepository<Customer> GetRepo()
		{
			if (Customer._repo != null)
				return Customer._repo;

			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<Customer>>();
		}

		/// <summary>
		/// Gets the specified id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public static Customer Get(object id)
		{
			return Customer.GetRepo().Get(id);
		}

		/// <summary>
		/// Sets a unique or null from the expression.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns></returns>
		public static Customer SingleOrDefault(Expression<Func<Customer, bool>> expression)
		{
			return Customer.GetRepo().SingleOrDefault(expression);
		}

		/// <summary>
		/// Sets the first or null from the expression.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns></returns>
		public static Customer FirstOrDefault(Expression<Func<Customer, bool>> expression)
		{
			// Unlike the soft-deletable entities, this does not toggle IncludeAll.
			return Customer.GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<Customer, bool>> expression)
		{
			return Customer.All().Any(expression);
		}

		/// <summary>
		/// Sets the repository from the expression.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns></returns>
		public static IList<Customer> Find(Expression<Func<Customer, bool>> expression)
		{
			return Customer.GetRepo().Select(expression).ToList();
		}

		/// <summary>
		/// Sets all.
		/// </summary>
		/// <returns></returns>
		public static IQueryable<Customer> All()
		{
			return Customer.GetRepo().Select();
		}

		/// <summary>
		/// Saves this instance.
		/// </summary>
		public virtual void Save()
		{
			Customer.GetRepo().Save(this);
		}

		/// <summary>
		/// Deletes this instance.
		/// </summary>
		public virtual void Delete()
		{
			Customer.GetRepo().Delete(this);
		}

		/// <summary>
		/// Performs delete many.
		/// </summary>
		/// <param name="expression">The expression.</param>
		public static void Delete(Expression<Func<Customer, bool>> expression)
		{
			Customer.GetRepo().DeleteMany(expression);
		}
		public virtual int CustomerId { get; protected set; }
		public virtual string FirstName { get; set; }
		public virtual string LastName { get; set; }
		public virtual string EmailAddress { get; set; }
		public virtual string PhoneNumber { get; set; }
		public virtual string MobilePhoneNumber { get; set; }
		public virtual string MemberId { get; set; }

		public virtual IList<Address> Addresses
		{
			get { return _addresses; }
			set { _addresses = value; }
		}

		public virtual Guid Guid { get; set; } = Guid.NewGuid();

		#region collection helpers

		/// <summary>
		/// Gets a Address by it's name from the Addresses list
		/// </summary>		
		public virtual Address GetAddress(string addressName)
		{
			// Compares names with ordinal, case-sensitive Equals. An address with a null
			// AddressName throws. Returns null when nothing matches.
			return this.Addresses.FirstOrDefault(a => a.AddressName.Equals(addressName));
		}

		#endregion

		#region business logic

		/// <summary>
		/// Performs the for member operation.
		/// </summary>
		/// <param name="memberId">The member id.</param>
		/// <returns></returns>
		public static Customer ForMember(string memberId)
		{
			// SingleOrDefault fails when more than one customer shares the member id. A null
			// memberId looks for customers without one.
			return Customer.SingleOrDefault(x => x.MemberId == memberId);
		}

		/// <summary>
		/// Copies only the contact fields, and the customer is not saved. Addresses are not copied,
		/// and orderAddress must not be null.
		/// </summary>
		public static Customer Create(OrderAddress orderAddress)
		{
			return new Customer
			       	{
						FirstName = orderAddress.FirstName,
						LastName = orderAddress.LastName,
						EmailAddress = orderAddress.EmailAddress,
						MobilePhoneNumber = orderAddress.MobilePhoneNumber,
						PhoneNumber = orderAddress.PhoneNumber
					};
		}

		/// <summary>
		/// Sets the back-reference before adding, so the address is linked to this customer when
		/// saved.
		/// </summary>
		public virtual void AddAddress(Address item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			item.Customer = this;
			Addresses.Add(item);
		}

		#endregion

    }
}
