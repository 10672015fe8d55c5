<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Settings.Definitions.EditDefinitionsOverview1" %>
<div class="definitionsGraph" data-url="/zenvalixapi/Definitions/Definitiongraph/<%= HttpUtility.UrlEncode(Request.QueryString["id"]) %>"></div>
