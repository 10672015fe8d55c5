<%@ Page Language="C#" MasterPageFile="../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.ZenvaLix.Controls.MediaPicker" %>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <div class="mediaPicker" data-source="MediaPickerData.ashx"></div>
</asp:Content>
