<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Transactions/Permission.master" ClientIDMode="AutoID" CodeFile="TA_UI_Transactions_PermissionBulkSanction_Angler.aspx.cs" Inherits="Transactions_TA_UI_Transactions_PermissionBulkSanction_Angler" %>
<asp:Content ID="Body" ContentPlaceHolderID="BodyContentPH" runat="server">
  <script type="text/javascript">
    // The ticked Permission_Ids, comma-separated, go to hdnSelectRow for Forward/Approve.
    function SelectRow() {
      var ids = [], boxes = document.querySelectorAll('input.chkRow');
      for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) ids.push(boxes[i].value);
      document.getElementById('<%= hdnSelectRow.ClientID %>').value = ids.join(',');
    }
    function SelectAll(all) {
      var boxes = document.querySelectorAll('input.chkRow');
      for (var i = 0; i < boxes.length; i++) boxes[i].checked = all.checked;
      SelectRow();
    }
    // After a save the list is shown again without the handled rows: nothing stays selected.
    function RedirectionFunction() {
      document.getElementById('<%= hdnSelectRow.ClientID %>').value = '';
    }
    // The mail-address picker opens in #myModal and closes it with parent.$('#myModal').modal('hide').
    function OpenMailPicker(type) {
      document.getElementById('mailFrame').src = 'GetEmailIds.aspx?MailType=' + type;
      document.getElementById('myModal').style.display = 'block';
      return false;
    }
    window.$ = window.$ || function (selector) {
      return { modal: function (action) { var el = document.querySelector(selector); if (el) el.style.display = action == 'hide' ? 'none' : 'block'; } };
    };
  </script>
  <h2><asp:Label ID="lbl_HeaderPermissionSanction" runat="server" /></h2>
  <p><asp:LinkButton ID="btnBack" runat="server" OnClick="btnBack_Click" /></p>
  <asp:HiddenField ID="hdnSelectRow" runat="server" />
  <p><label><input type="checkbox" onclick="SelectAll(this)" /> All</label></p>
  <dx:ASPxGridView ID="gdPermissionSanctionView" runat="server" KeyFieldName="Permission_Id" AutoGenerateColumns="false"
      OnHtmlRowCreated="gdPermissionSanctionView_HtmlRowCreated" OnPageIndexChanged="gdPermissionSanctionView_PageIndexChanged">
    <SettingsPager PageSize="20" />
    <Columns>
      <dx:GridViewDataColumn FieldName="Permission_Id" Caption=" ">
        <DataItemTemplate>
          <input type="checkbox" id="chkSelect" runat="server" class="chkRow" value='<%# Eval("Permission_Id") %>' onclick="SelectRow()" />
        </DataItemTemplate>
      </dx:GridViewDataColumn>
      <dx:GridViewDataTextColumn FieldName="EmployeeName" />
      <dx:GridViewDataTextColumn FieldName="LevelName" />
      <dx:GridViewDataTextColumn FieldName="Permission_AppliedDate" />
      <dx:GridViewDataTextColumn FieldName="Permission_Hours" />
      <dx:GridViewDataColumn FieldName="Permission_Status">
        <DataItemTemplate><asp:Label ID="lblPermissionStatus" runat="server" Text='<%# Eval("Permission_Status") %>' /></DataItemTemplate>
      </dx:GridViewDataColumn>
      <dx:GridViewDataTextColumn FieldName="Permission_Reason" />
    </Columns>
  </dx:ASPxGridView>
  <div id="dvRemarks" runat="server">
    <p>Remarks *<br /><asp:TextBox ID="txtRemarks" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></p>
    <p>CC<br /><asp:TextBox ID="txtApprovalCC" runat="server" Columns="60" />
      <a href="#" onclick="return OpenMailPicker('CC')">Pick addresses</a></p>
  </div>
  <p>
    <asp:LinkButton ID="btnForward" runat="server" OnClick="btnForward_Click" />
    <asp:LinkButton ID="btnApprove" runat="server" OnClick="btnApprove_Click" />
  </p>
  <div id="divMandatory" runat="server">* Mandatory fields</div>
  <div id="myModal" style="display:none; position:fixed; top:5%; left:10%; width:80%; height:85%; background:#fff; border:1px solid #666;">
    <iframe id="mailFrame" style="width:100%; height:100%; border:0;"></iframe>
  </div>
</asp:Content>
