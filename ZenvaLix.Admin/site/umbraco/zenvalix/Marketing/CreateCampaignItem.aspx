<%@ Page Language="C#" MasterPageFile="../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.CreateCampaignItem" %>
<%@ Register TagPrefix="zl" TagName="CreateCampaignItem" Src="Dialogs/CreateCampaignItem.ascx" %>
<asp:Content ContentPlaceHolderID="HeaderLabel" runat="server"><asp:Localize ID="Localize1" runat="server" Text="New campaign item" /></asp:Content>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server"><zl:CreateCampaignItem runat="server" /></asp:Content>
