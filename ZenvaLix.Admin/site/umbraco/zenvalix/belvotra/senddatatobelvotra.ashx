<%@ WebHandler Language="C#" Class="ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra.SendDataToBelvoTra" %>
