/*
 * Order states stored as explicit integers: 1 to 7 with no 4, and a second range starting at
 * 1000000.
 */
namespace ZenvaLix.Transactions
{

    public enum OrderStatusCode
    {
        Basket = 1,
        NewOrder = 2,
        CompletedOrder = 3,
        Invoiced = 5,
        Paid = 6,
        Cancelled = 7,
        RequiresAttention = 1000000,
        ManuallyCancelled = 1000001,
        Processing = 1000002,
    }
}
