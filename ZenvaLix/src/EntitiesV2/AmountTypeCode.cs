/*
 * Kinds of amount, with explicit values: Percentage is 0 and FixedAmount is 1.
 */
namespace ZenvaLix.EntitiesV2
{
    public enum AmountTypeCode
    {
        Percentage = 0,
        FixedAmount = 1
    }
}
