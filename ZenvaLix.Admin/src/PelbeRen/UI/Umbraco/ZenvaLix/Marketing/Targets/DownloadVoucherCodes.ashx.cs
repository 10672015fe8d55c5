/*
 * Streams a plain-text attachment listing the voucher codes of one voucher target. The target,
 * campaign item and campaign ids come from the query string and are used to look up names. The
 * file name joins the item name, the target's first voucher code and the current UTC time. The
 * body is a header block followed by one code per line.
 */
using System;
using System.IO;
using System.Text;
using ZenvaLix.EntitiesV2;
using System.Web;
using System.Linq;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Targets
{
    public class DownloadVoucherCodes : IHttpHandler
    {
        
        public void ProcessRequest (HttpContext context) {

            // Int32.Parse throws if any of the three parameters is missing or not a number.
            int targetId = Int32.Parse(context.Request.QueryString["TargetId"]);
            int campaignItemId = Int32.Parse(context.Request.QueryString["CampaignItemId"]);
            int campaignId = Int32.Parse(context.Request.QueryString["CampaignId"]);
            // SingleOrDefault returns null when no row matches, and reading Name then throws.
            string campaignItemName = CampaignItem.SingleOrDefault(x => x.CampaignItemId == campaignItemId).Name;
            string campaignName = Campaign.SingleOrDefault(x => x.CampaignId == campaignId).Name;
            string voucherName = "";
            // With no codes for the target, voucherName stays empty, so the file name has two
            // adjacent hyphens after the item name.
            if (VoucherCode.All().Count(x => x.TargetId == targetId) != 0)
            {
                voucherName = VoucherCode.All().FirstOrDefault(x => x.TargetId == targetId).Code;
            }
            string filename = campaignItemName + "-" + voucherName + "-" + DateTime.UtcNow;

            // Spaces from the item name and from the formatted timestamp both become hyphens.
            filename = filename.Replace(" ", "-");

            Repository<string> voucherCodeRepository = new Repository<string>(new SessionProvider());
            var queryable = voucherCodeRepository.Select(new global::ZenvaLix.EntitiesV2.Queries.Marketing.AllVoucherCodesForVoucherTargetQuery(targetId));
            var voucherCodes = queryable.ToList();

            var sb = new StringBuilder();
            sb.AppendFormat("Vouchername: {0}\r\n", voucherName);
            sb.AppendFormat("Campaign: {0}\r\n", campaignName);
            sb.AppendFormat("CampaignItem: {0}\r\n", campaignItemName);
            sb.AppendFormat("Unused vouchercodes: {0}\r\n", voucherCodes.Count);
            foreach (var voucherCode in voucherCodes)
            {
                sb.AppendFormat("{0}\r\n",voucherCode);
            }
            
            using (var ms = new MemoryStream())
            {
                // Encoding.Default is the system ANSI code page on .NET Framework, so characters
                // outside it are replaced.
                byte[] data = Encoding.Default.GetBytes(sb.ToString());
                ms.Write(data, 0, data.Length);
                context.Response.Clear();
                context.Response.AddHeader("Content-Disposition", "attachment; filename=" + filename + ".txt");
                context.Response.ContentType = "text/plain";
                ms.WriteTo(context.Response.OutputStream);
            }
            // Response.End sends the buffered output and stops the request by throwing
            // ThreadAbortException.
            context.Response.End();
        }

       

        /// <summary>
        /// False makes ASP.NET create a new handler instance for each request.
        /// </summary>
        public bool IsReusable {
            get {
                return false;
            }
        }

    }
}
