<%@ Page Language="C#" MasterPageFile="../../MasterPages/ZenvaLixAdmin.master" Inherits="PelbeRen.UI.Settings.Catalog.EditPriceGroup" %>
