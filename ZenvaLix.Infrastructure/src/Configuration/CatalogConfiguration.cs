/*
 * Settings object for catalogs: the default culture code and whether category names must be unique
 * per catalog.
 */
namespace ZenvaLix.Infrastructure.Configuration 
{
	public class CatalogConfiguration
	{
		#region Properties
		public virtual string DefaultCultureCode { get; set; }
        public virtual bool EnforceCategoryNameUniquenessWithinCatalogs { get; set; }
        #endregion
    }

}
