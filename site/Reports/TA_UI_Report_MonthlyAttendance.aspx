<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="TA_Report_MasterPage.master" CodeFile="TA_UI_Report_MonthlyAttendance.aspx.cs" Inherits="Reports_TA_UI_Report_MonthlyAttendance" Title="Monthly Attendance" %>
<asp:Content ID="Body" ContentPlaceHolderID="BodyContentPH" runat="server">
  <div id="conHeader" runat="server"><asp:SiteMapPath ID="site" runat="server" /></div>
  <h2><asp:Label ID="lblMonthlyAttendanceReport" runat="server" /></h2>
  <fieldset>
    <legend><asp:Label ID="lblFilter" runat="server" /></legend>
    <asp:PlaceHolder ID="PlaceHolderMonthlyAttendance" runat="server"><uc:OrgLevelFilter ID="ucOrgLevel" runat="server" /></asp:PlaceHolder>
    <div id="divEmployeeDetails" runat="server">
      <p><asp:Label ID="lblEmployeeName" runat="server" AssociatedControlID="txtEmployeeName" /> <asp:TextBox ID="txtEmployeeName" runat="server" MaxLength="100" />
         <asp:Label ID="lblEmployeeId" runat="server" AssociatedControlID="txtEmployeeId" /> <asp:TextBox ID="txtEmployeeId" runat="server" MaxLength="200" />
         <asp:Label ID="lblEmpSwipe" runat="server" AssociatedControlID="txtSwipeCard" /> <asp:TextBox ID="txtSwipeCard" runat="server" MaxLength="20" /></p>
      <p><asp:Label ID="lblEmpCategory" runat="server" AssociatedControlID="ddlEmpCatagory" />
         <asp:DropDownList ID="ddlEmpCatagory" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0" /></asp:DropDownList>
         <asp:Label ID="lblEmpType" runat="server" AssociatedControlID="ddlEmpType" />
         <asp:DropDownList ID="ddlEmpType" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0" /></asp:DropDownList>
         <asp:Label ID="lblDesignation" runat="server" AssociatedControlID="ddlDesignation" />
         <asp:DropDownList ID="ddlDesignation" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0" /></asp:DropDownList>
         <asp:Label ID="lblGender" runat="server" AssociatedControlID="ddlGender" />
         <asp:DropDownList ID="ddlGender" runat="server"><asp:ListItem Value="0" /><asp:ListItem Value="M" /><asp:ListItem Value="F" /></asp:DropDownList></p>
    </div>
    <p><asp:Label ID="lblShift" runat="server" AssociatedControlID="ddlShift" /> <asp:DropDownList ID="ddlShift" runat="server" />
       <asp:Label ID="lblMinimumWorkHours" runat="server" AssociatedControlID="txtMinWorkHours" /> <asp:TextBox ID="txtMinWorkHours" runat="server" MaxLength="5" Width="50" /></p>
    <div id="divproducts" runat="server">
      <p><asp:Label ID="lblDataloading" runat="server" AssociatedControlID="ddlDataLoading" />
         <asp:DropDownList ID="ddlDataLoading" runat="server"><asp:ListItem Value="0" /><asp:ListItem Value="1" Text="Device" /><asp:ListItem Value="2" Text="Manual entry" /></asp:DropDownList></p>
    </div>
    <p><asp:Label ID="lblReportType" runat="server" AssociatedControlID="rbReportType" />
       <asp:RadioButtonList ID="rbReportType" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
         <asp:ListItem Value="0" Selected="True" /><asp:ListItem Value="1" /><asp:ListItem Value="2" Text="Vertical without buffer balance" />
       </asp:RadioButtonList></p>
    <div id="divCustom" runat="server">
      <asp:RadioButtonList ID="rdbtnReport" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="0" Text="Normal" Selected="True" /><asp:ListItem Value="1" Text="Customised" />
      </asp:RadioButtonList>
    </div>
    <div id="divdateTime" runat="server">
      <p><asp:Label ID="lblDateFilter" runat="server" />
         <asp:RadioButton ID="rbCustom" runat="server" GroupName="DateFilter" Checked="true" />
         <asp:RadioButton ID="rbThisweek" runat="server" GroupName="DateFilter" onclick="SetDateRange('thisweek')" />
         <asp:RadioButton ID="rbpreviousweek" runat="server" GroupName="DateFilter" onclick="SetDateRange('previousweek')" />
         <asp:RadioButton ID="rbThisMonth" runat="server" GroupName="DateFilter" onclick="SetDateRange('thismonth')" />
         <asp:RadioButton ID="rbpreviousMonth" runat="server" GroupName="DateFilter" onclick="SetDateRange('previousmonth')" /></p>
      <p><asp:Label ID="lblTimePeriod" runat="server" />
         <asp:Label ID="lblFrom" runat="server" AssociatedControlID="txtFromDate" /> <asp:TextBox ID="txtFromDate" runat="server" MaxLength="10" Width="90" />
         <asp:RequiredFieldValidator ID="reqFromDate" runat="server" ControlToValidate="txtFromDate" Display="Dynamic" EnableClientScript="false" />
         <asp:CustomValidator ID="cvFromDate" runat="server" OnServerValidate="ValidateFromDate" Display="None" EnableClientScript="false" />
         <asp:Label ID="lblTo" runat="server" AssociatedControlID="txtToDate" /> <asp:TextBox ID="txtToDate" runat="server" MaxLength="10" Width="90" />
         <asp:RequiredFieldValidator ID="reqToDate" runat="server" ControlToValidate="txtToDate" Display="Dynamic" EnableClientScript="false" />
         <asp:CustomValidator ID="cvToDate" runat="server" OnServerValidate="ValidateToDate" Display="None" EnableClientScript="false" />
         <asp:CustomValidator ID="cvCompareDate" runat="server" OnServerValidate="CompareDate" Display="None" EnableClientScript="false" /> (dd/mm/yyyy)</p>
    </div>
    <asp:HiddenField ID="hdnReportFilters" runat="server" />
    <asp:HiddenField ID="Hidden1" runat="server" />
    <div id="trView" runat="server">
      <asp:LinkButton ID="btn_View" runat="server" OnClick="btn_View_Click" />
      <asp:LinkButton ID="lnkbtnGrid" runat="server" OnClick="lnkbtnGrid_Click" Text="&nbsp;&nbsp;Grid" />
      <asp:LinkButton ID="btn_MontlyExport" runat="server" OnClick="btn_MontlyExport_Click" Text="&nbsp;&nbsp;Monthly Excel" />
      <span id="divProduct" runat="server">
        <asp:LinkButton ID="btn_Detail_Report" runat="server" OnClick="btn_Detail_Report_Click" />
        <asp:LinkButton ID="btn_Export" runat="server" OnClick="btn_Export_Click" Text="&nbsp;&nbsp;Detailed Excel" />
      </span>
    </div>
    <div id="trSave" runat="server">
      <asp:LinkButton ID="btnSave" runat="server" OnClick="btnSave_Click" />
      <asp:LinkButton ID="btnBack" runat="server" OnClick="btnBack_Click" CausesValidation="false" />
    </div>
  </fieldset>
  <p>
    <asp:LinkButton ID="lnktbnexcel" runat="server" CommandName="excel" OnClick="btnExport_Click" Visible="false" CausesValidation="false" Text="Excel" />
    <asp:LinkButton ID="lnkbtnpdf" runat="server" CommandName="pdf" OnClick="btnExport_Click" Visible="false" CausesValidation="false" Text="PDF" />
    <asp:LinkButton ID="lnkbtnCSV" runat="server" CommandName="csv" OnClick="btnExport_Click" Visible="false" CausesValidation="false" Text="CSV" />
    <asp:LinkButton ID="lnkbtnExpand" runat="server" OnClick="lnkbtnExpandCollapse_Click" Visible="false" CausesValidation="false" Text="Expand / collapse" />
    <asp:LinkButton ID="lnkbtnCollapse" runat="server" OnClick="lnkbtnExpandCollapse_Click" Visible="false" CausesValidation="false" Text="Collapse / expand" />
    <asp:LinkButton ID="lnbtnClear" runat="server" OnClick="lnbtnClear_Click" Visible="false" CausesValidation="false" Text="Clear" />
    <span id="btnCustWindow" runat="server" visible="false">Group by:
      <a href="javascript:gvData.PerformCallback('0')">Month</a> <a href="javascript:gvData.PerformCallback('1')">Employee</a>
      <a href="javascript:gvData.PerformCallback('3')">Employee and shift</a></span>
    <asp:Label ID="lblmanual" runat="server" Visible="false" Text="Click a group row to expand or collapse it." />
  </p>
  <dx:ASPxGridView ID="gvData" runat="server" ClientInstanceName="gvData" Visible="false"
      OnCustomCallback="gvData_CustomCallback" OnHtmlDataCellPrepared="gvData_HtmlDataCellPrepared">
    <SettingsPager Mode="ShowAllRecords" />
    <SettingsBehavior AutoExpandAllGroups="true" />
    <Columns>
      <dx:GridViewDataTextColumn FieldName="Month" Caption="Month" />
      <dx:GridViewDataTextColumn FieldName="DATE" Caption="Date" />
      <dx:GridViewDataTextColumn FieldName="EMPLOYEE_ID" Caption="Employee Id" />
      <dx:GridViewDataTextColumn FieldName="EMPNAME" Caption="Employee Name" />
      <dx:GridViewDataTextColumn FieldName="Day_Name" Caption="Day" />
      <dx:GridViewDataTextColumn FieldName="Shift_Name" Caption="Shift Name" />
      <dx:GridViewDataTextColumn FieldName="Level4Details" Caption="Section" />
      <dx:GridViewDataTextColumn FieldName="Level3Details" Caption="Department" />
      <dx:GridViewDataTextColumn FieldName="Level2Details" Caption="Unit" />
      <dx:GridViewDataTextColumn FieldName="Designation" Caption="Designation" />
      <dx:GridViewDataTextColumn FieldName="SHIFT_STARTTIME" Caption="Shift Start" />
      <dx:GridViewDataTextColumn FieldName="SHIFT_ENDTIME" Caption="Shift End" />
      <dx:GridViewDataTextColumn FieldName="StatusCode" Caption="Status Code" />
      <dx:GridViewDataTextColumn FieldName="SUPPOSEDWORKHOURS" Caption="Required Hours" />
      <dx:GridViewDataTextColumn FieldName="TOTALMINSWORKED" Caption="Worked Minutes" />
      <dx:GridViewDataTextColumn FieldName="OD_Hours" Caption="On Duty Hours" />
      <dx:GridViewDataTextColumn FieldName="ATTENDANCE" Caption="Status" />
      <dx:GridViewDataTextColumn FieldName="LATEINMIN" Caption="Late In Minutes" />
      <dx:GridViewDataTextColumn FieldName="INTIME" Caption="In Time" />
      <dx:GridViewDataTextColumn FieldName="OUTTIME" Caption="Out Time" />
      <dx:GridViewDataTextColumn FieldName="HRSWORK" Caption="Worked Hours" />
      <dx:GridViewDataTextColumn FieldName="OVERTIME" Caption="Extra Hours" />
      <dx:GridViewDataTextColumn FieldName="LATEIN" Caption="Late In" />
      <dx:GridViewDataTextColumn FieldName="EARLYOUT" Caption="Early Out" />
      <dx:GridViewDataTextColumn FieldName="RemainingBufferHour" Caption="Buffer Balance" />
    </Columns>
  </dx:ASPxGridView>
  <dx:ASPxGridViewExporter ID="ASPxGridViewExporter1" runat="server" GridViewID="gvData" />
</asp:Content>
