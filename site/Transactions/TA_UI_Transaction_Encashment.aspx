<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Transaction_Encashment.aspx.cs" Inherits="Transactions_TA_UI_Transaction_Encashment" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Encashment</title></head>
<body>
  <form id="form1" runat="server">
    <h2>Encashments</h2>
    <asp:GridView ID="grvEncashment" runat="server" AutoGenerateColumns="false" EmptyDataText="There is no record">
      <Columns>
        <asp:BoundField DataField="Employee_Code_Id" HeaderText="Employee code" />
        <asp:BoundField DataField="EmployeeName" HeaderText="Employee name" />
        <asp:BoundField DataField="LeaveTypeName" HeaderText="Leave type" />
        <asp:BoundField DataField="NoOfDays" HeaderText="Days" />
        <asp:BoundField DataField="Reason" HeaderText="Reason" />
        <asp:TemplateField><ItemTemplate><a href='<%# ModifyUrl(Container.DataItem) %>'>Modify</a></ItemTemplate></asp:TemplateField>
      </Columns>
    </asp:GridView>
    <p><a href="TransactionLandingPage.aspx">Transactions</a></p>
  </form>
</body>
</html>
