<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Transactions_ManualCompensationEntry.aspx.cs" Inherits="Transactions_TA_UI_Transactions_ManualCompensationEntry" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Compensation Off</title></head>
<body>
  <form id="form1" runat="server">
    <h2>Comp-off requests</h2>
    <asp:GridView ID="grvCompensation" runat="server" AutoGenerateColumns="false" EmptyDataText="There is no record">
      <Columns>
        <asp:BoundField DataField="Employee_Id" HeaderText="Employee code" />
        <asp:BoundField DataField="Employee_FirstName" HeaderText="Employee name" />
        <asp:BoundField DataField="FromDate" HeaderText="Duty date" />
        <asp:BoundField DataField="InTime" HeaderText="In time" />
        <asp:BoundField DataField="OutTime" HeaderText="Out time" />
        <asp:BoundField DataField="Reason" HeaderText="Reason" />
        <asp:BoundField DataField="Comp_Status" HeaderText="Status" />
        <asp:HyperLinkField Text="Edit" DataNavigateUrlFields="Compensation_Id" DataNavigateUrlFormatString="TA_UI_Transactions_ManualCompensationEntry_Edit.aspx?CoffId={0}" />
      </Columns>
    </asp:GridView>
    <p><a href="TransactionLandingPage.aspx">Transactions</a></p>
  </form>
</body>
</html>
