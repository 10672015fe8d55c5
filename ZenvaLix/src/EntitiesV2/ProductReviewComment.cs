/*
 * Holds a comment on a product review with audit timestamps, a culture code, helpful and unhelpful
 * flags and the poster's IP, linked to its ProductReview, Customer and ProductReviewStatus.
 * CreatedBy is computed from the linked customer rather than stored. New, Approve, Unapprove and
 * ReportAsAbuse each look up a status row by name and assign it. Static helpers and Save/Delete
 * route data access through the repository from GetRepo, and equality rests on
 * ProductReviewCommentId.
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
	public partial class ProductReviewComment : IAuditModifiedEntity, IEntity, IAuditCreatedEntity
	{
		
		/// <summary>
		/// Holds the first computed hash, so it stays the same after the Id is assigned on save.
		/// </summary>
		private int? _hashCode;
		internal static IRepository<ProductReviewComment> _repo;
		
		//Properties
		
		public virtual int Id
		{ 
			get { return ProductReviewCommentId; } 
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
			ProductReviewComment compareTo = obj as ProductReviewComment;
			
			if (compareTo == null) return false;
			
			// Unsaved comments (Id 0) match only the same object; otherwise the Ids decide.
			if ((compareTo.Id.Equals(default(int))) && Id.Equals(default(int))) return (ReferenceEquals(this, obj));
			
			return Id.Equals(compareTo.Id);
		}
		
		public static bool operator ==(ProductReviewComment x, ProductReviewComment y)
		{
			if (ReferenceEquals(x, y)) return true;
			if (((object)x == null) || ((object)y == null)) return false;
			
			return x.Equals(y);
		}

		public static bool operator !=(ProductReviewComment x, ProductReviewComment y)
		{
			return !(x == y);
		}
		#endregion

		[ReadOnly(true)]
		public virtual int ProductReviewCommentId { get; protected set; }
		
		
		public virtual DateTime CreatedOn { get; set; }
		
		public virtual DateTime ModifiedOn { get; set; }
		
		public virtual string ModifiedBy { get; set; }
		
		public virtual string CultureCode { get; set; }
		
		public virtual string Comment { get; set; }
		
		public virtual bool Helpful { get; set; }
		
		public virtual bool Unhelpful { get; set; }
		
		public virtual string Ip { get; set; }
		

		#region Custom Code
		internal static IRepository<ProductReviewComment> GetRepo()
		{
			// Returns _repo when it is set. Otherwise it resolves a repository after the licensing
			// check each time, without caching it.
			if(_repo != null)
				return _repo;
			
			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<ProductReviewComment>>();
		}

		public static ProductReviewComment Get(object id)
		{
			return GetRepo().Get(id);
		}

		public static ProductReviewComment SingleOrDefault(Expression<Func<ProductReviewComment, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}

		public static ProductReviewComment FirstOrDefault(Expression<Func<ProductReviewComment, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<ProductReviewComment, bool>> expression)
		{
			return All().Any(expression);
		}

		public static IList<ProductReviewComment> Find(Expression<Func<ProductReviewComment, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		public static IQueryable<ProductReviewComment> All()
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
		
		public static void Delete(Expression<Func<ProductReviewComment, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}
		#endregion

		public virtual ProductReview ProductReview
		{
			
			get;
			
			set;
		}
	
		public virtual Customer Customer
		{
			
			get;
			
			set;
		}

		public virtual string CreatedBy
		{
			get
			{
				// Example: FirstName "A" with LastName null gives "A " with a trailing space, and
				// no Customer gives null.
				return this.Customer == null ? null : $"{this.Customer.FirstName ?? ""} {this.Customer.LastName ?? ""}";
			}
			// Assignments are ignored, so CreatedBy can change only through Customer.
			set
			{
				// does nothing..
			}
		}
	
		public virtual ProductReviewStatus ProductReviewStatus
		{
			
			get;
			
			set;
		}
	
		public virtual void New()
		{
			// Each status method passes an enum member's name, which must match a stored status
			// Name. For example, ProductReviewStatusCode.Approved becomes "Approved".
			SetStatus(ProductReviewStatusCode.New.ToString());
		}


		public virtual void Approve()
		{
			SetStatus(ProductReviewStatusCode.Approved.ToString());
		}

		public virtual void Unapprove()
		{
			SetStatus(ProductReviewStatusCode.Unapproved.ToString());
		}

		public virtual void ReportAsAbuse()
		{
			SetStatus(ProductReviewStatusCode.ReportedAsAbuse.ToString());
		}

		private void SetStatus(string statusName)
		{
			// Queries every status and takes the single one whose Name matches. Single throws if
			// no row or more than one row has that name, and the current status is then left
			// unchanged.
			ProductReviewStatus = ProductReviewStatus.All().Single(x => x.Name == statusName);
		}
		
		/// <summary>
		/// Each new instance gets its own fresh Guid until something sets another.
		/// </summary>
		public virtual Guid Guid { get; set; } = Guid.NewGuid();

	}
}
