<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Email.EditEmailProfileBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../../Controls/ValidationSummaryDisplay.ascx" %>
<zl:ValidationSummaryDisplay runat="server" />
<p>The e-mails of the profile <%# SanitizeOutput(View.EmailProfile.Name) %> are set for each e-mail type under the profile.</p>
