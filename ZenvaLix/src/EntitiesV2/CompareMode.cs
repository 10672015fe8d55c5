/*
 * Comparison operators with fixed numeric values, running from 0 for Equals up to 4.
 */
namespace ZenvaLix.EntitiesV2
{
    public enum CompareMode
    {
        Equals = 0,
        GreaterThan = 1,
        LessThan = 2,
        GreaterThanOrEqualTo = 3,
        LessThanOrEqualTo = 4
    }
}
