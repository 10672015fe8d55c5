<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Controls.ValidationSummaryDisplay" %>
<asp:ValidationSummary ID="ValidationSummary" runat="server" CssClass="validationSummary" />
