/*
 * Response for adding a basket property: a success flag plus the resulting mini basket.
 */
namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class AddBasketPropertyViewModel
    {
        public MiniBasketViewModel MiniBasket { get; set; }
        public bool Success { get; set; }
    }
}
