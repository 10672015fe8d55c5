<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Controls.PropertyEditor" %>
