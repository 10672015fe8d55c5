<%@ WebHandler Language="C#" Class="ZenvaLix.Web.UI.ZenvaLix.Controls.MediaPickerData" %>
