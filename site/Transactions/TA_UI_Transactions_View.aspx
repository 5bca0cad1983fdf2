<%@ Page Language="C#" AutoEventWireup="true" Src="TA_UI_Transaction_LeaveSanctionApprovals.aspx.cs" Inherits="Transactions_TA_UI_Transactions_View" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Leave Sanction</title></head>
<body>
  <form id="form1" runat="server">
    <p><asp:SiteMapPath ID="site" runat="server" /></p>
    <h2><asp:Label ID="lbl_Header" runat="server" /></h2>
    <dx:ASPxGridView ID="gdLeaveSanctionView" runat="server" KeyFieldName="LeaveApplication_Id" AutoGenerateColumns="false"
        OnHtmlRowCreated="gdLeaveSanctionView_HtmlRowCreated" OnPageIndexChanged="gdLeaveSanctionView_PageIndexChanged">
      <SettingsPager PageSize="20" />
      <Columns>
        <dx:GridViewDataTextColumn FieldName="Employee_Code_Id" VisibleIndex="6" />
        <dx:GridViewDataTextColumn FieldName="EmployeeName" VisibleIndex="0" />
        <dx:GridViewDataColumn FieldName="ApplicationDate" VisibleIndex="1">
          <DataItemTemplate><asp:Label ID="Label1" runat="server" Text='<%# Eval("ApplicationDate") %>' /></DataItemTemplate>
        </dx:GridViewDataColumn>
        <dx:GridViewDataColumn FieldName="Duration" VisibleIndex="2">
          <DataItemTemplate><asp:Label ID="Label3" runat="server" Text='<%# Eval("Duration") %>' /></DataItemTemplate>
        </dx:GridViewDataColumn>
        <dx:GridViewDataColumn FieldName="Status" VisibleIndex="5">
          <DataItemTemplate><asp:Label ID="Label2" runat="server" Text='<%# Eval("Status") %>' /></DataItemTemplate>
        </dx:GridViewDataColumn>
        <dx:GridViewDataTextColumn FieldName="LeaveTypeName" Caption="Leave type" VisibleIndex="3" />
        <dx:GridViewDataTextColumn FieldName="NumberOfDays" Caption="Days" VisibleIndex="4" />
      </Columns>
    </dx:ASPxGridView>
    <p><asp:LinkButton ID="btnBack" runat="server" OnClick="btnBack_Click" /></p>
  </form>
</body>
</html>
