<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Transactions_LeaveImport.aspx.cs" Inherits="Transactions_TA_UI_Transactions_LeaveImport" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Leave Import</title></head>
<body>
  <form id="form1" runat="server" enctype="multipart/form-data">
    <p><asp:SiteMapPath ID="site" runat="server" /></p>
    <h2><asp:Label ID="lbl_ImportEmployeeHeader" runat="server" /></h2>
    <p><asp:Label ID="lbl_ImportFilePath" runat="server" AssociatedControlID="fuleave" /> *
       <asp:FileUpload ID="fuleave" runat="server" accept=".csv" /></p>
    <p><asp:Label ID="lbl_IndicatesMandatoryFields" runat="server" /></p>
    <p><asp:Label ID="lblImportNote" runat="server" />:
       a .csv file with the header of the template (Sl.no, Employee_Code_Id, FromDate, ToDate, LeaveType, NumberOfDays, Reason), one leave a line;
       dates as dd/mm/yyyy, the leave type by its code or name, no commas in the reason.</p>
    <p>
      <asp:LinkButton ID="btn_Upload" runat="server" OnClick="btn_Upload_Click" />
      <asp:LinkButton ID="btnTemplate" runat="server" OnClick="btnTemplate_Click" />
      <asp:LinkButton ID="btnClear" runat="server" OnClick="btnClear_Click" Text="&nbsp;&nbsp;Clear" />
      <asp:LinkButton ID="btn_back" runat="server" OnClick="btn_back_Click" />
    </p>
    <dx:ASPxGridView ID="grvImportDetails" runat="server" />
  </form>
</body>
</html>
