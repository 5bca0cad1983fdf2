<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Index.aspx.cs" Inherits="Index" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Time &amp; Attendance - Sign in</title></head>
<body>
  <form id="form1" runat="server">
    <h2>Time &amp; Attendance</h2>
    <p><asp:Label ID="lblLoginId" runat="server" AssociatedControlID="txtLoginId" Text="Login Id" /><br />
       <asp:TextBox ID="txtLoginId" runat="server" /></p>
    <p><asp:Label ID="lblPassword" runat="server" AssociatedControlID="txtPassword" Text="Password" /><br />
       <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
    <p><asp:Button ID="btnLogin" runat="server" Text="Sign in" OnClick="btnLogin_Click" /></p>
    <p><asp:Label ID="lblMessage" runat="server" ForeColor="Red" /></p>
  </form>
</body>
</html>
