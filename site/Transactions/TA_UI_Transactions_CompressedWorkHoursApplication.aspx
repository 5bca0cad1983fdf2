<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Transactions_CompressedWorkHoursApplication.aspx.cs" Inherits="Transactions_TA_UI_Transactions_CompressedWorkHoursApplication" %>
<!DOCTYPE html>
<html>
<head runat="server">
  <title>Compressed Work Hours Applications</title>
  <script type="text/javascript">
    function SetAlertCheckDate() { window.DateAlerts = arguments; }
  </script>
</head>
<body>
  <form id="form1" runat="server">
    <asp:SiteMapPath ID="site" runat="server" />
    <h2>Compressed Work Hours Applications</h2>
    <asp:HiddenField ID="Hidden1" runat="server" />
    <table>
      <tr id="trEmployeeDetails" runat="server">
        <td>Employee Id</td><td><asp:TextBox ID="txtEmployeeId" runat="server" MaxLength="20" /></td>
        <td>Employee Name</td><td><asp:TextBox ID="txt_EmpName" runat="server" MaxLength="100" /></td>
      </tr>
      <tr>
        <td>From Date</td><td><asp:TextBox ID="txtStartDate" runat="server" MaxLength="10" /> (dd/MM/yyyy)</td>
        <td>To Date</td><td><asp:TextBox ID="txtEndDate" runat="server" MaxLength="10" /> (dd/MM/yyyy)</td>
      </tr>
    </table>
    <p>
      <asp:LinkButton ID="btn_Search" runat="server" OnClick="btn_Search_Click" />
      <asp:LinkButton ID="btn_Clear" runat="server" OnClick="btn_Clear_Click" />
      <asp:LinkButton ID="btn_Add" runat="server" OnClick="btn_Add_Click" />
    </p>
    <p><asp:Label ID="lbl_Error" runat="server" ForeColor="Red" /></p>
    <dx:ASPxGridView ID="gvCWHApplication" runat="server" AutoGenerateColumns="False" KeyFieldName="CWH_App_Id">
      <Columns>
        <dx:GridViewDataTextColumn FieldName="ApplicationDate" Caption="Application Date" />
        <dx:GridViewDataTextColumn FieldName="CompressedWorkHour" Caption="Compressed Hours" />
        <dx:GridViewDataTextColumn FieldName="EmployeeID" Caption="Employee Id" />
        <dx:GridViewDataTextColumn FieldName="Employee_Name" Caption="Employee Name" />
        <dx:GridViewDataTextColumn FieldName="FromDate" Caption="From Date" />
        <dx:GridViewDataTextColumn FieldName="ToDate" Caption="To Date" />
        <dx:GridViewDataTextColumn FieldName="Status" Caption="Status" />
        <dx:GridViewDataTextColumn Caption="Delete">
          <DataItemTemplate>
            <asp:LinkButton ID="btn_Delete" runat="server" Text="Delete" OnClick="btn_Delete_Click"
              CommandName='<%# Eval("CWH_App_Id") %>' CommandArgument='<%# Eval("Status") %>'
              OnClientClick="return confirm('Delete this application?');" />
          </DataItemTemplate>
        </dx:GridViewDataTextColumn>
        <dx:GridViewDataTextColumn FieldName="Reason" Caption="Reason" />
      </Columns>
    </dx:ASPxGridView>
    <asp:ObjectDataSource ID="ObjectDataSource1" runat="server" TypeName="CompressedWorkHoursApplicationEventData" SelectMethod="GetCWHApplicationsForAdmin">
      <SelectParameters>
        <asp:ControlParameter Name="employeeId" ControlID="txtEmployeeId" PropertyName="Text" Type="String" />
        <asp:ControlParameter Name="employeeName" ControlID="txt_EmpName" PropertyName="Text" Type="String" />
        <asp:ControlParameter Name="fromDate" ControlID="txtStartDate" PropertyName="Text" Type="String" />
        <asp:ControlParameter Name="toDate" ControlID="txtEndDate" PropertyName="Text" Type="String" />
        <asp:SessionParameter Name="dateFormat" SessionField="MDateFormat" Type="String" />
      </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="ObjectDataSource2" runat="server" TypeName="CompressedWorkHoursApplicationEventData" SelectMethod="GetCWHApplications">
      <SelectParameters>
        <asp:SessionParameter Name="empAutoId" SessionField="EmpAutoId" Type="Int32" />
        <asp:ControlParameter Name="fromDate" ControlID="txtStartDate" PropertyName="Text" Type="String" />
        <asp:ControlParameter Name="toDate" ControlID="txtEndDate" PropertyName="Text" Type="String" />
        <asp:SessionParameter Name="dateFormat" SessionField="MDateFormat" Type="String" />
      </SelectParameters>
    </asp:ObjectDataSource>
  </form>
</body>
</html>
