<%@ Page Language="C#" AutoEventWireup="true" Src="TA_UI_Transactions_CompressedWorkHoursApproval.aspx.cs" Inherits="Transactions_TA_UI_Transactions_CompressedWorkHoursApproval" %>
<!DOCTYPE html>
<html>
<head runat="server">
  <title>Compressed Work Hours Approval</title>
  <script type="text/javascript">
    function SetAlertMessages() { window.StatusAlerts = arguments; }
    function MaxLengthh(message) { window.MaxLengthMessage = message; }
    function SetAlertCheckDate() { window.DateAlerts = arguments; }
  </script>
</head>
<body>
  <form id="form1" runat="server">
    <asp:SiteMapPath ID="site" runat="server" />
    <h2><asp:Label ID="lbl_Header" runat="server" /></h2>
    <p><asp:Label ID="lblDayRestrictionNote" runat="server" ForeColor="Red"
      Text="Compressed work hours can be approved only on the allowed days of the week; today is not one of them." /></p>
    <asp:HiddenField ID="Hidden1" runat="server" />
    <asp:HiddenField ID="Hidden2" runat="server" />
    <input type="hidden" id="hdnCWHApprovalStatus" runat="server" />
    <h3><asp:Label ID="lblFilter" runat="server" /></h3>
    <p><uc:OrgLevelFilter ID="TA_UC_Organisation" runat="server" /></p>
    <div id="divEmployeeDetails" runat="server">
      <table>
        <tr>
          <td><asp:Label ID="lblEmpSwipe" runat="server" /></td>
          <td><asp:TextBox ID="txtSwipeCard" runat="server" MaxLength="20" />
            <ajaxToolkit:AutoCompleteExtender ID="acSwipeCardNo" runat="server" TargetControlID="txtSwipeCard" /></td>
          <td><asp:Label ID="lblEmployeeName" runat="server" /></td>
          <td><asp:TextBox ID="txtEmployeeName" runat="server" MaxLength="100" />
            <ajaxToolkit:AutoCompleteExtender ID="acEmpName" runat="server" TargetControlID="txtEmployeeName" /></td>
          <td><asp:Label ID="lblEmployeeId" runat="server" /></td>
          <td><asp:TextBox ID="txtEmployeeId" runat="server" MaxLength="20" />
            <ajaxToolkit:AutoCompleteExtender ID="acEmployeeId" runat="server" TargetControlID="txtEmployeeId" /></td>
        </tr>
        <tr>
          <td><asp:Label ID="lblEmpCategory" runat="server" /></td>
          <td><asp:DropDownList ID="ddlEmpCatagory" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0">Select</asp:ListItem></asp:DropDownList></td>
          <td><asp:Label ID="lblEmpType" runat="server" /></td>
          <td><asp:DropDownList ID="ddlEmpType" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0">Select</asp:ListItem></asp:DropDownList></td>
        </tr>
      </table>
    </div>
    <table>
      <tr>
        <td><asp:Label ID="lbl_From" runat="server" /></td>
        <td><asp:TextBox ID="txtFromDate" runat="server" MaxLength="10" /> (dd/MM/yyyy)
          <asp:CustomValidator ID="cus_FromDate" runat="server" ControlToValidate="txtFromDate" OnServerValidate="ValidateFromDate"
            ErrorMessage="From date cannot be in the future" Display="Dynamic" ForeColor="Red" /></td>
        <td><asp:Label ID="lbl_To" runat="server" /></td>
        <td><asp:TextBox ID="txtToDate" runat="server" MaxLength="10" /> (dd/MM/yyyy)
          <asp:CustomValidator ID="cus_ToDate" runat="server" ControlToValidate="txtToDate" OnServerValidate="ValidateToDate"
            ErrorMessage="To date cannot be in the future" Display="Dynamic" ForeColor="Red" />
          <asp:CustomValidator ID="cus_ComDate" runat="server" ControlToValidate="txtToDate" OnServerValidate="CompareDate"
            Display="Dynamic" ForeColor="Red" /></td>
        <td><asp:Label ID="lbl_Status" runat="server" /></td>
        <td><asp:DropDownList ID="ddlStatus" runat="server">
            <asp:ListItem Value="All">All</asp:ListItem>
            <asp:ListItem Value="Approved">Approved</asp:ListItem>
            <asp:ListItem Value="Forwarded">Forwarded</asp:ListItem>
            <asp:ListItem Value="Pending">Pending</asp:ListItem>
            <asp:ListItem Value="Rejected">Rejected</asp:ListItem>
          </asp:DropDownList></td>
      </tr>
    </table>
    <p><asp:Label ID="lbl_IndicatesMandatoryFields" runat="server" /></p>
    <p><asp:LinkButton ID="btn_View" runat="server" OnClick="btn_View_Click" /></p>
    <iframe id="iframePopup" runat="server" style="display:none"></iframe>
  </form>
</body>
</html>
