/*
 * Represents a product definition entity and gives it static data access through a soft-deletable
 * repository. It keeps its own fields and its links to parent definitions, and builds inherited
 * field lists by walking those parents recursively. Equality and hashing follow the primary key,
 * with unsaved instances compared by reference. Every static query and every instance Save or
 * Delete goes through GetRepo, which either returns the injected _repo or calls
 * LicensingService.AuthenticateLicense and then resolves a repository from ObjectFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// ProductDefinition contains a collection of <see cref="ZenvaLix.EntitiesV2.ProductDefinitionField">product definition fields</see> 
    /// which can be added to a <see cref="ZenvaLix.EntitiesV2.Product">product</see>. 
    /// ProductDefinition can also contain a collection <see cref="ZenvaLix.EntitiesV2.ProductDefinitionRelation">product definitions</see>, enabling multiple product definition inheritance.
    /// </summary>
    /// <see cref="ZenvaLix.EntitiesV2.ProductDefinitionField"/>
    /// <see cref="ZenvaLix.EntitiesV2.Product"/>
    /// <see cref="ZenvaLix.EntitiesV2.ProductDefinitionRelation"/>
    public class ProductDefinition : ISoftDeletableEntity,
                                     IEntity,
                                     IAuditCreatedEntity,
                                     IAuditModifiedEntity,
                                     IDefinition,
                                     INamedEntity,
                                     INamed,
                                     INamedReadOnly
    {
        #region Equals and Hashcode

        /// <summary>
        /// Caches the hash on first use, so it is computed from the Id value at that moment.
        /// </summary>
        private int? _hashCode;

        public virtual int Id { get { return ProductDefinitionId; } }

        /// <summary>
        /// Product definitions will be unique depending on the value of the primary key.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Once set, the cached value is never recomputed. An instance first hashed with Id 0
            // keeps the hash of 0 even after it is given a key.
            if (!_hashCode.HasValue)
                _hashCode = Id.GetHashCode();

            return _hashCode.Value;
        }

        /// <summary>
        /// Returns true if self and the provided product definition have the same primary key value, 
        /// or if both primary key values are 0 and they are the same instance
        /// <see cref="M:ZenvaLix.EntitiesV2.ProductDefinition.GetHashCode"/>
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            var compareTo = obj as ProductDefinition;

            if (ReferenceEquals(compareTo, null))
                return false;

            // Two unsaved definitions, both with Id 0, are equal only if they are the same object.
            // Two separately loaded instances with Id 5 are equal by key.
            if (compareTo.Id.Equals(0) && Id.Equals(0))
                return ReferenceEquals(this, obj);

            return Id.Equals(compareTo.Id);
        }

        public static bool operator ==(ProductDefinition x, ProductDefinition y)
        {
            // The reference check comes first, so two nulls compare equal before either null check
            // runs.
            if (ReferenceEquals(x, y))
                return true;

            if (ReferenceEquals(x, null))
                return false;
            if (ReferenceEquals(y, null))
                return false;

            return x.Equals(y);
        }

        public static bool operator !=(ProductDefinition x, ProductDefinition y)
        {
            return !(x == y);
        }

        #endregion

        #region Properties

        /// <summary>
        /// ProductDefinition primary key
        /// </summary>
        public virtual int ProductDefinitionId { get; protected set; }

        /// <summary>
        /// ProductDefinition name
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// ProductDefinition description
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        /// If product definition is deleted set to true
        /// </summary>
        public virtual bool Deleted { get; set; }

        /// <summary>
        /// SortOrder
        /// </summary>
        public virtual int SortOrder { get; set; }

        /// <summary>
        /// Date item was created
        /// </summary>
        public virtual DateTime CreatedOn { get; set; }

        /// <summary>
        /// Username of the user who created this item
        /// </summary>
        public virtual string CreatedBy { get; set; }

        /// <summary>
        /// Date item was modified
        /// </summary>
        public virtual DateTime ModifiedOn { get; set; }

        /// <summary>
        /// Username of the user who modified this item
        /// </summary>
        public virtual string ModifiedBy { get; set; }


        #endregion

        #region Repository

        // Provide an easy way to change to using a mocked repo for unit tests etc.
        internal static ISoftDeletableRepository<ProductDefinition> _repo;

        /// <summary>
        /// A non-null _repo takes priority and skips both the license call and container
        /// resolution. Otherwise a repository is resolved again on every call.
        /// </summary>
        internal static ISoftDeletableRepository<ProductDefinition> GetRepo()
        {
            if (_repo != null)
                return _repo;
            else
            {
                // The license call runs before every container lookup, so each static query and
                // each Save or Delete pays for it when no _repo is set.
                LicensingService.AuthenticateLicense();
                return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<ProductDefinition>>();
            }
        }

        public static ProductDefinition Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static ProductDefinition SingleOrDefault(Expression<Func<ProductDefinition, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static ProductDefinition FirstOrDefault(Expression<Func<ProductDefinition, bool>> expression)
        {
            var repo = GetRepo();
            // IncludeAll is set on the shared repository only around this one query.
            // FirstOrDefault materializes the result before the flag is reset, so the reset cannot
            // affect the fetched value.
            repo.IncludeAll = true;
            ProductDefinition val = repo.Select(expression).FirstOrDefault();
            repo.IncludeAll = false;
            return val;
        }

        public static bool Exists(Expression<Func<ProductDefinition, bool>> expression)
        {
            // Any runs against the queryable from All, so the expression is applied to the
            // repository query rather than to a loaded list.
            return All().Any(expression);
        }

        public static IList<ProductDefinition> Find(Expression<Func<ProductDefinition, bool>> expression)
        {
            // ToList runs the query right away, unlike All, which returns a deferred IQueryable.
            return GetRepo().Select(expression).ToList();
        }

        public static IQueryable<ProductDefinition> All()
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

        public static void Delete(Expression<Func<ProductDefinition, bool>> expression)
        {
            // Uses the repository's DeleteMany with the expression, rather than loading instances
            // and calling the instance Delete on each.
            GetRepo().DeleteMany(expression);
        }

        #endregion

        public ProductDefinition()
        {
            // Each construction gets a fresh Guid, so two new definitions never share one.
            Guid = Guid.NewGuid();
        }

        private ICollection<ProductDefinitionField> _productDefinitionFields = new List<ProductDefinitionField>();

        public virtual ICollection<ProductDefinitionField> ProductDefinitionFields
        {
            get { return _productDefinitionFields; }
            set { _productDefinitionFields = value; }
        }

        private ICollection<ProductDefinitionRelation> _productDefinitionRelations = new List<ProductDefinitionRelation>();

        public virtual ICollection<ProductDefinitionRelation> ProductDefinitionRelations
        {
            get { return _productDefinitionRelations; }
            set { _productDefinitionRelations = value; }
        }

        /// <summary>
        /// Reads only this definition's own fields, not inherited ones. Passing true returns
        /// multilingual variant fields and false returns multilingual non-variant fields, skipping
        /// deleted fields and fields whose data type is deleted.
        /// </summary>
        public virtual ICollection<ProductDefinitionField> GetMultilingualFields(bool getVariantFields)
        {
            return ProductDefinitionFields.Where(field => field.Multilingual 
                                                          && field.IsVariantProperty == getVariantFields 
                                                          && !field.DataType.Deleted 
                                                          && !field.Deleted).ToList();
        }

        public virtual ICollection<ProductDefinitionField> GetBaseFields()
        {
            // Reads only the own fields, so inherited fields are never base fields here. Fields
            // whose data type has the same definition name as a media data type are excluded,
            // along with multilingual, variant and deleted fields.
            return ProductDefinitionFields.Where(f => f.DataType.DefinitionName != new MediaDataTypeDefinition().Name &&
                                                      !f.Deleted &&
                                                      !f.Multilingual &&
                                                      !f.IsVariantProperty &&
                                                      !f.DataType.Deleted).ToList();
        }

        public virtual void AddProductDefinitionField(ProductDefinitionField productDefinitionField)
        {
            if (productDefinitionField == null) throw new ArgumentNullException("productDefinitionField");
            // Sets the back-reference before adding, so the field and its owner point at each
            // other once the call returns.
            productDefinitionField.ProductDefinition = this;
            ProductDefinitionFields.Add(productDefinitionField);
        }

        public virtual Guid Guid { get; set; }

        public virtual bool IsProductFamily()
        {
            // Includes inherited fields through GetDefinitionFields. A single non-deleted variant
            // field anywhere in the parent chain makes this a product family. The Cast requires
            // every returned field to be a ProductDefinitionField.
            return GetDefinitionFields().Cast<ProductDefinitionField>().Any(x => x.IsVariantProperty && !x.Deleted);
        }

        public virtual ICollection<ProductDefinitionField> GetMediaFields()
        {
            // Unlike GetBaseFields, this includes inherited fields. It keeps fields of either
            // media type that are non-variant, non-multilingual and not deleted, and whose data
            // type is not deleted.
            return GetDefinitionFields().Cast<ProductDefinitionField>().Where(f => (f.DataType.DefinitionName == new MediaDataTypeDefinition().Name ||
                                                                                    f.DataType.DefinitionName == new MediaMultiSelectDataTypeDefinition().Name) &&
                                                                                   !f.IsVariantProperty &&
                                                                                   !f.DataType.Deleted &&
                                                                                   !f.Deleted &&
                                                                                   !f.Multilingual).ToList();
        }

        #region Definitions

        public virtual ICollection<IDefinitionField> GetDefinitionFields()
        {
            // Deleted own fields are dropped here. Each parent drops its own deleted fields in its
            // own recursive call.
            var fields = ProductDefinitionFields.Where(x => !x.Deleted);
            // Parents are visited in relation SortOrder, each expanded recursively. Distinct is
            // applied to the inherited fields only, and the own fields are appended afterwards.
            // For example, parent A (SortOrder 1) with field a1, parent B (SortOrder 2) with field
            // b1, and own field c1 give a1, b1, c1.
            return _productDefinitionRelations.OrderBy(x => x.SortOrder).SelectMany(x => x.ParentProductDefinition.GetDefinitionFields()).Distinct().Concat(fields).ToList();
        }

        public virtual ICollection<IDefinition> GetParentDefinitions()
        {
            // Returns only direct parents in relation SortOrder, without recursing into their
            // parents.
            return ProductDefinitionRelations.OrderBy(x => x.SortOrder).Select(x => x.ParentProductDefinition).Cast<IDefinition>().ToList();
        }

        /// <summary>
        /// Name and Description as editable properties, labelled like those of a Definition.
        /// </summary>
        public virtual ICollection<IProperty> GetMetaData()
        {
            ICollection<IProperty> metadata = new List<IProperty>();
            // Loads the labels from the App_GlobalResources assembly's Resources.Definition
            // resource set, so the "Name" and "Description" captions come from there.
            var resMgr = new System.Resources.ResourceManager("Resources.Definition", System.Reflection.Assembly.Load("App_GlobalResources"));

            var shortTextFieldType = DataType.FirstOrDefault(x => x.TypeName == "ShortText");
            // Requires a data type named ShortText to exist. The Name property is marked
            // non-nullable on that data type object, while Description keeps whatever Nullable
            // value the LongText type already has.
            shortTextFieldType.Nullable = false;

            // The last argument is the property key, and the value is the current Name. The same
            // pattern is used for Description on the next line.
            metadata.Add(new Property(new GenericDefinitionField(shortTextFieldType, resMgr.GetString("Name"), "Name"), this.Name));
            metadata.Add(new Property(new GenericDefinitionField(DataType.FirstOrDefault(x => x.TypeName == "LongText"), resMgr.GetString("Description"), "Description"), this.Description));
            return metadata;
        }

        #endregion
    }
}
