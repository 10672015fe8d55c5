namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Request body of the order list widget: period and status names as for the count, plus the
    /// page to read.
    /// </summary>
    public class PurchaseOrderSearchRequest
    {
        public string DateInterval { get; set; }

        public string OrderStatusNames { get; set; }

        public int Skip { get; set; }

        public int BatchSize { get; set; }
    }
}
