<%@ Page Language="C#" MasterPageFile="../../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.Marketing.Dialogs.GenerateVoucher" %>
<asp:Content ContentPlaceHolderID="HeaderLabel" runat="server">Voucher codes</asp:Content>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <fieldset>
        <legend>Add a code</legend>
        <asp:ValidationSummary ID="ValidationSummary1" runat="server" ValidationGroup="Manual" />
        <p>Code <asp:TextBox ID="CodeTextBox" runat="server" />
            <asp:RequiredFieldValidator ID="ManualCodeValidator" runat="server" ControlToValidate="CodeTextBox" ValidationGroup="Manual" Display="Dynamic" Text="*" />
            <asp:CustomValidator ID="ManualUniqueVoucherCodeValidator" runat="server" ControlToValidate="CodeTextBox" ValidationGroup="Manual" Display="Dynamic" Text="*" OnServerValidate="UniqueVoucherCode_OnServerValidate" /></p>
        <p>Maximum uses <asp:TextBox ID="MaxUseTextBox" runat="server" Text="1" />
            <asp:RequiredFieldValidator ID="ManualMaxUseValidator" runat="server" ControlToValidate="MaxUseTextBox" ValidationGroup="Manual" Display="Dynamic" Text="*" /></p>
        <asp:Button ID="AddManualButton" runat="server" ValidationGroup="Manual" OnClick="AddManualVoucherButton" />
    </fieldset>
    <fieldset>
        <legend>Generate codes</legend>
        <asp:ValidationSummary ID="ValidationSummary2" runat="server" ValidationGroup="Generate" />
        <p>Prefix <asp:TextBox ID="PrefixTextBox" runat="server" /> Suffix <asp:TextBox ID="SuffixTextBox" runat="server" /></p>
        <p>Code length <asp:TextBox ID="CodeLengthTextBox" runat="server" Text="8" />
            <asp:RangeValidator ID="CodeLengthRangeValidator" runat="server" ControlToValidate="CodeLengthTextBox" ValidationGroup="Generate" Type="Integer" MinimumValue="4" MaximumValue="50" Display="Dynamic" Text="*" />
            <asp:RequiredFieldValidator ID="GenerateCodeLengthValidator" runat="server" ControlToValidate="CodeLengthTextBox" ValidationGroup="Generate" Display="Dynamic" Text="*" />
            <asp:RegularExpressionValidator ID="GenerateRegexLengthValidator" runat="server" ControlToValidate="CodeLengthTextBox" ValidationGroup="Generate" ValidationExpression="^\d+$" Display="Dynamic" Text="*" /></p>
        <p>Maximum uses <asp:TextBox ID="GenerateMaxUseTextBox" runat="server" Text="1" />
            <asp:RequiredFieldValidator ID="GenerateMaxUseValidator" runat="server" ControlToValidate="GenerateMaxUseTextBox" ValidationGroup="Generate" Display="Dynamic" Text="*" />
            <asp:RegularExpressionValidator ID="GenerateRegexMaxUseValidator" runat="server" ControlToValidate="GenerateMaxUseTextBox" ValidationGroup="Generate" ValidationExpression="^\d+$" Display="Dynamic" Text="*" /></p>
        <p>Number of codes <asp:TextBox ID="NumberToGenerateTextBox" runat="server" />
            <asp:RequiredFieldValidator ID="GenerateNumberToGenValidator" runat="server" ControlToValidate="NumberToGenerateTextBox" ValidationGroup="Generate" Display="Dynamic" Text="*" />
            <asp:RegularExpressionValidator ID="GenerateRegexNumberValidator" runat="server" ControlToValidate="NumberToGenerateTextBox" ValidationGroup="Generate" ValidationExpression="^\d+$" Display="Dynamic" Text="*" /></p>
        <p><asp:Label ID="lblExample" runat="server" Text="The codes are made of random letters and digits between the prefix and the suffix." /></p>
        <asp:Button ID="AddGenerateButton" runat="server" ValidationGroup="Generate" OnClick="AddGenerateVoucherButton" />
    </fieldset>
    <p>Showing <%= VoucherCodesToShow() %> of <%= VoucherCodesTotal() %> codes.</p>
    <asp:Repeater ID="VoucherCodeRepeater" runat="server">
        <HeaderTemplate><table class="voucherCodes"><tr><th>Code</th><th>Used</th><th>Maximum uses</th><th></th></tr></HeaderTemplate>
        <ItemTemplate><tr>
            <td class="code"><%# SanitizeOutput((string)Eval("Code")) %></td><td><%# Eval("NumberUsed") %></td><td><%# Eval("MaxUses") %></td>
            <td><asp:LinkButton runat="server" Text="Delete" CausesValidation="false" CommandArgument='<%# Eval("Code") %>' OnCommand="DeleteVoucherCode_Command" /></td>
        </tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
    <asp:Button ID="SaveButton" runat="server" CausesValidation="false" OnClick="SaveButton_Click" />
</asp:Content>
