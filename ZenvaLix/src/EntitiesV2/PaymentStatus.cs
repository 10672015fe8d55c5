using System;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using System.Linq;
using System.Collections.Generic;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2{
  public class PaymentStatus : IEntity
	{
		public virtual int Id {
			get { return PaymentStatusId; }
		}
		private int? _hashCode;
    
		/// <summary>
		/// Generate hashCode for <c>Id</c>.
		/// </summary>
		/// <returns>
		/// A integer with hashcode for the <c>Id</c>.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash is cached on first call and never recomputed, so an entity hashed while its
			// Id is still 0 keeps the hash of 0 after it is saved and gets a real Id.
			if (_hashCode.HasValue)
				return _hashCode.Value;

			_hashCode = Id.GetHashCode();
			return _hashCode.Value;
		}

		/// <summary>
		/// Determines whether the supplied object is equal to the
		/// current one.
		/// </summary>
		/// <param name="obj">
		/// A <see cref="System.Object"/> to compare with.
		/// </param>
		/// <returns>
		/// A <see cref="System.Boolean"/>.
		/// </returns>
		public override bool Equals(object obj)
		{
			var compareTo = obj as PaymentStatus;

			if (ReferenceEquals(compareTo, null))
				return false;

			// Two unsaved instances (both Id 0) are equal only when they are the same object;
			// otherwise any two new records would compare equal.
			var compareToHasDefaultId = object.Equals(compareTo.Id, default(int));
			var currentHasDefaultId = object.Equals(Id, default(int));
			if (compareToHasDefaultId && currentHasDefaultId)
				return ReferenceEquals(this, obj);

			return Id.Equals(compareTo.Id);
		}


		/// <summary>
		/// Checks equality between two objects.
		/// </summary>
		/// <param name="x">First object.</param>
		/// <param name="y">Second object.</param>
		/// <returns>
		/// A <see cref="System.Boolean"/>
		/// </returns>
		public static bool operator ==(PaymentStatus x, PaymentStatus y)
		{
			// Calls the static object.Equals, which handles nulls before reaching the override, so
			// two null operands compare equal.
			return Equals(x, y);
		}

		/// <summary>
		/// Checks if two objects are inequal.
		/// </summary>
		/// <param name="x">Frist object</param>
		/// <param name="y">Second object</param>
		/// <returns>
		/// A <see cref="System.Boolean"/>.
		/// </returns>
		public static bool operator !=(PaymentStatus x, PaymentStatus y)
		{
			return !(x == y);
		}
		
		/// <summary>
		/// Protected setter: the Id comes from the persistence layer, not from callers.
		/// </summary>
		public virtual int PaymentStatusId { get; protected set; }
		
		public virtual string Name { get; set; }


		internal static IRepository<PaymentStatus> _repo;
		#region repository

		// returns the repository
		internal static IRepository<PaymentStatus> GetRepo() {
		    // A repository assigned to _repo skips the licence check and the container lookup
		    // entirely.
		    if (_repo != null) {
                return _repo;
            }

            // Every call without _repo checks the licence and resolves a repository again; nothing
            // is cached here.
            LicensingService.AuthenticateLicense();

            return ObjectFactory.Instance.Resolve<IRepository<PaymentStatus>>();
		}

		// gets an instance by id
		public static PaymentStatus Get(object id) {
			return GetRepo().Get(id);
		}

		// gets an instance by a filter expression
		public static PaymentStatus SingleOrDefault(Expression<Func<PaymentStatus, bool>> expression) {
			return GetRepo().SingleOrDefault(expression);
		}

		// gets an instance by a filter expression
		public static PaymentStatus FirstOrDefault(Expression<Func<PaymentStatus, bool>> expression) {
			return GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<PaymentStatus, bool>> expression)
		{
			// Goes through All(), so this also checks the licence and builds a query over every
			// record.
			return All().Any(expression);
		}

		// gets a list by a filter expression
		public static IList<PaymentStatus> Find(Expression<Func<PaymentStatus, bool>> expression) {
			return GetRepo().Select(expression).ToList();
		}

		// gets all instances of PaymentStatus
		public static IQueryable<PaymentStatus> All() {
			return GetRepo().Select();
		}

		// saves the current instance
		public virtual void Save() {
			GetRepo().Save(this);
		}

		// deletes the current instance
		public virtual void Delete() {
			GetRepo().Delete(this);
		}

		// deletes any instance that matches the filter expression
		public static void Delete(Expression<Func<PaymentStatus, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}
		#endregion
		/// <summary>
		/// A fresh Guid is made for each new instance; loading a stored record overwrites it with
		/// the stored value.
		/// </summary>
		public virtual System.Guid Guid { get; set; } = Guid.NewGuid(); 
  }
}
