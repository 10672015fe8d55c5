<%@ Page Language="C#" MasterPageFile="../../MasterPages/ZenvaLixAdmin.master" Inherits="ZenvaLix.Web.UI.ZenvaLix.Settings.Apps.InstalledAppsPage" %>
