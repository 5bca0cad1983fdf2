<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Report_ReportViewer.aspx.cs" Inherits="Reports_TA_UI_Report_ReportViewer" %>
<!DOCTYPE html>
<html>
<head runat="server">
  <title>Report</title>
  <style type="text/css">table.report { border-collapse: collapse; } table.report td, table.report th { border: 1px solid #999; padding: 2px 6px; }</style>
</head>
<body>
  <form id="form1" runat="server">
    <h2><asp:Label ID="lblHeader" runat="server" /></h2>
    <h3><asp:Label ID="lblTitle" runat="server" /></h3>
    <p><asp:Label ID="lblNoData" runat="server" Visible="false" /></p>
    <asp:GridView ID="gvReport" runat="server" AutoGenerateColumns="true" CssClass="report" EnableViewState="false" />
  </form>
</body>
</html>
