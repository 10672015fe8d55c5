<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets.CategoryUi" %>
<asp:PlaceHolder ID="NoCategorySelectedPlaceHolder" runat="server"><asp:Localize ID="NoCategorySelectedLabel" runat="server" Text="No category selected." /></asp:PlaceHolder>
<asp:PlaceHolder ID="CategoryInfoPlaceHolder" runat="server" Visible="false"><asp:Localize ID="NameLabel" runat="server" Text="Categories:" /> <asp:Label ID="CategoryNameLabel" runat="server" /></asp:PlaceHolder>
<asp:ImageButton ID="SelectCategoryButton" runat="server" AlternateText="Select" />
<asp:ImageButton ID="DeleteTargetButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteTargetButton_Click" />
