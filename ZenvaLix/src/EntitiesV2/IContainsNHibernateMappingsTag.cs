namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Marks an assembly as holding NHibernate mappings; the session provider reads the maps from
    /// the assembly of the class carrying it.
    /// </summary>
    public interface IContainsNHibernateMappingsTag
    {
    }
}
