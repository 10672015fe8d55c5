<%@ Application Inherits="ZenvaLix.Web.UI.Global" Language="C#" %>
