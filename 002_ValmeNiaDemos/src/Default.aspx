<%@ Page Language="C#" Inherits="ValmeNia.Demos.Default" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server"></form>
</body>
</html>
