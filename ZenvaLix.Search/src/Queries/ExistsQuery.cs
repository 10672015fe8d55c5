/*
 * Query whose ShouldExist flag, false unless set, says whether the field should be present.
 */
namespace ZenvaLix.Search.Queries
{
    public class ExistsQuery : Query
    {
        public bool ShouldExist { get; set; }
    }
}
