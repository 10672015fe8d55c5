namespace ZenvaLix.Pipelines.Basket
{
    /// <summary>
    /// The tasks work on the request's purchase order; nothing is handed back here yet.
    /// </summary>
    public class BasketResponse
    {
    }
}
