<%@ Page Language="C#" AutoEventWireup="true" Src="GetEmailIds.aspx.cs" Inherits="Transactions_GetEmailIds" %>
<%@ Assembly Name="System.Web.Extensions, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35" %>
<!DOCTYPE html>
<html id="Tran_htmlGetEmail" runat="server">
<head runat="server">
  <title>Mail addresses</title>
  <link id="stylebootstrap" runat="server" rel="stylesheet" type="text/css" />
  <link id="stylefontawesome" runat="server" rel="stylesheet" type="text/css" />
  <link id="styleAdminLTE" runat="server" rel="stylesheet" type="text/css" />
  <link id="stylecustom" runat="server" rel="stylesheet" type="text/css" />
  <link id="stylefonts" runat="server" rel="stylesheet" type="text/css" />
  <link id="styleselect2" runat="server" rel="stylesheet" type="text/css" />
  <link id="styleGrid" runat="server" rel="stylesheet" type="text/css" />
  <link id="styleAutocomp" runat="server" rel="stylesheet" type="text/css" />
  <script type="text/javascript">
    // Starts the list with what the parent form's TO or CC box already holds.
    function GetEmailList(mailType) {
      try {
        var box = window.top.parent.document.getElementById(mailType == 'CC' ? 'ctl00_BodyContentPH_txtApprovalCC' : 'ctl00_BodyContentPH_txtApprovalTO');
        var list = document.getElementById('txtAddCC');
        if (box && list && list.value == '') list.value = box.value;
      } catch (e) { }
    }
  </script>
</head>
<body>
  <form id="aspnetForm" runat="server">
    <asp:Label ID="lblError" runat="server" />
    <table>
      <tr><td colspan="2"><uc:OrgLevelFilter ID="TA_uc_OrgLevel_Filter1" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lblEmployeeName" runat="server" /></td><td><asp:TextBox ID="txtEmployeeName" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lblEmployeeCode" runat="server" /></td><td><asp:TextBox ID="txtEmployeeCode" runat="server" /></td></tr>
    </table>
    <p><asp:LinkButton ID="btn_Go" runat="server" OnClick="btn_Go_Click" /></p>
    <div id="Grid" runat="server" visible="false">
      <asp:GridView ID="grv_Employee" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
          OnRowDataBound="grv_Employee_RowDataBound" OnPageIndexChanging="grv_Employee_PageIndexChanging">
        <Columns>
          <asp:TemplateField>
            <HeaderTemplate>
              <asp:CheckBox ID="checkall" runat="server" AutoPostBack="true" OnCheckedChanged="grv_CheckAll_CheckedChanged" />
            </HeaderTemplate>
            <ItemTemplate>
              <asp:CheckBox ID="deletethis" runat="server" AutoPostBack="true" OnCheckedChanged="grv_Check_CheckedChanged" />
              <asp:Label ID="lbl_EmpId" runat="server" Text='<%# Eval("Employee_Code_Id") %>' Visible="false" />
              <asp:Label ID="lbl_EmailId" runat="server" Text='<%# Eval("EmailId") %>' Visible="false" />
            </ItemTemplate>
          </asp:TemplateField>
          <asp:BoundField DataField="Employee_Code_Id" HeaderText="<%$ Resources:Resource, email_EmployeeId %>" />
          <asp:BoundField DataField="EmployeeName" HeaderText="<%$ Resources:Resource, email_EmployeeName %>" />
          <asp:BoundField DataField="EmailId" HeaderText="Mail address" />
        </Columns>
      </asp:GridView>
      <p><asp:LinkButton ID="btnAddCC" runat="server" OnClick="btnAddCC_Click" /></p>
    </div>
    <p><asp:TextBox ID="txtAddCC" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></p>
    <p>
      <asp:LinkButton ID="btn_Ok" runat="server" OnClick="btn_Ok_Click" />
      <asp:Button ID="btn_Back" runat="server" />
    </p>
  </form>
</body>
</html>
