/*
 * Declares generating a requested number of codes of a given length, with a prefix and a suffix.
 */
using System.Collections.Generic;

namespace ZenvaLix.Marketing.Targets
{
    public interface IVoucherCodeGenerator
    {
        IList<string> GenerateCodes(int numberToGen, int lengthOfVoucher, string prefix, string suffix);
    }
}
