/*
 * Defines the DataTypeEnum entity: its persisted properties, identity-based equality, static query
 * and save helpers, and culture-specific descriptions. Every static helper and Save/Delete goes
 * through GetRepo. While no repository is stored in _repo, each GetRepo call authenticates the
 * license and resolves a fresh repository from ObjectFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2
{
    public class DataTypeEnum : ISoftDeletableEntity, ISortable, INamedEntity
    {
        #region Entity code
        /// <summary>
        /// Holds the hash once it is first computed. It is not recalculated if Id changes later, so
        /// a hash taken while Id was 0 stays 0's hash after saving.
        /// </summary>
        private int? _hashCode;
   
        internal static ISoftDeletableRepository<DataTypeEnum> _repo = null;

        public virtual int Id
        {
            get { return this.DataTypeEnumId; }
        }

        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
                _hashCode = this.Id.GetHashCode();

            return _hashCode.Value;
        }
         
        public override bool Equals(object obj)
        {
            DataTypeEnum other = obj as DataTypeEnum;

            if (other == null)
                return false;

            // An Id of 0 marks an unsaved entity. Two unsaved entities are equal only if they are
            // the same object. Otherwise Ids are compared, so Id 0 against Id 5 gives false.
            var otherIsTransient = Equals(other.Id, default(Int32));
            var thisIsTransient = Equals(Id, default(Int32));
            
            if (otherIsTransient && thisIsTransient)
                return ReferenceEquals(this, other);

            return Id.Equals(other.Id);
        }

        public static bool operator ==(DataTypeEnum x, DataTypeEnum y)
        {
            // The reference check also makes two nulls equal before the null test below.
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) return false;

            return x.Equals(y);
        }

        public static bool operator !=(DataTypeEnum x, DataTypeEnum y)
        {
            return !(x == y);
        }
        

       internal static ISoftDeletableRepository<DataTypeEnum> GetRepo()
        {        
            // A repository assigned to _repo within the assembly is returned directly, skipping
            // the license check.
            if (_repo == null)
            {
                LicensingService.AuthenticateLicense();
            
                return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<DataTypeEnum>>();
            }
        
            return _repo;
        }

        public static DataTypeEnum Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static DataTypeEnum SingleOrDefault(Expression<Func<DataTypeEnum, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static DataTypeEnum FirstOrDefault(Expression<Func<DataTypeEnum, bool>> expression)
        {
			var repo = GetRepo();
            // IncludeAll is turned on only for this query and reset afterwards, so later calls on
            // the same repository object run without it.
            repo.IncludeAll = true;
            var returnEntity = repo.Select(expression).FirstOrDefault();
            repo.IncludeAll = false;
            
            return returnEntity;
        }

        public static bool Exists(Expression<Func<DataTypeEnum, bool>> expression)
        {
            // Any runs against the repository's queryable, so the query provider evaluates the
            // test.
            return All().Any(expression);
        }

        public static IList<DataTypeEnum> Find(Expression<Func<DataTypeEnum, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

        public static IQueryable<DataTypeEnum> All()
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

        public static void Delete(Expression<Func<DataTypeEnum, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
        #endregion

        #region Entity properties
        public virtual int DataTypeEnumId { get; protected set; }
        public virtual string Value { get; set; }
        public virtual bool Deleted { get; set; }
        public virtual int SortOrder { get; set; }
        #endregion

        #region Relations

        #region INamed

        public virtual string Name
        {
            // Name is just another view of Value, so setting either one changes both.
            get { return this.Value; }
            set { this.Value = value; }
        }

        #endregion

        private IList<DataTypeEnumDescription> _dataTypeEnumDescriptions = new List<DataTypeEnumDescription>();

        public virtual IList<DataTypeEnumDescription> DataTypeEnumDescriptions
        {
            get { return this._dataTypeEnumDescriptions; }
            set { this._dataTypeEnumDescriptions = value; }
        }

        public virtual DataType DataType { get; set; }

        #endregion

        public virtual void AddDescription(DataTypeEnumDescription createDataTypeEnumDescription)
        {
            // Sets the back-reference before adding, so both sides of the relation point at each
            // other.
            createDataTypeEnumDescription.DataTypeEnum = this;
            this.DataTypeEnumDescriptions.Add(createDataTypeEnumDescription);
        }

        public virtual DataTypeEnumDescription GetDescription(string cultureCode)
        {
            // SingleOrDefault throws if two descriptions share a culture code. If none matches,
            // the new description below is neither added to the list nor saved.
            var dataTypeEnumDescription = DataTypeEnumDescriptions.SingleOrDefault(d => d.CultureCode.Equals(cultureCode));

            if (dataTypeEnumDescription == null)
            {
                dataTypeEnumDescription = new DataTypeEnumDescription() {DataTypeEnum = this, CultureCode = cultureCode};
            }

            return dataTypeEnumDescription;
        }

        /// <summary>
        /// Each new instance gets a fresh Guid. The setter lets a loaded or assigned value replace
        /// it.
        /// </summary>
        public virtual Guid Guid { get; set; } = Guid.NewGuid();
    }
}
