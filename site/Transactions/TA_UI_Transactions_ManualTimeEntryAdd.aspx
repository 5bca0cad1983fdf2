<%@ Page Language="C#" AutoEventWireup="true" EnableEventValidation="false" Src="TA_UI_Transactions_ManualTimeEntryAdd.aspx.cs" Inherits="Transactions_TA_UI_Transactions_ManualTimeEntryAdd" %>
<!DOCTYPE html>
<html>
<head runat="server">
  <title>Manual Time Entry</title>
  <script type="text/javascript">
    var alertMessages = [], checkDateMessages = [], maxLengthMessage = '';
    function MaxLengthh(message, selectText) { maxLengthMessage = message; }
    function SetAlertCheckDate() { checkDateMessages = Array.prototype.slice.call(arguments); }
    function SetAlertMessages() { alertMessages = Array.prototype.slice.call(arguments); }
    function byId(id) { return document.getElementById(id); }
    function checked(id) { var e = byId(id); return e != null && e.checked; }
    function show(id, visible) { var e = byId(id); if (e) e.style.display = visible ? '' : 'none'; }
    // Single or group entry: the employee box or the picked group; the route only for a bus-late group.
    function showGroupEntry() {
      var group = checked('rbtGroup');
      show('singleEntry', !group); show('groupEntry', group);
      show('routeRow', group && checked('rbtBusLate'));
    }
    // The chosen terminals and punch types go to the hidden fields the server reads.
    function ManualTimeEntry() {
      var pairs = [['ddlInTerminals', 'hdn_InTerminal'], ['ddlInPunchTypes', 'hdn_InPunchType'], ['ddlOutTerminals', 'hdn_OutTerminal'], ['ddlOutPunchTypes', 'hdn_OutPunchType']];
      for (var i = 0; i < pairs.length; i++) {
        var list = byId(pairs[i][0]), hidden = byId(pairs[i][1]);
        if (list && hidden) hidden.value = list.value;
      }
    }
    function EmpName(mode) { ManualTimeEntry(); showGroupEntry(); }
  </script>
