<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditInventory" %>
