using System;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using System.Linq;
using System.Collections.Generic;
using ZenvaLix.Licensing;
using ZenvaLix.Catalog.Status;

namespace ZenvaLix.EntitiesV2{
  public class ProductReview : IAuditModifiedEntity, IEntity, IAuditCreatedEntity
	{
		public virtual int Id {
			get { return ProductReviewId; }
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
			// Hash is cached on first use; hashing a review before it is saved freezes the Id-0
			// hash.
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
			var compareTo = obj as ProductReview;

			if (ReferenceEquals(compareTo, null))
				return false;

			// Two unsaved reviews (Id 0) are equal only when they are the same instance.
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
		public static bool operator ==(ProductReview x, ProductReview y)
		{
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
		public static bool operator !=(ProductReview x, ProductReview y)
		{
			return !(x == y);
		}
		
		public virtual int ProductReviewId { get; protected set; }
		
		public virtual int? Rating { get; set; }
		
		public virtual System.DateTime CreatedOn { get; set; }
		
		public virtual System.DateTime ModifiedOn { get; set; }
		
		public virtual string ModifiedBy { get; set; }
		
		public virtual string CultureCode { get; set; }
		
		public virtual string ReviewHeadline { get; set; }
		
		public virtual string ReviewText { get; set; }
		
		public virtual string Ip { get; set; }


		internal static IRepository<ProductReview> _repo;
		#region repository

		// returns the repository
		internal static IRepository<ProductReview> GetRepo() {
		    if (_repo != null) {
                return _repo;
            }

            // Without _repo set, every call checks the licence and resolves the repository again.
            LicensingService.AuthenticateLicense();

            return ObjectFactory.Instance.Resolve<IRepository<ProductReview>>();
		}

		// gets an instance by id
		public static ProductReview Get(object id) {
			return GetRepo().Get(id);
		}

		// gets an instance by a filter expression
		public static ProductReview SingleOrDefault(Expression<Func<ProductReview, bool>> expression) {
			return GetRepo().SingleOrDefault(expression);
		}

		// gets an instance by a filter expression
		public static ProductReview FirstOrDefault(Expression<Func<ProductReview, bool>> expression) {
			return GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<ProductReview, bool>> expression)
		{
			return All().Any(expression);
		}

		// gets a list by a filter expression
		public static IList<ProductReview> Find(Expression<Func<ProductReview, bool>> expression) {
			return GetRepo().Select(expression).ToList();
		}

		// gets all instances of ProductReview
		public static IQueryable<ProductReview> All() {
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
		public static void Delete(Expression<Func<ProductReview, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}
		#endregion
		private ICollection<ProductReviewComment> comments = new List<ProductReviewComment>();
		public virtual ICollection<ProductReviewComment> Comments {
			get {
				return comments;
			}
			set {
				comments = value;
			}
		}
		public virtual Customer Customer { get; set; }
		public virtual ProductCatalogGroup ProductCatalogGroup { get; set; }
		public virtual Product Product { get; set; }
		public virtual ProductReviewStatus ProductReviewStatus { get; set; }
		#region methods
		public virtual void AddComment(ProductReviewComment productReviewComment)
		{
			// The back reference is set first because the status check below reads the catalogue
			// group through it.
			productReviewComment.ProductReview = this;
			comments.Add(productReviewComment);

			// An existing status is kept; only a comment with no status gets a default.
			if (productReviewComment.ProductReviewStatus == null)
			{
				// ProductCatalogGroup must be set on this review, or this line throws when the
				// comment has no status.
				if (productReviewComment.ProductReview.ProductCatalogGroup.ProductReviewsRequireApproval)
				{
					// The catalogue requires approval, so the comment waits as New; otherwise it
					// is approved straight away.
					productReviewComment.New();
				}
				else
				{
					productReviewComment.Approve();
				}
			}
		}

		public virtual ProductReviewComment GetNewProductReviewComment(Customer customer, string cultureCode)
		{
			// AddComment sets ProductReview again and picks the starting status, so this comment
			// is already in Comments when it is returned.
			ProductReviewComment productReviewComment = new ProductReviewComment {Customer = customer, ProductReview = this, CultureCode = cultureCode};
			AddComment(productReviewComment);
			return productReviewComment;
		}
		#endregion
		public virtual string CreatedBy
		{
			get
			{
				// Without a customer the creator is null; with one, missing names become empty,
				// e.g. FirstName "Ann" and no LastName give "Ann " with a trailing space.
				if (Customer == null)
				{
					return null;
				}
				return string.Format("{0} {1}", Customer.FirstName ?? "", Customer.LastName ?? "");
			}
			// The setter does nothing, so stored or assigned values are dropped and CreatedBy
			// always comes from Customer.
			set {}
		}

		public virtual void New()
		{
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
		    // Looks up the status by the enum name; Single throws if no stored status has that
		    // name, or if more than one does.
		    ProductReviewStatus = ProductReviewStatus.All().Single(x => x.Name == statusName);
		}
		public virtual System.Guid Guid { get; set; } = Guid.NewGuid(); 
  }
}
