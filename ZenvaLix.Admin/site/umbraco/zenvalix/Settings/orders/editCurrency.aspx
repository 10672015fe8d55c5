<%@ Page Language="C#" MasterPageFile="../../MasterPages/ZenvaLixAdmin.master" Inherits="ZenvaLix.Web.UI.Settings.Orders.EditCurrency" %>
