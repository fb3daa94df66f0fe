<%@ Page Language="C#" Inherits="ValmeNia.Demos._01_Repeater" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
        <asp:Repeater ID="Customers" runat="server">
            <HeaderTemplate><table></HeaderTemplate>
            <ItemTemplate>
                <tr><td><%# Eval("ID") %></td><td><%# Eval("FirstName") %></td><td><%# Eval("LastName") %></td><td><%# Eval("IsActive") %></td></tr>
            </ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
    </form>
</body>
</html>
