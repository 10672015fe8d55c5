<%@ Control Language="C#" AutoEventWireup="true" Inherits="ZenvaLix.Umbraco.Installer.PostInstaller" %>
<h2>ZenvaLix is installed</h2>
<p>Open the ZenvaLix section of the back office to set up your stores.</p>
