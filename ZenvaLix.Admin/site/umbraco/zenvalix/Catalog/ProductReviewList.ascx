<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.ProductReviewList" %>
<asp:Repeater ID="ProductReviewRepeater" runat="server" OnItemDataBound="ProductReviewRepeater_ItemDataBound">
    <ItemTemplate>
        <div class="productReview" data-id="<%# AsProductReview(Container.DataItem).ProductReviewId %>">
            <asp:PlaceHolder runat="server" Visible="<%# DisplayProductName %>"><h3 class="<%# ClassForProductName(AsProductReview(Container.DataItem)) %>"><%# ProductName(AsProductReview(Container.DataItem)) %></h3></asp:PlaceHolder>
            <p><%# RatingImages(AsProductReview(Container.DataItem)) %> <%# GetFullName(AsProductReview(Container.DataItem)) %>
                <span class="status"><%# AsProductReview(Container.DataItem).ProductReviewStatus.Name %></span>
                <asp:ImageButton runat="server" CausesValidation="false" CssClass='<%# SetImageClass(AsProductReview(Container.DataItem).ProductReviewStatus.Name, "Approve") %>' PostBackUrl='<%# "ProductReviewHandler.ashx?id=" + AsProductReview(Container.DataItem).ProductReviewId + "&action=Approved" %>' ImageUrl='<%# SetImageSrc(AsProductReview(Container.DataItem).ProductReviewStatus.Name, "Approve") %>' AlternateText='<%# GetResourceKey("Approve") %>' />
                <asp:ImageButton runat="server" CausesValidation="false" CssClass='<%# SetImageClass(AsProductReview(Container.DataItem).ProductReviewStatus.Name, "Unapprove") %>' PostBackUrl='<%# "ProductReviewHandler.ashx?id=" + AsProductReview(Container.DataItem).ProductReviewId + "&action=Unapproved" %>' ImageUrl='<%# SetImageSrc(AsProductReview(Container.DataItem).ProductReviewStatus.Name, "Unapprove") %>' AlternateText='<%# GetResourceKey("Unapprove") %>' /></p>
            <h4><%# TextSanitizer.SanitizeOutput(AsProductReview(Container.DataItem).ReviewHeadline) %></h4>
            <p><%# TextSanitizer.SanitizeOutput(AsProductReview(Container.DataItem).ReviewText) %></p>
            <p><%# HelpfulVotesVsTotalVotes(AsProductReview(Container.DataItem)) %></p>
            <asp:Repeater ID="CommentRepeater" runat="server" DataSource="<%# GetComments(AsProductReview(Container.DataItem)) %>">
                <ItemTemplate>
                    <div class="productReviewComment" data-id="<%# AsProductReviewComment(Container.DataItem).ProductReviewCommentId %>">
                        <img src="<%# GetHelpfulImage(AsProductReviewComment(Container.DataItem)) %>" alt="" /> <%# GetFullName(AsProductReviewComment(Container.DataItem)) %>
                        <span class="status"><%# AsProductReviewComment(Container.DataItem).ProductReviewStatus.Name %></span>
                        <asp:LinkButton runat="server" CausesValidation="false" PostBackUrl='<%# "ProductReviewCommentHandler.ashx?id=" + AsProductReviewComment(Container.DataItem).ProductReviewCommentId + "&action=Approved" %>' Text='<%# GetResourceKey("Approve") %>' />
                        <asp:LinkButton runat="server" CausesValidation="false" PostBackUrl='<%# "ProductReviewCommentHandler.ashx?id=" + AsProductReviewComment(Container.DataItem).ProductReviewCommentId + "&action=Unapproved" %>' Text='<%# GetResourceKey("Unapprove") %>' />
                        <p><%# TextSanitizer.SanitizeOutput(AsProductReviewComment(Container.DataItem).Comment) %></p>
                    </div>
                </ItemTemplate>
            </asp:Repeater>
        </div>
    </ItemTemplate>
    <FooterTemplate><asp:Label ID="NoReviewsLabel" runat="server" Visible="false" Text="<%# NoReviewText %>" /></FooterTemplate>
</asp:Repeater>
