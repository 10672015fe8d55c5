/*
 * Produces a downloadable text file of a voucher target's unused codes. It runs the unused codes
 * query for the request's guid, writes the codes one per line, and wraps the text as UTF-8 HTTP
 * content under a name built from the guid.
 */
using System;
using System.Text;
using System.Net.Http;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Marketing.Models;

namespace ZenvaLix.Marketing.Targets
{
    /// <summary>
    /// Writes one unused code per line, read through the unused voucher codes query.
    /// </summary>
    public class VoucherCodeFileBuilder : IVoucherCodeFileBuilder
    {
        [Mandatory]
        public IQuery<UnusedVoucherCodesForVoucherTargetGuidQueryArgs, UnusedVoucherCodesForVoucherTargetGuidQueryResult> UnusedVoucherCodesQuery { get; set; }

        public VoucherCodeFileBuilderResult Build(VoucherCodeFileBuilderRequest request)
        {
            var codes = UnusedVoucherCodesQuery.Execute(new UnusedVoucherCodesForVoucherTargetGuidQueryArgs
            {
                VoucherTargetGuid = request.VoucherTargetGuid
            }).Codes;

            var text = new StringBuilder();
            foreach (var code in codes)
            {
                // AppendLine uses Environment.NewLine, so every code ends with a line break, the
                // last one included. With no codes the content is empty.
                text.AppendLine(code);
            }

            // The file name is "promocodes-", then the guid in its default hyphenated form, then
            // ".txt".
            return new VoucherCodeFileBuilderResult
            {
                Content = new StringContent(text.ToString(), Encoding.UTF8),
                FileName = string.Format("promocodes-{0}.txt", request.VoucherTargetGuid)
            };
        }
    }
}
