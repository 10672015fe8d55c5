/*
 * A campaign item entity with repository-backed static lookups, Save and Delete, and Id-based
 * equality, plus dynamic properties driven by its Definition. Each item holds CampaignItemProperty
 * rows, each keyed by a definition field and an optional culture code. Reading properties first
 * creates empty rows for definition fields that lack one, then keeps only rows whose field is
 * still on the definition and not deleted. Culture-neutral rows hold non-multilingual fields and
 * per-culture rows hold multilingual ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;


namespace ZenvaLix.EntitiesV2
{
    public class CampaignItem : IEntity, IDynamicEntity, IAuditCreatedEntity, IAuditModifiedEntity, ISortable, ISoftDeletableEntity, INamedEntity
    {

        #region Repo definition..

        /// <summary>
        /// Cached on the first GetHashCode call and kept when CampaignItemId later changes, so an
        /// item hashed while unsaved keeps its Id-0 hash.
        /// </summary>
        private int? _hashCode;
        internal static ISoftDeletableRepository<CampaignItem> _repo;

        #endregion
		
        #region Base methods..

        public virtual int Id
        {
            get { return CampaignItemId; }
        }

        //Source: http://www.hibernate.org/109.html (see Recommended Implementation of equals and hashCode)
        public override int GetHashCode()
        {
            // caching
            if (_hashCode.HasValue) return _hashCode.Value;
            _hashCode = Id.GetHashCode();
            return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            CampaignItem entity = obj as CampaignItem;

            // null or not same type
            if ((object)entity == null) return false;

            //Make sure both IDs not 0, if they are then we can only guarantee reference equality.
            bool zeroIdsOnEntities = Equals(entity.Id, 0) && Equals(Id, 0);
            // Unsaved items share Id 0, so only the same reference counts as equal; two new items
            // with the same name are still different.
            if (zeroIdsOnEntities)
                return ReferenceEquals(this, obj);

            return Id.Equals(entity.Id);
        }

        public static bool operator ==(CampaignItem x, CampaignItem y)
        {
            // For performance do an initial reference equality check
            if (ReferenceEquals(x, y)) return true;
            // if either are null return false
            if ((object)x == null || (object)y == null) return false;

            return x.Equals(y);
        }

        public static bool operator !=(CampaignItem x, CampaignItem y)
        {
            return !(x == y);
        }
        #endregion
		
        #region Properties..

        public virtual int CampaignItemId { get; protected set; }

        public virtual string Name { get; set; }

        public virtual bool Enabled { get; set; }

        public virtual int? Priority { get; set; }

        public virtual bool AllowNextCampaignItems { get; set; }

        public virtual string CreatedBy { get; set; }

        public virtual string ModifiedBy { get; set; }

        public virtual DateTime CreatedOn { get; set; }

        public virtual DateTime ModifiedOn { get; set; }

        public virtual bool Deleted { get; set; }

        public virtual bool AnyTargetAppliesAwards { get; set; }

        public virtual bool AnyTargetAdvertises { get; set; }

        #endregion
        #region Instance Methods..

        /// <summary>
        /// While _repo is unassigned, every call authenticates the license and resolves the
        /// repository again through ObjectFactory.
        /// </summary>
        internal static ISoftDeletableRepository<CampaignItem> GetRepo()
        {
            if (_repo != null)
                return _repo;

            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<CampaignItem>>();
        }

        public static CampaignItem Get(object id)
        {
            return GetRepo().Get(id);
        }


        public static CampaignItem SingleOrDefault(System.Linq.Expressions.Expression<System.Func<CampaignItem, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static CampaignItem FirstOrDefault(System.Linq.Expressions.Expression<System.Func<CampaignItem, bool>> expression)
        {
            var repo = GetRepo();
            // IncludeAll applies only to this lookup and is reset to false once the first match
            // has been read.
            repo.IncludeAll = true;
            var result = repo.Select(expression).FirstOrDefault();
            repo.IncludeAll = false;
            return result;
        }

        public static bool Exists(System.Linq.Expressions.Expression<System.Func<CampaignItem, bool>> expression)
        {
            return All().Any(expression);
        }

        public static IList<CampaignItem> Find(System.Linq.Expressions.Expression<System.Func<CampaignItem, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }



        /// <summary>
        /// Gets an IQueryable&lt;CampaignItem&gt;.
        /// </summary>
        /// <returns>IQueryable&lt;CampaignItem&gt;</returns>
        public static IQueryable<CampaignItem> All()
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

        public static void Delete(System.Linq.Expressions.Expression<System.Func<CampaignItem, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

        #endregion
		
        #region Relations..

        public virtual Campaign Campaign { get; set; }

        public virtual Definition Definition { get; set; }

        private ICollection<CampaignItemProperty> _campaignItemProperties = new List<CampaignItemProperty>();
        public virtual ICollection<CampaignItemProperty> CampaignItemProperties
        {
            get { return _campaignItemProperties; }
            set { _campaignItemProperties = value; }
        }

        #endregion
        #region Helper methods..

        /// <summary>
        /// Reads culture-neutral properties only, and returns null when no row matches; a
        /// multilingual field needs GetProperty(name, cultureCode).
        /// </summary>
        public virtual IProperty this[string name]
        {
            get { return GetProperty(name); }
        }

        /// <summary>
        /// Gets the definition.
        /// </summary>
        /// <returns>The definition.</returns>
        public virtual IDefinition GetDefinition()
        {
            return Definition;
        }

        /// <summary>
        /// Gets the non multilingual specified property for this campaign item.
        /// </summary>
        /// <param name="fieldName">The definition field name.</param>
        /// <returns>The property instance.</returns>
        public virtual IProperty GetProperty(string fieldName)
        {
            // Only culture-neutral properties are considered, so values stored per culture for
            // the same field do not match.
            return CampaignItemProperties.SingleOrDefault(p => p.DefinitionField.Name == fieldName && string.IsNullOrEmpty(p.CultureCode));
        }

        /// <summary>
        /// Gets the multilingual specified property for this campaign item.
        /// </summary>
        /// <param name="fieldName">The definition field name.</param>
        /// <param name="cultureCode">The culture code.</param>
        /// <returns>The property instance.</returns>
        public virtual IProperty GetProperty(string fieldName, string cultureCode)
        {
            // Goes through GetProperties(), which adds missing culture-neutral rows, drops rows of
            // deleted or foreign fields and returns rows of every culture. A per-culture row is
            // found only if it already exists, because nothing on this path creates one.
            // SingleOrDefault throws if two rows share the same field and culture.
            return this.GetProperties().SingleOrDefault(x => x.GetDefinitionField().Name == fieldName && x.CultureCode == cultureCode);
        }

        /// <summary>
        /// Returns a list of all properties defined on the campaign item as part of its definition.
        /// </summary>
        /// <returns>A list of properties</returns>
        public virtual ICollection<IProperty> GetProperties()
        {
            // Fields of the current definition; the Contains check below drops any row whose
            // DefinitionField is not among them.
            var validFieldsForCampaignItem = GetDefinition().GetDefinitionFields().Cast<DefinitionField>();
            // Runs before filtering so that every non-deleted, non-multilingual field has a row;
            // no culture is passed, so multilingual fields get no rows here.
            AddMissingProperties();

            return CampaignItemProperties
                .Where(x => validFieldsForCampaignItem.Contains(x.DefinitionField) && !x.DefinitionField.Deleted)
                .OfType<IProperty>()
                .ToList();
        }

        private void AddMissingProperties(string cultureCode = null)
        {
            // An empty culture code is treated as null, so "" and null pick the same fields and
            // match the same stored rows.
            if (string.IsNullOrEmpty(cultureCode))
                cultureCode = null;
            // Multilingual must match whether a culture was given. With no culture only
            // non-multilingual fields are filled, and with e.g. "en-GB" only multilingual ones.
            // Deleted fields are skipped either way.
            foreach (var definitionField in Definition.GetDefinitionFields().Cast<DefinitionField>().Where(x => !x.Deleted && x.Multilingual == !string.IsNullOrEmpty(cultureCode)))
            {
                // A row counts as present only when both field and culture match, so repeated
                // calls add nothing: with Title/en-GB present, a call for en-GB skips Title, while
                // a call for de-DE creates Title/de-DE.
                if (!CampaignItemProperties.Any(x => x.DefinitionField == definitionField && x.CultureCode == cultureCode))
                {
                    var campaignItemProperty = new CampaignItemProperty
                    {
                        CultureCode = cultureCode,
                        Value = string.Empty,
                        DefinitionField = definitionField
                    };
                    // AddProperty sets the back-reference, so the new row with an empty value
                    // belongs to this item before any save.
                    AddProperty(campaignItemProperty);
                }
            }
        }

        /// <summary>
        /// Returns a list of all properties defined on the campaign item as part of its definition.
        /// </summary>
        /// <param name="cultureCode">The culture code.</param>
        /// <returns>A list of all properties.</returns>
        public virtual ICollection<IProperty> GetProperties(string cultureCode)
        {
            // Missing rows for the requested culture are created first, so a multilingual field
            // with no stored value still shows up, with an empty string.
            AddMissingProperties(cultureCode);

            // A null culture goes to GetProperties(), which returns rows of all cultures, not only
            // the culture-neutral ones.
            if (cultureCode == null)
                return GetProperties();

            var validFieldsForCampaignItem = GetDefinition().GetDefinitionFields().Cast<DefinitionField>();

            // Same definition and deleted-field filter as GetProperties(), narrowed to rows whose
            // CultureCode equals the argument exactly.
            return this.CampaignItemProperties
                .Where(x => validFieldsForCampaignItem.Contains(x.DefinitionField) && !x.DefinitionField.Deleted && x.CultureCode == cultureCode)
                .OfType<IProperty>()
                .ToList();
        }

        public virtual void AddProperty(CampaignItemProperty campaignItemProperty)
        {
            if (campaignItemProperty == null)
                throw new ArgumentNullException("campaignItemProperty");

            // The back-reference makes both ends of the relation point at each other before the
            // item is saved.
            campaignItemProperty.CampaignItem = this;
            this.CampaignItemProperties.Add(campaignItemProperty);
        }
        #endregion
        #region ISortable Members

        public virtual int SortOrder
        {
            // A null Priority reads as 9999, so in an ascending sort unprioritised items come
            // after any item with a smaller explicit priority.
            get { return Priority ?? 9999; }
            set { Priority = value; }
        }

        #endregion
        #region INamedEntity Members

        public virtual Guid Guid { get; set; } = Guid.NewGuid();

        #endregion
    }
}
