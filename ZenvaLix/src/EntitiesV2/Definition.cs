/*
 * Definition is a persisted, soft-deletable entity that owns DefinitionField children and inherits
 * more fields from parent definitions through DefinitionRelation entries. Every static helper
 * first calls GetRepo, which checks the license and resolves a repository, then passes get, query,
 * save and delete calls to it. Equality and hashing follow DefinitionId, falling back to reference
 * identity while both ids are 0. GetMetaData and Update form a pair: one exposes Name and
 * Description as localized property objects, and the other writes such properties back by
 * reflection.
 */
namespace ZenvaLix.EntitiesV2{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Linq.Expressions;
    using System.Collections.Generic;
    
    
    public class Definition : ISoftDeletableEntity, IAuditCreatedEntity, IAuditModifiedEntity, ZenvaLix.EntitiesV2.Definitions.IDefinition, INamedEntity
    {
		
		private ICollection<DefinitionField> _definitionFields = new List<DefinitionField>();
		private ICollection<DefinitionRelation> _definitionRelations = new List<DefinitionRelation>();

		
		#region Unused

        public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();

        #endregion

        #region IEntity
        public virtual int Id { get { return DefinitionId; } }

        /// <summary>
        /// The hash is taken from the Id on the first call and kept after that. An entity hashed
        /// while unsaved (Id 0) therefore keeps the hash of 0 after it is saved and given, say, Id
        /// 12.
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
            var other = obj as Definition;

            if (other == null) return false;

            // Two unsaved entities are equal only when they are the same object. Otherwise the ids
            // decide: two separately loaded instances with Id 7 are equal, and Id 0 against Id 7
            // is not.
            var idsAreNotSet = object.Equals(other.Id, 0) && object.Equals(this.Id, 0);
            
            if(idsAreNotSet)
            {
                return object.ReferenceEquals(this, obj);
            }

            return this.Id.Equals(other.Id);
        }

        public static bool operator ==(Definition x, Definition y)
        {
            // The reference check also covers the case where both arguments are null. The casts to
            // object below keep this operator from calling itself.
            if (object.ReferenceEquals(x, y))
                return true;

            if (((object)x == null) || ((object)y == null))
                return false;

            return x.Equals(y);
        }

        public static bool operator !=(Definition x, Definition y)
        {
            return !(x == y);
        }
        #endregion

        
        #region EntitiesCollumns
        
        public virtual int DefinitionId { get; protected set; }
        public virtual string Name { get; set; }
        public virtual string Description { get; set; }
        public virtual bool Deleted { get; set; }
        public virtual int SortOrder { get; set; }
        public virtual bool BuiltIn { get; set; }
        public virtual System.DateTime CreatedOn { get; set; }
        public virtual string CreatedBy { get; set; }
        public virtual System.DateTime ModifiedOn { get; set; }
        public virtual string ModifiedBy { get; set; }

        #endregion

        #region Repo
        internal static ISoftDeletableRepository<Definition> _repo;

        internal static ISoftDeletableRepository<Definition> GetRepo(){
            // When _repo has been assigned, it is returned directly. Otherwise every call checks
            // the license again and resolves the repository from ObjectFactory again, without
            // storing it in _repo.
            if(_repo != null)
                return _repo;
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            var repo =  ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ISoftDeletableRepository<Definition>>();
            return repo;
        }

        #endregion

        #region Methods
        #region Get

        public static Definition Get(object id){
            var repo = GetRepo();
            return repo.Get(id);
        }

        #endregion

        #region Get - FilterExpression

        public static Definition SingleOrDefault(Expression<Func<Definition, bool>> expression){
            var repo = GetRepo();
            return repo.SingleOrDefault(expression);
        }

        public static Definition FirstOrDefault(Expression<Func<Definition, bool>> expression){
            var repo = GetRepo();
            // IncludeAll is switched on only for this one query and is set back to false once
            // FirstOrDefault has run it.
            repo.IncludeAll =  true;
            var entity = repo.Select(expression).FirstOrDefault();
                repo.IncludeAll =  false;
                return entity;
        }

        public static bool Exists(Expression<Func<Definition, bool>> expression){
            // The predicate is composed onto the IQueryable returned by All.
            return All().Any(expression);
        }


        #endregion

        #region Find

