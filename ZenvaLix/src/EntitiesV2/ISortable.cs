/*
 * Adds a settable integer SortOrder to a named entity.
 */
namespace ZenvaLix.EntitiesV2
{
    public interface ISortable : INamedEntity
    {
        int SortOrder { get; set; }
    }
}
