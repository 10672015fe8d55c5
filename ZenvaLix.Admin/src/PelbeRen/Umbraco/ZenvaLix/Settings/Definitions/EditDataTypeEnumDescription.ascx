<%@ Control Language="c#" Codebehind="EditDataTypeEnumDescription.ascx.cs" AutoEventWireup="True" Inherits="PelbeRen.Umbraco.ZenvaLix.Settings.Definitions.EditDataTypeEnumDescription" TargetSchema="http://schemas.microsoft.com/intellisense/ie5" %>

<table style="width:100%;">
    <tr>
        <th style="width:30%;"><%=Resources.Translation.DataTypeEnumDescriptionDescription%></th>
        <td><asp:TextBox runat="server" ID="DisplayNameTextBox" Text="<%# Description.DisplayName %>" /></td>
    </tr>
    <tr>
        <th style="width:30%;"><%=Resources.Translation.DataTypeEnumDescriptionValueDescription%></th>
        <td><asp:TextBox runat="server" ID="DescriptionTextBox" Text="<%# Description.Description %>" /></td>
    </tr>
</table>
