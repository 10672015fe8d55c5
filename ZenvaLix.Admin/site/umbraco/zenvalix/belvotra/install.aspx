<%@ Page Language="C#" Inherits="ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra.Install" %>
