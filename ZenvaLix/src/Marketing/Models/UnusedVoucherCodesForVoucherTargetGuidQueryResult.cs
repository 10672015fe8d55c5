namespace ZenvaLix.Marketing.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// The codes of the voucher target that can still be used.
    /// </summary>
    public class UnusedVoucherCodesForVoucherTargetGuidQueryResult
    {
        public IList<string> Codes { get; set; }
    }
}
