/*
 * List of promotion codes, not marked Required, unlike the paged lists beside it.
 */
using System.Collections.Generic;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class PromotionCodesViewModel
    {
        public IReadOnlyCollection<PromotionCodeViewModel> PromotionCodes { get; set; }
    }
}
