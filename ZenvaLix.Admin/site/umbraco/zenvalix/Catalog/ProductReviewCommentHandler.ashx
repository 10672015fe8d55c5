<%@ WebHandler Language="C#" Class="ZenvaLix.Web.UI.Catalog.ProductReviewCommentHandler" %>
