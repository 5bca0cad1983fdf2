<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Transactions_ManualTimeEntryGroupSelect.aspx.cs" Inherits="Transactions_TA_UI_Transactions_ManualTimeEntryGroupSelect" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Employees of a group manual time entry</title></head>
<body>
  <form id="form1" runat="server">
    <h2>Employees of a group manual time entry</h2>
    <asp:CheckBoxList ID="cblEmployees" runat="server" />
    <p><asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" />
      <a href="TA_UI_Transactions_ManualTimeEntryAdd.aspx?fl=1">Back</a></p>
  </form>
</body>
</html>
