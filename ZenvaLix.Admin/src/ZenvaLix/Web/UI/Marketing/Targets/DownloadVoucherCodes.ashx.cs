/*
 * Sends a voucher target's codes to the browser as a plain-text file download. The handler rejects
 * unauthenticated users and reads three integer ids from the query string. It checks permission on
 * both the named campaign and the target's own campaign. It then writes a header with the campaign
 * name, the item name and a count, followed by one code per line from
 * AllVoucherCodesForVoucherTargetQuery.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Marketing;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Web.UI.Marketing.Targets
{
    public class DownloadVoucherCodes : IHttpHandler
    {
        private readonly Security.IAuthenticationService _authenticationService;
        private readonly Security.ISecurityService _securityService;
        public DownloadVoucherCodes()
        {
            _authenticationService = ObjectFactory.Instance.Resolve<Security.IAuthenticationService>();
            _securityService = ObjectFactory.Instance.Resolve<Security.ISecurityService>();
        }

        public void ProcessRequest(HttpContext context)
        {
            if (!_authenticationService.IsAuthenticated())
            {
                throw new SecurityException("User not authenticated.");
            }
            
            // int.Parse throws on a missing or non-numeric value, so all three parameters are
            // required.
            int TargetId = int.Parse(context.Request.QueryString["TargetId"]);
            int CampaignItemId = int.Parse(context.Request.QueryString["CampaignItemId"]);
            int CampaignId = int.Parse(context.Request.QueryString["CampaignId"]);

            string CampaignItemName = CampaignItem.SingleOrDefault(x => x.CampaignItemId == CampaignItemId).Name;
            Campaign campaign = Campaign.Get(CampaignId);
            string CampaignName = campaign.Name;
            _securityService.EnsurePermission(campaign);
            // The target's own campaign too, which the campaign id in the query need not be.
            _securityService.EnsurePermission(VoucherTarget.Get(TargetId).CampaignItem.Campaign);

            // The code stays empty when the target has no voucher codes, leaving two adjacent
            // hyphens in the file name.
            string voucherCode = "";
            if (VoucherCode.All().Any(x => x.VoucherTarget.TargetId == TargetId)) 
            {
                voucherCode = VoucherCode.All().First(x => x.VoucherTarget.TargetId == TargetId).Code;
            }

            // For item "Spring Sale" and code "AB1", this gives "Spring-Sale-AB1-" followed by the
            // UTC time, whose spaces also become hyphens.
            string headerString = CampaignItemName + "-" + voucherCode + "-" + DateTime.UtcNow;
            headerString = headerString.Replace(" ", "-");

            var repo = new Repository<string>(new SessionProvider());
            var query = new AllVoucherCodesForVoucherTargetQuery(TargetId);
            var unusedPromocodes = repo.Select(query).ToList();

            var result = new StringBuilder();
            result.AppendFormat("Campaign: {0}\r\n", CampaignName);
            result.AppendFormat("Campaign item: {0}\r\n", CampaignItemName);
            result.AppendFormat("Unused promocodes: {0}\r\n", unusedPromocodes.Count);
            foreach (var vc in unusedPromocodes)
            {
                result.AppendFormat("{0}\r\n", vc);
            }
            // downloading
            using (var s = new MemoryStream())
            {
                // The text is encoded with the machine's default encoding, so non-ASCII names
                // depend on the server's settings.
                var bytes = Encoding.Default.GetBytes(result.ToString());
                s.Write(bytes, 0, bytes.Length);
                // Clearing first drops any output already buffered, so the file holds only this
                // text.
                context.Response.Clear();
                context.Response.AddHeader("Content-Disposition", "attachment; filename=" + headerString + ".txt");
                context.Response.ContentType = "text/plain";

                //Write the file to the Response
                s.WriteTo(context.Response.OutputStream);
            }
            // Ending the response stops further processing of the request once the file has been
            // written.
            context.Response.End();
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
