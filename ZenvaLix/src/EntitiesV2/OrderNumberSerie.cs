/*
 * Holds an order number series record with a name, prefix, postfix, increment and current number,
 * soft-deletable through Deleted. Name reads and writes OrderNumberName. Data access goes through
 * static helpers over the repository from GetRepo. Equality and hashing rest on OrderNumberId, and
 * unsaved instances (Id 0) are equal only to themselves.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;

using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Runtime;

using ZenvaLix.Extensions;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Status;
using ZenvaLix.Marketing;
using ZenvaLix.Pipelines;
using ZenvaLix.Search;
using ZenvaLix.Search.Facets;
using ZenvaLix.Security;
using ZenvaLix.Transactions;
using ZenvaLix.Transactions.Payments;
using ZenvaLix.Transactions.Shipping;


namespace ZenvaLix.EntitiesV2
{
	[Serializable]
	public partial class OrderNumberSerie : ISoftDeletableEntity, IEntity, INamedEntity, INamed, INamedReadOnly
	{
		
		/// <summary>
		/// Cached after the first GetHashCode call and kept for the instance's lifetime, even when
		/// OrderNumberId changes on save.
		/// </summary>
		private int? _hashCode;
		internal static ISoftDeletableRepository<OrderNumberSerie> _repo;
		
		//Properties
		
		public virtual int Id
		{ 
			get { return OrderNumberId; } 
		}
		
		
		#region Operator overrides
		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			// check for existing hashcode and bobble it back    
			return _hashCode ?? (_hashCode = Id.GetHashCode()).Value;
		}
		
		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		public override bool Equals(object obj)
		{
			OrderNumberSerie compareTo = obj as OrderNumberSerie;
			
			if (compareTo == null) return false;
			
			// Example: two new series that both have Id 0 are equal only if they are the same
			// object, while Id 3 against another instance with Id 3 is equal.
			if ((compareTo.Id.Equals(default(int))) && Id.Equals(default(int))) return (ReferenceEquals(this, obj));
			
			return Id.Equals(compareTo.Id);
		}
		
		public static bool operator ==(OrderNumberSerie x, OrderNumberSerie y)
		{
			if (ReferenceEquals(x, y)) return true;
			if (((object)x == null) || ((object)y == null)) return false;
			
			return x.Equals(y);
		}

		public static bool operator !=(OrderNumberSerie x, OrderNumberSerie y)
		{
			return !(x == y);
		}
		#endregion

		[ReadOnly(true)]
		public virtual int OrderNumberId { get; protected set; }
		
		
		public virtual string OrderNumberName { get; set; }
		
		public virtual string Prefix { get; set; }
		
		public virtual string Postfix { get; set; }
		
		/// <summary>
		/// Stored only here. Nothing in this class reads Increment or CurrentNumber or builds a
		/// number from Prefix and Postfix.
		/// </summary>
		public virtual int Increment { get; set; }
		
		public virtual int CurrentNumber { get; set; }

		public virtual bool Deleted { get; set; }

		public virtual Guid Guid { get; set; } = Guid.NewGuid();

		#region Custom Code
		
		internal static ISoftDeletableRepository<OrderNumberSerie> GetRepo()
		{
			// Uses _repo when it is set. Otherwise a repository is resolved after the licensing
			// check on each call and is not kept.
			if(_repo != null)
				return _repo;
			
			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<OrderNumberSerie>>();
		}

		public static OrderNumberSerie Get(object id)
		{
			return GetRepo().Get(id);
		}

		public static OrderNumberSerie SingleOrDefault(Expression<Func<OrderNumberSerie, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}

		public static OrderNumberSerie FirstOrDefault(Expression<Func<OrderNumberSerie, bool>> expression)
		{
			var repo = GetRepo();
			// IncludeAll is on only while this query runs and is reset afterwards, so the setting
			// does not carry into later calls on the same repository.
			repo.IncludeAll = true;
			var result = repo.Select(expression).FirstOrDefault();
			repo.IncludeAll = false;
			return result;
		}

		public static bool Exists(Expression<Func<OrderNumberSerie, bool>> expression)
		{
			return All().Any(expression);
		}

		public static IList<OrderNumberSerie> Find(Expression<Func<OrderNumberSerie, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		public static IQueryable<OrderNumberSerie> All()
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
		
		public static void Delete(Expression<Func<OrderNumberSerie, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}
		#endregion

		/// <summary>
		/// Reads and writes OrderNumberName, so both names always hold the same value.
		/// </summary>
		public virtual string Name
		{
			get{return OrderNumberName;}
			set{OrderNumberName = value;}
		}
	}
}
