<%@ Page Language="C#" AutoEventWireup="true" CodeFile="TA_UI_Transaction_EncashmentModify.aspx.cs" Inherits="Transactions_TA_UI_Transaction_EncashmentModify" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Encashment</title>
<script type="text/javascript">
  var msgMaxLength = '', msgDayEmpty = '', msgReasonEmpty = '', msgMoreThanRemaining = '', msgSure = '', msgDaysNotValid = '';
  function MaxLengthh(msg) { msgMaxLength = msg; }
  function SetAlertMessages(dayEmpty, reasonEmpty, moreThanRemaining, sure, daysNotValid) {
    msgDayEmpty = dayEmpty; msgReasonEmpty = reasonEmpty; msgMoreThanRemaining = moreThanRemaining; msgSure = sure; msgDaysNotValid = daysNotValid;
  }
  function CheckSave() {
    var days = document.getElementById('<%= txt_Numberofdays.ClientID %>').value.trim();
    var remaining = parseFloat(document.getElementById('<%= hdnRemainingNoOfDays.ClientID %>').value);
    if (days == '') { alert(msgDayEmpty); return false; }
    if (isNaN(Number(days))) { alert(msgDaysNotValid); return false; }
    if (Number(days) > remaining) { alert(msgMoreThanRemaining); return false; }
    if (document.getElementById('<%= txtReason.ClientID %>').value.trim() == '') { alert(msgReasonEmpty); return false; }
    return confirm(msgSure);
  }
</script>
</head>
<body>
  <form id="form1" runat="server">
    <p><asp:SiteMapPath ID="site" runat="server" /></p>
    <h2><asp:Label ID="lbl_Header" runat="server" /></h2>
    <table>
      <tr><td><asp:Label ID="lbl_Code" runat="server" /></td><td><asp:Label ID="lbl_EmpCode" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lbl_Name" runat="server" /></td><td><asp:Label ID="lbl_EmpName" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lbl_LeaveType" runat="server" /></td><td><asp:Label ID="lblLeaveTypeData" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lbl_Nodays" runat="server" /></td><td><asp:Label ID="lblRemainingNoOfDaysData" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lbl_Numberofdaysapp" runat="server" AssociatedControlID="txt_Numberofdays" /> *</td>
          <td><asp:TextBox ID="txt_Numberofdays" runat="server" MaxLength="6" />
              <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_Numberofdays" Display="Dynamic" Text="*" /></td></tr>
      <tr><td><asp:Label ID="lbl_Reason" runat="server" AssociatedControlID="txtReason" /></td>
          <td><asp:TextBox ID="txtReason" runat="server" TextMode="MultiLine" MaxLength="1000" /></td></tr>
    </table>
    <asp:HiddenField ID="hdnRemainingNoOfDays" runat="server" />
    <asp:HiddenField ID="hdnNumberOfDays" runat="server" />
    <p><asp:Label ID="lbl_IndicatesMandatoryFields" runat="server" /></p>
    <p><asp:Label ID="lbl_Error" runat="server" ForeColor="Red" /></p>
    <p>
      <asp:LinkButton ID="btn_Save" runat="server" OnClick="btn_Save_Click" OnClientClick="return CheckSave();" />
      <asp:LinkButton ID="btn_Back" runat="server" OnClick="btn_Back_Click" CausesValidation="false" />
    </p>
  </form>
</body>
</html>
