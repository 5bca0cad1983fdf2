<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><title>Reports</title></head>
<body>
  <h2>Reports</h2>
  <ul>
    <li><a href="TA_UI_Report_MonthlyAttendance.aspx">Monthly attendance</a></li>
    <li><a href="TA_UI_Report_BufferSummary.aspx">Buffer summary</a></li>
  </ul>
  <p><a href="../Transactions/TransactionLandingPage.aspx">Transactions</a></p>
</body>
</html>
