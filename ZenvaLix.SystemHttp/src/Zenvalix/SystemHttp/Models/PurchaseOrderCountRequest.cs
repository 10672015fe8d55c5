namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Request body of the order count widget: the period ("Today", "ThisWeek", "ThisMonth",
    /// "ThisYear") and the comma-separated order status names counted.
    /// </summary>
    public class PurchaseOrderCountRequest
    {
        public string DateInterval { get; set; }

        public string OrderStatusNames { get; set; }
    }
}