        public static IList<Definition> Find(System.Linq.Expressions.Expression<System.Func<Definition, bool>> expression){
            var repo = GetRepo();

            
            // ToList runs the query at once, so callers get a list rather than the live query that
            // All returns.
            return repo.Select(expression).ToList();
        }

        #endregion


        #region All
        public static IQueryable<Definition> All()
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
        public static void Delete(System.Linq.Expressions.Expression<System.Func<Definition, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
        #endregion
        #region Navigation properties / Associations
        public virtual System.Collections.Generic.ICollection<DefinitionField> DefinitionFields { get { return this._definitionFields; } set { this._definitionFields = value; } }

        public virtual System.Collections.Generic.ICollection<DefinitionRelation> DefinitionRelations { get { return this._definitionRelations; } set { this._definitionRelations = value; } }

        public virtual DefinitionType DefinitionType { get; set; }

        #endregion
        public virtual ICollection<ZenvaLix.EntitiesV2.Definitions.IProperty> GetMetaData() {
          ICollection<ZenvaLix.EntitiesV2.Definitions.IProperty> metadata = new List<ZenvaLix.EntitiesV2.Definitions.IProperty>();
          // Labels come from the Resources.Definition resource set in the App_GlobalResources
          // assembly.
          var resMgr = new System.Resources.ResourceManager("Resources.Definition",
              Assembly.Load("App_GlobalResources"));

          // If no data type is named ShortText, this is null and the next statement throws.
          // Nullable is set on the object the lookup returned.
          var shortTextFieldType = DataType.FirstOrDefault(x => x.TypeName == "ShortText");

          // make sure name is not nullable
          shortTextFieldType.Nullable = false;
            
          // The third argument, "Name", is the property name that Update later finds by
          // reflection. The second argument is only the localized label.
          metadata.Add(new ZenvaLix.EntitiesV2.Property(new ZenvaLix.EntitiesV2.GenericDefinitionField(shortTextFieldType, resMgr.GetString("Name"), "Name"), this.Name));
          metadata.Add(new ZenvaLix.EntitiesV2.Property(new ZenvaLix.EntitiesV2.GenericDefinitionField(DataType.FirstOrDefault(x => x.TypeName == "LongText"), resMgr.GetString("Description"), "Description"), this.Description));
          return metadata;
        }

        public virtual void Update(ICollection<ZenvaLix.EntitiesV2.Definitions.IProperty> list) {
          foreach (ZenvaLix.EntitiesV2.Definitions.IProperty property in list) {
            // Each field name must match a public property of the runtime type, for example Name
            // or Description as produced by GetMetaData. An unknown name makes GetProperty return
            // null, and then SetValue throws.
            this.GetType().GetProperty(property.GetDefinitionField().Name).SetValue(this, property.GetValue(), null);
          }
        }

        /// <summary>
        /// Contains relies on DefinitionField.Equals, so a field with the same id, or the same
        /// unsaved object, is not added twice. The back reference is set in both cases.
        /// </summary>
        public virtual void AddDefinitionField(DefinitionField definitionField)
        {
          // the definition field is 'owned' (part of) by this definition.
          if (!this.DefinitionFields.Contains(definitionField)) {
            this.DefinitionFields.Add(definitionField);
          }

          // back reference the new value. 
          definitionField.Definition = this;
        }

        public virtual ICollection<ZenvaLix.EntitiesV2.Definitions.IDefinitionField> GetDefinitionFields() { 
          // Own fields come first, followed by each parent's full field list in relation
          // SortOrder, gathered recursively. Distinct keeps the first occurrence, so a field
          // reached by two paths appears once, at its earliest place. The recursion keeps no
          // visited set, so the relations must not form a cycle.
          return DefinitionFields.Concat(DefinitionRelations.OrderBy(x => x.SortOrder).SelectMany(x => x.ParentDefinition.GetDefinitionFields())).Distinct().ToList(); 
        }
        /// <summary>
        ///   Gets the parent definitions in the definition hierarchy.
        /// </summary>
        public virtual ICollection<ZenvaLix.EntitiesV2.Definitions.IDefinition> GetParentDefinitions() {
          // Only direct parents are returned, ordered by relation SortOrder.
          return DefinitionRelations.OrderBy(x => x.SortOrder).Select(x => x.ParentDefinition).Cast<ZenvaLix.EntitiesV2.Definitions.IDefinition>().ToList();
        }
        #endregion
    }
}
