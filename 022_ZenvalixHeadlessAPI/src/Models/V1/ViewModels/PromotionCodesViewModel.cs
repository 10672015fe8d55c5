using System.Collections.Generic;

namespace Zenvalix.Headless.API.Models.V1.ViewModels
{
    public class PromotionCodesViewModel
    {
        public IReadOnlyCollection<PromotionCodeViewModel> PromotionCodes { get; set; }
    }
}