</head>
<body>
  <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:SiteMapPath ID="site" runat="server" />
    <h2><asp:Label ID="lbl_Header" runat="server" /></h2>
    <asp:UpdatePanel ID="upLeave" runat="server">
      <ContentTemplate>
        <asp:Label ID="lbl_Error" runat="server" ForeColor="Red" />
      </ContentTemplate>
    </asp:UpdatePanel>
    <asp:HiddenField ID="hdnProgress" runat="server" />
    <asp:Panel ID="pnlProgress" runat="server">
      <asp:Panel ID="pnlLoading" runat="server"><asp:Label ID="lblLoading" runat="server" /></asp:Panel>
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="popupProgress" runat="server" TargetControlID="hdnProgress" PopupControlID="pnlProgress" BehaviorID="popupProgressBehavior" />
    <p><asp:Label ID="lbl_IndicatesMandatoryFields" runat="server" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" ShowSummary="false" />
    <asp:HiddenField ID="Hidden1" runat="server" />
    <asp:HiddenField ID="Hidden2" runat="server" />
    <asp:HiddenField ID="hiddenTime" runat="server" />
    <table>
      <tr><td><asp:Label ID="lbl_TypeOfManualEntry" runat="server" /></td>
        <td><asp:RadioButton ID="rbtSingle" runat="server" GroupName="EntryType" onclick="showGroupEntry()" />
          <asp:RadioButton ID="rbtGroup" runat="server" GroupName="EntryType" onclick="location.href='TA_UI_Transactions_ManualTimeEntryAdd.aspx?fl=1'" /></td></tr>
    </table>
    <div id="groupEntry">
      <table>
        <tr><td><asp:Label ID="lbl_GroupEntryType" runat="server" /></td>
          <td><asp:RadioButton ID="rbtOnDuty" runat="server" GroupName="GroupEntryType" onclick="showGroupEntry()" />
            <asp:RadioButton ID="rbtBusLate" runat="server" GroupName="GroupEntryType" onclick="showGroupEntry()" /></td></tr>
        <tr><td><asp:Label ID="lblGroupEntryEmployees" runat="server" Text="Employees" /></td>
          <td><asp:Button ID="btnGroupEmployees" runat="server" UseSubmitBehavior="false"
                OnClientClick="location.href='TA_UI_Transactions_ManualTimeEntryGroupSelect.aspx'; return false;" />
            <asp:Label ID="lblSelectEmployee" runat="server" /> <asp:Label ID="lblFilter" runat="server" Visible="false" />
            <iframe id="iframePopup" runat="server" style="display:none"></iframe></td></tr>
      </table>
      <div id="GroupEmployeeGrid" runat="server">
        <asp:GridView ID="grv_EmployeesGroup" runat="server" AutoGenerateColumns="false"
            OnRowDeleting="grv_Employees_RowDeleting" OnPageIndexChanging="grv_Employees_PageIndexChanging">
          <Columns>
            <asp:CommandField ShowDeleteButton="true" ButtonType="Link" />
            <asp:TemplateField HeaderText="Employee Id">
              <ItemTemplate>
                <asp:Label ID="lbl_EmpId" runat="server" Text='<%# Eval("EmployeeId") %>' />
                <asp:Label ID="lbl_EmpAutoId" runat="server" Text='<%# Eval("EmpID") %>' Visible="false" />
                <asp:Label ID="lbl_LoginEmployeeId" runat="server" Text='<%# Eval("LoginEmployeeId") %>' Visible="false" />
              </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Employee Name">
              <ItemTemplate><asp:Label ID="lbl_EmpName" runat="server" Text='<%# Eval("EmployeeName") %>' /></ItemTemplate>
            </asp:TemplateField>
          </Columns>
        </asp:GridView>
      </div>
      <p><asp:Label ID="lbl_Employees" runat="server" /> <asp:Button ID="btn_ViewEmployees" runat="server" UseSubmitBehavior="false"
          OnClientClick="location.href='TA_UI_Transactions_ManualTimeEntryGroupSelect.aspx'; return false;" /></p>
      <asp:GridView ID="grvEmployees" runat="server" AutoGenerateColumns="false"
          OnRowDeleting="grvEmployees_RowDeleting" OnPageIndexChanging="grvEmployees_PageIndexChanging" OnRowDataBound="grvEmployees_RowDataBound">
        <Columns>
          <asp:CommandField ShowDeleteButton="true" ButtonType="Link" />
          <asp:TemplateField>
            <ItemTemplate>
              <asp:Label ID="lbl_EmpAutoId" runat="server" Text='<%# Eval("EmpID") %>' Visible="false" />
              <asp:Label ID="lbl_LoginEmployeeId" runat="server" Text='<%# Eval("LoginEmployeeId") %>' Visible="false" />
            </ItemTemplate>
          </asp:TemplateField>
          <asp:BoundField DataField="EmployeeId" />
          <asp:BoundField DataField="EmployeeName" />
        </Columns>
      </asp:GridView>
      <p><asp:RadioButton ID="rbExcludingWeeklyOff" runat="server" GroupName="WeeklyOff" Checked="true" />
        <asp:RadioButton ID="rbIncludingWeeklyOff" runat="server" GroupName="WeeklyOff" Text="Yes" /></p>
    </div>
    <table>
      <tbody id="singleEntry">
        <tr><td><asp:Label ID="lbl_EmployeeId" runat="server" /></td>
          <td><asp:TextBox ID="txt_EmployeeId" runat="server" MaxLength="20" /> <asp:LinkButton ID="btn_Search" runat="server" Text="Search" OnClientClick="return false;" />
            <asp:HiddenField ID="hfEmployeeCode" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbl_EmployeeName" runat="server" /></td><td><asp:TextBox ID="txt_Name" runat="server" ReadOnly="true" /> <asp:Label ID="lblname" runat="server" /></td></tr>
      </tbody>
      <tr><td><asp:Label ID="lbl_ManualTimeEntryDate" runat="server" /></td><td><asp:Label ID="lbl_EntryDate" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lbl_EntranceName" runat="server" /></td>
        <td><asp:DropDownList ID="ddlEntranceName" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0">Select</asp:ListItem></asp:DropDownList></td></tr>
      <tr><td><asp:Label ID="lbl_InDate" runat="server" /></td>
        <td><asp:TextBox ID="txt_InDate" runat="server" MaxLength="10" />
          <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="txt_InDate" OnServerValidate="CheckInDate" Display="None" /></td></tr>
      <tr><td><asp:Label ID="lbl_InTime" runat="server" /></td><td><asp:TextBox ID="txt_ShiftIn" runat="server" MaxLength="8" /></td></tr>
      <tr><td><asp:Label ID="lbl_InTerminal" runat="server" /></td>
        <td><asp:DropDownList ID="ddlInTerminals" runat="server" onchange="ManualTimeEntry()" /><input type="hidden" id="hdn_InTerminal" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lbl_InPunchType" runat="server" /></td>
        <td><asp:DropDownList ID="ddlInPunchTypes" runat="server" AppendDataBoundItems="true" onchange="ManualTimeEntry()"><asp:ListItem>-Select-</asp:ListItem></asp:DropDownList>
          <input type="hidden" id="hdn_InPunchType" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lbl_OutDate" runat="server" /></td>
        <td><asp:TextBox ID="txt_OutDate" runat="server" MaxLength="10" />
          <asp:CustomValidator ID="CustomValidator3" runat="server" ControlToValidate="txt_OutDate" OnServerValidate="CheckOutDate" Display="None" /></td></tr>
      <tr><td><asp:Label ID="lbl_OutTime" runat="server" /></td><td><asp:TextBox ID="txt_ShiftOut" runat="server" MaxLength="8" /></td></tr>
      <tr><td><asp:Label ID="lbl_OutTerminal" runat="server" /></td>
        <td><asp:DropDownList ID="ddlOutTerminals" runat="server" onchange="ManualTimeEntry()" /><input type="hidden" id="hdn_OutTerminal" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lbl_OutPunchType" runat="server" /></td>
        <td><asp:DropDownList ID="ddlOutPunchTypes" runat="server" AppendDataBoundItems="true" onchange="ManualTimeEntry()"><asp:ListItem>-Select-</asp:ListItem></asp:DropDownList>
          <input type="hidden" id="hdn_OutPunchType" runat="server" /></td></tr>
      <tr><td><asp:Label ID="lbl_Reason" runat="server" /></td>
        <td><asp:DropDownList ID="ddl_Reason" runat="server" onchange="if (this.selectedIndex > 0) document.getElementById('txt_Reason').value = this.value;">
              <asp:ListItem Value="">-Select-</asp:ListItem><asp:ListItem>Forgot to punch</asp:ListItem><asp:ListItem>Card not working</asp:ListItem><asp:ListItem>On duty outside</asp:ListItem>
            </asp:DropDownList>
          <asp:TextBox ID="txt_Reason" runat="server" TextMode="MultiLine" MaxLength="500" /></td></tr>
      <tr id="routeRow"><td><asp:Label ID="lbl_RouteName" runat="server" /></td>
        <td><asp:DropDownList ID="ddlRouteName" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0">Select</asp:ListItem></asp:DropDownList>
          <asp:Button ID="btn_View" runat="server" UseSubmitBehavior="false" OnClientClick="return false;" Visible="false" /></td></tr>
    </table>
    <p><asp:LinkButton ID="btn_Add" runat="server" OnClick="btn_Add_Click" OnClientClick="ManualTimeEntry();" />
      <asp:LinkButton ID="btn_Cancel" runat="server" OnClick="btn_Cancel_Click" CausesValidation="false" /></p>
  </form>
</body>
</html>
