<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Information.ErrorDescription" %>
<p>An error occurred: <%= HttpUtility.HtmlEncode(Request.QueryString["message"] ?? "the page could not be shown.") %></p>
