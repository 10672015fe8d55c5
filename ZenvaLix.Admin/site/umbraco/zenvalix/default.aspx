<%@ Page Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix._default" %>
<!DOCTYPE html>
<html>
<head><title>ZenvaLix</title></head>
<body>
    <p>ZenvaLix's back office opens in the host's ZenvaLix section.</p>
</body>
</html>
