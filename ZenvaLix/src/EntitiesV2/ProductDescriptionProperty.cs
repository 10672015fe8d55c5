/*
 * Active-record entity holding one string value of a product-description field, linked to its
 * ProductDescription and ProductDefinitionField. Static queries and the instance Save and Delete
 * all go through GetRepo. GetRepo prefers an injected _repo, and otherwise runs the license check
 * and resolves a repository from the object factory. For IProperty it exposes the definition
 * field, returns the stored string, and converts incoming values to culture-neutral strings by the
 * field's data type. Its culture code is not stored locally but read from and written to the
 * owning ProductDescription.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.EntitiesV2
{
    using ZenvaLix.EntitiesV2.Definitions;
    
    
    public class ProductDescriptionProperty : IEntity, IProperty
    {
        [System.NonSerializedAttribute()]
        internal static IRepository<ProductDescriptionProperty> _repo = null;

        public virtual int Id
        {
            get
            {
                return ProductDescriptionPropertyId;
            }
        }

        private int? _hashCode;

        /// <summary>
        /// The first hash is cached, so the value reflects the Id at the time of that call.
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
            ProductDescriptionProperty itemCastedToProductDescriptionProperty = obj as ProductDescriptionProperty;
            if (((object)itemCastedToProductDescriptionProperty == null))
            {
                return false;
            }
            // With both Ids 0, comparison is by reference, since this == obj with an object
            // operand binds to reference equality. Two new properties holding the same Value are
            // still unequal.
            if ((object.Equals(itemCastedToProductDescriptionProperty.Id, 0) 
                        && object.Equals(this.Id, 0)))
            {
                return (this == obj);
            }
            return this.Id.Equals(itemCastedToProductDescriptionProperty.Id);
        }

        public static bool operator ==(ProductDescriptionProperty x, ProductDescriptionProperty y)
        {
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }
            // Distinct references with a null on one side give false.
            if (((((object)x == null) 
                        || ((object)y == null))))
            {
                return false;
            }
            return x.Equals(y);
        }

        public static bool operator !=(ProductDescriptionProperty x, ProductDescriptionProperty y)
        {
            return (!(x == y));
        }

        #region Simple Properties
        
        public virtual int ProductDescriptionPropertyId { get; protected set; }
        
        public virtual string Value { get; set; }
        
        #endregion

        internal static IRepository<ProductDescriptionProperty> GetRepo()
        {
            if (_repo != null)
            {
                return _repo;
                
            }
            // The license check comes before resolution, so if it throws, no repository is
            // returned.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
           return Infrastructure.ObjectFactory.Instance.Resolve<IRepository<ProductDescriptionProperty>>();
        }
        
        public static ProductDescriptionProperty Get(object id)
        {
            return GetRepo().Get(id);
            
        }
        
        public static ProductDescriptionProperty SingleOrDefault(System.Linq.Expressions.Expression<Func<ProductDescriptionProperty, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
            
        }
        
        public static ProductDescriptionProperty FirstOrDefault(System.Linq.Expressions.Expression<Func<ProductDescriptionProperty, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
            
        }
        
        public static bool Exists(System.Linq.Expressions.Expression<Func<ProductDescriptionProperty, bool>> expression)
        {
            // Uses Any with the predicate on the queryable from All.
            return All().Any(expression);
            
        }
        
        public static IList<ProductDescriptionProperty> Find(System.Linq.Expressions.Expression<Func<ProductDescriptionProperty, bool>> expression)
        {
            // Runs the filtered query now and returns a list.
            return GetRepo().Select(expression).ToList();
            
        }
        
        public static System.Linq.IQueryable<ProductDescriptionProperty> All()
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
        
        public static void Delete(System.Linq.Expressions.Expression<Func<ProductDescriptionProperty, bool>> expression)
        {
            GetRepo().DeleteMany(expression); 
        }
        
        #region Relationships
        
        public virtual ProductDefinitionField ProductDefinitionField { get; set; }
        
        public virtual ProductDescription ProductDescription { get; set; }
         
        /// <summary>
        /// Returns the ProductDefinitionField, typed as the IDefinitionField interface for
        /// IProperty callers.
        /// </summary>
        public virtual IDefinitionField GetDefinitionField()
        {
            return ProductDefinitionField;
            
        }

        public virtual object GetValue()
        {
            // Returns the raw stored string with no conversion back to the field's data type.
            return this.Value;
            
        }

        public virtual void SetValue(object value)
        {
            // Null is stored as an empty string. Any other value requires ProductDefinitionField
            // and its DataType, whose DefinitionName selects the culture-neutral conversion.
            this.Value = value == null ? String.Empty : TypeConversionHelpers.GetCultureNeutralValue(value, this.ProductDefinitionField.DataType.DefinitionName);
            
        }
        
        /// <summary>
        /// Alias for ProductDescription.CultureCode
        /// </summary>
	    public virtual string CultureCode
	    {
            // Requires ProductDescription to be set. The setter changes the culture code on that
            // description object itself, so every property linked to the same description sees the
            // change.
            get { return this.ProductDescription.CultureCode; }
            set { this.ProductDescription.CultureCode = value; }
	    }
        #endregion

        /// <summary>
        /// A fresh Guid is created for each new instance by the initializer.
        /// </summary>
        public virtual Guid Guid { get; set; } = Guid.NewGuid();
 
    }
    
}
