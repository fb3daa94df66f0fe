<%@ Page Language="C#" Inherits="ValmeNia.Demos._02ModelBinder" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="Products" runat="server" SelectMethod="GetProducts" UpdateMethod="UpdateProduct"
            DataKeyNames="Id" AutoGenerateEditButton="true" />
    </form>
</body>
</html>
