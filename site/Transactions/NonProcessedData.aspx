<%@ Page Language="C#" AutoEventWireup="true" CodeFile="NonProcessedData.aspx.cs" Inherits="Transactions_NonProcessedData" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Non Processed Data</title></head>
<body>
  <form id="form1" runat="server">
    <h2>Non Processed Data</h2>
    <p><a href="TransactionLandingPage.aspx">Transactions</a></p>
  </form>
</body>
</html>
