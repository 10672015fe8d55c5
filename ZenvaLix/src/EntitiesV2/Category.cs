/*
 * Category is a persisted catalog category with lookup, save and delete helpers that go through a
 * repository, and equality based on its Id. It also holds the category tree, per-culture
 * descriptions, links to products, and dynamic properties. Which properties exist is decided by
 * the attached Definition, so Definition must be set before any property is read. Reading
 * properties or descriptions can add empty placeholder objects to the category's collections, so
 * these reads also change the category.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.EntitiesV2
{
	public class Category : ISoftDeletableEntity, IEntity, IAuditCreatedEntity, IAuditModifiedEntity, IDynamicEntity, ISortable, INamedEntity, INamed, INamedReadOnly
	{
		/// <summary>
		/// Set on the first GetHashCode call and never recomputed, so an instance first hashed
		/// while its Id was 0 keeps the hash of 0 from then on.
		/// </summary>
		private int? _hashCode;

		private ICollection<Category> _categories = new List<Category>();

		private ICollection<CategoryDescription> _categoryDescriptions = new List<CategoryDescription>();

		private ICollection<CategoryProductRelation> _categoryProductRelations = new List<CategoryProductRelation>();

		private ICollection<CategoryProperty> _categoryProperties = new List<CategoryProperty>();

		public virtual int Id => CategoryId;

		/// <summary>
		/// Generates a hash code representing the given object. Checks whether a number for the
		/// object hash has been calculated already, and then reuses it if available, otherwise
		/// calculates it.
		/// </summary>
		/// <returns>
		/// A hash code for the object.
		/// </returns>
		public override int GetHashCode()
		{
			if (!_hashCode.HasValue)
			{
				_hashCode = Id.GetHashCode();
			}

			return _hashCode.Value;
		}

		/// <summary>
		/// Verifies whether the current object and a given object are equal.
		/// </summary>
		/// <param name="obj">The reference object</param>
		/// <returns>
		/// True if the objects are equal, false otherwise
		/// </returns>
		public override bool Equals(object obj)
		{
			Category that = obj as Category;

			if(that == null) return false;
			// Two unsaved categories, both with Id 0, are equal only if they are the same
			// instance. Two categories with Id 7 are equal even if they are different objects.
			if(Equals(that.Id, 0) && Equals(this.Id, 0)) return ReferenceEquals(this, obj);

			return Id.Equals(that.Id);
		}

		/// <summary>
		/// Returns true if x and y are equal
		/// </summary>
		/// <returns>
		/// true if objects are equals, false otherwise
		/// </returns>
		public static bool operator ==(Category x, Category y)
		{
			// handle if they're both null or the same reference
			if(ReferenceEquals(x, y)) return true;

			// handle the fact that one might be null
			if(((object)x == null) || ((object)y == null)) return false;

			return x.Equals(y);
		}

		/// <summary>
		/// Returns true if x and y are not equal
		/// </summary>
		/// <returns>
		/// true if objects are not equals, false otherwise
		/// </returns>
		public static bool operator !=(Category x, Category y)
		{
			return !(x == y);
		}

		public virtual int CategoryId { get; protected set; }

		/// <summary>
		/// Every newly constructed instance starts with a fresh random Guid.
		/// </summary>
		public virtual Guid Guid { get; set; } = Guid.NewGuid();

		public virtual string Name { get; set; }

		public virtual string ImageMediaId { get; set; }

		public virtual bool DisplayOnSite { get; set; }

		public virtual DateTime CreatedOn { get; set; }

		public virtual DateTime ModifiedOn { get; set; }

		public virtual string ModifiedBy { get; set; }

		public virtual bool Deleted { get; set; }

		public virtual int SortOrder { get; set; }

		public virtual string CreatedBy { get; set; }

		/// <summary>
		/// When this field is non-null, GetRepo returns it directly and skips both the licence
		/// check and the container lookup.
		/// </summary>
		internal static ISoftDeletableRepository<Category> _repo;

		internal static ISoftDeletableRepository<Category> GetRepo()
		{
			if (_repo != null)
				return _repo;

			// Without a set _repo, each call runs licence authentication and resolves a repository
			// from ObjectFactory. The resolved instance is not stored, so every call may get a
			// different one.
			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<Category>>();
		}

		public static Category Get(object id)
		{
			return GetRepo().Get(id);
		}

		public static Category SingleOrDefault(Expression<Func<Category, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}

		public static Category FirstOrDefault(Expression<Func<Category, bool>> expression)
		{
			var repo = GetRepo();
			// IncludeAll is a flag on the repository instance, turned on only for this one query.
			// It is reset after FirstOrDefault has run the query, so later queries on that
			// repository go back to the default loading.
			repo.IncludeAll = true;
			var result = repo.Select(expression).FirstOrDefault();
			repo.IncludeAll = false;
			return result;
		}

		public static bool Exists(Expression<Func<Category, bool>> expression)
		{
			// Exists builds on the same unfiltered query that All returns and then applies the
			// expression with Any.
			return All().Any(expression);
		}

		public static IList<Category> Find(Expression<Func<Category, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		public static IQueryable<Category> All()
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

		public static void Delete(Expression<Func<Category, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

				public virtual ICollection<CategoryProperty> CategoryProperties
				{
					get { return _categoryProperties; }
					set { _categoryProperties = value; }
				}

				/// <summary>
				/// Looking up by name goes through GetProperty, so it also adds placeholders for
				/// any fields that have no property yet.
				/// </summary>
				public virtual IProperty this[string name]
				{
					get { return GetProperty(name); }
				}

				public virtual IDefinition GetDefinition()
				{
					return Definition;
				}

				public virtual IProperty GetProperty(string fieldName)
				{
					// Returns null when no property matches. It throws if more than one property
					// left after filtering has the same field name.
					return GetProperties().SingleOrDefault(x => x.GetDefinitionField().Name == fieldName);
				}

				public virtual IProperty GetProperty(string fieldName, string cultureCode)
				{
					return GetProperties(cultureCode).SingleOrDefault(x => x.GetDefinitionField().Name == fieldName && x.CultureCode == cultureCode);
				}

				public virtual ICollection<IProperty> GetProperties()
				{
					// Passing null selects only non-multilingual fields, because the Multilingual
					// == !IsNullOrEmpty(cultureCode) test becomes Multilingual == false.
					AddMissingProperties(null);
					IEnumerable<DefinitionField> validFieldsForCategory = GetDefinition().GetDefinitionFields().Cast<DefinitionField>();

					// A property is kept only if three things hold: its field is not deleted, its
					// culture matches the rule in
					// PropertyMatchesMultilingualConfigurationForField, and its field belongs to
					// the current Definition. Properties for fields from another definition stay
					// in the collection but are hidden here.
					return
						CategoryProperties.Where(
							x => DefinitionFieldNotDeleted(x.DefinitionField) && PropertyMatchesMultilingualConfigurationForField(x) && PropertyFieldValidForDefinition(x.DefinitionField, validFieldsForCategory)).OfType<IProperty>().ToList();
				}

				private bool DefinitionFieldNotDeleted(DefinitionField definitionField)
				{
					return !definitionField.Deleted;
				}

				private bool PropertyFieldValidForDefinition(DefinitionField definitionField,
				                                             IEnumerable<DefinitionField> validFieldsForCategory)
				{
					return validFieldsForCategory.Contains(definitionField);
				}

				private bool PropertyMatchesMultilingualConfigurationForField(CategoryProperty property)
				{
					// A non-multilingual field needs a null culture. A multilingual field needs
					// the culture of the current thread: with current culture "en-GB", only
					// multilingual properties whose CultureCode is "en-GB" pass.
					return (property.CultureCode == null && !property.DefinitionField.Multilingual)
					       || (property.CultureCode != null && property.DefinitionField.Multilingual && property.CultureCode == Thread.CurrentThread.CurrentCulture.Name);
				}

				private void AddMissingProperties(string cultureCode)
				{
					// A null or empty cultureCode picks non-deleted, non-multilingual fields. A
					// value such as "de-DE" picks the non-deleted multilingual fields.
					foreach(
						DefinitionField definitionField in
							Definition.GetDefinitionFields().Cast<DefinitionField>().Where(
								x => x.Deleted == false && x.Multilingual == !(string.IsNullOrEmpty(cultureCode))))
					{
						// A placeholder is added only when no property has both this exact field
						// and this exact culture, so calling this again does not create
						// duplicates.
						if(!CategoryProperties.Any(x => x.DefinitionField == definitionField && x.CultureCode == cultureCode))
						{
							CategoryProperty property = new CategoryProperty
							                                           {
							                                           	CultureCode = cultureCode,
							                                           	Value = "",
							                                           	DefinitionField = definitionField
							                                           };
							// Adding through AddCategoryProperty sets the property's
							// back-reference to this category.
							AddCategoryProperty(property);
						}
					}
				}

				public virtual void AddCategoryProperty(CategoryProperty categoryProperty)
				{
					categoryProperty.Category = this;
					CategoryProperties.Add(categoryProperty);
				}

				public virtual ICollection<IProperty> GetProperties(string cultureCode)
				{
					AddMissingProperties(cultureCode);
					IEnumerable<DefinitionField> validFieldsForCategory = GetDefinition().GetDefinitionFields().Cast<DefinitionField>();
					// Unlike the overload without a culture, this filters only on an exact
					// CultureCode match and ignores the thread culture. The Deleted check appears
					// twice in the condition.
					return CategoryProperties.Where(x => x.DefinitionField.Deleted == false && x.CultureCode == cultureCode && x.DefinitionField.Deleted == false && validFieldsForCategory.Contains(x.DefinitionField)).Cast<IProperty>().ToList();
				}

				public virtual void AddProperty(CategoryProperty categoryProperty)
				{
					if (categoryProperty == null)
						throw new ArgumentNullException("categoryProperty");

					categoryProperty.Category = this;
					CategoryProperties.Add(categoryProperty);
				}
				/// <summary>
				/// Built from the relation objects each time it is read. Items come in collection
				/// order, not by the relation's SortOrder.
				/// </summary>
				public virtual IEnumerable<Product> Products { get { return CategoryProductRelations.Select(x => x.Product); } }

				public virtual ICollection<Category> Categories
				{
					get { return _categories; }
					set { _categories = value; }
				}

				public virtual ICollection<CategoryDescription> CategoryDescriptions
				{
					get { return _categoryDescriptions; }
					set { _categoryDescriptions = value; }
				}

				public virtual Definition Definition { get; set; }

				public virtual ICollection<CategoryProductRelation> CategoryProductRelations
				{
					get { return _categoryProductRelations; }
					set { _categoryProductRelations = value; }
				}

				public virtual Category ParentCategory { get; set; }

				public virtual ProductCatalog ProductCatalog { get; set; }
				public virtual CategoryDescription GetDescription(string cultureCode)
				{
					// Throws if two descriptions share the same culture. If none exists, an empty
					// description is created, attached and returned, so reading a description can
					// add one.
					CategoryDescription categoryDescription = CategoryDescriptions.SingleOrDefault(x => x.CultureCode == cultureCode);
					if(categoryDescription == null)
					{
						categoryDescription = new CategoryDescription()
						                      	{
						                      		Category = this,
						                      		CultureCode = cultureCode,
													DisplayName = "",
													Description = ""
						                      	};

						AddCategoryDescription(categoryDescription);
					}
					return categoryDescription;
				}
				public static ICollection<Category> GetRootCategories(ProductCatalog catalog)
				{
					// The catalog filter comes from CategoriesInCatalogQuery, and the result is
					// loaded into a list right away.
					return GetRepo().Select(new CategoriesInCatalogQuery(catalog)).ToList();
				}

				public static ICollection<Category> GetForCategory(Category category)
				{
					return GetRepo().Select(new CategoriesInCategoryQuery(category)).ToList();
				}

				public virtual void AddCategoryDescription(CategoryDescription categoryDescription)
				{
					if (categoryDescription == null)
						throw new ArgumentNullException("categoryDescription");

					categoryDescription.Category = this;
					CategoryDescriptions.Add(categoryDescription);
				}

				public virtual ICollection<Category> GetCategories()
				{
					// Goes through a repository query instead of reading the in-memory Categories
					// collection.
					return GetForCategory(this);
				}

				public virtual void AddCategory(Category childCategory)
				{
					if (childCategory == null)
						throw new ArgumentNullException("childCategory");

					// Sets both sides of the parent-child link, so the child's ParentCategory and
					// this category's Categories stay consistent.
					childCategory.ParentCategory = this;
					Categories.Add(childCategory);
				}

				public virtual void RemoveCategory(Category childCategory)
				{
					if(childCategory == null)
						throw new ArgumentNullException("childCategory");

					// Contains uses Category.Equals, so for saved categories the child is matched
					// by Id, not by reference. Removing a category that is not a child does
					// nothing.
					if(Categories.Contains(childCategory))
					{
						childCategory.ParentCategory = null;
						Categories.Remove(childCategory);
					}
				}

				public virtual void AddProduct(Product product, int sortOrder)
				{
				    if (product == null)
				        throw new ArgumentNullException("product");

					// If the product is already linked, this returns early and the new sortOrder
					// is ignored, so a product is never linked twice to the same category.
					if(CategoryProductRelations.Any(x => x.Product == product))
						return;

				    var productCategory = new CategoryProductRelation();
				    productCategory.Product = product;
				    productCategory.SortOrder = sortOrder;
				    productCategory.Category = this;
				    // The same relation object is added to both the product and this category, so
				    // each side can reach the other.
				    product.CategoryProductRelations.Add(productCategory);
				    CategoryProductRelations.Add(productCategory);
				}

				public virtual void RemoveProduct(Product product)
				{
					// Throws if the product has more than one relation here. When a relation is
					// found, it is removed from both sides, matching how AddProduct added it.
					var categoryProductRelation = CategoryProductRelations.SingleOrDefault(x => x.Product == product);

					if(categoryProductRelation != null)
					{
						CategoryProductRelations.Remove(categoryProductRelation);
						product.CategoryProductRelations.Remove(categoryProductRelation);
					}
				}
	}
}
