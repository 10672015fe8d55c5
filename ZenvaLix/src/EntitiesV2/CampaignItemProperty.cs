/*
 * Active-record entity holding one value of a campaign item field, as a string plus a culture
 * code, linked to its CampaignItem and DefinitionField. Static queries and the instance Save and
 * Delete all go through GetRepo, which prefers an injected _repo and otherwise runs the license
 * check and resolves a repository from the object factory. It implements the IProperty contract:
 * SetValue turns an object into a culture-neutral string using the field's data type, and GetValue
 * hands that string back. Equality and hashing follow Id, with unsaved instances (Id 0) compared
 * by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.EntitiesV2
{
	public class CampaignItemProperty : IEntity, IProperty
	{
        [System.NonSerializedAttribute()]
        internal static IRepository<CampaignItemProperty> _repo = null;

        public virtual int Id
        {
            get
            {
                return CampaignItemPropertyId;
            }
        }

        private int? _hashCode;

        /// <summary>
        /// Cached after the first call, so the hash keeps the Id the entity had then, even if Id
        /// changes afterwards.
        /// </summary>
        public override int GetHashCode()
        {
            if (!this._hashCode.HasValue)
            {
                this._hashCode = this.Id.GetHashCode();
            }
            return this._hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            CampaignItemProperty itemCastedToCampaignItemProperty = obj as CampaignItemProperty;
            if (((object)itemCastedToCampaignItemProperty == null))
            {
                return false;
            }
            // With both Ids at 0, this == obj binds to reference equality because obj is typed as
            // object. Two separate unsaved properties are therefore unequal, while any two with Id
            // 12 are equal.
            if ((object.Equals(itemCastedToCampaignItemProperty.Id, 0) 
                        && object.Equals(this.Id, 0)))
            {
                return (this == obj);
            }
            return this.Id.Equals(itemCastedToCampaignItemProperty.Id);
        }

        public static bool operator ==(CampaignItemProperty x, CampaignItemProperty y)
        {
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }
            // Only reached when the two references differ, so one null side means false.
            if (((((object)x == null) 
                        || ((object)y == null))))
            {
                return false;
            }
            return x.Equals(y);
        }

        public static bool operator !=(CampaignItemProperty x, CampaignItemProperty y)
        {
            return (!(x == y));
        }
        
        #region Simple Properties
        
        public virtual int CampaignItemPropertyId { get; protected set; }
        
        public virtual string Value { get; set; }
        
        public virtual string CultureCode { get; set; }
        
        #endregion

        internal static IRepository<CampaignItemProperty> GetRepo()
        {
            if (_repo != null)
            {
                return _repo;
                
            }
            // The license check runs before the repository is resolved, so if it throws, no
            // repository is returned.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
           return Infrastructure.ObjectFactory.Instance.Resolve<IRepository<CampaignItemProperty>>();
        }
        
        public static CampaignItemProperty Get(object id)
        {
            return GetRepo().Get(id);
            
        }
        
        public static CampaignItemProperty SingleOrDefault(System.Linq.Expressions.Expression<Func<CampaignItemProperty, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
            
        }
        
        public static CampaignItemProperty FirstOrDefault(System.Linq.Expressions.Expression<Func<CampaignItemProperty, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
            
        }
        
        public static bool Exists(System.Linq.Expressions.Expression<Func<CampaignItemProperty, bool>> expression)
        {
            // Any is applied with the predicate on the queryable from All.
            return All().Any(expression);
            
        }
        
        public static IList<CampaignItemProperty> Find(System.Linq.Expressions.Expression<Func<CampaignItemProperty, bool>> expression)
        {
            // ToList runs the query at once rather than returning a deferred query.
            return GetRepo().Select(expression).ToList();
            
        }
        
        public static System.Linq.IQueryable<CampaignItemProperty> All()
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
        
        public static void Delete(System.Linq.Expressions.Expression<Func<CampaignItemProperty, bool>> expression)
        {
            GetRepo().DeleteMany(expression); 
        }
        
        #region Relationships
        
        public virtual CampaignItem CampaignItem { get; set; }
        
        public virtual DefinitionField DefinitionField { get; set; }

	    /// <summary>
	    /// Returns the concrete DefinitionField through the interface type that IProperty callers
	    /// work with.
	    /// </summary>
	    public virtual IDefinitionField GetDefinitionField()
	    {
		    return DefinitionField;
	    }

		public virtual void SetValue(object value)
		{
            // Null becomes an empty string and no conversion is attempted. Any other value needs
            // DefinitionField and its DataType to be set, because the data type's DefinitionName
            // drives the culture-neutral conversion.
            this.Value = value == null ? String.Empty : TypeConversionHelpers.GetCultureNeutralValue(value, this.DefinitionField.DataType.DefinitionName);
		}

		public virtual object GetValue()
		{
			// Returns the stored string, not a value converted back to the field's data type.
			return Value;
		}
		#endregion
		
        /// <summary>
        /// A fresh Guid is assigned to every new instance by this initializer.
        /// </summary>
        public virtual Guid Guid { get; set; } = Guid.NewGuid();
	}
}
