/*
 * Single promotion code, held as its plain string.
 */
namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class PromotionCodeViewModel
    {
        public string Code { get; set; }
    }
}
