<%@ Page Language="C#" MasterPageFile="../../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.Catalog.Dialogs.CreateProductRelation" %>
<asp:Content ContentPlaceHolderID="HeaderLabel" runat="server"><asp:Localize ID="Localize1" runat="server" Text="Create product relation" /></asp:Content>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <p><asp:Localize ID="Localize2" runat="server" Text="Relation type" />
        <asp:DropDownList ID="RelationTypeSelector" runat="server" DataSource="<%# RelationTypes %>" DataTextField="Name" DataValueField="ProductRelationTypeId" /></p>
    <p><asp:CheckBox ID="TwoWayRelationshipCheckBox" runat="server" /> <asp:Localize ID="Localize3" runat="server" Text="Two-way relation" /></p>
    <p><asp:Localize ID="Localize4" runat="server" Text="Related products" /></p>
    <asp:PlaceHolder ID="ProductRelationsPlaceHolder" runat="server" />
    <asp:Localize ID="Localize5" runat="server" /><asp:Localize ID="Localize6" runat="server" />
    <asp:Button ID="SaveButton" runat="server" Text="Save" OnClick="SaveButton_Clicked" />
</asp:Content>
