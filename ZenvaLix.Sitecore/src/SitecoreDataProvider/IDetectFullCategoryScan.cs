namespace ZenvaLix.Sitecore.SitecoreDataProvider
{
    /// <summary>
    /// Tells ChildIdsCache whether the host is reading the whole catalog (publishing or indexing), the only time it keeps
    /// child id lists.
    /// </summary>
    public interface IDetectFullCategoryScan
    {
        bool FullCatalogScanInProgress { get; }
    }
}
