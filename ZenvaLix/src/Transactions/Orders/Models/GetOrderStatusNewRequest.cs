namespace ZenvaLix.Transactions.Orders.Models
{
    /// <summary>
    /// A page of the statuses an order not created yet may take; IsInitialOrder keeps only those
    /// that allow editing.
    /// </summary>
    public class GetOrderStatusNewRequest
    {
        public bool IsInitialOrder { get; set; }

        public int StartAt { get; set; }

        public int Limit { get; set; }
    }
}
