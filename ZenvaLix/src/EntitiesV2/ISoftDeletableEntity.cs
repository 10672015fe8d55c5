namespace ZenvaLix.EntitiesV2
{

    // VERY IMPORTANT - in order for the repository to work smootly we need
    // a way to ensure that no soft deleted items are included in the result
    // of the query. This also ensures that any OneToMany relations will respect
    // soft deleting so the children are also not included.
    // 
    // The hacky approach is to update all the mapping xml files and include this line
    // for a class that is soft deletable: 
    // <filter name="GlobalDeletedFilter" condition=":global = 1 OR deleted = 0" />
    // 
    public interface ISoftDeletableEntity : IEntity
    {
        /// <summary>
        /// Soft-delete flag; mappings filter out rows where it is set.
        /// </summary>
        bool Deleted { get; set; }
    }

    public interface ISoftDeletableRepository<TSoftDeletableEntity> : IRepository<TSoftDeletableEntity>
        where TSoftDeletableEntity : class, ISoftDeletableEntity
    {
        /// <summary>
        /// When true, soft-deleted entities are included in query results.
        /// </summary>
        bool IncludeAll { get; set; }
    }
}
