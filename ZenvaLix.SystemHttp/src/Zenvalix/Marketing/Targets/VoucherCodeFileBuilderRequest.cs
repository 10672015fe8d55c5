using System;

namespace ZenvaLix.Marketing.Targets
{
    /// <summary>
    /// The promo code criterion (voucher target) whose codes go into the file.
    /// </summary>
    public class VoucherCodeFileBuilderRequest
    {
        public Guid VoucherTargetGuid { get; set; }
    }
}
