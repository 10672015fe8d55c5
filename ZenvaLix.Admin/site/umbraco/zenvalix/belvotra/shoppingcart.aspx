<%@ Page Language="C#" MasterPageFile="../MasterPages/zenvaLixBelvoTra.Master" Inherits="ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra.ShoppingCart" %>
