<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Catalog.StoresStartPageWidgets" %>
<div class="widgets" data-section="StoresStartPage"></div>
