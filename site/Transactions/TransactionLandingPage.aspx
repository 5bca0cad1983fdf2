<%@ Page Language="C#" AutoEventWireup="true" Src="TransactionLandingPage.aspx.cs" Inherits="Transactions_TransactionLandingPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Transactions</title></head>
<body>
  <form id="form1" runat="server">
    <h2>Transactions</h2>
    <h3>Leave</h3>
    <ul>
      <li><a href="TA_UI_Transactions_View.aspx?LevelId=1&amp;Status=Pending">Leave sanction</a></li>
      <li><a href="TA_UI_Transactions_LeavePermission.aspx">Permissions</a></li>
      <li><a href="TA_UI_Transactions_PermissionBulkSanction_Angler.aspx?LevelId=1&amp;Status=Pending">Permission sanction</a></li>
      <li><a href="TA_UI_Transactions_LeaveImport.aspx">Leave import</a></li>
      <li><a href="TA_UI_Transaction_Encashment.aspx">Encashments</a></li>
    </ul>
    <h3>Compressed work hours</h3>
    <ul>
      <li><a href="TA_UI_Transactions_CompressedWorkHoursApplication.aspx">Compressed work hours applications</a></li>
      <li><a href="TA_UI_Transactions_CompressedWorkHoursApplicationAdd.aspx">Apply for compressed work hours</a></li>
      <li><a href="TA_UI_Transactions_CompressedWorkHoursApproval.aspx">Compressed work hours approval</a></li>
    </ul>
    <h3>Manual entries</h3>
    <ul>
      <li><a href="TA_UI_Transactions_ManualTimeEntryList.aspx">Manual entries</a></li>
      <li><a href="TA_UI_Transactions_ManualTimeEntry.aspx">Manual time entries</a></li>
      <li><a href="TA_UI_Transactions_ManualTimeEntryAdd.aspx">Add a manual time entry</a></li>
      <li><a href="TA_UI_Transactions_ManualTimeEntryAdd.aspx?fl=1">Add a group manual time entry</a></li>
      <li><a href="TA_UI_Transactions_ManualCompensationEntry.aspx">Comp-off requests</a></li>
    </ul>
    <h3>Year closure and data</h3>
    <ul>
      <li><a href="TA_UI_Transactions_YearClosureView.aspx">Year closure</a></li>
      <li><a href="TA_UI_Transaction_YearClosure_Modify.aspx">Year closure modify</a></li>
      <li><a href="NonProcessedData.aspx">Non processed data</a></li>
    </ul>
    <h3>Reports</h3>
    <ul>
      <li><a href="../Reports/TA_UI_Report_MonthlyAttendance.aspx">Monthly attendance</a></li>
      <li><a href="../Reports/TA_UI_Report_BufferSummary.aspx">Buffer summary</a></li>
    </ul>
  </form>
</body>
</html>
