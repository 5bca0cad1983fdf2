<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Transactions_ManualTimeEntry.aspx.cs" Inherits="Transactions_TA_UI_Transactions_ManualTimeEntry" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Manual time entries</title></head>
<body>
  <form id="form1" runat="server">
    <h2>Manual time entries</h2>
    <p><a href="TA_UI_Transactions_ManualTimeEntryAdd.aspx">Add a manual time entry</a>
      <a href="TA_UI_Transactions_ManualTimeEntryAdd.aspx?fl=1">Add a group manual time entry</a></p>
    <asp:GridView ID="grvManualTimeEntry" runat="server" AutoGenerateColumns="false" EmptyDataText="There is no record">
      <Columns>
        <asp:BoundField DataField="Employee_Code_Id" HeaderText="Employee code" />
        <asp:BoundField DataField="Employee_FirstName" HeaderText="Employee name" />
        <asp:BoundField DataField="InDateTime" HeaderText="In date and time" />
        <asp:BoundField DataField="OutDateTime" HeaderText="Out date and time" />
        <asp:BoundField DataField="PunchType" HeaderText="Punch type" />
        <asp:BoundField DataField="ManualTimeEntry_Status" HeaderText="Status" />
      </Columns>
    </asp:GridView>
    <p><a href="TransactionLandingPage.aspx">Transactions</a></p>
  </form>
</body>
</html>
