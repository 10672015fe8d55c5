<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditProductReview" %>
<%@ Register TagPrefix="zl" TagName="ProductReviewList" Src="ProductReviewList.ascx" %>
<zl:ProductReviewList ID="ProductReviewList" runat="server" DataSource="<%# View.Product.ProductReviews %>" NoReviewText="<%# NoReviewText %>" />
