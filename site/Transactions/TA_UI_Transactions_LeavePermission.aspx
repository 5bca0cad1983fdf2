<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Transactions_LeavePermission.aspx.cs" Inherits="Transactions_TA_UI_Transactions_LeavePermission" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Permissions</title>
<script type="text/javascript">
  var msgMaxLength = '', msgFillDetails = '', msgFillFromToDate = '', msgCheckDate = [];
  function MaxLengthh(msg) { msgMaxLength = msg; }
  function SetAlertMessages(fillDetails, fillFromToDate) { msgFillDetails = fillDetails; msgFillFromToDate = fillFromToDate; }
  function SetAlertCheckDate() { msgCheckDate = Array.prototype.slice.call(arguments); }
  // Both dates or none.
  function CheckSearch() {
    var from = document.getElementById('<%= txtPermissionStartDate.ClientID %>').value, to = document.getElementById('<%= txtPermissionEndDate.ClientID %>').value;
    if ((from == '') != (to == '')) { alert(msgFillFromToDate); return false; }
    return true;
  }
</script>
</head>
<body>
  <form id="form1" runat="server">
    <p><asp:SiteMapPath ID="site" runat="server" /></p>
    <h2><asp:Label ID="lbl_Header" runat="server" /></h2>
    <asp:HiddenField ID="Hidden1" runat="server" />
    <fieldset>
      <legend><asp:Label ID="lblFilter" runat="server" /></legend>
      <table>
        <tr id="trEmployeeDetails" runat="server">
          <td><asp:Label ID="lbl_EmployeeName" runat="server" AssociatedControlID="txt_EmpName" /></td>
          <td><asp:TextBox ID="txt_EmpName" runat="server" MaxLength="100" /></td>
          <td><asp:Label ID="lbl_EmployeeId" runat="server" AssociatedControlID="txtEmployeeId" /></td>
          <td><asp:TextBox ID="txtEmployeeId" runat="server" MaxLength="20" /></td>
        </tr>
        <tr id="trSwipeCardNo" runat="server">
          <td><asp:Label ID="lblEmpSwipe" runat="server" AssociatedControlID="txtSwipeCard" /></td>
          <td colspan="3"><asp:TextBox ID="txtSwipeCard" runat="server" MaxLength="20" /></td>
        </tr>
        <tr>
          <td><asp:Label ID="lblTimePeriod" runat="server" /></td>
          <td colspan="3">
            <asp:Label ID="lblPermissionStartDate" runat="server" AssociatedControlID="txtPermissionStartDate" />
            <asp:TextBox ID="txtPermissionStartDate" runat="server" MaxLength="10" placeholder="dd/mm/yyyy" />
            <asp:Label ID="lblPermissionEndDate" runat="server" AssociatedControlID="txtPermissionEndDate" />
            <asp:TextBox ID="txtPermissionEndDate" runat="server" MaxLength="10" placeholder="dd/mm/yyyy" />
          </td>
        </tr>
      </table>
      <p>
        <asp:LinkButton ID="btn_Search" runat="server" OnClick="btn_Search_Click" OnClientClick="return CheckSearch();" />
        <asp:LinkButton ID="btn_Clear" runat="server" OnClick="btn_Clear_Click" />
        <asp:LinkButton ID="btn_Add" runat="server" OnClick="btn_Add_Click" />
      </p>
    </fieldset>
    <p><asp:Label ID="lbl_Error" runat="server" ForeColor="Red" /></p>

    <asp:ObjectDataSource ID="ObjectDataSource1" runat="server" TypeName="PermissionEventData" SelectMethod="GetPermissionApplications">
      <SelectParameters>
        <asp:SessionParameter Name="empAutoId" SessionField="EmpAutoId" Type="Int32" />
        <asp:ControlParameter Name="employeeName" ControlID="txt_EmpName" PropertyName="Text" Type="String" />
        <asp:ControlParameter Name="employeeCodeId" ControlID="txtEmployeeId" PropertyName="Text" Type="String" />
        <asp:ControlParameter Name="fromDate" ControlID="txtPermissionStartDate" PropertyName="Text" Type="String" />
        <asp:ControlParameter Name="toDate" ControlID="txtPermissionEndDate" PropertyName="Text" Type="String" />
        <asp:ControlParameter Name="swipeCardNo" ControlID="txtSwipeCard" PropertyName="Text" Type="String" />
        <asp:SessionParameter Name="dateFormat" SessionField="MDateFormat" Type="String" />
      </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="ObjectDataSource2" runat="server" TypeName="PermissionEventData" SelectMethod="GetPermissionApplicationsForSuperAdmin">
      <SelectParameters>
        <asp:ControlParameter Name="employeeName" ControlID="txt_EmpName" PropertyName="Text" Type="String" />
        <asp:ControlParameter Name="employeeCodeId" ControlID="txtEmployeeId" PropertyName="Text" Type="String" />
        <asp:ControlParameter Name="fromDate" ControlID="txtPermissionStartDate" PropertyName="Text" Type="String" />
        <asp:ControlParameter Name="toDate" ControlID="txtPermissionEndDate" PropertyName="Text" Type="String" />
        <asp:ControlParameter Name="swipeCardNo" ControlID="txtSwipeCard" PropertyName="Text" Type="String" />
        <asp:SessionParameter Name="dateFormat" SessionField="MDateFormat" Type="String" />
      </SelectParameters>
    </asp:ObjectDataSource>

    <dx:ASPxGridView ID="grv_Permission" runat="server" KeyFieldName="Permission_Id" AutoGenerateColumns="false" OnHtmlRowCreated="grv_Permission_HtmlRowCreated">
      <SettingsPager PageSize="20" />
      <Columns>
        <dx:GridViewDataTextColumn FieldName="Permission_Id" Visible="false" />
        <dx:GridViewDataColumn FieldName="Permission_AppliedDate">
          <DataItemTemplate><asp:Label ID="AppDate" runat="server" Text='<%# Eval("Permission_AppliedDate", "{0:dd/MM/yyyy}") %>' /></DataItemTemplate>
        </dx:GridViewDataColumn>
        <dx:GridViewDataTextColumn FieldName="Employee_Code_Id" />
        <dx:GridViewDataTextColumn FieldName="EmployeeName" />
        <dx:GridViewDataTextColumn FieldName="LevelName" />
        <dx:GridViewDataTextColumn FieldName="Permission_Date" />
        <dx:GridViewDataColumn FieldName="Permission_Status">
          <DataItemTemplate><asp:Label ID="lbl_Status" runat="server" Text='<%# Eval("Permission_Status") %>' /></DataItemTemplate>
        </dx:GridViewDataColumn>
        <dx:GridViewDataTextColumn FieldName="Permission_Reason" />
        <dx:GridViewDataTextColumn FieldName="Remarks" />
        <dx:GridViewDataTextColumn FieldName="Permission_Hours" Caption="Hours" />
        <dx:GridViewDataTextColumn FieldName="Employee_Id" Visible="false" />
        <dx:GridViewDataColumn FieldName="Permission_Id" Caption="Modify">
          <DataItemTemplate><a href='TA_UI_Transactions_LeavePermissionAdd.aspx?PermissionId=<%# Eval("Permission_Id") %>'>Modify</a></DataItemTemplate>
        </dx:GridViewDataColumn>
      </Columns>
    </dx:ASPxGridView>
  </form>
</body>
</html>
