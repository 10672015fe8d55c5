/*
 * Response after deleting an order line: a success flag plus a mini basket.
 */
namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class DeleteOrderLineViewModel
    {
        public bool Success { get; set; }
        public MiniBasketViewModel MiniBasket { get; set; }
    }
}
