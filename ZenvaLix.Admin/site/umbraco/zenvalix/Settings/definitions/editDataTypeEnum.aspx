<%@ Page Language="C#" MasterPageFile="../../MasterPages/UmbracoTabView.master" Inherits="PelbeRen.Umbraco.ZenvaLix.Settings.Definitions.EditDataTypeEnum" %>
