<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Transactions_ManualCompensationEntry_Edit.aspx.cs" Inherits="Transactions_TA_UI_Transactions_ManualCompensationEntry_Edit" %>
<!DOCTYPE html>
<html>
<head runat="server">
  <title>Compensation Off</title>
  <script type="text/javascript">
    var alertMessages = [];
    // The work data of the request (top org level, extra minutes, overtime status, day worked, punches, half-day check).
    var compOffWork = <%= OTEventData.CompOffWorkScript(Request.QueryString["CoffId"]) %>;
    function SetAlertMessages() { alertMessages = Array.prototype.slice.call(arguments); }
    function EmpName(mode) { }
    function setIfEmpty(id, value) { var e = document.getElementById(id); if (e && !e.value && value !== undefined) e.value = value; }
    function EmpNameForCompensationEntry(mode, dateFormat) {
      setIfEmpty('hdfTopLevelID', compOffWork.topLevelId);
      setIfEmpty('hdfExtraMins', compOffWork.extraMins);
      setIfEmpty('hdfOverTimeStatus', compOffWork.overTimeStatus);
      setIfEmpty('hdfDayWorked', compOffWork.dayWorked);
      setIfEmpty('hdfInPunchTime', compOffWork.inPunch);
      setIfEmpty('hdfoutPunchTime', compOffWork.outPunch);
      setIfEmpty('hdnDayCompStatus', compOffWork.dayCompStatus);
      setIfEmpty('hdnEmployeeName', document.getElementById('lblEmployeeNameData').innerText);
    }
  </script>
</head>
<body>
  <form id="form1" runat="server">
    <h2><asp:Label ID="lblHeaderLeaveApplication" runat="server" /></h2>
    <table>
      <tr><td><asp:Label ID="lblEmployeeIDLabel1" runat="server" /></td><td><asp:Label ID="lblEmployeeIdData" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lblEmployeeNameLabel1" runat="server" /></td><td><asp:Label ID="lblEmployeeNameData" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lblLeaveApplicationDate" runat="server" /></td><td><asp:Label ID="lblLeaveApplicationDateData" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lblFromDate" runat="server" /></td>
        <td><asp:TextBox ID="txtFromDate" runat="server" MaxLength="10" onchange="EmpNameForCompensationEntry('date', document.getElementById('hdnDateFormat').value)" />
          <asp:CustomValidator ID="cvCurrentDate" runat="server" ControlToValidate="txtFromDate" OnServerValidate="CompareCurrentdate" Display="None" />
          <asp:CustomValidator ID="cvDate" runat="server" ControlToValidate="txtFromDate" OnServerValidate="CompareDate" Display="None" /></td></tr>
      <tr><td><asp:Label ID="lbl_DayWorked" runat="server" /></td><td><asp:TextBox ID="Txt_OTType" runat="server" ReadOnly="true" /></td></tr>
      <tr><td><asp:Label ID="lbl_InTime" runat="server" /></td><td><asp:Label ID="lbl_InPunchTime" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lbl_outTime" runat="server" /></td><td><asp:Label ID="lbl_outPunchTime" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lbl_WorkedHrs" runat="server" /></td><td><asp:Label ID="lbl_TotalWorkedHrs" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lblReason" runat="server" /></td><td><asp:TextBox ID="txtReason" runat="server" TextMode="MultiLine" MaxLength="500" /></td></tr>
      <tr><td><asp:Label ID="lbl_Status" runat="server" /></td><td><asp:Label ID="lblStatus" runat="server" /></td></tr>
    </table>
    <asp:HiddenField ID="hdnDateFormat" runat="server" />
    <asp:HiddenField ID="hdnEmployeeId" runat="server" />
    <asp:HiddenField ID="hdnDayCompStatus" runat="server" />
    <asp:HiddenField ID="hdnEmployeeName" runat="server" />
    <asp:HiddenField ID="hdfTopLevelID" runat="server" />
    <asp:HiddenField ID="hdfProcess_Rec_ID" runat="server" />
    <asp:HiddenField ID="hdfEmployee_Id" runat="server" />
    <asp:HiddenField ID="hdfTotalWorkedHrs" runat="server" />
    <asp:HiddenField ID="hdfExtraMins" runat="server" />
    <asp:HiddenField ID="hdfOverTimeStatus" runat="server" />
    <asp:HiddenField ID="hdfDayWorked" runat="server" />
    <asp:HiddenField ID="hdfInPunchTime" runat="server" />
    <asp:HiddenField ID="hdfoutPunchTime" runat="server" />
    <asp:HiddenField ID="hdfCompOffID" runat="server" />
    <p><asp:LinkButton ID="btnAdd" runat="server" OnClick="btnAdd_Click" OnClientClick="EmpNameForCompensationEntry('date', document.getElementById('hdnDateFormat').value);" />
      <asp:LinkButton ID="btnCancel" runat="server" OnClick="btnCancel_Click" CausesValidation="false" /></p>
  </form>
</body>
</html>
