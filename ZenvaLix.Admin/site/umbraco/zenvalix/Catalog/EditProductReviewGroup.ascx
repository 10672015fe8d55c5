<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditProductReviewGroup" %>
<%@ Register TagPrefix="zl" TagName="ProductReviewList" Src="ProductReviewList.ascx" %>
<zl:ProductReviewList ID="ProductReviewList" runat="server" DisplayProductName="true" DisplayOnlyCommentsWithStatusNewAndReported="true" NoReviewText="<%# NoReviewText %>" />
