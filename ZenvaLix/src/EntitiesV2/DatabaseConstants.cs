namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Batch sizes the class maps use when loading collections: how many owners' rows one query
    /// fetches. SQL Server takes at most 2100 parameters in one command, so no batch may pass 2000.
    /// </summary>
    public static class DatabaseConstants
    {
        public const int MaximumCommandBatchSize = 2000;
        public const int ReferencedCategoriesBatchSize = 200;
        public const int ReferencedDefinitionsBatchSize = 200;
    }
}
