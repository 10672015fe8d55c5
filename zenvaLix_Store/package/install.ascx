<%@ Control Language="C#" AutoEventWireup="true" Inherits="zenvaLix_Store.install.Install" %>
