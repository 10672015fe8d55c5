<%@ WebHandler Language="C#" Class="ZenvaLix.Web.UI.Catalog.ProductReviewHandler" %>
