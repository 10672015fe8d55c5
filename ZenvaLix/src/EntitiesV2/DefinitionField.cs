/*
 * DefinitionField is a persisted field of a Definition. It carries display and search flags, a
 * DataType, and per-culture DefinitionFieldDescription children that supply localized names and
 * descriptions. Static helpers resolve a soft-deletable repository through GetRepo and delegate
 * queries, saves and deletes to it. Identity rests on DefinitionFieldId, with reference identity
 * used while the field is unsaved. GetMetaData exposes three Boolean flags as localized property
 * objects, which SetMetaData writes back by reflection. The display-name and description overloads
 * read the description collection, and by default use the culture from Globalization.CultureCode.
 */
namespace ZenvaLix.EntitiesV2{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Linq.Expressions;
    using System.Collections.Generic;
    
    
    public class DefinitionField : ISoftDeletableEntity, ZenvaLix.EntitiesV2.Definitions.IDefinitionField, ISortable, INamedEntity
    {
		
		private ICollection<DefinitionFieldDescription> _definitionFieldDescriptions = new List<DefinitionFieldDescription>();

		
		#region Unused

        public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();

        #endregion

        #region IEntity
        public virtual int Id { get { return DefinitionFieldId; } }

        /// <summary>
        /// The hash is fixed on the first call. A field hashed while its Id is 0 keeps that hash
        /// after it is saved.
        /// </summary>
        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
                _hashCode = Id.GetHashCode();
            }
            return _hashCode.Value;
        } private int? _hashCode;

        public override bool Equals(object obj)
        {
            var other = obj as DefinitionField;

            if (other == null) return false;

            // Definition.AddDefinitionField and the Distinct call in
            // Definition.GetDefinitionFields depend on this comparison to skip duplicate fields.
            var idsAreNotSet = object.Equals(other.Id, 0) && object.Equals(this.Id, 0);
            
            if(idsAreNotSet)
            {
                return object.ReferenceEquals(this, obj);
            }

            return this.Id.Equals(other.Id);
        }

        public static bool operator ==(DefinitionField x, DefinitionField y)
        {
            if (object.ReferenceEquals(x, y))
                return true;

            if (((object)x == null) || ((object)y == null))
                return false;

            return x.Equals(y);
        }

        public static bool operator !=(DefinitionField x, DefinitionField y)
        {
            return !(x == y);
        }
        #endregion

        
        #region EntitiesCollumns
        
        public virtual int DefinitionFieldId { get; protected set; }
        public virtual string Name { get; set; }
        public virtual bool DisplayOnSite { get; set; }
        public virtual bool Multilingual { get; set; }
        public virtual bool RenderInEditor { get; set; }
        public virtual bool Searchable { get; set; }
        public virtual int SortOrder { get; set; }
        public virtual bool Deleted { get; set; }
        public virtual bool BuiltIn { get; set; }
        public virtual string DefaultValue { get; set; }

        #endregion

        #region Repo
        internal static ISoftDeletableRepository<DefinitionField> _repo;

        /// <summary>
        /// A preset _repo wins. Otherwise the license is checked and the repository is resolved
        /// again on every call.
        /// </summary>
        internal static ISoftDeletableRepository<DefinitionField> GetRepo(){
            if(_repo != null)
                return _repo;
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            var repo =  ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ISoftDeletableRepository<DefinitionField>>();
            return repo;
        }

        #endregion

        #region Methods
        #region Get

        public static DefinitionField Get(object id){
            var repo = GetRepo();
            return repo.Get(id);
        }

        #endregion

        #region Get - FilterExpression

        public static DefinitionField SingleOrDefault(Expression<Func<DefinitionField, bool>> expression){
            var repo = GetRepo();
            return repo.SingleOrDefault(expression);
        }

        public static DefinitionField FirstOrDefault(Expression<Func<DefinitionField, bool>> expression){
            var repo = GetRepo();
            // The flag is on only while this single query runs.
            repo.IncludeAll =  true;
            var entity = repo.Select(expression).FirstOrDefault();
                repo.IncludeAll =  false;
                return entity;
        }

        public static bool Exists(Expression<Func<DefinitionField, bool>> expression){
            return All().Any(expression);
        }


        #endregion

        #region Find

        public static IList<DefinitionField> Find(System.Linq.Expressions.Expression<System.Func<DefinitionField, bool>> expression){
            var repo = GetRepo();

            
            return repo.Select(expression).ToList();
        }

        #endregion


        #region All
        public static IQueryable<DefinitionField> All()
        {
            var repo = GetRepo();
            return repo.Select();
        }
        #endregion

        #region Save
        public virtual void Save(){
                GetRepo().Save(this);
        }
        #endregion
        #region Delete
        public virtual void Delete(){
            GetRepo().Delete(this);
        }
        public static void Delete(System.Linq.Expressions.Expression<System.Func<DefinitionField, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
        #endregion

        public virtual System.Collections.Generic.ICollection<ZenvaLix.EntitiesV2.Definitions.IProperty> GetMetaData() {
          System.Collections.Generic.ICollection<ZenvaLix.EntitiesV2.Definitions.IProperty> metadata = new System.Collections.Generic.List<ZenvaLix.EntitiesV2.Definitions.IProperty>();
          System.Resources.ResourceManager resMgr = new System.Resources.ResourceManager("Resources.Definition",
              System.Reflection.Assembly.Load("App_GlobalResources"));
          // Each of the three entries looks up the Boolean data type on its own and takes its
          // label from Resources.Definition. The last string argument is the name SetMetaData
          // later matches against a property.
          metadata.Add(new ZenvaLix.EntitiesV2.Property(new ZenvaLix.EntitiesV2.GenericDefinitionField(ZenvaLix.EntitiesV2.DataType.SingleOrDefault((x)=> x.TypeName=="Boolean"), resMgr.GetString("Multilingual"), "Multilingual"), this.Multilingual));
            metadata.Add(new ZenvaLix.EntitiesV2.Property(new ZenvaLix.EntitiesV2.GenericDefinitionField(ZenvaLix.EntitiesV2.DataType.SingleOrDefault((x)=> x.TypeName=="Boolean"), resMgr.GetString("DisplayOnSite"), "DisplayOnSite"), this.DisplayOnSite));
            metadata.Add(new ZenvaLix.EntitiesV2.Property(new ZenvaLix.EntitiesV2.GenericDefinitionField(ZenvaLix.EntitiesV2.DataType.SingleOrDefault((x)=> x.TypeName=="Boolean"), resMgr.GetString("RenderInEditor"), "RenderInEditor"), this.RenderInEditor));
          return metadata;
        }

        public virtual void SetMetaData(System.Collections.Generic.ICollection<ZenvaLix.EntitiesV2.Definitions.IProperty> properties) {
          foreach (ZenvaLix.EntitiesV2.Definitions.IProperty property in properties) {
            // Names are matched case-sensitively against public properties of the runtime type. An
            // unmatched name gives null from GetProperty and an exception here, and a value of the
            // wrong type makes SetValue throw.
            this.GetType().GetProperty(property.GetDefinitionField().Name).SetValue(this, property.GetValue(), null);
          }
        }
        /// <summary>
        /// Gets the display name for the current culture.
        /// </summary>
        public virtual string GetDisplayName() { return GetDisplayName(ZenvaLix.Infrastructure.Globalization.Globalization.CultureCode); }
        /// <summary>
        /// Get the display name for a specific culture.
        /// </summary>
        /// <param name="cultureCode">Culture code to get the display name for.</param>
        /// <returns>Name of the definition field</returns>
        public virtual string GetDisplayName(string cultureCode) {
          // The culture match ignores case, so a description stored as en-GB answers a request for
          // EN-gb. A null CultureCode on a description does not throw here.
          var description = System.Linq.Enumerable.FirstOrDefault(this.DefinitionFieldDescriptions, (x) => { return string.Compare(x.CultureCode, cultureCode, true) == 0; });
          // A description with an empty DisplayName counts as missing. For example, a field named
          // Weight whose en-GB description has an empty DisplayName yields "Weight".
          if (description == null || string.IsNullOrEmpty(description.DisplayName)) {
            return this.Name;
          } else return description.DisplayName;
        }

        public virtual DataType DataType { get; set; }

        public virtual Definition Definition { get; set; }

        /// <summary>
		/// Descriptions in multiple cultures. To get the description.
		/// </summary>
        public virtual System.Collections.Generic.ICollection<DefinitionFieldDescription> DefinitionFieldDescriptions { get { return this._definitionFieldDescriptions; } set { this._definitionFieldDescriptions = value; } }

		/// <summary>
		/// Get description for the current culture.
	    /// </summary>
		/// <returns>description string, or null if there isn't a description for the current cuturecode.</returns>
		public virtual string GetDescription()
		{ 
			// The culture is read from Globalization.CultureCode each time this is called.
			return GetDescription(ZenvaLix.Infrastructure.Globalization.Globalization.CultureCode);
		}

		/// <summary>
		/// Get description for specified culture
		/// </summary>
		/// <param name="cultureCode">CultureCode for which you want to get the desription for</param>
		/// <returns>description string, or null if there isn't a description for the specified cuturecode.</returns>
		public virtual string GetDescription(string cultureCode)
		{
            
			DefinitionFieldDescription definitionFieldDescription = GetDescriptionInternal(cultureCode);

			if (definitionFieldDescription != null)
				return definitionFieldDescription.Description;

			return null;
		}

		private DefinitionFieldDescription GetDescriptionInternal(string cultureCode)
		{
			// Unlike GetDisplayName, this match is case-sensitive: en-GB does not find a
			// description stored as en-gb. A description whose CultureCode is null throws here if
			// it is reached before a match.
			return this.DefinitionFieldDescriptions.FirstOrDefault(x => x.CultureCode.Equals(cultureCode));
		}

		/// <summary>
		/// Add a description to the definition field.
		/// </summary>
		public virtual void AddDescription(DefinitionFieldDescription description)
		{
			// The back reference is set before adding. There is no duplicate check, so adding the
			// same description twice lists it twice.
			description.DefinitionField = this;
			this.DefinitionFieldDescriptions.Add(description);
		}

		/// <summary>
		/// Removes a description.
		/// </summary>
		public virtual void RemoveDescription(DefinitionFieldDescription description)
		{
			// Only the collection entry is removed; description.DefinitionField still points to
			// this field.
			this.DefinitionFieldDescriptions.Remove(description);
		}
        #endregion
    }
}
