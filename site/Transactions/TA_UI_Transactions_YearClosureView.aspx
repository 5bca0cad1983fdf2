<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Transactions_YearClosureView.aspx.cs" Inherits="Transactions_TA_UI_Transactions_YearClosureView" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Year Closure</title></head>
<body>
  <form id="form1" runat="server">
    <h2>Year Closure</h2>
    <p><a href="TA_UI_Transaction_YearClosure_Modify.aspx">Modify the year closure</a> | <a href="TransactionLandingPage.aspx">Transactions</a></p>
  </form>
</body>
</html>
