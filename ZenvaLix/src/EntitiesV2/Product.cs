/*
 * Models a product as a persisted entity together with its data-access helpers, variants,
 * localized descriptions, dynamic properties, reviews, category links and related products. Every
 * static query and each instance Save or Delete goes through GetRepo. Add and Remove methods set
 * the child's back-reference to this product and change the matching collection. Reading
 * properties through the indexer, GetProperty or GetProperties first calls AddMissingProperties,
 * so a read can add blank property and description entries to the product. Variants take their
 * definition from the parent, and the definition decides which property fields are valid.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Licensing;
using System.Linq;

namespace ZenvaLix.EntitiesV2 {

	/// <summary>
	/// Use Products to model what you're selling to your customers.
	/// </summary>
    
	public class Product : IAuditCreatedEntity, IEntity, IAuditModifiedEntity, ZenvaLix.EntitiesV2.Definitions.IDynamicEntity, INamedEntity, INamed, INamedReadOnly {
		
        /// <summary>
        /// A new random Guid is assigned per instance. Equality and hashing ignore it and use Id
        /// only.
        /// </summary>
        public virtual Guid Guid { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Filled on the first GetHashCode call and never recomputed. An instance hashed while
        /// ProductId is still 0 keeps the hash of 0 after an id is assigned.
        /// </summary>
        private int? _hashCode;

        public virtual int Id => ProductId;

        /// <summary>
        /// For an int, GetHashCode is the value itself, so a product with ProductId 42 hashes to
        /// 42.
        /// </summary>
        public override int GetHashCode() { if (!_hashCode.HasValue) { _hashCode = Id.GetHashCode(); } return _hashCode.Value; }

        /// <summary>
        /// Id 0 counts as transient. Two transient products are equal only if they are the same
        /// instance; otherwise the Ids are compared. For example, 0 vs 0 on two instances is false,
        /// 0 vs 5 is false, and 5 vs 5 on different instances is true.
        /// </summary>
        public override bool Equals(object obj) { var that = obj as Product; if (that == null) return false; var thisIsTransient = Equals(this.Id, 0); var otherIsTransient = Equals(that.Id, 0); if (thisIsTransient && otherIsTransient) { return ReferenceEquals(this, obj); } return this.Id.Equals(that.Id); }

        /// <summary>
        /// Static object.Equals handles nulls: two nulls are equal, one null is unequal, and
        /// otherwise the call goes to the Equals override.
        /// </summary>
        public static bool operator ==(Product x, Product y) { return Equals(x, y); }

        public static bool operator !=(Product x, Product y) { return !(x == y); }

        /// <summary>
        /// When set, GetRepo returns this instance and skips the license check and the factory
        /// lookup.
        /// </summary>
        internal static IRepository<Product> _repo;

		public virtual int ProductId {get; protected set;}	


		/// <summary>
		/// The company's stock keeping unit.
		/// </summary>
		public virtual string Sku {get; set;}	
	
	
		/// <summary>
		/// The variant stock keeping unit, only used if the product is a variant.
		/// This is concatenated to the product SKU when displaying variant information.
		/// </summary>
		public virtual string VariantSku {get; set;}	
	
	
		/// <summary>
		/// Gets or sets the Name.
		/// </summary>
		public virtual string Name {get; set;}	


		/// <summary>
		/// Gets or sets the DisplayOnSite.
		/// </summary>
		public virtual bool DisplayOnSite {get; set;}	


		/// <summary>
		/// Gets or sets the ThumbnailImageMediaId.
		/// </summary>
		public virtual string ThumbnailImageMediaId {get; set;}	


		/// <summary>
		/// Gets or sets the PrimaryImageMediaId.
		/// </summary>
		public virtual string PrimaryImageMediaId {get; set;}	


		/// <summary>
		/// Gets or sets the Weight.
		/// </summary>
		public virtual decimal Weight {get; set;}	


		/// <summary>
		/// Controls whether the product can be added to the basket
		/// </summary>
		public virtual bool AllowOrdering {get; set;}	


		/// <summary>
		/// Username of the person who last modified the resource.
		/// </summary>
		public virtual string ModifiedBy {get; set;}	


		/// <summary>
		/// A timestamp containing the date when the resource was last modified.
		/// </summary>
		public virtual DateTime ModifiedOn {get; set;}	


		/// <summary>
		/// A timestamp containing the date when the resource was created.
		/// </summary>
		public virtual DateTime CreatedOn {get; set;}	


		/// <summary>
		/// Username of the person who made the resource.
		/// </summary>
		public virtual string CreatedBy {get; set;}	


		/// <summary>
		/// Gets or sets the Rating.
		/// </summary>
		public virtual double? Rating {get; set;}	


		/// <summary>
		/// Without _repo, each call authenticates the license and then resolves a repository from
		/// ObjectFactory. Nothing is cached here, so the check repeats on every static query, Save
		/// and Delete.
		/// </summary>
		internal static IRepository<Product> GetRepo()
		{
			if (_repo != null)
			{
				return _repo;
			}

			LicensingService.AuthenticateLicense();

			return ObjectFactory.Instance.Resolve<IRepository<Product>>();
		}

		public Product(){}

		public static Product Get(object id)
		{
			var repo = GetRepo();
			return repo.Get(id);
		}

		public static Product SingleOrDefault(System.Linq.Expressions.Expression<Func<Product, bool>> expression)
		{
			var repo = GetRepo();
			return repo.SingleOrDefault(expression);
		}

		public static Product FirstOrDefault(System.Linq.Expressions.Expression<Func<Product, bool>> expression)
		{
			var repo = GetRepo();
			// Filters with Select and takes the first match, returning null when none match.
			// SingleOrDefault above instead hands the expression to the repository unchanged.
			return repo.Select(expression).FirstOrDefault();
		}

		public static bool Exists(System.Linq.Expressions.Expression<Func<Product, bool>> expression)
		{
			// Builds on the unfiltered All query, so the predicate is applied through Any on that
			// IQueryable.
			return All().Any(expression);
		}

		public static IList<Product> Find(System.Linq.Expressions.Expression<Func<Product, bool>> expression)
		{
			var repo = GetRepo();
			// ToList runs the query at once, so the result no longer depends on the repository.
			return repo.Select(expression).ToList();
		}

		public static IQueryable<Product> All()
		{
			var repo = GetRepo();
			// Returns the repository's queryable without running it. Callers compose and run the
			// query.
			return repo.Select();
		}


		public virtual void Save()
		{
			var repo = GetRepo();
			repo.Save(this);
		}


		public virtual void Delete()
		{
			var repo = GetRepo();
			repo.Delete(this);
		}


		public static void Delete(System.Linq.Expressions.Expression<Func<Product, bool>> expression)
		{
			IRepository<Product> repo = GetRepo();
			// Deletes every product that matches the expression through the repository. No
			// instance is loaded or changed on this side.
			repo.DeleteMany(expression);
		}


		public virtual ProductProperty this[string name]
		{
			get
			{
				// Goes through GetProperties, which first adds any missing non-multilingual
				// properties. Returns null when no field has this name, and the as cast also gives
				// null when the match is not a ProductProperty.
				return GetProperties().FirstOrDefault(x => x.GetDefinitionField().Name == name) as ProductProperty;
			}
		}


		public virtual IList<Category> GetCategories()
		{
			// Derived from CategoryProductRelations, in their order. A product with no relations
			// gives an empty list.
			return CategoryProductRelations.Select(x => x.Category).ToList();
		}


		public virtual Product ParentProduct { get; set; }


		public virtual bool IsVariant
		{
			// The only variant test in the class. AddVariant and RemoveVariant change it by
			// setting or clearing ParentProduct.
			get { return ParentProduct != null; }
		}


		public virtual ICollection<Product> Variants 
		{
			get { return _variants; }
			protected set { _variants = value; }
		}


		public virtual ProductDefinition ProductDefinition
		{
			// A variant always reports its parent's definition. A value set on a variant is stored
			// in its own field but is read only after the variant is detached from the parent.
			get { return IsVariant ? ParentProduct.ProductDefinition : _productDefinition; }
			set { _productDefinition = value; }
		}


		public virtual ProductDescription GetDescription(string cultureCode)
		{
			// Culture codes are compared ignoring case. When none match, a new description with an
			// empty DisplayName is created and attached, so this getter can grow
			// ProductDescriptions. Two descriptions that differ only in case make SingleOrDefault
			// throw.
			return ProductDescriptions.SingleOrDefault(x => String.Compare(x.CultureCode, cultureCode, true) == 0) ?? GetNewDescription(cultureCode);
		}

		private ProductDescription GetNewDescription(string cultureCode)
		{
			// Built with the back-reference set; AddProductDescription sets it again and adds the
			// description to the collection.
			var description = new ProductDescription { Product = this, CultureCode = cultureCode, DisplayName = "" };
			AddProductDescription(description);
			return description;
		}

		public virtual ProductReview GetNewProductReview(Customer customer, ProductCatalogGroup productCatalogGroup, string cultureCode)
		{
			// The new review is attached through AddProductReview before it is returned, so it
			// appears in ProductReviews at once.
			var productReview = new ProductReview { ProductCatalogGroup = productCatalogGroup, Customer = customer, Product = this, CultureCode = cultureCode };
			AddProductReview(productReview);
			return productReview;
		}

		public virtual bool HasDescription(string cultureCode)
		{
			// Unlike GetDescription, this only checks and never creates a description. Codes are
			// compared ignoring case under invariant-culture rules.
			return ProductDescriptions.SingleOrDefault(d => d.CultureCode.Equals(cultureCode, StringComparison.InvariantCultureIgnoreCase)) != null;
		}

	    /// <summary>
	    /// All collections start empty so a new product never returns null from them. The protected
	    /// setters allow the whole collection to be replaced.
	    /// </summary>
	    private ICollection<CategoryProductRelation> _categoryProductRelations = new List<CategoryProductRelation>();

	    private ICollection<ProductDescription> _productDescriptions = new List<ProductDescription>();

	    private ICollection<Product> _variants = new List<Product>();
	    private ICollection<ProductPrice> _productPrices = new List<ProductPrice>();

	    private ICollection<ProductProperty> _productProperties = new List<ProductProperty>();
	    private ICollection<ProductRelation> _productRelations = new List<ProductRelation>();

	    /// <summary>
	    /// Read only while the product is not a variant; see ProductDefinition.
	    /// </summary>
	    private ProductDefinition _productDefinition;
	    private ICollection<ProductReview> _productReviews = new List<ProductReview>();

        public static IList<Product> GetForCategory(Category category)
		{
			// The category filter lives in ProductsInCategoryQuery, and ToList runs it
			// immediately.
			ProductsInCategoryQuery query = new ProductsInCategoryQuery(category);

			return GetRepo().Select(query).ToList();
		}
		
		
		public virtual Dictionary<ProductRelationType, List<Product>> GetRelatedProducts()
		{		
			// Joins every relation with every product and keeps the relations whose owner has this
			// ProductId. ToList runs the query before the rows are grouped in memory.
			var listOfRelatedProductsUsingQuerySyntax = (from relation in ProductRelation.All() 
			                                             join relatedProduct in All() on relation.RelatedProduct equals relatedProduct 
			                                             where relation.Product.ProductId == ProductId 
			                                             select new
			                                                    {
			                                                    	Relation = relation.ProductRelationType, 
			                                                    	Product = relatedProduct
			                                                    });
			
			return QueryToDictionary(
				listOfRelatedProductsUsingQuerySyntax.ToList().Select(result => new KeyValuePair<ProductRelationType, Product>(result.Relation, result.Product)));
		}
		
		/// <summary>
		/// Same as the unfiltered overload, but keeps only relations of the given type, so the
		/// dictionary has at most one key.
		/// </summary>
		public virtual Dictionary<ProductRelationType, List<Product>> GetRelatedProducts(ProductRelationType productRelationType)
		{		
			var listOfRelatedProductsUsingQuerySyntax = (from relation in ProductRelation.All() 
			                                             join relatedProduct in All() on relation.RelatedProduct equals relatedProduct 
			                                             where relation.Product.ProductId == ProductId 
			                                             	&& relation.ProductRelationType == productRelationType
			                                             select new
			                                                    {
			                                                    	Relation = relation.ProductRelationType, 
			                                                    	Product = relatedProduct
			                                                    });
			
			return QueryToDictionary(
				listOfRelatedProductsUsingQuerySyntax.ToList().Select(result => new KeyValuePair<ProductRelationType, Product>(result.Relation, result.Product)));
		}
		
		/// <summary>
		/// Groups related products by ProductRelationTypeId, not by key equality. For example,
		/// pairs (typeA id 1, P1), (typeB id 2, P2) and (typeA' id 1, P3) give {typeA: [P1, P3],
		/// typeB: [P2]}. The first instance seen for an id becomes the key, and input order is kept
		/// within each list.
		/// </summary>
		private Dictionary<ProductRelationType, List<Product>> QueryToDictionary(IEnumerable<KeyValuePair<ProductRelationType, Product>> query)
		{
			Dictionary<ProductRelationType, List<Product>> result = new Dictionary<ProductRelationType, List<Product>>();
			
			foreach(var pair in query)
			{
				var relationType = pair.Key;
				var product = pair.Value;
				
				// A linear scan over the keys. A list is added only when none exists for the id,
				// so at most one entry matches and SingleOrDefault cannot find two.
				List<Product> relatedProducts = result.Where(x => x.Key.ProductRelationTypeId == relationType.ProductRelationTypeId).Select(x => x.Value).SingleOrDefault();
				
				if (relatedProducts == null)
				{
					relatedProducts = new List<Product>();
					result.Add(relationType, relatedProducts);
				}
				
				relatedProducts.Add(product);
			}
			
			return result;
		}

		public virtual ICollection<ProductRelation> ProductRelations 
		{
			get { return _productRelations; }
			protected set { _productRelations = value; }
		}

		public virtual ICollection<CategoryProductRelation> CategoryProductRelations 
		{
			get { return _categoryProductRelations; }
			protected set { _categoryProductRelations = value; }
		}

		public virtual ICollection<ProductPrice> ProductPrices 
		{
			get { return _productPrices; }
			protected set { _productPrices = value; }
		}

		public virtual ICollection<ProductDescription> ProductDescriptions 
		{
			get { return _productDescriptions; }
			protected set { _productDescriptions = value; }
		}

		public virtual ICollection<ProductProperty> ProductProperties 
		{
			get { return _productProperties; }
			protected set { _productProperties = value; }
		}

		public virtual ICollection<ProductReview> ProductReviews 
		{
			get { return _productReviews; }
			protected set { _productReviews = value; }
		}

		/// <summary>
		/// Rejects null through Guard before setting the back-reference.
		/// </summary>
		public virtual void AddProductDescription(ProductDescription productDescription)
		{
			Guard.Against.NullArgument(productDescription);

			productDescription.Product = this;
			ProductDescriptions.Add(productDescription);
		}

		public virtual void RemoveVariant(Product variant)
		{
			Guard.Against.NullArgument(variant);

			// Clearing ParentProduct makes the variant non-variant, so its ProductDefinition falls
			// back to its own field.
			variant.ParentProduct = null;

			Variants.Remove(variant);
		}

		public virtual void AddVariant(Product variant)
		{
			Guard.Against.NullArgument(variant);

			// Only this product's Variants gains the variant. A previous parent's collection is
			// left as it was.
			variant.ParentProduct = this;

			Variants.Add(variant);
		}

		public virtual void AddProductProperty(ProductProperty productProperty)
		{
			Guard.Against.NullArgument(productProperty);

			productProperty.Product = this;
			ProductProperties.Add(productProperty);
		}

		public virtual void AddRelatedProduct(ProductRelation productRelation)
		{
			Guard.Against.NullArgument(productRelation);

			//Check if relation already exists
			if (ProductRelations.Any(x => x.ProductRelationType == productRelation.ProductRelationType && x.RelatedProduct == productRelation.RelatedProduct))
				return;
		
			// Reaching here means no existing relation has the same type and related product.
			// Related products are compared with Product ==, so by Id unless both are transient.
			productRelation.Product = this;
			ProductRelations.Add(productRelation);
		}

		public virtual void RemoveRelatedProduct(ProductRelation productRelation)
		{
			Guard.Against.NullArgument(productRelation);

			// The relation is removed first, and then both ends are cleared so it no longer points
			// at either product.
			ProductRelations.Remove(productRelation);
			productRelation.RelatedProduct = null;
			productRelation.Product = null;
		}

		public virtual void AddCategory(Category category, int sortOrder)
		{
			// The link and its sort order are created by Category.AddProduct, not here.
			category.AddProduct(this, sortOrder);
		}

		public virtual void RemoveCategory(Category category)
		{
			// Removes the shared link from both this product and the category. Nothing happens
			// when no link exists, and two links to the same category make SingleOrDefault throw.
			CategoryProductRelation categoryProductRelation = CategoryProductRelations.SingleOrDefault(x => x.Category == category);

			if (categoryProductRelation != null)
			{
				CategoryProductRelations.Remove(categoryProductRelation);
				category.CategoryProductRelations.Remove(categoryProductRelation);
			}
		}

		public virtual void AddProductReview(ProductReview productReview)
		{
			// No null check, so a null review throws when Product is assigned.
			productReview.Product = this;
			ProductReviews.Add(productReview);
		}

		public virtual IDefinition GetDefinition()
		{
			// For a variant this is the parent's definition; see ProductDefinition.
			return ProductDefinition;
		}

		public virtual IProperty GetProperty(string name)
		{
			// Same lookup as the indexer, returned as IProperty.
			return this[name];
		}

		public virtual IProperty GetProperty(string name, string cultureCode)
		{
			// Looks only at multilingual description properties for that culture. SingleOrDefault
			// throws if two share the name.
			return GetProperties(cultureCode).SingleOrDefault(x => x.GetDefinitionField().Name == name);
		}

		public virtual ICollection<IProperty> GetProperties()
		{
			// Passing null adds only the missing non-multilingual properties. The multilingual
			// part below collects description properties from every culture already present, and
			// missing ones are not added.
			AddMissingProperties(null);

			var validFieldsForProduct = GetDefinition().GetDefinitionFields().Cast<ProductDefinitionField>();

			var productDescriptionProperties = ProductDescriptions.SelectMany(x => x.ProductDescriptionProperties)
				.Where(x => !x.ProductDefinitionField.Deleted && x.ProductDefinitionField.Multilingual && validFieldsForProduct.Contains(x.ProductDefinitionField));

			return ProductProperties.Where(x => !x.ProductDefinitionField.Deleted && !x.ProductDefinitionField.Multilingual && validFieldsForProduct.Contains(x.ProductDefinitionField)).Cast<IProperty>()
				.Concat(productDescriptionProperties).ToList();
		}

		public virtual ICollection<IProperty> GetProperties(string cultureCode)
		{
			AddMissingProperties(cultureCode);

			var validFieldsForProduct = GetDefinition().GetDefinitionFields().Cast<ProductDefinitionField>();

			// Culture codes are matched here with case-sensitive ==, whereas GetDescription in
			// AddMissingProperties ignores case. The code passed must have the same casing as the
			// stored description.
			var productDescriptionProperties = ProductDescriptions.Where(x => x.CultureCode == cultureCode)
                .SelectMany(x => x.ProductDescriptionProperties)
			    .Where(x => !x.ProductDefinitionField.Deleted && validFieldsForProduct.Contains(x.ProductDefinitionField) && x.ProductDefinitionField.Multilingual);

			return productDescriptionProperties.Cast<IProperty>().ToList();
		}

		private void AddMissingProperties(string cultureCode)
		{

			// Only undeleted, non-multilingual fields whose IsVariantProperty equals IsVariant are
			// added. A base product gets base fields and a variant gets variant fields.
			foreach (var definitionField in GetDefinition().GetDefinitionFields().Cast<ProductDefinitionField>().Where(x => !x.Deleted && !x.Multilingual && x.IsVariantProperty == IsVariant).ToList())
			{
				// A new blank property is added only when no existing property refers to this
				// field, so repeated calls create no duplicates.
				if (ProductProperties.All(x => x.ProductDefinitionField != definitionField))
				{
					var productProperty = new ProductProperty { Value = "", ProductDefinitionField = definitionField };
					AddProductProperty(productProperty);
				}
			}

			if (!string.IsNullOrEmpty(cultureCode))
			{
				// GetDescription creates and attaches the description when it is missing, so a
				// property can always be added below.
				var description = GetDescription(cultureCode);
				foreach (var definitionField in GetDefinition().GetDefinitionFields().Cast<ProductDefinitionField>().Where(x => !x.Deleted && x.Multilingual && x.IsVariantProperty == IsVariant))
				{
					if (description.ProductDescriptionProperties.All(x => x.ProductDefinitionField != definitionField))
					{
						var productDescriptionProperty = new ProductDescriptionProperty();
						// The property is added to the description first, and its field, culture
						// and empty value are assigned afterwards on the same instance.
						description.AddProductDescriptionProperty(productDescriptionProperty);
						productDescriptionProperty.ProductDefinitionField = definitionField;
						productDescriptionProperty.CultureCode = cultureCode;
						productDescriptionProperty.Value = "";
					}
				}
			}
		}

		public virtual string GetSku()
		{
			// A variant combines the parent-level Sku and VariantSku with the pattern "{0}-{1}",
			// so Sku "ABC" and VariantSku "RED" give "ABC-RED". A non-variant returns Sku as is.
			return IsVariant ? "{0}-{1}".FormatWith(Sku, VariantSku) : Sku;
		}
	}
}
