<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/PopUp.master" Src="TA_UI_Transactions_PopUpManualTimeApproval.aspx.cs" Inherits="Transactions_PopUpManualTimeEntryApproval" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Content" runat="server">
  <script type="text/javascript">
    var alertMessages = [], maxLengthMessage = '';
    function MaxLengthh(message) { maxLengthMessage = message; }
    function SetAlertMessages_DeleteRestore() { alertMessages = Array.prototype.slice.call(arguments); }
    // Runs inside the sanction page's modal; alone it only closes itself.
    if (!window.parent || !window.parent.$) { window.parent.$ = function () { return { modal: function () { } }; }; }
  </script>
  <asp:SiteMapPath ID="site" runat="server" />
  <h2><asp:Label ID="lbl_Header" runat="server" /></h2>
  <div id="Div1" runat="server">
    <asp:GridView ID="gdManualEntrySanctionView" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnRowDataBound="gdManualEntrySanctionView_RowDataBound" OnPageIndexChanging="gdManualEntrySanctionView_PageIndexChanging">
      <Columns>
        <asp:TemplateField>
          <HeaderTemplate><asp:CheckBox ID="checkall" runat="server" AutoPostBack="true" OnCheckedChanged="grv_CheckAll_CheckedChanged" /></HeaderTemplate>
          <ItemTemplate>
            <asp:CheckBox ID="grv_Check" runat="server" AutoPostBack="true" OnCheckedChanged="grv_Check_CheckedChanged"
                Checked='<%# Convert.ToString(Eval("SelectedRecords")) == "1" %>' />
            <asp:Label ID="lblManualTimeEntryId" runat="server" Text='<%# Eval("ManualTimeEntry_Id") %>' Visible="false" />
          </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="name" HeaderText="Level" />
        <asp:BoundField DataField="Employee_Code_Id" />
        <asp:BoundField DataField="Employee_FirstName" />
        <asp:TemplateField><ItemTemplate><asp:Label ID="lblManualTimeEntryDate" runat="server" Text='<%# Eval("ManualTimeEntry_Date") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate><asp:Label ID="lblInEntry" runat="server" Text='<%# Eval("InDateTime") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate><asp:Label ID="lblOutEntry" runat="server" Text='<%# Eval("OutDateTime") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate><asp:Label ID="lblManualTimeEntryReason" runat="server" Text='<%# Eval("ManualTimeEntry_Reason") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate><asp:Label ID="lblManualTimeEntryStatus" runat="server" Text='<%# Eval("ManualTimeEntry_Status") %>' /></ItemTemplate></asp:TemplateField>
      </Columns>
      <EmptyDataTemplate><asp:Label ID="lblEmpty" runat="server" OnLoad="GetEmptyText" /></EmptyDataTemplate>
    </asp:GridView>
    <p><asp:Label ID="lblRemarks" runat="server" /> <asp:TextBox ID="txtRemarks" runat="server" TextMode="MultiLine" MaxLength="500" /></p>
    <p><asp:LinkButton ID="btnPending" runat="server" OnClick="btn_Pending_Click" />
      <asp:LinkButton ID="btnForwarded" runat="server" OnClick="btn_Forwarded_Click" />
      <asp:LinkButton ID="btnApproved" runat="server" OnClick="btn_Approved_Click" />
      <asp:LinkButton ID="btnReject" runat="server" OnClick="btn_Reject_Click" />
      <asp:Label ID="lblApprovalStatus" runat="server" /></p>
  </div>
  <p><asp:LinkButton ID="btn_Back" runat="server" OnClick="btn_Back_Click" /></p>
</asp:Content>
