namespace ZenvaLix.Catalog
{
    using ZenvaLix.Marketing.Models;

    /// <summary>
    /// Catalog lookups for the promotion editor's catalog criterion.
    /// </summary>
    public interface ICatalogService
    {
        CatalogCriteriaOptionsResponse GetAll(GetCatalogCriteriaOptionsRequest request);

        CatalogCriteriaOptionResponse GetSelected(GetCatalogCriteriaSelectedOptionsRequest request);
    }
}
