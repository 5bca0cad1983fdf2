<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Transactions_CompressedWorkHoursApplicationAdd.aspx.cs" Inherits="Transactions_TA_UI_Transactions_CompressedWorkHoursApplicationAdd" %>
<!DOCTYPE html>
<html>
<head runat="server">
  <title>Compressed Work Hours Application</title>
  <script type="text/javascript">
    function MaxLengthh(message, selectText) { window.MaxLengthMessage = message; }
    function SetAlertCheckDate() { window.DateAlerts = arguments; }
  </script>
</head>
<body>
  <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:SiteMapPath ID="site" runat="server" />
    <h2><asp:Label ID="lbl_Header" runat="server" /></h2>
    <asp:HiddenField ID="hdnDateFormat" runat="server" />
    <asp:HiddenField ID="hdnEmployeeId" runat="server" />
    <table>
      <tr><td><asp:Label ID="lbl_ManualTimeEntryDate" runat="server" /></td><td><asp:Label ID="lbl_EntryDate" runat="server" /></td></tr>
      <tr id="trEmployeeID" runat="server">
        <td><asp:Label ID="lbl_EmployeeId" runat="server" /> *</td>
        <td><asp:TextBox ID="txt_EmployeeId" runat="server" MaxLength="20" />
          <asp:Label ID="lblSelectEmployee" runat="server" /> <asp:Label ID="lblManCount" runat="server" /></td>
      </tr>
      <tr><td><asp:Label ID="lbl_EmployeeName" runat="server" /></td><td><asp:TextBox ID="txt_Name" runat="server" MaxLength="100" /></td></tr>
      <tr><td><asp:Label ID="lbl_FromDate" runat="server" /> *</td><td><asp:TextBox ID="txt_FromDate" runat="server" MaxLength="10" /> (dd/MM/yyyy)</td></tr>
      <tr><td><asp:Label ID="lbl_ToDate" runat="server" /> *</td><td><asp:TextBox ID="txt_ToDate" runat="server" MaxLength="10" /> (dd/MM/yyyy)</td></tr>
      <tr><td><asp:Label ID="lbl_CompressedHours" runat="server" /></td><td><asp:TextBox ID="txt_CompressedHours" runat="server" MaxLength="5" /></td></tr>
      <tr><td><asp:Label ID="lbl_Reason" runat="server" /> *</td><td><asp:TextBox ID="txt_Reason" runat="server" TextMode="MultiLine" Rows="3" MaxLength="500" /></td></tr>
    </table>
    <p><asp:Label ID="lbl_IndicatesMandatoryFields" runat="server" /></p>
    <p>
      <asp:LinkButton ID="btn_Add" runat="server" OnClick="btnSave_Click" />
      <asp:LinkButton ID="btn_Cancel" runat="server" OnClick="btnBack_Click" />
      <asp:Label ID="lblLoading" runat="server" Style="display:none" />
    </p>
    <p><asp:Label ID="lbl_Error" runat="server" ForeColor="Red" /></p>
  </form>
</body>
</html>
