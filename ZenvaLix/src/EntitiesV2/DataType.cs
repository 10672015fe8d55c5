/*
 * DataType is a persisted, soft-deletable entity that describes a field type: a type name,
 * nullability, an optional regex validation expression, and a definition name that also picks its
 * icon. Identity, hashing and repository access follow the entity pattern: equality by Id with a
 * reference fallback when both Ids are 0, and static methods that go through GetRepo. It also
 * serves as a dynamic entity. GetProperties and GetProperty first add an empty EntityProperty for
 * each field of the attached Definition that lacks one, then filter Properties down to the fields
 * valid for that definition and culture. These read methods therefore change Properties as a side
 * effect.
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
	public class DataType : ISoftDeletableEntity, IAuditCreatedEntity, IAuditModifiedEntity, INamedEntity, IDynamicEntity
	{
		/// <summary>
		/// Holds the hash computed from Id on the first call, so later Id changes do not alter it.
		/// </summary>
		int? _hashCode = null;
		public virtual int Id
		{
			get { return DataTypeId; }
		}

		public override int GetHashCode()
		{
			if (!_hashCode.HasValue)
			{
				_hashCode = Id.GetHashCode();
			}
			return _hashCode.Value;
		}

		public override bool Equals(object obj)
		{
			var refObject = obj as DataType;

			if (refObject == null)
				return false;

			bool refEqualsToZero = object.Equals(refObject.Id, 0);
			bool idEqualsToZero = object.Equals(Id, 0);

			// When both objects are unsaved (Id 0), this == obj compares against an object, so
			// reference equality decides.
			if (refEqualsToZero && idEqualsToZero)
				return (this == obj);

			return Id.Equals(refObject.Id);
		}

		public static bool operator ==(DataType x, DataType y)
		{
			if (ReferenceEquals(x, y))
				return true;

			// Casting to object keeps these null checks from calling this operator again
			// recursively.
			if ((object)x == null || (object)y == null)
				return false;

			return x.Equals(y);
		}

		public static bool operator !=(DataType x, DataType y)
		{
			return !(x == y);
		}
		internal static ISoftDeletableRepository<DataType> _repo = null;

		/// <summary>
		/// Gets the repo.
		/// </summary>
		/// <returns></returns>
		internal static ISoftDeletableRepository<DataType> GetRepo()
		{
			// An assigned _repo overrides resolution. The resolved repository is not cached, so
			// each call without _repo set authenticates and resolves again.
			if (DataType._repo != null)
				return DataType._repo;

			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<DataType>>();
		}

		/// <summary>
		/// Gets the specified id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public static DataType Get(object id)
		{
			return DataType.GetRepo().Get(id);
		}

		/// <summary>
		/// Sets a unique or null from the expression.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns></returns>
		public static DataType SingleOrDefault(Expression<Func<DataType, bool>> expression)
		{
			return DataType.GetRepo().SingleOrDefault(expression);
		}

		/// <summary>
		/// Sets the first or null from the expression.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns></returns>
		public static DataType FirstOrDefault(Expression<Func<DataType, bool>> expression)
		{
			var repository = DataType.GetRepo();
			// IncludeAll is on only for this lookup and is then set to false rather than restored
			// to its previous value.
			repository.IncludeAll = true;
		    var returnValue = repository.Select(expression).FirstOrDefault();
			repository.IncludeAll = false;
			return returnValue;
		}

		public static bool Exists(Expression<Func<DataType, bool>> expression)
		{
			// Any runs against the IQueryable that All returns, so the predicate becomes part of
			// the query.
			return DataType.All().Any(expression);
		}

		/// <summary>
		/// Sets the repository from the expression.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns></returns>
		public static IList<DataType> Find(Expression<Func<DataType, bool>> expression)
		{
			return DataType.GetRepo().Select(expression).ToList();
		}

		/// <summary>
		/// Sets all.
		/// </summary>
		/// <returns></returns>
		public static IQueryable<DataType> All()
		{
			return DataType.GetRepo().Select();
		}

		/// <summary>
		/// Saves this instance.
		/// </summary>
		public virtual void Save()
		{
			DataType.GetRepo().Save(this);
		}

		/// <summary>
		/// Deletes this instance.
		/// </summary>
		public virtual void Delete()
		{
			DataType.GetRepo().Delete(this);
		}

		/// <summary>
		/// Performs delete many.
		/// </summary>
		/// <param name="expression">The expression.</param>
		public static void Delete(Expression<Func<DataType, bool>> expression)
		{
			DataType.GetRepo().DeleteMany(expression);
		}
		public virtual int DataTypeId { get; protected set; }
		public virtual string TypeName { get; set; }
		public virtual bool Nullable { get; set; }
		public virtual string ValidationExpression { get; set; }
		public virtual bool BuiltIn { get; set; }
		public virtual string DefinitionName { get; set; }
		public virtual bool Deleted { get; set; }
		public virtual DateTime CreatedOn { get; set; }
		public virtual string CreatedBy { get; set; }
		public virtual DateTime ModifiedOn { get; set; }
		public virtual string ModifiedBy { get; set; }

		public virtual ICollection<EntityProperty> Properties
		{
			get { return _properties; }
			set { _properties = value; }
		}

		public virtual string Name
		{
			get
			{
				return TypeName;
			}
			set
			{
				TypeName = value;
			}
		}

		public virtual string GetIcon()
		{
			string gif = @"ui-text-field.png";

			// A null or unlisted DefinitionName falls to the default text-field icon. Enum and
			// EnumMultiSelect share the combo-box icon.
			switch (DefinitionName)
			{
				case "Boolean":
					return @"ui-check-box.png";
				case "Enum":
				case "EnumMultiSelect":
					return @"ui-combo-box.png";
				case "Media":
					return @"ui-scroll-pane-image.png";
				case "Content":
					return @"settingTemplate.gif";
				case "Number":
					return @"ui-number-field.png";
				default:
					return gif;
			}
		}

		public virtual bool RegexValidationEnabled 
		{
			// This is true for any non-null, non-empty expression, including one made only of
			// whitespace.
			get { return !string.IsNullOrEmpty(ValidationExpression); }
		}
		public virtual Guid Guid { get; set; } = Guid.NewGuid();

   		private ICollection<EntityProperty> _properties = new List<EntityProperty>();
        private ICollection<DataTypeEnum> _dataTypeEnums = new List<DataTypeEnum>();

        public virtual ICollection<DataTypeEnum> DataTypeEnums
        {
            get { return _dataTypeEnums; }
            protected set { _dataTypeEnums = value; }
        }

        public virtual void AddDataTypeEnum(DataTypeEnum createDataTypeEnum)
        {
            if (createDataTypeEnum == null)
            {
                throw new ArgumentNullException("createDataTypeEnum");
            }

            // The back-reference is set before the item is added, so it already points at this
            // DataType when it enters the collection. A null item throws ArgumentNullException.
            createDataTypeEnum.DataType = this;
            DataTypeEnums.Add(createDataTypeEnum);
        }

		// Added implementation of IDynamicEntity
		private Definition _definition;
	    /// <summary>
	    /// Every property method depends on this. While it is null, those methods return empty
	    /// lists and add nothing.
	    /// </summary>
	    public virtual Definition Definition
	    {
			get { return _definition;  }
			set { _definition = value;  }
	    }

		public virtual IDefinition GetDefinition()
	    {
		    return Definition;
	    }

		public virtual IProperty GetProperty(string name)
		{
			// SingleOrDefault returns null when no non-multilingual property has a field with this
			// name, and throws when two of them do.
			return GetProperties().SingleOrDefault(x => x.GetDefinitionField().Name == name);
		}

		public virtual IProperty GetProperty(string name, string cultureCode)
	    {
		    // This is the same lookup, restricted to the multilingual properties that have exactly
		    // this culture code.
		    return GetProperties(cultureCode).SingleOrDefault(x => x.GetDefinitionField().Name == name);
	    }

		private void AddMissingProperties(string cultureCode)
		{
			if (Definition == null)
				return;

			// A null or empty cultureCode selects non-deleted, non-multilingual fields, and any
			// other value selects the multilingual ones. For example, with cultureCode null,
			// non-multilingual field A and multilingual field B, only A is considered.
			var fields = from DefinitionField x in Definition.GetDefinitionFields() where !x.Deleted && (x.Multilingual == !string.IsNullOrEmpty(cultureCode)) select x;

			foreach (var definitionField in fields)
			{
				// A field already counts as covered when some property points at the same field
				// (compared with ==) and has exactly this culture code. Those fields get no new
				// property.
				if (Properties.OfType<EntityProperty>().Any(x => x.DefinitionField == definitionField &&
																	x.CultureCode == cultureCode))
					continue;

				// The new property is tied to this entity through EntityId = Guid and starts with
				// an empty value at version 1.
				Properties.Add(new EntityProperty
				{
					CultureCode = cultureCode,
					EntityId = Guid,
					DefinitionField = definitionField,
					Guid = Guid.NewGuid(),
					Value = "",
					Version = 1
				});
			}
		}

		public virtual ICollection<IProperty> GetProperties()
		{
			if (Definition == null)
				return new List<IProperty>();

			// This runs first so that every non-deleted, non-multilingual field has a property
			// before filtering begins.
			AddMissingProperties(null);

			var validFieldsForCategory = GetDefinition().GetDefinitionFields().Cast<DefinitionField>();
			// A property is kept when its field is not deleted, is not multilingual and is still
			// among the definition's fields. The multilingual check combined with !Multilingual
			// also requires a null culture code, so a non-multilingual property that carries a
			// culture code is dropped.
			var properties = Properties.Where(x => DefinitionFieldNotDeleted(x.DefinitionField)
				&& PropertyMatchesMultilingualConfigurationForField(x)
				&& !x.DefinitionField.Multilingual && PropertyFieldValidForDefinition(x.DefinitionField, validFieldsForCategory));

			// The result is a new list, so adding to or removing from it does not change
			// Properties.
			return properties.OfType<IProperty>().ToList();
		}

		private bool PropertyFieldValidForDefinition(DefinitionField definitionField, IEnumerable<DefinitionField> validFieldsForStore)
		{
			return validFieldsForStore.Contains(definitionField);
		}

		private bool DefinitionFieldNotDeleted(DefinitionField definitionField)
		{
			return !definitionField.Deleted;
		}

		private bool PropertyMatchesMultilingualConfigurationForField(EntityProperty property)
		{
			// && binds tighter than ||, so this is true when the culture code is null and the
			// field is not multilingual, or when the culture code is set and the field is
			// multilingual.
			return property.CultureCode == null && !property.DefinitionField.Multilingual || property.CultureCode != null && property.DefinitionField.Multilingual;
		}

		public virtual ICollection<IProperty> GetProperties(string cultureCode)
        {
			if(Definition == null)
				return new List<IProperty>();

			// Missing properties for this culture are added before filtering, so every
			// multilingual field gets a property for the requested culture.
			AddMissingProperties(cultureCode);

			var validFieldsForStore = GetDefinition().GetDefinitionFields().Cast<DefinitionField>();

            // Only properties with exactly this culture code whose field is multilingual, not
            // deleted and still in the definition are kept. Non-multilingual properties never
            // appear in this overload.
            var properties = Properties.Where(x => !x.DefinitionField.Deleted && x.CultureCode == cultureCode && !x.DefinitionField.Deleted && x.DefinitionField.Multilingual && validFieldsForStore.Contains(x.DefinitionField));

			return properties.Cast<IProperty>().ToList();
		}
	}
}
