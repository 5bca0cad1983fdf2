<%@ Page Language="C#" AutoEventWireup="true" Src="TA_UI_Transaction_YearClosure_Modify.aspx.cs" Inherits="Transactions_TA_UI_Transaction_YearClosure_Modify" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Year Closure</title></head>
<body>
  <form id="form1" runat="server">
    <h2><asp:Label ID="lblYearClosureModify" runat="server" /></h2>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <asp:PlaceHolder ID="PlaceHolderYearClosure" runat="server">
      <p><uc:OrgLevelFilter ID="TA_uc_OrgLevel_Filter1" runat="server" /></p>
    </asp:PlaceHolder>
    <div id="divEmployeeDetails" runat="server">
      <p>Employee id <asp:TextBox ID="txtEmployeeId" runat="server" />
         Employee name <asp:TextBox ID="txtEmployeeName" runat="server" /></p>
      <p><asp:Label ID="lblEmpCategory" runat="server" Text="Employee category" />
         <asp:DropDownList ID="ddlEmpCatagory" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0">Select</asp:ListItem></asp:DropDownList>
         <asp:Label ID="lblEmpType" runat="server" Text="Employee type" />
         <asp:DropDownList ID="ddlEmpType" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0">Select</asp:ListItem></asp:DropDownList></p>
    </div>
    <p><asp:Button ID="btn_View" runat="server" /></p>
    <p><a href="TA_UI_Transactions_YearClosureView.aspx">Year closure</a> | <a href="TransactionLandingPage.aspx">Transactions</a></p>
  </form>
</body>
</html>
