<%@ WebHandler Language="C#" Class="ZenvaLix.Web.UI.Marketing.Targets.DownloadVoucherCodes" %>
