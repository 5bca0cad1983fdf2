<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="CWHPopUp.master" CodeFile="PopUpCompressedWorkHoursSanction.aspx.cs" Inherits="Transactions_PopUpCompressedWorkHoursSanction" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
  <script type="text/javascript">
    function MaxLengthh(message) { window.MaxLengthMessage = message; }
    function SetAlertMessages_DeleteRestore() { window.SelectAlerts = arguments; }
  </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:SiteMapPath ID="site" runat="server" />
  <h2><asp:Label ID="lbl_Header" runat="server" /></h2>
  <div id="Div1" runat="server">
    <asp:GridView ID="gdCompressedWorkHoursSanctionView" runat="server" AutoGenerateColumns="False" AllowPaging="True" PageSize="20"
      OnRowDataBound="gdCompressedWorkHoursSanctionView_RowDataBound" OnPageIndexChanging="gdCompressedWorkHoursSanctionView_PageIndexChanging">
      <Columns>
        <asp:TemplateField>
          <HeaderTemplate><asp:CheckBox ID="checkall" runat="server" AutoPostBack="true" OnCheckedChanged="grv_CheckAll_CheckedChanged" /></HeaderTemplate>
          <ItemTemplate><asp:CheckBox ID="deletethis" runat="server" AutoPostBack="true" OnCheckedChanged="grv_Check_CheckedChanged"
            Checked='<%# Convert.ToString(Eval("SelectedRecords")) == "1" %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Id">
          <ItemTemplate><asp:Label ID="lblCompressedWorkHoursId" runat="server" Text='<%# Eval("CWH_App_Id") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="EmployeeID" />
        <asp:BoundField DataField="Employee_Name" />
        <asp:TemplateField>
          <ItemTemplate><asp:Label ID="lblCompressedWorkHoursDate" runat="server" Text='<%# Eval("ApplicationDate") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
          <ItemTemplate><asp:Label ID="lblScheduleIn" runat="server" Text='<%# Eval("FromDate") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
          <ItemTemplate><asp:Label ID="lblScheduleOut" runat="server" Text='<%# Eval("ToDate") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
          <ItemTemplate><asp:TextBox ID="txtRequiredWorkHours" runat="server" Width="60px" MaxLength="5" Text='<%# Eval("CompressedWorkHour") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
          <ItemTemplate><asp:Label ID="lblCompressedWorkHoursReason" runat="server" Text='<%# Eval("Reason") %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
          <ItemTemplate><asp:Label ID="lblCompressedWorkHoursStatus" runat="server" Text='<%# Eval("Status") %>' /></ItemTemplate>
        </asp:TemplateField>
      </Columns>
      <EmptyDataTemplate><asp:Label ID="lblEmpty" runat="server" OnLoad="GetEmptyText" /></EmptyDataTemplate>
    </asp:GridView>
    <p><asp:Label ID="lblRemarks" runat="server" /> <asp:TextBox ID="txtRemarks" runat="server" TextMode="MultiLine" Rows="2" MaxLength="500" /></p>
    <p>
      <asp:LinkButton ID="btnPending" runat="server" OnClick="btn_Pending_Click" />
      <asp:LinkButton ID="btnForwarded" runat="server" OnClick="btn_Forwarded_Click" />
      <asp:LinkButton ID="btnApproved" runat="server" OnClick="btn_Approved_Click" />
      <asp:LinkButton ID="btnReject" runat="server" OnClick="btn_Reject_Click" />
    </p>
  </div>
  <p><asp:LinkButton ID="btn_Back" runat="server" OnClick="btn_Back_Click" /></p>
</asp:Content>
