/*
 * Maps a page key to an absolute URL built from the current request's scheme and authority, each
 * known key pointing at a fixed .aspx page. The one-argument overload forwards to the two-argument
 * one, which reads HttpContext.Current and so needs an active web request. Unknown keys fall back
 * to the relative root "/" instead of an absolute URL.
 */
using System;
using System.Web;

namespace ZenvaLix.Umbraco {
  public partial class StandaloneUrl : IUmbracoUrl {
    /// <summary>
    /// With key "checkout", the result is the request's scheme, "://", its authority with any
    /// non-default port, then "/CheckOut.aspx".
    /// </summary>
    public string GetUrl(string pageName) {
      return GetUrl(pageName, false);
    }

    /// <summary>
    /// A null pageName throws on the first Equals call, before any key is tried.
    /// </summary>
    public string GetUrl(string pageName, bool includeFullPath) {
      // The scheme follows the one the request used; includeFullPath has no effect here.
      string urlTemplate = HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Authority + "{0}";

      // Keys are compared case-sensitively and ordinally, so they must be passed in lowercase.
      if (pageName.Equals(UrlKeys.ShopRoot))
        return string.Format(urlTemplate, "/default.aspx");
      else if (pageName.Equals(UrlKeys.Catalog))
        return string.Format(urlTemplate, "/default.aspx");
      else if (pageName.Equals(UrlKeys.ViewProduct))
        return string.Format(urlTemplate, "/ViewProduct.aspx");
      else if (pageName.Equals(UrlKeys.CheckOut))
        return string.Format(urlTemplate, "/CheckOut.aspx");
      else if (pageName.Equals(UrlKeys.CustomerDetails))
        return string.Format(urlTemplate, "/CustomerDetails.aspx");
      else if (pageName.Equals(UrlKeys.ShippingMethods))
        return string.Format(urlTemplate, "/ShippingMethods.aspx");
      else if (pageName.Equals(UrlKeys.PaymentMethods))
        return string.Format(urlTemplate, "/PaymentMethods.aspx");
      else if (pageName.Equals(UrlKeys.Payment))
        return string.Format(urlTemplate, "/Payment.aspx");
      else if (pageName.Equals(UrlKeys.Reciept))
        return string.Format(urlTemplate, "/Reciept.aspx");
      else if (pageName.Equals(UrlKeys.AcceptOrder))
        return string.Format(urlTemplate, "/AcceptOrder.aspx");
      else
        return "/";
    }

    /// <summary>
    /// These key strings must match the names that callers pass in.
    /// </summary>
    private struct UrlKeys {
      /// <summary>
      /// ShopRoot and Catalog both map to "/default.aspx", so they give the same URL.
      /// </summary>
      public const string ShopRoot = "shoproot";
      public const string Catalog = "catalog";
      public const string ViewProduct = "viewproduct";
      public const string CheckOut = "checkout";
      public const string CustomerDetails = "customerdetails";
      public const string ShippingMethods = "shippingmethods";
      public const string PaymentMethods = "paymentmethods";
      public const string Payment = "payment";
      public const string Reciept = "reciept";
      public const string AcceptOrder = "acceptorder";
    }
  }
}
