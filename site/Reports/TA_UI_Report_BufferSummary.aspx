<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="TA_Report_MasterPage.master" CodeFile="TA_UI_Report_BufferSummary.aspx.cs" Inherits="Reports_TA_UI_Report_BufferSummary" Title="Buffer Summary" %>
<asp:Content ID="Body" ContentPlaceHolderID="BodyContentPH" runat="server">
  <div id="conHeader" runat="server"><asp:SiteMapPath ID="site" runat="server" /></div>
  <h2><asp:Label ID="lblDetailedAttendanceReport" runat="server" /></h2>
  <fieldset>
    <legend><asp:Label ID="lblFilter" runat="server" /></legend>
    <asp:PlaceHolder ID="PlaceHolderDetailedAttendance" runat="server"><uc:OrgLevelFilter ID="ucOrgLevel" runat="server" /></asp:PlaceHolder>
    <div id="divEmployeeDetails" runat="server">
      <p><asp:Label ID="lblEmployeeName" runat="server" AssociatedControlID="txtEmployeeName" /> <asp:TextBox ID="txtEmployeeName" runat="server" MaxLength="100" />
         <asp:Label ID="lblEmployeeId" runat="server" AssociatedControlID="txtEmpId" /> <asp:TextBox ID="txtEmpId" runat="server" MaxLength="200" /></p>
      <p><asp:Label ID="lblEmpCategory" runat="server" AssociatedControlID="ddlEmpCatagory" />
         <asp:DropDownList ID="ddlEmpCatagory" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0" /></asp:DropDownList>
         <asp:Label ID="lblEmpType" runat="server" AssociatedControlID="ddlEmpType" />
         <asp:DropDownList ID="ddlEmpType" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0" /></asp:DropDownList>
         <asp:Label ID="lblDesignation" runat="server" AssociatedControlID="ddlDesignation" />
         <asp:DropDownList ID="ddlDesignation" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0" /></asp:DropDownList>
         <asp:Label ID="lblGender" runat="server" AssociatedControlID="ddlGender" />
         <asp:DropDownList ID="ddlGender" runat="server"><asp:ListItem Value="0" /><asp:ListItem Value="M" /><asp:ListItem Value="F" /></asp:DropDownList></p>
    </div>
    <p><asp:Label ID="lblEmpSwipe" runat="server" AssociatedControlID="txtSwipeCard" /> <asp:TextBox ID="txtSwipeCard" runat="server" MaxLength="20" />
       <asp:RadioButton ID="rbtNormalReport" runat="server" GroupName="ReportKind" Checked="true" Text="Normal" />
       <asp:RadioButton ID="rbtDetailedReport" runat="server" GroupName="ReportKind" Text="Detailed" /></p>
    <div id="divdateTime" runat="server">
      <p><asp:Label ID="lblDateFilter" runat="server" />
         <asp:RadioButton ID="rbCustom" runat="server" GroupName="DateFilter" Checked="true" />
         <asp:RadioButton ID="rbThisweek" runat="server" GroupName="DateFilter" onclick="SetDateRange('thisweek', true)" />
         <asp:RadioButton ID="rbpreviousweek" runat="server" GroupName="DateFilter" onclick="SetDateRange('previousweek', true)" />
         <asp:RadioButton ID="rbThisMonth" runat="server" GroupName="DateFilter" onclick="SetDateRange('thismonth', true)" />
         <asp:RadioButton ID="rbpreviousMonth" runat="server" GroupName="DateFilter" onclick="SetDateRange('previousmonth', true)" /></p>
      <p><asp:Label ID="lblTimePeriod" runat="server" />
         <asp:Label ID="lblFrom" runat="server" AssociatedControlID="txtFromDate" /> <asp:TextBox ID="txtFromDate" runat="server" MaxLength="6" Width="60" />
         <asp:RequiredFieldValidator ID="reqFromDate" runat="server" ControlToValidate="txtFromDate" Display="Dynamic" />
         <asp:CustomValidator ID="cvFromDate" runat="server" OnServerValidate="ValidateFromDate" Display="None" EnableClientScript="false" />
         <asp:Label ID="lblTo" runat="server" AssociatedControlID="txtToDate" /> <asp:TextBox ID="txtToDate" runat="server" MaxLength="6" Width="60" />
         <asp:RequiredFieldValidator ID="reqToDate" runat="server" ControlToValidate="txtToDate" Display="Dynamic" />
         <asp:CustomValidator ID="cvToDate" runat="server" OnServerValidate="ValidateToDate" Display="None" EnableClientScript="false" />
         <asp:CustomValidator ID="cvCompareDate" runat="server" OnServerValidate="CompareDate" Display="None" EnableClientScript="false" /> (Mon-yy)</p>
    </div>
    <asp:HiddenField ID="Hidden1" runat="server" />
    <div id="trView" runat="server">
      <asp:LinkButton ID="btn_View" runat="server" OnClick="btn_View_Click" />
      <asp:LinkButton ID="lnkbtnGrid" runat="server" OnClick="lnkbtnGrid_Click" Text="&nbsp;&nbsp;Grid" />
      <asp:LinkButton ID="btn_Export" runat="server" OnClick="btn_Export_Click" />
      <asp:LinkButton ID="btn_EporttoXML" runat="server" OnClick="btn_XMl_Click" />
    </div>
    <div id="trSave" runat="server">
      <asp:LinkButton ID="btnSave" runat="server" OnClick="btnSave_Click" />
      <asp:LinkButton ID="btnBack" runat="server" OnClick="btnBack_Click" CausesValidation="false" />
    </div>
  </fieldset>
  <p>
    <asp:LinkButton ID="lnktbnexcel" runat="server" CommandName="excel" OnClick="btnExport_Click" Visible="false" CausesValidation="false" Text="Excel" />
    <asp:LinkButton ID="lnkbtnpdf" runat="server" CommandName="pdf" OnClick="btnExport_Click" Visible="false" CausesValidation="false" Text="PDF" />
    <asp:LinkButton ID="lnkbtnExpand" runat="server" Visible="false" OnClientClick="gvData.ExpandAll(); return false;" Text="Expand all" />
    <asp:LinkButton ID="lnkbtnCollapse" runat="server" Visible="false" OnClientClick="gvData.CollapseAll(); return false;" Text="Collapse all" />
    <asp:LinkButton ID="lnbtnClear" runat="server" OnClick="lnbtnClear_Click" Visible="false" CausesValidation="false" Text="Clear" />
    <span id="btnCustWindow" runat="server" visible="false">Group by:
      <a href="javascript:gvData.PerformCallback('0')">Month</a> <a href="javascript:gvData.PerformCallback('1')">Employee and month</a></span>
    <asp:Label ID="lblmanual" runat="server" Visible="false" />
  </p>
  <dx:ASPxGridView ID="gvData" runat="server" ClientInstanceName="gvData" Visible="false" OnCustomCallback="gvData_CustomCallback">
    <SettingsPager Mode="ShowAllRecords" />
    <SettingsBehavior AutoExpandAllGroups="true" />
    <Columns>
      <dx:GridViewDataTextColumn FieldName="Date" Caption="Date" />
      <dx:GridViewDataTextColumn FieldName="Month_YY" Caption="Month" />
      <dx:GridViewDataTextColumn FieldName="Employee Id" Caption="Employee Id" />
      <dx:GridViewDataTextColumn FieldName="Employee Name" Caption="Employee Name" />
      <dx:GridViewDataTextColumn FieldName="Position_Title" Caption="Position" />
      <dx:GridViewDataTextColumn FieldName="Sections" Caption="Sections" />
      <dx:GridViewDataTextColumn FieldName="Department" Caption="Department" />
      <dx:GridViewDataTextColumn FieldName="Unit" Caption="Unit" />
      <dx:GridViewDataTextColumn FieldName="Absent" Caption="Absent" />
      <dx:GridViewDataTextColumn FieldName="Present" Caption="Present" />
      <dx:GridViewDataTextColumn FieldName="TotalLeaveDays" Caption="Leave Days" />
      <dx:GridViewDataTextColumn FieldName="Total_HoursWorkInMins" Caption="Worked (min)" />
      <dx:GridViewDataTextColumn FieldName="Total_AdjHoursWorkInMins" Caption="Adjusted Worked (min)" />
      <dx:GridViewDataTextColumn FieldName="Total_ExtraHoursInMins" Caption="Extra (min)" />
      <dx:GridViewDataTextColumn FieldName="Total Late Hours" Caption="Total Late Hours" />
      <dx:GridViewDataTextColumn FieldName="Total Early Exit Hours" Caption="Total Early Exit Hours" />
      <dx:GridViewDataTextColumn FieldName="Total_BufferHoursInMins" Caption="Buffer Used (min)" />
      <dx:GridViewDataTextColumn FieldName="iField0" />
      <dx:GridViewDataTextColumn FieldName="iField1" />
      <dx:GridViewDataTextColumn FieldName="iField2" />
      <dx:GridViewDataTextColumn FieldName="iField3" />
      <dx:GridViewDataTextColumn FieldName="iField4" />
      <dx:GridViewDataTextColumn FieldName="iField5" />
      <dx:GridViewDataTextColumn FieldName="Field1" />
      <dx:GridViewDataTextColumn FieldName="Field2" />
      <dx:GridViewDataTextColumn FieldName="Field3" />
      <dx:GridViewDataTextColumn FieldName="Field4" />
      <dx:GridViewDataTextColumn FieldName="Field5" />
      <dx:GridViewDataTextColumn FieldName="Field6" />
      <dx:GridViewDataTextColumn FieldName="Field7" />
      <dx:GridViewDataTextColumn FieldName="Field8" />
      <dx:GridViewDataTextColumn FieldName="Field9" />
      <dx:GridViewDataTextColumn FieldName="Field10" />
    </Columns>
  </dx:ASPxGridView>
  <dx:ASPxGridViewExporter ID="ASPxGridViewExporter1" runat="server" GridViewID="gvData" />
</asp:Content>
