/*
 * Units run from 1 to 4, so default(DurationUnit) is 0, which matches no member.
 */
namespace ZenvaLix.Transactions.Payments
{
    public enum DurationUnit
    {
        Year = 1,
        Month = 2,
        Week = 3,
        Day = 4
    }
}
