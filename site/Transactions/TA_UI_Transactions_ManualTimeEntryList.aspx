<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Transactions_ManualTimeEntryList.aspx.cs" Inherits="Transactions_TA_UI_Transactions_ManualTimeEntryList" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Manual Entries</title></head>
<body>
  <form id="form1" runat="server">
    <asp:SiteMapPath ID="site" runat="server" />
    <h2><asp:Label ID="lbl_HeaderManualEntry" runat="server" /></h2>
    <ul>
      <li><a href="TA_UI_Transactions_ManualTimeEntry.aspx"><asp:Label ID="lbl_ManualTimeEntry" runat="server" /></a>
        (<a href="TA_UI_Transactions_ManualTimeEntryAdd.aspx?fl=1">group</a>,
        <a href="TA_UI_Transactions_PopUpManualTimeApproval.aspx?Status=Pending&amp;EmpCategory=0&amp;EmpType=0">approval</a>)</li>
      <li><a href="TA_UI_Transactions_ManualCompensationEntry.aspx">Comp-off requests</a></li>
      <li><asp:Label ID="lblDiscrepancy" runat="server" /></li>
      <li id="Import" runat="server"><asp:Label ID="lbl_ManualTimeEntryImport" runat="server" /></li>
      <li id="Export" runat="server"><asp:Label ID="lbl_ManualTimeEntryExport" runat="server" /></li>
    </ul>
    <p><a href="TransactionLandingPage.aspx">Transactions</a></p>
  </form>
</body>
</html>
