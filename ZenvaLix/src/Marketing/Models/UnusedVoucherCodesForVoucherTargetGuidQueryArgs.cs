namespace ZenvaLix.Marketing.Models
{
    using System;

    /// <summary>
    /// The voucher target whose codes with uses left are wanted.
    /// </summary>
    public class UnusedVoucherCodesForVoucherTargetGuidQueryArgs
    {
        public Guid VoucherTargetGuid { get; set; }
    }
}
