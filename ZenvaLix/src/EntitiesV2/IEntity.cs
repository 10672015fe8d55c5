namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// An interface for IDEntities.
    /// </summary>
    public interface IEntity
    {
        /// <summary>
        /// Gets the unique id of the entity. This is not the same as GUID.
        /// </summary>
        /// <value>
        /// The unique id of the entity
        /// </value>
        int Id { get; }
    }
}
