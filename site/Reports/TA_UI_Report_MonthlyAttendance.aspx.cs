/*
 * Serves an ASP.NET page that collects attendance-report filters, runs one of several report
 * queries through GetReports, and shows the result in a DevExpress grid, in a report-viewer popup
 * window, or as a downloaded Excel file. Page_Load restores culture, rights and filter state, and
 * converts the typed dates into the strFromdate and strTodate fields on every request. The click
 * handlers then set two session flags and call BindDataToReport, which gathers the filters in
 * commonfieldsAndValues, picks a procedure in getAttendanceData and routes the DataSet by report
 * type. Vertical types 0 and 2 go to the grid or the viewer, or are trimmed and reshaped into an
 * HTML workbook. Type 1 goes to the viewer or to an NPOI sheet with one column per day. When the
 * query string has Source=Email, the page instead prefills the filters from a schedule or from
 * session, and Save hands them back to the parent window.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.IO;
using System.Resources;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Threading;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.HPSF;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.Util;
using DevExpress.Web;
using NPOI.XSSF.UserModel;
using BorderStyle = NPOI.SS.UserModel.BorderStyle;

public partial class Reports_TA_UI_Report_MonthlyAttendance : Base.BasePage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Supplies the individual-user check and the rights lookup. ds_Checkuser holds the rights
    /// rows, which UserRights reads back from ViewState on later requests.
    /// </summary>
    Cls_CheckUser objCheckUser = new Cls_CheckUser();
    DataSet ds_Checkuser = new DataSet();
    /// <summary>
    /// rptEmp runs every report query, the scheduler filter lookup and the company header lookup
    /// used by both Excel exports. rptcommon supplies the level node string for users who are not
    /// individual users.
    /// </summary>
    GetReports rptEmp = new GetReports();
    Rpt_Common rptcommon = new Rpt_Common();
    cls_Common objCommon = new cls_Common();
    EmployeeEventData objEmployee = new EmployeeEventData();

    string reportName = "";
    /// <summary>
    /// Filter values that commonfieldsAndValues copies from the form, and that getAttendanceData
    /// and the viewer URLs read. They are page fields and do not survive between requests, so every
    /// handler that uses them must call commonfieldsAndValues first in the same request.
    /// </summary>
    string strSwipeCard = "";
    string dtFrom = "";
    string dtTo = "";
    string Level = string.Empty;
    string employeeName = string.Empty;
    string empName = string.Empty;
    string empId = string.Empty;
    /// <summary>
    /// Starts at "0" and keeps that value when Session["ReportsBasedOn"] is null or "False".
    /// Otherwise it becomes the session EmpAutoID, and getAttendanceData parses it with
    /// Convert.ToInt64, so it must hold digits.
    /// </summary>
    string strEmpAutoId = "0";
    string MinWorkHours = "";

    /// <summary>
    /// Resource manager whose base name is the session's active language. Page_Load recreates it on
    /// every request before any caption or alert is read, and ci is the thread culture passed to
    /// every lookup.
    /// </summary>
    System.Resources.ResourceManager rm;
    CultureInfo ci;

    /// <summary>
    /// Hold the typed dates after objCommon.DateConvertion has converted them from the session
    /// MDateFormat. Page_Load, the three validators and ExportToExcelHorizontal all overwrite them,
    /// and commonfieldsAndValues copies them into dtFrom and dtTo.
    /// </summary>
    string strFromdate;
    string gstrDateFormat;
    string strTodate;
    string sheetName;
    /// <summary>
    /// Set only on the first render, from the license check for page 185. A value of 1 hides the
    /// product section.
    /// </summary>
    int payrollConfig;
    /// <summary>
    /// Computed on the first request and cached in ViewState under vsintIndividualUser. Any value
    /// of 1 or more restricts the report to the signed-in employee.
    /// </summary>
    int intIndividualUser;
    /// <summary>
    /// Selected shift id. A value of 0 comes from the All entry that BindShift inserts at the top
    /// of the list.
    /// </summary>
    int shift;
    string SheetHearderName;

    //NPOI Font and Color Declarations
    HSSFFont pageheaderFont;
    /// <summary>
    /// NPOI cell styles belong to the workbook that created them. For that reason getStyles and
    /// ExportToExcelHorizontal rebuild these fields on the workbook being written, rather than
    /// reusing styles from an earlier export.
    /// </summary>
    HSSFCellStyle empDetailStyle;
    HSSFCellStyle DetailStyle;
    HSSFCellStyle MainStyle;
    HSSFCellStyle fieldHeaderStyle;
    HSSFCellStyle totalStyle;

    protected override void Page_Load(object sender, EventArgs e)
    {
        // The base page runs first. The grid stylesheet and the site map provider are then
        // reapplied from session values on every request.
        base.Page_Load(sender, e);
        this.gvData.Styles.CssFilePath = Convert.ToString(Session["GridCSS"]);
        string strCulture = Convert.ToString(Session["Session_ActiveLanguage"]);
        // The resource base name is the session language string, looked up in the
        // App_GlobalResources assembly. Every caption, alert and list text below goes through rm,
        // so this line must come before LoadStrings and the binding methods.
        rm = new System.Resources.ResourceManager(strCulture, System.Reflection.Assembly.Load("App_GlobalResources"));
        ci = Thread.CurrentThread.CurrentCulture;

        site.SiteMapProvider = Convert.ToString(Session["SiteMapProvider"]);

        string setscript = "";
        // First render only. It checks the page, builds the menu, pushes localized alert texts to
        // client script, and fills every list before any saved filter values are selected into
        // them.
        if (!Page.IsPostBack)
        {
            CheckPages(0);
            objCommon.menu("Attendance Reports", "40");
            payrollConfig = objCommon.CheckPageExistsInLicense(185);

            if (payrollConfig == 1)
            {
                divProduct.Style.Add("display", "none");
            }

            // Builds one script block. Its client functions receive the localized alert texts,
            // each placed inside a single-quoted argument. RegisterStartupScript emits the block
            // under the key SetAlertMessages.
            setscript = "<script language='javascript'>";

            setscript = setscript + "SetAlertMessages('" + rm.GetString("Alert_EnterDate", ci) + "','" + rm.GetString("Alert_EnterToDate", ci) + "','" + rm.GetString("Alert_EntervalidMinimumWorkHours", ci) + "');";
            setscript = setscript + "MaxLengthh('" + rm.GetString("Alert_MaximumLengthis", ci) + "');";

            setscript = setscript + "SetAlertCheckDate('" + rm.GetString("Alert_Validmonthdatefourdigit", ci) + "','" + rm.GetString("Alert_Validdatemonthfourdigit", ci) + "','" + rm.GetString("Alert_Invalidyearentry", ci) + "','" + rm.GetString("Alert_Invalidmonthentry", ci) + "','" + rm.GetString("Alert_Invaliddateentry", ci) + "','" + rm.GetString("Alert_IncorrectdateformatDDMONYYYY", ci) + "','" + rm.GetString("Alert_Entertime", ci) + "','" + rm.GetString("Alert_Invalidvalueforhours", ci) + "','" + rm.GetString("Alert_Invalidvalueforminites", ci) + "','" + rm.GetString("Alert_Invalidtimeformat1", ci) + "','" + rm.GetString("Alert_PleaseentervalidDateandTime", ci) + "','" + rm.GetString("Alert_ValiddatemonthMMDDYYHHMM", ci) + "','"+ rm.GetString("Alert_ValiddatemonthMMDDYYHHMMTT", ci) +"','"+ rm.GetString("Alert_PleaseentervalidDateandTime", ci) +"','"+ rm.GetString("Alert_Invalidvalueforhours", ci) +"','"+ rm.GetString("Alert_Invalidvalueforminites", ci) +"');";

            setscript = setscript + "</script>";

            Page.RegisterStartupScript("SetAlertMessages", setscript);
            // Drops a grid DataSet cached by an earlier visit, so the grid stays empty until View
            // as Grid runs again.
            Session.Remove("MonthlyAttendanceGrid");
            // Runs before the lists are bound. It writes Items[0] of ddlEmpCatagory, ddlEmpType,
            // ddlGender, ddlDesignation, ddlDataLoading and rbReportType, so each of these needs
            // its first items at this point.
            LoadStrings(ci);
            // Can end the request with a redirect when the user group has no rights row for this
            // report.
            UserRights();
            BindingEmployeeCategoryandType();
            BindShift();
            BindDesignation();


            // Source=Email marks the scheduling popup, for which Page_PreInit has already switched
            // to the popup master page. The date block, the View row and the grid link are hidden,
            // and the Save row is shown.
            if (Request.QueryString["Source"] != null)
            {
                if (Request.QueryString["Source"].ToString() == "Email")
                {
                    divdateTime.Visible = false;
                    trView.Visible = false;
                    trSave.Visible = true;
                    lnkbtnGrid.Visible = false;
                    // With a ScheduleId, the saved filters come from the scheduler. Row 0 of table
                    // 0 fills the controls, and row 0 of table 1 gives the report type. Each
                    // SelectedValue must match an item that is already in its list, which is why
                    // the lists are bound above.
                    if (Request.QueryString["ScheduleId"] != null)
                    {
                        DataSet dsMonthlyAttendance = new DataSet();
                        dsMonthlyAttendance = rptEmp.GetEmailSchedulerFilterDetails(Convert.ToInt32(Request.QueryString["ScheduleId"]));
                        if (dsMonthlyAttendance.Tables.Count > 0)
                        {
                            if (dsMonthlyAttendance.Tables[0].Rows.Count > 0)
                            {
                                txtEmployeeName.Text = Convert.ToString(dsMonthlyAttendance.Tables[0].Rows[0]["EmployeeName"]);
                                ddlEmpCatagory.SelectedValue = Convert.ToString(dsMonthlyAttendance.Tables[0].Rows[0]["EmployeeCategory"]);
                                ddlDesignation.SelectedValue = Convert.ToString(dsMonthlyAttendance.Tables[0].Rows[0]["DesignationID"]);
                                txtEmployeeId.Text = Convert.ToString(dsMonthlyAttendance.Tables[0].Rows[0]["EmployeeID"]);
                                ddlShift.SelectedValue = Convert.ToString(dsMonthlyAttendance.Tables[0].Rows[0]["shift"]);
                                ddlGender.SelectedValue = Convert.ToString(dsMonthlyAttendance.Tables[0].Rows[0]["Gender"]);
                                ddlEmpType.SelectedValue = Convert.ToString(dsMonthlyAttendance.Tables[0].Rows[0]["EmployeeType"]);
                                txtMinWorkHours.Text = Convert.ToString(dsMonthlyAttendance.Tables[0].Rows[0]["MinWorkHours"]);
                                this.Session["EMailParentId"] = Convert.ToString(dsMonthlyAttendance.Tables[0].Rows[0]["ParentID"]);
                                rbReportType.SelectedValue = Convert.ToString(dsMonthlyAttendance.Tables[1].Rows[0]["ReportType"]);
                            }
                        }
                    }
                    else if (Convert.ToString(Session["hdnReportFilters"]) != string.Empty)
                    {
                        // Without a ScheduleId, the filters come back from the string that
                        // btnSave_Click stored in Session["hdnReportFilters"]. It holds
                        // comma-separated @name=value pairs in a fixed order. Convert.ToString on
                        // the stored StringBuilder yields that text.
                        string strData = Convert.ToString(Session["hdnReportFilters"]);
                        string[] strTemp;
                        string[] strdttemp;
                        string[] strPair;
                        strTemp = new string[50];

                        strdttemp = new string[50];

                        strTemp = strData.Split(',');

                        // Each pair is split on '=' and only its value is kept, by position. The
                        // positions are 0 MinWorkHours, 3 EmployeeId, 4 shift, 5 EmployeeName, 7
                        // category, 8 type, 12 ParentId, 13 DesignationID, 14 Gender and 15
                        // DataLoading. This matches the Append order in btnSave_Click, so
                        // reordering the Appends there shifts these indexes. Every pair needs an
                        // '='.
                        for (int loop = 0; loop < strTemp.Length; loop++)
                        {
                            strPair = new string[5];
                            strPair = strTemp[loop].Split('=');
                            strdttemp[loop] = strPair[1];
                        }
                        txtMinWorkHours.Text = strdttemp[0].ToString();
                        ddlShift.SelectedValue = strdttemp[4].ToString();
                        // btnSave_Click turned commas inside names and ids into '~' so that the
                        // split on ',' stays aligned. They are turned back into commas here.
                        txtEmployeeName.Text = strdttemp[5].ToString().Replace("~", ",");
                        txtEmployeeId.Text = strdttemp[3].ToString().Replace("~", ",");
                        ddlEmpCatagory.SelectedValue = strdttemp[7].ToString();
                        ddlEmpType.SelectedValue = strdttemp[8].ToString();
                        ddlDesignation.SelectedValue = Convert.ToString(strdttemp[13]);
                        ddlGender.SelectedValue = Convert.ToString(strdttemp[14]);
                        ddlDataLoading.SelectedValue = strdttemp[15].ToString();
                        this.Session["EMailParentId"] = Convert.ToString(strdttemp[12]);
                        // The report type travels separately, in Session["ReportType"], which
                        // btnSave_Click sets together with the filter string.
                        rbReportType.SelectedValue = Convert.ToString(Session["ReportType"]);
                    }
                }
            }
            else
            {
                divdateTime.Visible = true;
                trView.Visible = true;
                trSave.Visible = false;
            }


            // When a ScheduleId is present, a startup script calls the client function
            // GethiddenValue once the page has loaded.
            if (Request.QueryString["ScheduleId"] != null)
            {
                string strfil = hdnReportFilters.Value;
                string redirection;
                redirection = "<script language='javascript' type='text/javascript'>";
                redirection += "GethiddenValue();";
                redirection += " </script>";
                RegisterStartupScript("setScript", redirection);
            }
            // Clears a stored level on first render. Convert.ToInt16 turns a null session value
            // into 0, so the whole condition is true exactly when the value is not null.
            if (Session["parentLevelId"] != null || Convert.ToInt16(Session["parentLevelId"]) != 0)
            {
                Session["parentLevelId"] = null;
            }
            // Hands the session IDateFormat to the page in a hidden field.
            this.Hidden1.Value = Convert.ToString(Session["IDateFormat"]);
            // Tooltips for designations are added in PreRender, after all binding and text changes
            // for the request are done.
            ddlDesignation.PreRender += new EventHandler(LB_PreRender);
            // The default period runs from the start of the current month to today. Both dates are
            // written in the session MDateFormat, the same format DateConvertion reads back later.
            // MDateFormat must be set, because .ToString() is called on it directly.
            txtFromDate.Text = Convert.ToDateTime(objCommon.CurrentMonthStartDate()).ToString(Session["MDateFormat"].ToString());
            txtToDate.Text = Convert.ToDateTime(DateTime.Now.ToShortDateString()).ToString(Session["MDateFormat"].ToString());
        }

        else if (Request.QueryString["Source"] != null)
        {
            // On postbacks, the same email-mode visibility is applied again; other requests get
            // the normal date and View rows.
            if (Request.QueryString["Source"].ToString() == "Email")
            {
                divdateTime.Visible = false;
                trView.Visible = false;
                trSave.Visible = true;
            }
        }
        else
        {
            divdateTime.Visible = true;
            trView.Visible = true;
            trSave.Visible = false;
        }

        // The individual-user lookup runs once, and later postbacks read the cached number from
        // ViewState.
        if (this.ViewState["vsintIndividualUser"] != null)
        {
            intIndividualUser = Convert.ToInt16(this.ViewState["vsintIndividualUser"]);
        }
        else
        {
            intIndividualUser = objCheckUser.CheckIndividualUser(Convert.ToString(Session["UserGroupName"]));
            this.ViewState["vsintIndividualUser"] = intIndividualUser;
        }

        // An individual user sees only their own data. The employee filter area is hidden, and
        // commonfieldsAndValues takes the id from Session["EmployeeCodeId"].
        if (intIndividualUser >= 1)
        {
            PlaceHolderMonthlyAttendance.Controls.Clear();
            divEmployeeDetails.Visible = false;
        }

        // Runs on every request before any click handler, so the handlers find strFromdate and
        // strTodate already converted. If the from date fails to convert, strTodate is not set in
        // this request.
        gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
        strFromdate = txtFromDate.Text;
        try
        {
            strFromdate = objCommon.DateConvertion(gstrDateFormat, strFromdate);
            strTodate = txtToDate.Text;
            strTodate = objCommon.DateConvertion(gstrDateFormat, strTodate);
        }
        catch (FormatException)
        { } // the date validators refuse a date that does not read
        // The popup master page has no room for the content header, so the header is hidden there.
        if (this.Page.MasterPageFile.ToString() == "TA_Popup_Report_MasterPage.master")
        {
            conHeader.Visible = false;
        }
        divCustom.Style.Add("display", "none");
        // When the session packageID is 156, the second report-type item is disabled, and the
        // custom section is shown in place of the products section. These style changes are
        // applied again on every request.
        if (Convert.ToString(Session["packageID"]) != "" && Convert.ToString(Session["packageID"]) == "156")
        {
            rbReportType.Items[1].Enabled = false;
            divCustom.Style.Add("display", "");
            divproducts.Style.Add("display", "none");

        }

        // Reattaches the DataSet cached by jumpToAttendReport, so the grid's callbacks and exports
        // have data without rerunning the query.
        if (Session["MonthlyAttendanceGrid"] != null)
        {
            gvData.DataSource = (DataSet)Session["MonthlyAttendanceGrid"];
        }
    }
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // ASP.NET accepts a MasterPageFile change only up to PreInit, so the email popup switches
        // master pages here. Page_Load later tests this file name to hide the header.
        if (Request.QueryString["Source"] != null)
        {
            this.Page.MasterPageFile = "TA_Popup_Report_MasterPage.master";
        }

    }
    public void BindShift()
    {
        ShiftEvenData objShift = new ShiftEvenData();
        DataSet dsShift = new DataSet();
        string strUserGroupName = string.Empty;
        // Reads the shifts visible to the session group and level rights. Tables[0] is used
        // without a check, so the call must return at least one table.
        dsShift = objShift.SelectShift(Convert.ToString(Session["UserGroupName"]), Convert.ToString(Session["LevelRights"]), 0);
        foreach (DataRow dr in dsShift.Tables[0].Rows)
        {
            // Only the "No Shift" row is renamed, to its localized caption. Every other shift name
            // is shown as stored.
            string strShift = dr["Shift_Name"].ToString();
            switch (strShift)
            {
                case "No Shift":
                    dr["Shift_Name"] = rm.GetString("Caption_NoShift", ci);
                    break;
            }
        }
        if (dsShift.Tables[0].Rows.Count > 0)
        {
            ddlShift.DataSource = dsShift;
            ddlShift.DataTextField = "Shift_Name";
            ddlShift.DataValueField = "Shift_Id";
            ddlShift.DataBind();
        }
        //add All option to DropDownList
        {
            // The All entry, with value 0 and the ExportData_All text, goes in front whether or
            // not any rows were bound. Tooltips are added afterwards, so All gets one too.
            ListItem lst = new ListItem();
            lst.Value = "0";
            lst.Text = rm.GetString("ExportData_All", ci);
            ddlShift.Items.Insert(0, lst);
            BindTitle(ddlShift);
        }

    }

    /// <summary>
    /// Copies each item's text into a title attribute, so a truncated entry shows in full on hover.
    /// </summary>
    private void BindTitle(DropDownList ddl)
    {
        foreach (ListItem li in ddl.Items)
        {
            li.Attributes.Add("title", li.Text);
        }
    }
    private void BindDesignation()
    {
        DataSet dsDesignation = new DataSet();
        // Binds only when rows came back. DataBind has already copied the rows into list items, so
        // the DataSet is disposed right after. A null result leaves the list as declared.
        dsDesignation = objEmployee.select_CommonDesignation();
        if (dsDesignation != null)
        {
            if (dsDesignation.Tables[0].Rows.Count > 0)
            {
                ddlDesignation.DataSource = dsDesignation;
                ddlDesignation.DataTextField = "TitleName";
                ddlDesignation.DataValueField = "TitleId";
                ddlDesignation.DataBind();
            }
            dsDesignation.Dispose();
            BindTitle(ddlDesignation);
        }
    }
    private void BindingEmployeeCategoryandType()
    {
        DataSet dsCat = new DataSet();

        // Fills the category list and then the type list in the same way as BindDesignation,
        // passing an empty string to both lookups.
        dsCat = objEmployee.SelectCategoryDetailsEmployee("");
        if (dsCat != null)
        {
            if (dsCat.Tables[0].Rows.Count > 0)
            {
                ddlEmpCatagory.DataSource = dsCat;
                ddlEmpCatagory.DataTextField = "CategoryName";
                ddlEmpCatagory.DataValueField = "CategoryId";
                ddlEmpCatagory.DataBind();
            }
            dsCat.Dispose();
            BindTitle(ddlEmpCatagory);
        }

        DataSet dsType = new DataSet();

        dsType = objEmployee.SelectTypeDetailsEmployee("");
        if (dsType != null)
        {
            if (dsType.Tables[0].Rows.Count > 0)
            {
                ddlEmpType.DataSource = dsType;
                ddlEmpType.DataTextField = "TypeName";
                ddlEmpType.DataValueField = "TypeId";
                ddlEmpType.DataBind();
            }
            dsType.Dispose();
            BindTitle(ddlEmpType);
        }
    }
    /// <summary>
    /// Server validator for the from date. It converts the typed text from the session format, then
    /// accepts only today or earlier. diff.Days counts whole days from today to the from date:
    /// tomorrow gives 1 and fails, today gives 0 and passes. Any parse or conversion error also
    /// fails, with the same alert.
    /// </summary>
    public void ValidateFromDate(object s, System.Web.UI.WebControls.ServerValidateEventArgs e)
    {
        try
        {
            strFromdate = txtFromDate.Text;
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
            strFromdate = objCommon.DateConvertion(gstrDateFormat, strFromdate);
            DateTime d1, d2;
            d1 = Convert.ToDateTime(DateTime.Today.Date);
            d2 = DateTime.Parse(strFromdate);
            TimeSpan diff = d2.Subtract(d1);
            int day1 = diff.Days;
            if (day1 <= 0)
            {
                e.IsValid = true;
            }
            else
            {
                Message(rm.GetString("Alert_EnterValidFromDate", ci));
                e.IsValid = false;
            }
        }
        catch
        {
            Message(rm.GetString("Alert_EnterValidFromDate", ci));
            e.IsValid = false;
        }
    }
    /// <summary>
    /// Applies the same today-or-earlier rule to the to date. Like the other validators, it
    /// overwrites the shared date fields with its converted values.
    /// </summary>
    public void ValidateToDate(object s, System.Web.UI.WebControls.ServerValidateEventArgs e)
    {
        try
        {
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
            strTodate = txtToDate.Text;
            strTodate = objCommon.DateConvertion(gstrDateFormat, strTodate);
            DateTime d1, d2;
            d1 = Convert.ToDateTime(DateTime.Today.Date);
            d2 = DateTime.Parse(strTodate);
            TimeSpan diff = d2.Subtract(d1);
            int day1 = diff.Days;
            if (day1 <= 0)
            {
                e.IsValid = true;
            }
            else
            {
                Message(rm.GetString("Alert_EnterValidToDate", ci));
                e.IsValid = false;
            }
        }
        catch
        {
            Message(rm.GetString("Alert_EnterValidToDate", ci));
            e.IsValid = false;
        }
    }
    /// <summary>
    /// Accepts when the to date minus the from date is zero or more whole days. Equal dates give 0
    /// and pass. A to date one day before the from date gives -1 and fails with an alert. A
    /// conversion error fails without an alert.
    /// </summary>
    public void CompareDate(object s, System.Web.UI.WebControls.ServerValidateEventArgs e)
    {
        try
        {
            strFromdate = txtFromDate.Text;
            strTodate = txtToDate.Text;
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
            strTodate = objCommon.DateConvertion(gstrDateFormat, strTodate);
            strFromdate = objCommon.DateConvertion(gstrDateFormat, strFromdate);
            DateTime d1, d2;
            d1 = DateTime.Parse(strTodate);
            d2 = DateTime.Parse(strFromdate);
            TimeSpan diff = d1.Subtract(d2);
            int day1 = diff.Days;
            if (day1 >= 0)
            {
                e.IsValid = true;
            }
            else
            {
                Message(rm.GetString("Msg_SelectvaliddatecomparewithFromdate", ci));
                e.IsValid = false;
            }
        }
        catch
        {
            e.IsValid = false;
        }
    }
    private void LoadStrings(CultureInfo ci)
    {
        lblFilter.Text = rm.GetString("lblFilter", ci);
        // Leading non-breaking spaces pad the button captions. The report heading below is fixed
        // English text rather than a resource string.
        btn_View.Text = "&nbsp;&nbsp;" + rm.GetString("btn_View", ci);
        btn_Detail_Report.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Detail_Report", ci);
        lblMonthlyAttendanceReport.Text = "ATTENDANCE DETAILS";
        lblEmployeeName.Text = rm.GetString("email_EmployeeName", ci);
        lblEmployeeId.Text = rm.GetString("email_EmployeeId", ci);
        lblEmpCategory.Text = rm.GetString("Master_Category", ci);
        lblEmpType.Text = rm.GetString("Master_Type", ci);
        lblTimePeriod.Text = rm.GetString("Reports_TimePeriod", ci);
        lblFrom.Text = rm.GetString("email_FromDate", ci);
        lblTo.Text = rm.GetString("email_ToDate", ci);
        lblMinimumWorkHours.Text = rm.GetString("Report_Minimum_Work_Hours", ci);
        lblEmpSwipe.Text = rm.GetString("TerminalDataType_Card_No", ci);
        reqFromDate.ErrorMessage = rm.GetString("Alert_PleaseselectFromDate", ci);
        reqToDate.ErrorMessage = rm.GetString("Alert_PleaseselectToDate", ci);
        ddlEmpCatagory.Items[0].Text = rm.GetString("Select", ci);
        ddlEmpType.Items[0].Text = rm.GetString("Select", ci);
        lblDesignation.Text = rm.GetString("EmployeeMaster_Designation", ci);
        lblGender.Text = rm.GetString("EmployeeMaster_Gender", ci);
        ddlGender.Items[0].Text = rm.GetString("Caption_Both", ci);
        ddlGender.Items[1].Text = rm.GetString("rbtn_EmployeeMaster_Male", ci);
        ddlGender.Items[2].Text = rm.GetString("rbtn_EmployeeMaster_Female", ci);
        ddlDesignation.Items[0].Text = rm.GetString("ExportData_All", ci);
        lblShift.Text = rm.GetString("Menu_Reports_Shift", ci);
        btnSave.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Save", ci);
        btnBack.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Cancel", ci);
        lblReportType.Text = rm.GetString("MonthlyAttendanceReportType", ci);
        lblDateFilter.Text = rm.GetString("lbl_DateFilter", ci);
        rbCustom.Text = rm.GetString("rb_Custom", ci);
        rbpreviousMonth.Text = rm.GetString("rb_PreviousMonth", ci);
        rbpreviousweek.Text = rm.GetString("rb_PreviousWeek", ci);
        rbThisMonth.Text = rm.GetString("rb_ThisMonth", ci);
        rbThisweek.Text = rm.GetString("rb_ThisWeek", ci);
        lblShift.Text = rm.GetString("Menu_Reports_Shift", ci);
        lblDataloading.Text = rm.GetString("EmployeeInOutReportType", ci);
        // Item 0 is labelled vertical and item 1 horizontal. BindDataToReport and LoadReport treat
        // the selected value "1" as the horizontal layout, and "0" and "2" as vertical.
        rbReportType.Items[0].Text = rm.GetString("lbl_Vertical", ci);
        rbReportType.Items[1].Text = rm.GetString("lbl_Horizontal", ci);
        ddlDataLoading.Items[0].Text = rm.GetString("ExportData_All", ci);
    }
    private void UserRights()
    {
        // Looks up view rights for menu 40 (the same number passed to objCommon.menu) and the
        // session user group once, then keeps the DataSet in ViewState.
        if (this.ViewState["vsUserRights"] != null)
        {
            ds_Checkuser = (DataSet)this.ViewState["vsUserRights"];
        }
        else
        {
            ds_Checkuser = objCheckUser.checkRights(40, Convert.ToInt32(Session["userGroup_Id"]), "viewPrv");
        }
        if (ds_Checkuser.Tables[0].Rows.Count > 0)
        {
            this.ViewState["vsUserRights"] = ds_Checkuser;
            // A null or 1 viewPrv shows View, and any other value hides it. No rows at all sends
            // the user to ReportsLandingPage.aspx, which ends this request.
            if (ds_Checkuser.Tables[0].Rows[0]["viewPrv"] == DBNull.Value || Convert.ToInt32(ds_Checkuser.Tables[0].Rows[0]["viewPrv"]) == 1)
            {
                btn_View.Visible = true;
            }
            else
            {
                btn_View.Visible = false;
            }
        }
        else
        {
            Response.Redirect("ReportsLandingPage.aspx");
        }
    }
    /// <summary>
    /// Repeats BindTitle for designations at PreRender, so the tooltips match the final item texts.
    /// </summary>
    private void LB_PreRender(object sender, System.EventArgs e)
    {
        foreach (ListItem li in ddlDesignation.Items)
        {
            li.Attributes.Add("title", li.Text);
        }
    }
    /// <summary>
    /// Copies the filters into fields for getAttendanceData, the viewer URLs and the exports. It
    /// relies on Page_Load having already converted the dates, and BindDataToReport calls it right
    /// before the query.
    /// </summary>
    private void commonfieldsAndValues()
    {
        if (txtFromDate.Text != "")
        {
            dtFrom = strFromdate;
        }
        if (txtToDate.Text != "")
        {
            dtTo = strTodate;
        }


        // Convert.ToInt32 parses the selected shift; 0 means the All entry.
        shift = Convert.ToInt32(ddlShift.SelectedValue);
        if (intIndividualUser >= 1)
        {
            // Individual users get no name or level filter, and their own employee code stands in
            // for the id.
            empName = string.Empty;
            Level = string.Empty;
            empId = Convert.ToString(Session["EmployeeCodeId"]);
        }
        else
        {
            empName = Convert.ToString(txtEmployeeName.Text);
            empId = Convert.ToString(txtEmployeeId.Text.Trim());
            // employeeName doubles single quotes, so ab'c becomes ab''c, while empName keeps the
            // raw text. The two monthly and detailed procedure calls receive empName. The
            // package-161 call, the horizontal call and the viewer URLs use employeeName.
            employeeName = txtEmployeeName.Text.Replace("'", "''");
            // Level is the node string for the session parent level and level rights. The
            // individual-user branch leaves it empty.
            Level = rptcommon.getNodes(Convert.ToInt16(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));
        }

        if (Session["ReportsBasedOn"] != null)
        {
            string strReportsBasedOn = Convert.ToString(Session["ReportsBasedOn"]);
            // "False" forces an employee auto id of 0, and any other stored value passes the
            // session EmpAutoID. A null session value leaves strEmpAutoId as it was.
            switch (strReportsBasedOn)
            {
                case ("False"):
                    strEmpAutoId = "0";
                    break;
                default:
                    strEmpAutoId = Convert.ToString(Session["EmpAutoID"]);
                    break;
            }
        }
        // The swipe card is trimmed and its single quotes are doubled, the same way as the name.
        strSwipeCard = txtSwipeCard.Text.ToString().Trim().Replace("'", "''");
        MinWorkHours = Convert.ToString(txtMinWorkHours.Text);
    }

    /// <summary>
    /// Chooses one query. Types 0 and 2 go to a package-specific or flag-chosen procedure, and any
    /// other type, in practice 1, goes to SelectMonthlyAttendanceDetailReport. View and View as
    /// Grid clear the detailed flag and get the monthly procedure. Export and Detail Report set the
    /// detailed flag with the monthly flag empty, and get the detailed procedure. Monthly Export
    /// sets the monthly flag and clears the detailed one, and gets the monthly procedure.
    /// </summary>
    private DataSet getAttendanceData()
    {
        DataSet dsAttendanceData = new DataSet();

        if (rbReportType.SelectedValue == "0" || rbReportType.SelectedValue == "2")
        {

            // For package 161 a separate method is used, which receives employeeName with quotes
            // doubled rather than the raw name.
            if (Convert.ToString(Session["packageID"]) != "" && Convert.ToString(Session["packageID"]) == "161")
            {
                dsAttendanceData = rptEmp.SelectMonthlyAttendance_Torveza(MinWorkHours, dtFrom, dtTo, employeeName, Level, empId, Convert.ToInt32(ddlEmpCatagory.SelectedValue), Convert.ToInt32(ddlEmpType.SelectedValue), Convert.ToString(Session["UserGroupName"]), Convert.ToString(Session["GradeLevel"]), strSwipeCard, (int)Convert.ToInt16(this.Session["parentLevelId"]), Convert.ToInt32(ddlDesignation.SelectedValue), ddlGender.SelectedValue, shift, Convert.ToInt32(ddlDataLoading.SelectedValue), Convert.ToInt64(strEmpAutoId), 0);

            }
            else
            {
                // The detailed procedure runs only when the detailed flag is set and the monthly
                // flag is empty. Every other combination falls to the monthly procedure.
                if (Convert.ToString(Session["ElletixMonthlyDetailedAttendanceFlag"]) != string.Empty && Convert.ToString(Session["ElletixMonthlyAttendanceFlag"]) == string.Empty)
                {
                    dsAttendanceData = rptEmp.SelectElletixMonthlyAttendanceReport("Proc_TA_RptElletixDetailedMonthlyAttendance", MinWorkHours, dtFrom, dtTo, empName, Level, empId, Convert.ToInt32(ddlEmpCatagory.SelectedValue), Convert.ToInt32(ddlEmpType.SelectedValue), Convert.ToString(Session["UserGroupName"]), Convert.ToString(Session["GradeLevel"]), strSwipeCard, Convert.ToInt16(this.Session["parentLevelId"]), Convert.ToInt32(ddlDesignation.SelectedValue), ddlGender.SelectedValue, shift, Convert.ToInt32(ddlDataLoading.SelectedValue), Convert.ToInt64(strEmpAutoId), 0);
                }
                else
                {
                    dsAttendanceData = rptEmp.SelectElletixMonthlyAttendanceReport("Proc_TA_RptElletixMonthlyAttendance", MinWorkHours, dtFrom, dtTo, empName, Level, empId, Convert.ToInt32(ddlEmpCatagory.SelectedValue), Convert.ToInt32(ddlEmpType.SelectedValue), Convert.ToString(Session["UserGroupName"]), Convert.ToString(Session["GradeLevel"]), strSwipeCard, Convert.ToInt16(this.Session["parentLevelId"]), Convert.ToInt32(ddlDesignation.SelectedValue), ddlGender.SelectedValue, shift, Convert.ToInt32(ddlDataLoading.SelectedValue), Convert.ToInt64(strEmpAutoId), 0);
                }
            }
        }
        else
        {
            // The horizontal query passes EmpAutoID parsed as Int32 straight from session, without
            // the ReportsBasedOn rule, and has no trailing export argument.
            dsAttendanceData = rptEmp.SelectMonthlyAttendanceDetailReport(MinWorkHours, dtFrom, dtTo, employeeName, Level, empId, Convert.ToInt32(ddlEmpCatagory.SelectedValue), Convert.ToInt32(ddlEmpType.SelectedValue), Convert.ToString(Session["UserGroupName"]), Convert.ToString(Session["GradeLevel"]), strSwipeCard, Convert.ToInt16(this.Session["parentLevelId"]), Convert.ToInt32(ddlDesignation.SelectedValue), ddlGender.SelectedValue, shift, Convert.ToInt32(ddlDataLoading.SelectedValue), Convert.ToInt32(Session["EmpAutoID"]));
        }
        return dsAttendanceData;
    }

    protected void btn_View_Click(object sender, EventArgs e)
    {
        // View clears the detailed flag and the stored detailed data, then binds in mode 0. For
        // vertical types, mode 0 opens the report viewer window rather than the grid.
        this.Session["ElletixMonthlyDetailedAttendanceFlag"] = string.Empty;
        this.Session["MonthlyAttendanceDetailedReportData"] = string.Empty;
        BindDataToReport("View", 0);
    }
    /// <summary>
    /// Shared path for every View and Export button. whichBtn is "View" or "Export". For types 0
    /// and 2, isgrid selects the vertical viewer (0), the on-page grid (1) or the detailed viewer
    /// (2). Nothing runs unless every validator passed.
    /// </summary>
    private void BindDataToReport(string whichBtn, int isgrid)
    {
        if (Page.IsValid == true)
        {
            DataSet dsAttendanceData = new DataSet();
            // The horizontal layout has one column per day, and fillCells writes day columns 1 to
            // 31, so longer ranges are refused. Both ends count: day 1 to day 31 of a month gives
            // 30 + 1 = 31 and passes, while one more day gives 32 and stops here with a message.
            if (rbReportType.SelectedValue == "1")
            {
                gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
                string chFromDate = txtFromDate.Text.Trim();
                string chToDate = txtToDate.Text.Trim();

                chFromDate = objCommon.DateConvertion(gstrDateFormat, chFromDate);
                chToDate = objCommon.DateConvertion(gstrDateFormat, chToDate);
                DateTime fromDate = Convert.ToDateTime(chFromDate).Date;
                DateTime toDate = DateTime.Parse(chToDate);

                TimeSpan diff = toDate.Subtract(fromDate);
                int days = diff.Days;
                days = days + 1;
                if (days > 31)
                {
                    Message("Selected Date range should not exceed 31 Days");
                    return;
                }
            }
            // The fields must be refreshed before the query, because getAttendanceData reads only
            // the fields and never the controls.
            commonfieldsAndValues();
            dsAttendanceData = getAttendanceData();


            // Only the first result table, named Table, is checked. When it is missing or empty,
            // the user gets the no-records alert and nothing is rendered or exported.
            if (dsAttendanceData.Tables["Table"] == null || dsAttendanceData.Tables["Table"].Rows.Count == 0)
            {
                Message(rm.GetString("Alert_Thereisnorecord", ci));
            }
            else
            {
                if (whichBtn == "View")
                {
                    LoadReport(dsAttendanceData, isgrid);
                }
                else if (whichBtn == "Export")
                {
                    switch (rbReportType.SelectedValue)
                    {
                        case ("0"):
                        case ("2"):
                            // Drops working columns the export does not show. Each removal is
                            // guarded by Contains because the procedures chosen above do not all
                            // return the same columns, and DataColumnCollection.Remove throws for
                            // a name that is not there.
                            if (dsAttendanceData.Tables[0].Columns.Contains("SPEC_NormOT1"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("SPEC_NormOT1");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("NORMOT"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("NORMOT");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("SPEC_NormOT2"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("SPEC_NormOT2");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("OFFOT"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("OFFOT");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("SPEC_OffOT1"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("SPEC_OffOT1");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("SPEC_OffOT2"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("SPEC_OffOT2");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("HOLOT"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("HOLOT");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("SPEC_HOLOT1"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("SPEC_HOLOT1");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("SPEC_HOLOT2"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("SPEC_HOLOT2");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("SUPPOSEDWORKHOURS"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("SUPPOSEDWORKHOURS");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("TOTALMINSWORKED"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("TOTALMINSWORKED");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("StatusCode"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("StatusCode");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("NORMOTMIN"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("NORMOTMIN");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("OFFOTMIN"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("OFFOTMIN");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("HOLOTMIN"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("HOLOTMIN");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("LATEINMIN"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("LATEINMIN");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("EARLYOUTMIN"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("EARLYOUTMIN");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("TOTDEFWORKHRS"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("TOTDEFWORKHRS");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("TOTSUPWORKHRS"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("TOTSUPWORKHRS");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("OVERTIMESTATUS"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("OVERTIMESTATUS");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("NIGHTORMORN"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("NIGHTORMORN");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("LUNCHINTIME"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("LUNCHINTIME");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("LUNCHOUTTIME"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("LUNCHOUTTIME");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("INNOTATION"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("INNOTATION");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("OUTNOTATION"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("OUTNOTATION");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("SHIFT_STARTTIME"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("SHIFT_STARTTIME");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("SHIFT_ENDTIME"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("SHIFT_ENDTIME");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("BREAKHOURSMINS"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("BREAKHOURSMINS");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("LUNCHHOURSMINS"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("LUNCHHOURSMINS");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("LUNCHHOURS"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("LUNCHHOURS");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("BREAKHOURS"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("BREAKHOURS");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("FIRSTSESSION"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("FIRSTSESSION");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("SECONDSESSION"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("SECONDSESSION");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("WEEKDAY_WORKHRS"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("WEEKDAY_WORKHRS");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("WEEKNUMBER"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("WEEKNUMBER");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("FNATTENDANCECODE"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("FNATTENDANCECODE");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("ANATTENDANCECODE"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("ANATTENDANCECODE");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("DESIGNATION"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("DESIGNATION");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("processDate"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("processDate");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("processDay"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("processDay");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("processMonth"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("processMonth");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("Intime1"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("Intime1");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("Intime2"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("Intime2");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("Intime3"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("Intime3");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("Intime4"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("Intime4");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("Intime5"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("Intime5");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("OutTime1"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("OutTime1");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("OutTime2"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("OutTime2");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("OutTime3"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("OutTime3");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("OutTime4"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("OutTime4");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("OutTime5"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("OutTime5");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("BRANCHNAME"))
                            {
                                dsAttendanceData.Tables[0].Columns["BRANCHNAME"].ColumnName = "Department";
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("EARLYOUT1"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("EARLYOUT1");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("LATEIN1"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("LATEIN1");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("NORMOT1"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("NORMOT1");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("OFFOT1"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("OFFOT1");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("HOLOT1"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("HOLOT1");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("Department"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("Department");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("AcutalWorkedHours"))
                            {
                                dsAttendanceData.Tables[0].Columns["AcutalWorkedHours"].ColumnName = "CompressedWorkHours";
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("MonthNo"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("MonthNo");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("TLH"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("TLH");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("TBH"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("TBH");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("Level1Details"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("Level1Details");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("Level1Name"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("Level1Name");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("Level1Details"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("Level1Details");
                            }
                            if (dsAttendanceData.Tables[0].Columns.Contains("Level1Details"))
                            {
                                dsAttendanceData.Tables[0].Columns.Remove("Level1Details");
                            }
                            if (rbReportType.SelectedValue == "2")
                            {
                                if (dsAttendanceData.Tables[0].Columns.Contains("secondsession"))
                                {
                                    dsAttendanceData.Tables[0].Columns.Remove("secondsession");
                                }
                            }
                            // Stores a reference to the DataSet, not a copy. The reshaping helpers
                            // below replace its first table, so the session entry ends up holding
                            // the reshaped table as well.
                            this.Session["Export_ExcelData"] = dsAttendanceData;
                            string strFlag = Convert.ToString(Session["ElletixMonthlyAttendanceFlag"]);
                            // The monthly flag picks the column layout. "1", from Monthly Export,
                            // gives the 16-column monthly shape; anything else gives the 20-column
                            // detailed shape. Both are then written by ExportToExcelDetailed.
                            if (strFlag == "1")
                            {
                                MonthlyToRemoveUnknownColumns(dsAttendanceData);
                                ExportToExcelDetailed(dsAttendanceData);
                            }
                            else
                            {
                                ToRemoveUnknownColumns(dsAttendanceData);
                                ExportToExcelDetailed(dsAttendanceData);
                            }
                            break;
                        case ("1"):
                            // The horizontal export skips the column stripping, because fillCells
                            // reads the per-day columns by name.
                            ExportToExcelHorizontal(dsAttendanceData);
                            break;
                    }
                }
            }
        }
    }
    private void LoadReport(DataSet dsEmp, int grid)
    {
        // Vertical types go to jumpToAttendReport with the grid mode. Type 1 always opens the
        // viewer with the horizontal report name.
        switch (rbReportType.SelectedValue)
        {
            case "0":
            case "2":
                jumpToAttendReport(dsEmp, grid);
                break;
            case "1":
                // The DataSet travels to the viewer page through
                // Session["MonthlyAttendanceHorizontal"]. The URL repeats every filter: text
                // values are URL-encoded, and list ids are converted to integers first.
                this.Session["MonthlyAttendanceHorizontal"] = dsEmp;
                string redirection = "window.open('TA_UI_Report_ReportViewer.aspx?ReportName=MonthlyAttendanceDetail&MonthlydataLoadingVer=" + Convert.ToInt32(ddlDataLoading.SelectedValue) + "&dtFrom=" + HttpUtility.UrlEncode(dtFrom) + "&dtTo=" + HttpUtility.UrlEncode(dtTo) + "&empid=" + HttpUtility.UrlEncode(empId) + "&shft=" + shift + "&EmpName=" + HttpUtility.UrlEncode(employeeName) + "&Level=" + HttpUtility.UrlEncode(Level) + "&EmpCategory=" + Convert.ToInt32(ddlEmpCatagory.SelectedValue) + "&EmpType=" + Convert.ToInt32(ddlEmpType.SelectedValue) + "&ParentLevelId=" + Convert.ToInt16(Session["parentLevelId"]) + "&UserGroupName=" + HttpUtility.UrlEncode(Convert.ToString(Session["UserGroupName"])) + "&GradeLevel=" + HttpUtility.UrlEncode(Convert.ToString(Session["GradeLevel"])) + "&MinWorkHours=" + HttpUtility.UrlEncode(MinWorkHours) + "&SwipeCard=" + HttpUtility.UrlEncode(strSwipeCard) + "&Designation=" + Convert.ToInt32(ddlDesignation.SelectedValue) + "&Gender=" + HttpUtility.UrlEncode(ddlGender.SelectedValue) + "','','left=10px, top=60px, width=1000px, height=600px, scrollbars=yes, status=no, resizable=yes');";
                OpenreportViewer(redirection);
                break;
        }



    }
    /// <summary>
    /// Shows or hides grid columns by position, depending on the rdbtnReport choice. The first
    /// option hides 10, 11, 13, 14 and 17. Any other option shows those again and also 16. The
    /// positions follow the grid's column order, so reordering the grid's columns changes what
    /// these lines affect.
    /// </summary>
    private void DisableControls()
    {
        if (rdbtnReport.Items[0].Selected)
        {
            gvData.Columns[10].Visible = false;
            gvData.Columns[11].Visible = false;
            gvData.Columns[13].Visible = false;
            gvData.Columns[14].Visible = false;
            gvData.Columns[17].Visible = false;
        }
        else
        {
            gvData.Columns[10].Visible = true;
            gvData.Columns[11].Visible = true;
            gvData.Columns[13].Visible = true;
            gvData.Columns[14].Visible = true;
            gvData.Columns[16].Visible = true;
            gvData.Columns[17].Visible = true;
        }
    }


    /// <summary>
    /// Vertical-report output. Mode 1 binds the on-page grid and caches its data. Mode 2 opens the
    /// viewer for the detailed report. Any other mode opens the viewer for the monthly report. In
    /// both viewer modes the data travels in session.
    /// </summary>
    private void jumpToAttendReport(DataSet dsEmp, int grid)
    {
        if (grid == 1)
        {
            // Shows the grid with its PDF, Excel, clear, collapse and expand links. The CSV link
            // stays hidden.
            gvData.Visible = true;
            btnCustWindow.Visible = true;
            lnkbtnpdf.Visible = true;
            lnktbnexcel.Visible = true;
            lnbtnClear.Visible = true;
            lblmanual.Visible = true;
            lnkbtnCSV.Visible = false;
            lnkbtnCollapse.Visible = true;
            lnkbtnExpand.Visible = true;


            gvData.DataSource = dsEmp;
            gvData.DataBind();
            // Clears any earlier search text and titles the grid with the dates exactly as typed.
            gvData.SearchPanelFilter = "";
            gvData.SettingsText.Title = "Monthly Attendance Report - " + txtFromDate.Text + " To " + txtToDate.Text;
            // Layout 0 groups the rows by Month and expands every group.
            ApplyLayout(0);
            // Unless the package is 161, columns 6 to 15 and 17 are hidden. For package 156,
            // DisableControls then runs, and when rdbtnReport's second option is selected it makes
            // 10, 11, 13, 14, 16 and 17 visible again.
            if (Convert.ToString(this.Session["packageID"]) == "" || Convert.ToString(this.Session["packageID"]) != "161")
            {
                gvData.Columns[6].Visible = false;
                gvData.Columns[7].Visible = false;
                gvData.Columns[8].Visible = false;
                gvData.Columns[9].Visible = false;
                gvData.Columns[10].Visible = false;
                gvData.Columns[11].Visible = false;
                gvData.Columns[12].Visible = false;
                gvData.Columns[13].Visible = false;
                gvData.Columns[14].Visible = false;
                gvData.Columns[15].Visible = false;
                gvData.Columns[17].Visible = false;

            }
            // Type 2 also hides column 24.
            if (rbReportType.SelectedValue == "2")
            {
                gvData.Columns[24].Visible = false;
            }
            if (Convert.ToString(Session["packageID"]) != "" && Convert.ToString(Session["packageID"]) == "156")
            {
                DisableControls();
            }
            // Cached so that Page_Load can reattach the data on later grid callbacks and exports.
            Session["MonthlyAttendanceGrid"] = dsEmp;
        }
        else if (grid == 2)
        {
            // Stores the detailed data for the viewer and blanks the vertical entry.
            // Iscustomizedrpt is 0 when rdbtnReport's first option is selected, and 1 otherwise.
            this.Session["MonthlyAttendanceDetailedReportData"] = dsEmp;
            this.Session["MonthlyAttendanceVertical"] = string.Empty;

            string redirection = "window.open('TA_UI_Report_ReportViewer.aspx?isStraightReport=DetailedReport " + "&Iscustomizedrpt=" + (rdbtnReport.Items[0].Selected ? 0 : 1) + "&ReportName=ElletixMonthlyDetailedAttendance&MonthlydataLoadingVer=" + Convert.ToInt32(ddlDataLoading.SelectedValue) + "&dtFrom=" + HttpUtility.UrlEncode(dtFrom) + "&dtTo=" + HttpUtility.UrlEncode(dtTo) + "&empid=" + HttpUtility.UrlEncode(empId) + "&shft=" + shift + "&EmpName=" + HttpUtility.UrlEncode(employeeName) + "&Level=" + HttpUtility.UrlEncode(Level) + "&EmpCategory=" + Convert.ToInt32(ddlEmpCatagory.SelectedValue) + "&EmpType=" + Convert.ToInt32(ddlEmpType.SelectedValue) + "&ParentLevelId=" + Convert.ToInt16(Session["parentLevelId"]) + "&UserGroupName=" + HttpUtility.UrlEncode(Convert.ToString(Session["UserGroupName"])) + "&GradeLevel=" + HttpUtility.UrlEncode(Convert.ToString(Session["GradeLevel"])) + "&MinWorkHours=" + HttpUtility.UrlEncode(MinWorkHours) + "&SwipeCard=" + HttpUtility.UrlEncode(strSwipeCard) + "&Designation=" + Convert.ToInt32(ddlDesignation.SelectedValue) + "&Gender=" + HttpUtility.UrlEncode(ddlGender.SelectedValue) + "','','left=10px, top=60px, width=1000px, height=600px, scrollbars=yes, status=no, resizable=yes');";
            OpenreportViewer(redirection);
        }
        else
        {
            // Mode 0 stores the data under MonthlyAttendanceVertical and passes the selected
            // report type as isStraightReport.
            this.Session["MonthlyAttendanceVertical"] = dsEmp;
            string redirection = "window.open('TA_UI_Report_ReportViewer.aspx?isStraightReport=" + HttpUtility.UrlEncode(rbReportType.SelectedValue) + "&Iscustomizedrpt=" + (rdbtnReport.Items[0].Selected ? 0 : 1) + "&ReportName=ElletixMonthlyAttendance&MonthlydataLoadingVer=" + Convert.ToInt32(ddlDataLoading.SelectedValue) + "&dtFrom=" + HttpUtility.UrlEncode(dtFrom) + "&dtTo=" + HttpUtility.UrlEncode(dtTo) + "&empid=" + HttpUtility.UrlEncode(empId) + "&shft=" + shift + "&EmpName=" + HttpUtility.UrlEncode(employeeName) + "&Level=" + HttpUtility.UrlEncode(Level) + "&EmpCategory=" + Convert.ToInt32(ddlEmpCatagory.SelectedValue) + "&EmpType=" + Convert.ToInt32(ddlEmpType.SelectedValue) + "&ParentLevelId=" + Convert.ToInt16(Session["parentLevelId"]) + "&UserGroupName=" + HttpUtility.UrlEncode(Convert.ToString(Session["UserGroupName"])) + "&GradeLevel=" + HttpUtility.UrlEncode(Convert.ToString(Session["GradeLevel"])) + "&MinWorkHours=" + HttpUtility.UrlEncode(MinWorkHours) + "&SwipeCard=" + HttpUtility.UrlEncode(strSwipeCard) + "&Designation=" + Convert.ToInt32(ddlDesignation.SelectedValue) + "&Gender=" + HttpUtility.UrlEncode(ddlGender.SelectedValue) + "','','left=10px, top=60px, width=1000px, height=600px, scrollbars=yes, status=no, resizable=yes');";
            OpenreportViewer(redirection);
        }
    }
    /// <summary>
    /// Writes a doctype, a compatibility meta tag and the given script straight into the response.
    /// In a postback handler this text comes out ahead of the page's own markup, so window.open
    /// runs while the browser parses the returned page.
    /// </summary>
    private void OpenreportViewer(string redirection)
    {
        string strwrite;
        strwrite = "";
        strwrite += "<!DOCTYPE html PUBLIC '-//W3C//DTD XHTML 1.0 Transitional//EN' 'http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd'>";
        strwrite += "<meta http-equiv='X-UA-Compatible' content='IE=edge' />";
        strwrite += "<script language='javascript'>";
        strwrite += redirection;
        strwrite += "</script>";
        Response.Write(strwrite);
    }
    /// <summary>
    /// Email-mode Save. It builds the filter string that Page_Load later parses back by position,
    /// hands it to the parent window and closes the modal. The values are rebuilt here in locals
    /// that shadow the fields, rather than through commonfieldsAndValues.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {

        try
        {
            if (Page.IsValid)
            {
                string Level = string.Empty;
                string employeeName = string.Empty;

                string employeeid = string.Empty;

                string empName = string.Empty;
                int shift = Convert.ToInt32(ddlShift.SelectedValue);
                // Individual users save only their employee code; the name and level stay empty.
                if (intIndividualUser >= 1)
                {
                    empName = string.Empty;
                    Level = string.Empty;
                    employeeid = Convert.ToString(Session["EmployeeCodeId"]);

                }
                else
                {
                    string employee = Convert.ToString(txtEmployeeName.Text);
                    employeeid = Convert.ToString(txtEmployeeId.Text.Trim());
                    employeeName = txtEmployeeName.Text.Replace("'", "''");
                    Level = rptcommon.getNodes(Convert.ToInt16(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));
                    // Commas inside the level, name and id become '~', so the ',' separators below
                    // stay the only commas in the string. Page_Load restores them.
                    if (Level.Contains(","))
                    {
                        Level = Level.Replace(",", "~");
                    }
                    if (employeeName.Contains(","))
                    {
                        employeeName = employeeName.Replace(",", "~");
                    }
                    if (employeeid.Contains(","))
                    {
                        employeeid = employeeid.Replace(",", "~");
                    }
                }
                string strSwipecard = txtSwipeCard.Text.ToString().Trim().Replace("'", "''");
                string strMinWorkHrs = Convert.ToString(txtMinWorkHours.Text);
                StringBuilder sb = new StringBuilder();

                // Types 0 and 2 write 18 pairs ending in @Export=0, and type 1 writes the first
                // 17. The period is saved as the literal placeholders Duration_From and
                // Duration_To rather than the typed dates, which are hidden in this mode.
                switch (rbReportType.SelectedValue)
                {
                    case ("0"):
                    case ("2"):
                        sb.Append("@MinWorkHours=" + strMinWorkHrs + ",");
                        sb.Append("@fromDat= Duration_From ,");
                        sb.Append("@ToDat= Duration_To ,");
                        sb.Append("@EmployeeId=" + employeeid + ",");
                        sb.Append("@shift=" + shift + ",");
                        sb.Append("@EmployeeName=" + employeeName + ",");
                        sb.Append("@LevelID=" + Level + ",");
                        sb.Append("@employeeCategory=" + Convert.ToInt32(ddlEmpCatagory.SelectedValue) + ",");
                        sb.Append("@employeeType=" + Convert.ToInt32(ddlEmpType.SelectedValue) + ",");
                        sb.Append("@UserGroupName=" + Convert.ToString(Session["UserGroupName"]) + ",");
                        sb.Append("@GradeLevel=" + Convert.ToString(Session["GradeLevel"]) + ",");
                        sb.Append("@EmpSwipeCard=" + strSwipecard + ",");
                        sb.Append("@ParentId=" + Convert.ToInt32(Session["parentLevelId"]) + ",");
                        sb.Append("@DesignationID=" + ddlDesignation.SelectedValue + ",");
                        sb.Append("@Gender=" + ddlGender.SelectedValue + ",");
                        sb.Append("@DataLoading=" + Convert.ToInt32(ddlDataLoading.SelectedValue) + ",");
                        sb.Append("@EmpAutoId=0,");
                        sb.Append("@Export=0");
                        break;
                    case ("1"):
                        sb.Append("@MinWorkHours=" + strMinWorkHrs + ",");
                        sb.Append("@fromDat= Duration_From ,");
                        sb.Append("@ToDat= Duration_To ,");
                        sb.Append("@EmployeeId=" + employeeid + ",");
                        sb.Append("@shift=" + shift + ",");
                        sb.Append("@EmployeeName=" + employeeName + ",");
                        sb.Append("@LevelID=" + Level + ",");
                        sb.Append("@employeeCategory=" + Convert.ToInt32(ddlEmpCatagory.SelectedValue) + ",");
                        sb.Append("@employeeType=" + Convert.ToInt32(ddlEmpType.SelectedValue) + ",");
                        sb.Append("@UserGroupName=" + Convert.ToString(Session["UserGroupName"]) + ",");
                        sb.Append("@GradeLevel=" + Convert.ToString(Session["GradeLevel"]) + ",");
                        sb.Append("@EmpSwipeCard=" + strSwipecard + ",");
                        sb.Append("@ParentId=" + Convert.ToInt32(Session["parentLevelId"]) + ",");
                        sb.Append("@DesignationID=" + ddlDesignation.SelectedValue + ",");
                        sb.Append("@Gender=" + ddlGender.SelectedValue + ",");
                        sb.Append("@DataLoading=" + Convert.ToInt32(ddlDataLoading.SelectedValue) + ",");
                        sb.Append("@EmpAutoId=0");
                        break;
                }
				
				// The StringBuilder itself goes into session, and readers call Convert.ToString on
				// it. The report type is stored alongside.
				Session["hdnReportFilters"]=string.Empty;
                Session["hdnReportFilters"] = sb;
                Session["ReportType"] = rbReportType.SelectedValue;
                // Copies the filters, the report type and the parent level id into hidden fields
                // on the top-level page, looked up by id. JavaScriptStringEncode escapes quotes
                // and backslashes so the values fit inside the single-quoted literals.
                string redirection = "<script language=\"javascript\">";
                redirection += "{window.top.parent.document.getElementById('ctl00_BodyContentPH_hdnFilters').value='" + HttpUtility.JavaScriptStringEncode(sb.ToString()) + "'" +
                        "; window.top.parent.document.getElementById('ctl00_BodyContentPH_hdnReportType').value='"
                        + HttpUtility.JavaScriptStringEncode(rbReportType.SelectedValue) + "'; window.top.parent.document.getElementById('ctl00_BodyContentPH_hdnCompanyId').value='"
                        + Convert.ToInt32(Session["parentLevelId"]).ToString() + "';}";
                redirection += "parent.$('#myModalReport').modal('hide');";
                redirection += "</script>";

                Response.Write(redirection);
            }
        }
        catch (Exception ex)
        {
            // Any failure while building or writing the script is shown to the user as the full
            // exception text.
            Message(ex.ToString());
        }
    }


    /// <summary>
    /// Creates the shared fonts and styles on the given workbook and stores them in the page
    /// fields. Every style uses thin borders except MainStyle, the large centred title style.
    /// </summary>
    protected void getStyles(HSSFWorkbook workbook)
    {
        pageheaderFont = (HSSFFont)workbook.CreateFont();
        empDetailStyle = (HSSFCellStyle)workbook.CreateCellStyle();
        DetailStyle = (HSSFCellStyle)workbook.CreateCellStyle();
        MainStyle = (HSSFCellStyle)workbook.CreateCellStyle();
        fieldHeaderStyle = (HSSFCellStyle)workbook.CreateCellStyle();
        totalStyle = (HSSFCellStyle)workbook.CreateCellStyle();


        // Title style: bold maroon 16-point text, centred.
        pageheaderFont.Boldweight = (short)FontBoldWeight.Bold;
        pageheaderFont.Color = HSSFColor.Maroon.Index;
        pageheaderFont.FontHeightInPoints = 16;
        MainStyle.SetFont(pageheaderFont);
        MainStyle.Alignment = HorizontalAlignment.Center;

        // Employee detail style: centred, wrapped, bold black 12-point text with a solid fill
        // pattern.
        empDetailStyle.BorderTop = BorderStyle.Thin;
        empDetailStyle.BorderBottom = BorderStyle.Thin;
        empDetailStyle.BorderLeft = BorderStyle.Thin;
        empDetailStyle.BorderRight = BorderStyle.Thin;
        empDetailStyle.Alignment = HorizontalAlignment.Center;
        empDetailStyle.VerticalAlignment = VerticalAlignment.Center;
        empDetailStyle.WrapText = true;
        empDetailStyle.FillPattern = FillPattern.SolidForeground;
        HSSFFont empfont = (HSSFFont)workbook.CreateFont();
        empfont.Boldweight = (short)FontBoldWeight.Bold;
        empfont.Color = HSSFColor.Black.Index;
        empfont.FontHeightInPoints = 12;
        empDetailStyle.SetFont(empfont);

        // Column header style: aqua fill with bold white 10-point text, centred and wrapped.
        fieldHeaderStyle.BorderTop = BorderStyle.Thin;
        fieldHeaderStyle.BorderBottom = BorderStyle.Thin;
        fieldHeaderStyle.BorderLeft = BorderStyle.Thin;
        fieldHeaderStyle.BorderRight = BorderStyle.Thin;
        fieldHeaderStyle.Alignment = HorizontalAlignment.Center;
        fieldHeaderStyle.VerticalAlignment = VerticalAlignment.Center;
        fieldHeaderStyle.FillForegroundColor = HSSFColor.Aqua.Index;
        fieldHeaderStyle.WrapText = true;
        fieldHeaderStyle.FillPattern = FillPattern.SolidForeground;
        HSSFFont fieldfont = (HSSFFont)workbook.CreateFont();
        fieldfont.Boldweight = (short)FontBoldWeight.Bold;
        fieldfont.Color = HSSFColor.White.Index;
        fieldfont.FontHeightInPoints = 10;
        fieldHeaderStyle.SetFont(fieldfont);


        DetailStyle.BorderTop = BorderStyle.Thin;
        DetailStyle.BorderBottom = BorderStyle.Thin;
        DetailStyle.BorderLeft = BorderStyle.Thin;
        DetailStyle.BorderRight = BorderStyle.Thin;
        DetailStyle.VerticalAlignment = VerticalAlignment.Center;
        DetailStyle.Alignment = HorizontalAlignment.Center;

        // Total style: 25 percent grey fill with bold 12-point text, vertically centred.
        totalStyle.BorderTop = BorderStyle.Thin;
        totalStyle.BorderBottom = BorderStyle.Thin;
        totalStyle.BorderLeft = BorderStyle.Thin;
        totalStyle.BorderRight = BorderStyle.Thin;
        totalStyle.FillPattern = FillPattern.SolidForeground;
        totalStyle.VerticalAlignment = VerticalAlignment.Center;
        totalStyle.FillForegroundColor = HSSFColor.Grey25Percent.Index;
        HSSFFont font = (HSSFFont)workbook.CreateFont();
        font.Boldweight = (short)FontBoldWeight.Bold;
        font.FontHeightInPoints = 12;
        totalStyle.SetFont(font);
    }
    /// <summary>
    /// Cancel in the popup only hides the parent's modal through a startup script; nothing is
    /// saved.
    /// </summary>
    protected void btnBack_Click(object sender, EventArgs e)
    {
        string redirection;
        redirection = "<script language='javascript'>";
        redirection += "parent.$('#myModalReport').modal('hide');";
        redirection += "</script>";

        this.Page.RegisterStartupScript("close report window", redirection);
    }
    /// <summary>
    /// Export of the detailed layout. It sets the detailed flag and clears the monthly one, so
    /// getAttendanceData runs the detailed procedure and the 20-column reshaping applies.
    /// </summary>
    protected void btn_Export_Click(object sender, EventArgs e)
    {
        this.Session["ElletixMonthlyDetailedAttendanceFlag"] = "1";
        this.Session["ElletixMonthlyAttendanceFlag"] = string.Empty;
        BindDataToReport("Export", 0);
    }
    /// <summary>
    /// Monthly export. The monthly flag selects the monthly procedure and the 16-column reshaping.
    /// </summary>
    protected void btn_MontlyExport_Click(object sender, EventArgs e)
    {
        this.Session["ElletixMonthlyAttendanceFlag"] = "1";
        this.Session["ElletixMonthlyDetailedAttendanceFlag"] = string.Empty;
        BindDataToReport("Export", 0);
    }
    /// <summary>
    /// Builds an .xls file with NPOI. The sheet has an optional company header and a title, then,
    /// per data row, an employee block: a title row followed by seven rows with a label in column 0
    /// and one value per day in columns 1 to 31. The styles are created on this workbook with the
    /// same settings as getStyles.
    /// </summary>
    private void ExportToExcelHorizontal(DataSet dsEmp)
    {
        DataTable dtHeader = new DataTable();
        HSSFWorkbook workbook = new HSSFWorkbook();
        ISheet ws = workbook.CreateSheet("Monthly Attendance Report");
        pageheaderFont = (HSSFFont)workbook.CreateFont();
        HSSFCellStyle empDetailStyle = (HSSFCellStyle)workbook.CreateCellStyle();
        DetailStyle = (HSSFCellStyle)workbook.CreateCellStyle();
        MainStyle = (HSSFCellStyle)workbook.CreateCellStyle();
        fieldHeaderStyle = (HSSFCellStyle)workbook.CreateCellStyle();
        totalStyle = (HSSFCellStyle)workbook.CreateCellStyle();

        pageheaderFont.Boldweight = (short)FontBoldWeight.Bold;
        pageheaderFont.Color = HSSFColor.Maroon.Index;
        pageheaderFont.FontHeightInPoints = 16;
        MainStyle.SetFont(pageheaderFont);
        MainStyle.Alignment = HorizontalAlignment.Center;

        empDetailStyle.BorderTop = BorderStyle.Thin;
        empDetailStyle.BorderBottom = BorderStyle.Thin;
        empDetailStyle.BorderLeft = BorderStyle.Thin;
        empDetailStyle.BorderRight = BorderStyle.Thin;
        empDetailStyle.Alignment = HorizontalAlignment.Center;
        empDetailStyle.VerticalAlignment = VerticalAlignment.Center;
        empDetailStyle.WrapText = true;
        empDetailStyle.FillPattern = FillPattern.SolidForeground;
        HSSFFont empfont = (HSSFFont)workbook.CreateFont();
        empfont.Boldweight = (short)FontBoldWeight.Bold;
        empfont.Color = HSSFColor.Black.Index;
        empfont.FontHeightInPoints = 12;
        empDetailStyle.SetFont(empfont);

        fieldHeaderStyle.BorderTop = BorderStyle.Thin;
        fieldHeaderStyle.BorderBottom = BorderStyle.Thin;
        fieldHeaderStyle.BorderLeft = BorderStyle.Thin;
        fieldHeaderStyle.BorderRight = BorderStyle.Thin;
        fieldHeaderStyle.Alignment = HorizontalAlignment.Center;
        fieldHeaderStyle.VerticalAlignment = VerticalAlignment.Center;
        fieldHeaderStyle.FillForegroundColor = HSSFColor.Aqua.Index;
        fieldHeaderStyle.WrapText = true;
        fieldHeaderStyle.FillPattern = FillPattern.SolidForeground;
        HSSFFont fieldfont = (HSSFFont)workbook.CreateFont();
        fieldfont.Boldweight = (short)FontBoldWeight.Bold;
        fieldfont.Color = HSSFColor.White.Index;
        fieldfont.FontHeightInPoints = 10;
        fieldHeaderStyle.SetFont(fieldfont);


        DetailStyle.BorderTop = BorderStyle.Thin;
        DetailStyle.BorderBottom = BorderStyle.Thin;
        DetailStyle.BorderLeft = BorderStyle.Thin;
        DetailStyle.BorderRight = BorderStyle.Thin;
        DetailStyle.VerticalAlignment = VerticalAlignment.Center;
        DetailStyle.Alignment = HorizontalAlignment.Center;

        totalStyle.BorderTop = BorderStyle.Thin;
        totalStyle.BorderBottom = BorderStyle.Thin;
        totalStyle.BorderLeft = BorderStyle.Thin;
        totalStyle.BorderRight = BorderStyle.Thin;
        totalStyle.FillPattern = FillPattern.SolidForeground;
        totalStyle.VerticalAlignment = VerticalAlignment.Center;
        totalStyle.FillForegroundColor = HSSFColor.Grey25Percent.Index;
        HSSFFont font = (HSSFFont)workbook.CreateFont();
        font.Boldweight = (short)FontBoldWeight.Bold;
        font.FontHeightInPoints = 12;
        totalStyle.SetFont(font);
        // Prints gridlines and centres the sheet vertically on the page.
        ws.IsPrintGridlines = true;
        ws.VerticallyCenter = true;


        int rowIndex = 0;
        // header row
        IRow row = ws.CreateRow(rowIndex);

        // Only a nonzero parent level has a company header. Its name fills row 0 across merged
        // columns 0 to 21, and the title then moves down to row 1.
        if (Convert.ToInt16(Session["parentLevelId"]) != 0)
        {
            dtHeader = rptEmp.getHeader(Convert.ToInt16(Session["parentLevelId"]));
            if (dtHeader.Rows.Count > 0)
            {
                row.CreateCell(0).SetCellValue(Convert.ToString(dtHeader.Rows[0][0]));
                ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(rowIndex, rowIndex, 0, 21));
                row.GetCell(0).CellStyle = MainStyle;

                rowIndex = rowIndex + 1;
                row = ws.CreateRow(rowIndex);
            }
        }

        string Deptstr = string.Empty;
        string TimeFormatValue = Convert.ToString(Session["ITimeFormat"]);
        string timeFormat = TimeFormatValue == "HH:mm" ? "Hrs:mm" : "Min";
        // The title shows the dates exactly as typed, merged across columns 0 to 21.
        row.CreateCell(0).SetCellValue("Monthly Attendance report From - " + Convert.ToString(txtFromDate.Text) + " To - " + Convert.ToString(txtToDate.Text));
        row.GetCell(0).CellStyle = MainStyle;
        ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(rowIndex, rowIndex, 0, 21));

        // rowIndex advances twice, leaving one empty row between the title and the first employee
        // block.
        rowIndex = rowIndex + 1;
        row = ws.CreateRow(rowIndex);
        rowIndex = rowIndex + 1;
        // The Date row starts at the typed from date, converted from the session format. fillCells
        // adds one day per column.
        strFromdate = txtFromDate.Text;
        strTodate = txtToDate.Text;
        gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
        strFromdate = objCommon.DateConvertion(gstrDateFormat, strFromdate);
        DateTime dtFromdate = DateTime.Parse(strFromdate);
        int day = dtFromdate.Day;
        int slno = 0;
        try
        {

            string empId = string.Empty;
            foreach (DataRow DR in dsEmp.Tables[0].Rows)
            {
                if (empId == string.Empty || empId != Convert.ToString(DR["EMPLOYEEID"]))
                {
                    // SL.No and Employee
                    row = ws.CreateRow(rowIndex);
                    // Serial numbers count data rows from 1.
                    row.CreateCell(0).SetCellValue(slno + 1);
                    row.CreateCell(1).SetCellValue(Convert.ToString(DR["EMPLOYEEName"]));
                    // Name, id and designation sit in merged ranges over columns 1 to 4, 5 to 7
                    // and 8 to 10.
                    ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(rowIndex, rowIndex, 1, 4));
                    row.CreateCell(5).SetCellValue(Convert.ToString(DR["EMPLOYEEID"]));
                    ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(rowIndex, rowIndex, 5, 7));

                    row.CreateCell(8).SetCellValue(Convert.ToString(DR["Designation"]));
                    ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(rowIndex, rowIndex, 8, 10));

                    // If the title row is at r, the seven labelled rows land on r+1 to r+7,
                    // because each call receives the current index and then increments it. The
                    // extra increment leaves r+8 blank, so the next block starts at r+9.
                    rowIndex = rowIndex + 1;
                    fillCells(row, DR, " ", "Date", ws, rowIndex++, DetailStyle, dtFromdate);
                    fillCells(row, DR, "Attn_Day", "Attendance", ws, rowIndex++, DetailStyle, null);
                    fillCells(row, DR, "Shift_Day", "Shift", ws, rowIndex++, DetailStyle, null);
                    fillCells(row, DR, "In_Day", "In Time", ws, rowIndex++, DetailStyle, null);
                    fillCells(row, DR, "Out_Day", "Out Time", ws, rowIndex++, DetailStyle, null);
                    fillCells(row, DR, "TWH_Day", "THW", ws, rowIndex++, DetailStyle, null);
                    // The row labelled "*P Hrs" takes its values from the LateIn_Day columns.
                    fillCells(row, DR, "LateIn_Day", "*P Hrs", ws, rowIndex++, DetailStyle, null);
                    rowIndex++;
                }
                else
                {
                    row = ws.CreateRow(rowIndex);
                    row.CreateCell(0).SetCellValue(string.Empty);

                }

                slno++;
            }
            // A missing day column or a write error is caught below and shown as the exception
            // text.
            ExportToExcel(workbook, "MonthlyAttendanceReport");
        }
        catch (Exception ex)
        {
            Message(ex.ToString());
        }
    }
    /// <summary>
    /// Serializes the workbook into memory and sends it as an .xls attachment with an explicit
    /// Content-Length, replacing anything already buffered.
    /// </summary>
    public void ExportToExcel(HSSFWorkbook workbook, string fileName)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            // The {0:d} placeholder is the current short date in the thread culture, with slashes
            // turned into dashes. A d/M/yyyy culture yields MonthlyAttendanceReport-d-M-yyyy.xls
            // with the real digits.
            fileName = string.Format(fileName + "-{0:d}" + ".xls", DateTime.Now).Replace("/", "-");
            workbook.Write(ms);
            ms.Flush();
            try
            {
                HttpResponse response = HttpContext.Current.Response;
                // Clearing the buffered content and headers first keeps the page markup out of the
                // file.
                response.ClearContent();
                response.ClearHeaders();
                response.Buffer = true;

                response.ContentType = "application/vnd.ms-excel";
                response.AddHeader("Content-Length", ms.Length.ToString());
                response.AddHeader("Content-Disposition", string.Format("attachment;filename={0}", fileName));
                response.BinaryWrite(ms.ToArray());
                response.Flush();
                // response.End stops page processing once the bytes are sent. The empty catch
                // below absorbs exceptions raised while writing the response.
                response.End();
            }
            catch
            {
                // do nothing
            }
        }
    }
    /// <summary>
    /// Writes one sheet row at rowIndex. Column 0 holds the label and columns 1 to 31 hold the
    /// values, 32 cells in all. The row parameter is replaced by the new row, so the caller's
    /// variable is left unchanged.
    /// </summary>
    static void fillCells(IRow row, DataRow DR, string fieldName, string firstcellValue, ISheet sheet, int rowIndex, HSSFCellStyle DetailStyle, DateTime? dt)
    {
        row = sheet.CreateRow(rowIndex);
        for (int i = 0; i <= 31; i++)
        {
            if (i == 0)
            {
                row.CreateCell(i).SetCellValue(firstcellValue);
            }
            else
            {
                // For the Date row, column i holds the from date plus i - 1 days in dd/MM/yyyy, so
                // column 1 is the from date and column 31 is 30 days later. A null dt leaves those
                // cells empty.
                if (firstcellValue == "Date")
                {
                    if (dt.HasValue)
                    {
                        row.CreateCell(i).SetCellValue(Convert.ToDateTime(dt).AddDays(i - 1).ToString("dd/MM/yyyy"));
                    }
                }
                else
                {

                    // The value column is the prefix plus the day number, so "Attn_Day" and i = 5
                    // read Attn_Day5. The DataRow indexer throws for a missing column, so the
                    // horizontal result needs all 31 columns for each prefix.
                    string strFieldName = fieldName + i;
                    if (firstcellValue == "In Time" || firstcellValue == "Out Time")
                    {
                        // A time of 00:00 in the In or Out row is written as an empty cell.
                        if (Convert.ToString(DR[strFieldName]) != "00:00")
                        {
                            row.CreateCell(i).SetCellValue(Convert.ToString(DR[strFieldName]));
                        }
                        else
                        {
                            row.CreateCell(i).SetCellValue("");
                        }
                    }
                    else
                    {
                        row.CreateCell(i).SetCellValue(Convert.ToString(DR[strFieldName]));
                    }
                }
            }

        }
    }

    /// <summary>
    /// Grid export. The sender must be a LinkButton whose CommandName is excel, pdf or csv; any
    /// other name writes nothing. DisableControls first applies the rdbtnReport column choice, so
    /// the file shows the same columns as that choice.
    /// </summary>
    protected void btnExport_Click(object sender, EventArgs e)
    {

        LinkButton btnsender = (LinkButton)sender;
        DisableControls();
        ASPxGridViewExporter1.Landscape = true;
        ASPxGridViewExporter1.LeftMargin = 10;
        ASPxGridViewExporter1.RightMargin = 10;
        ASPxGridViewExporter1.ExportedRowType = GridViewExportedRowType.All;
        ASPxGridViewExporter1.MaxColumnWidth = 400;

        // The short date from {0:d} gets dashes instead of slashes, and every space is removed,
        // giving MonthlyAttendanceReport- followed by the dashed date.
        string dateExp = string.Format("Monthly Attendance Report -{0:d}", DateTime.Now).Replace("/", "-").Replace(" ", "");

        ASPxGridViewExporter1.FileName = dateExp;
        ASPxGridViewExporter1.PaperKind = System.Drawing.Printing.PaperKind.A3;
        switch (btnsender.CommandName)
        {
            // Excel export writes .xlsx here, unlike the NPOI and HTML exports in this page, which
            // produce .xls.
            case "excel":
                ASPxGridViewExporter1.WriteXlsxToResponse();
                break;
            case "pdf":
                ASPxGridViewExporter1.WritePdfToResponse();
                break;
            case "csv":
                ASPxGridViewExporter1.WriteCsvToResponse();
                break;
            default:
                break;
        }
    }
    protected void lnkbtnGrid_Click(object sender, EventArgs e)
    {
        // View as Grid clears only the detailed flag, which is enough for getAttendanceData to
        // pick the monthly procedure. Mode 1 then binds the on-page grid.
        this.Session["ElletixMonthlyDetailedAttendanceFlag"] = string.Empty;
        BindDataToReport("View", 1);
    }
    protected void lnbtnClear_Click(object sender, EventArgs e)
    {
        // Resets the grid, removes the cached DataSet so Page_Load stops reattaching it, hides
        // every grid link and clears the grid's filter.
        gvData.DataSource = null;
        gvData.DataBind();
        Session.Remove("MonthlyAttendanceGrid");
        gvData.Visible = false;
        lnkbtnCollapse.Visible = false;
        lnkbtnExpand.Visible = false;
        lnkbtnpdf.Visible = false;
        lnktbnexcel.Visible = false;
        lblmanual.Visible = false;
        lnkbtnCSV.Visible = false;
        lnbtnClear.Visible = false;
        gvData.FilterExpression = "";
        btnCustWindow.Visible = false;
    }
    protected void gvData_HtmlDataCellPrepared(object sender, DevExpress.Web.ASPxGridViewTableDataCellEventArgs e)
    {
        
    }
    /// <summary>
    /// Regroups the grid inside BeginUpdate and EndUpdate, so all changes apply as one update.
    /// ClearSort also drops the earlier grouping. Layout 0 groups by Month, layouts 1 and 2 by
    /// Employee Id, and layouts 3 and 4 by Employee Id and then Shift Name.
    /// </summary>
    void ApplyLayout(int layoutIndex)
    {
        gvData.BeginUpdate();
        try
        {
            gvData.ClearSort();

            switch (layoutIndex)
            {
                case 0:
                    gvData.GroupBy(gvData.Columns["Month"]);
                    break;
                case 1:
                    gvData.GroupBy(gvData.Columns["Employee Id"]);
                    break;
                case 2:
                    gvData.GroupBy(gvData.Columns["Employee Id"]);
                    break;
                case 3:
                    gvData.GroupBy(gvData.Columns["Employee Id"]);
                    gvData.GroupBy(gvData.Columns["Shift Name"]);
                    break;
                case 4:
                    gvData.GroupBy(gvData.Columns["Employee Id"]);
                    gvData.GroupBy(gvData.Columns["Shift Name"]);
                    break;
            }
        }
        finally
        {
            gvData.EndUpdate();
        }
        // Groups are expanded after EndUpdate, so the regrouped rows appear open.
        gvData.ExpandAll();
    }
    protected void gvData_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        // The client sends the layout number as text. A non-numeric value makes int.Parse throw,
        // and a number outside 0 to 4 only clears the sorting.
        ApplyLayout(int.Parse(e.Parameters));
    }
    protected void lnkbtnExpandCollapse_Click(object sender, EventArgs e)
    {
        // Flips AutoExpandAllGroups, so each click alternates between expanded and collapsed
        // groups.
        if (gvData.SettingsBehavior.AutoExpandAllGroups)
        {
            gvData.SettingsBehavior.AutoExpandAllGroups = false;
        }
        else
        {
            gvData.SettingsBehavior.AutoExpandAllGroups = true;
        }
    }
    protected void lnkbtnElleTixRpt_Click(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Streams an HTML table that Excel opens as an .xls file. The reshaped rows are written as one
    /// header row of column names and then one row per record, after a company header and a title.
    /// </summary>
    private void ExportToExcelDetailed(DataSet dsEmp)
    {
        if (Page.IsValid == true)
        {
            // Looks for the table named Table1. The reshaping helpers add their unnamed result
            // table to the set, and the DataSet gives it a generated name.
            if (dsEmp.Tables["Table1"] == null || dsEmp.Tables["Table1"].Rows.Count == 0)
            {
                Message(rm.GetString("Alert_Thereisnorecord", ci));
            }
            else
            {
                string strFlag = Convert.ToString(Session["ElletixMonthlyAttendanceFlag"]);
                // The monthly flag picks the download name and the title text: the Monthly names
                // when it is "1", the Detailed names otherwise.
                if (strFlag == "1")
                {
                    reportName = "Monthly Attendance Report";
                    sheetName = "MonthlyAttendanceReport";
                    SheetHearderName = "Monthly Attendance Report";
                }
                else
                {
                    reportName = "Detailed Attendance Report";
                    sheetName = "DetailedAttendanceReport";
                    SheetHearderName = "Detailed Attendance Report";
                }

                // Style markup for Excel. It defines the xl65 to xl71 cell classes, names the
                // worksheet sheetName followed by " Report" in the embedded Excel XML, and fixes
                // the widths of the first nine columns.
                string style = "";
                style = "<HTML xmlns:x='urn:schemas-microsoft-com:office:excel'>";
                style += "<HEAD><meta charset='utf-8'><style type=\"text/css\">  <!--table";
                style += "  @page {mso-header-data:'&CMultiplication Table\\000ADate\\: &D\\000APage &P';mso-page-orientation:landscape;}";
                style += "br{mso-data-placement:same-cell;}";
                style += ".style0{color:#000000;font-size:11.0pt;font-weight:400;font-style:normal;text-decoration:none;font-family:Calibri;mso-font-charset:134;border:none;mso-protection:locked visible;mso-style-name:'Normal';mso-style-id:0;}";
                style += "td{mso-style-parent:style0;padding-top:1px;padding-right:1px;padding-left:1px;mso-ignore:padding;color:#000000;font-size:11.0pt;font-weight:400;font-style:normal;text-decoration:none;font-family:Calibri;mso-font-charset:134;border:none;mso-protection:locked visible;}";
                style += ".xl65{mso-style-parent:style0;text-align:center;white-space:normal;font-size:14.0pt;font-weight:700;mso-generic-font-family:auto;mso-font-charset:134;border:.5pt solid windowtext;}";
                style += ".xl66{ mso - style - parent:style0; text - align:center; white - space:normal; font - size:16.0pt; mso - font - charset:134; border: .5pt solid windowtext;}";
                style += ".xl67{mso-style-parent:style0;text-align:center;white-space:normal;font-size:12.0pt;font-weight:700;mso-generic-font-family:auto;mso-font-charset:134;\tborder:.5pt solid windowtext;}";
                style += ".xl68{ mso - style - parent:style0; text - align:center; white - space:normal; mso - pattern:auto none; background:#00B0F0;color:#F2F2F2;font-size:12.0pt;font-weight:700;mso-font-charset:134;border:.5pt solid windowtext;}";
                style += ".xl69{mso-style-parent:style0; text - align:center;white-space:normal;mso-pattern:autonone;background:#00B0F0;color:#F2F2F2;font-size:12.0pt;font-weight:700;mso-font-charset:134;border:.5ptsolidwindowtext;}";
                style += ".xl70{mso-style-parent:style0;white-space:normal;mso-font-charset:134;border:.5pt solid windowtext;}";
                style += ".xl71{mso-style-parent:style0;mso-number-format:'dd\\-mm\\-yyyy';white-space:normal;mso-font-charset:134;border:.5pt solid windowtext;}";
                style += "td{ mso - style - parent:style0; padding - top:1px; padding - right:1px; padding - left:1px; mso - ignore:padding; color:#000000;font-size:11.0pt;font-weight:400;font-style:normal;text-decoration:none;font-family:Calibri;mso-font-charset:134;border:none;mso-protection:locked visible;}";
                style += "--></style>";
                style += "<!--[if gte mso 9]><xml><x:ExcelWorkbook><x:ExcelWorksheets><x:ExcelWorksheet>";
                style += "<x:Name>" + sheetName + " Report</x:Name><x:WorksheetOptions><x:Print><x:ValidPrinterInfo/>";
                style += "</x:Print></x:WorksheetOptions></x:ExcelWorksheet></x:ExcelWorksheets></x:ExcelWorkbook>";
                style += "</xml><![endif]--></HEAD><body>";
                style += "<table width='868' style='width:651.00pt;border-collapse:collapse;table-layout:fixed;' border='0' cellspacing='0' cellpadding='0'>";
                style += "<colgroup><col width='45' style='mso-width-source:userset;mso-width-alt:1645;'><col width='90' style='mso-width-source:userset;mso-width-alt:3291;'>";
                style += "<col width='200' style='mso-width-source:userset;mso-width-alt:7314;'><col width='171' style='mso-width-source:userset;mso-width-alt:6253;'>";
                style += "<col width='55' style='mso-width-source:userset;mso-width-alt:2011;'><col width='78' style='mso-width-source:userset;mso-width-alt:2852;'>";
                style += "<col width='32' style='mso-width-source:userset;mso-width-alt:1170;'><col width='88' style='mso-width-source:userset;mso-width-alt:3218;'>";
                style += "<col width='109' style='mso-width-source:userset;mso-width-alt:3986;'></colgroup>";

                style += "</xml><![endif]--></HEAD><body><table>";
                dsEmp.Tables[0].TableName = "Sheet 1";
                DataTable dtRep = dsEmp.Tables[0];
                dtRep.TableName = "Sheet 1";

                // The download name is reportName plus .xls. Clearing the content drops any markup
                // written so far.
                string attachment = "attachment; filename=" + reportName + ".xls";
                Response.ClearContent();
                Response.AddHeader("content-disposition", attachment);
                Response.ContentType = "application/vnd.ms-excel";

                Response.Write(style);
                DataTable dt = new DataTable();
                // Only a nonzero parent level gets a company header row, spanning 20 columns.
                if (Convert.ToInt16(Session["parentLevelId"]) != 0)
                {
                    dt = rptEmp.getHeader(Convert.ToInt16(Session["parentLevelId"]));
                    if (dt.Rows.Count > 0)
                    {

                        Response.Write("<tr>");
                        Response.Write("<td  class='header' height='30' width='3470.53' colspan='20' style='height:15.00pt;width:2602.90pt;border:1px solid black;font-size:15pt;font-weight:700;font-family:Calibri' x:str>" + Convert.ToString(dt.Rows[0][0]) + "</td>");
                        Response.Write("</tr>");
                    }
                }
                Response.Write("<tr>");
                // The title shows the dates exactly as typed, after the report title.
                Response.Write("<td  class='header' height='20' width='3470.53' colspan='20' style='text-align:center;height:15.00pt;width:2602.90pt;border:1px solid black;font-size:13pt;font-weight:700;font-family:Calibri' x:str>" + SheetHearderName + " " + Convert.ToString(txtFromDate.Text) + " To " + Convert.ToString(txtToDate.Text) + "</td>");
                Response.Write("</tr>");

                Response.Write("<tr>");
                int count = 1;
                // Writes one xl68 header cell per column through GenerateHeaders.
                foreach (DataColumn dc in dtRep.Columns)
                {
                    if (count == 21)
                    {
                        break;
                    }
                    count = GenerateHeaders(dtRep, count, dc);
                }
                Response.Write("</tr>");

                // Each record writes at most its first 21 columns (indexes 0 to 20). The detailed
                // shape has 20 columns and the monthly shape 16, so neither is cut.
                foreach (DataRow dr in dtRep.Rows)
                {
                    Response.Write("<tr>");
                    for (int i = 0; i < dtRep.Columns.Count; i++)
                    {
                        if (i == 21)
                        {
                            break;
                        }

                        // Values are HTML-encoded before writing. A value containing '-' gets
                        // mso-number-format:\@, so Excel keeps it as text instead of reading
                        // something like 12-05 as a date or number.
                        string fieldValue = HttpUtility.HtmlEncode(dr[i].ToString());
                        if (fieldValue.Contains("-"))
                        {
                            Response.Write("<td style='width:5px;border:0.6px solid black;mso-number-format:\\@'>" + fieldValue + "</td>");
                        }
                        else
                        {
                            Response.Write("<td style='width:5px;border:0.6px solid black;'>" + fieldValue + "</td>");
                        }
                    }
                    Response.Write("</tr>");
                }
                Response.Write("</table></BODY></HTML>");
                // Ends the response after the closing tags, so no page markup follows the table.
                Response.End();
            }
        }
    }
    protected void btn_Detail_Report_Click(object sender, EventArgs e)
    {
        // Detail Report clears the monthly flag and sets the detailed one, so the detailed
        // procedure runs, then opens the detailed viewer through mode 2.
        this.Session["ElletixMonthlyAttendanceFlag"] = string.Empty;
        this.Session["MonthlyAttendanceDetailedReportData"] = string.Empty;
        this.Session["ElletixMonthlyDetailedAttendanceFlag"] = "1";
        BindDataToReport("View", 2);
    }
    /// <summary>
    /// Rebuilds the first table as 20 string columns with display headings, then swaps it in for
    /// the original. It reads Rows[0], so it needs at least one row; BindDataToReport reaches it
    /// only after finding rows in the table named Table.
    /// </summary>
    private static void ToRemoveUnknownColumns(DataSet dsEmp)
    {
        if (dsEmp != null && dsEmp.Tables.Count > 0)
        {
            DataTable dtEmpAtt = new DataTable();

            int TableRowCount = dsEmp.Tables[0].Rows.Count;

            // Columns["EmpType"].ToString() returns the column's name, so the new columns here and
            // for Schedule and DATE keep the source names. The rows below rely on this when they
            // fill those columns by name.
            dtEmpAtt.Columns.Add(dsEmp.Tables[0].Columns["EmpType"].ToString(), typeof(string));
            dtEmpAtt.Columns.Add("Employee ID", typeof(string));
            dtEmpAtt.Columns.Add("Employee Name", typeof(string));
            // The three level headings come from the first row's Level4Name, Level3Name and
            // Level2Name. An empty name falls back to Sections, Department or Unit. The names must
            // differ from each other and from the fixed columns, because a DataTable refuses
            // duplicate column names.
            if (dsEmp.Tables[0].Rows[0]["Level4Name"].ToString() == "")
            {
                dtEmpAtt.Columns.Add("Sections", typeof(string));
            }
            else
            {
                dtEmpAtt.Columns.Add(dsEmp.Tables[0].Rows[0]["Level4Name"].ToString(), typeof(string));
            }
            if (dsEmp.Tables[0].Rows[0]["Level3Name"].ToString() == "")
            {
                dtEmpAtt.Columns.Add("Department", typeof(string));
            }
            else
            {
                dtEmpAtt.Columns.Add(dsEmp.Tables[0].Rows[0]["Level3Name"].ToString(), typeof(string));
            }
            if (dsEmp.Tables[0].Rows[0]["Level2Name"].ToString() == "")
            {
                dtEmpAtt.Columns.Add("Unit", typeof(string));
            }
            else
            {
                dtEmpAtt.Columns.Add(dsEmp.Tables[0].Rows[0]["Level2Name"].ToString(), typeof(string));
            }
            dtEmpAtt.Columns.Add("Line Manager", typeof(string));
            dtEmpAtt.Columns.Add(dsEmp.Tables[0].Columns["Schedule"].ToString(), typeof(string));
            dtEmpAtt.Columns.Add("Day", typeof(string));
            dtEmpAtt.Columns.Add(dsEmp.Tables[0].Columns["DATE"].ToString(), typeof(string));
            dtEmpAtt.Columns.Add("STATUS", typeof(string));
            dtEmpAtt.Columns.Add("Time IN", typeof(string));
            dtEmpAtt.Columns.Add("Time Out", typeof(string));
            dtEmpAtt.Columns.Add("Late IN", typeof(string));
            dtEmpAtt.Columns.Add("Early Out", typeof(string));
            dtEmpAtt.Columns.Add("Worked Hours", typeof(string));
            dtEmpAtt.Columns.Add("Required Hours", typeof(string));
            dtEmpAtt.Columns.Add("Missed Hours".ToString(), typeof(string));
            dtEmpAtt.Columns.Add("Extra Hours".ToString(), typeof(string));
            dtEmpAtt.Columns.Add("Buffer Balance", typeof(string));

            DataRow workRow;
            // Each source row becomes one row of strings. The level values go under the headings
            // chosen from the first row, so every row lands in the same columns.
            foreach (DataRow dr in dsEmp.Tables[0].Rows)
            {
                workRow = dtEmpAtt.NewRow();
                workRow["EmpType"] = dr["EmpType"].ToString();
                workRow["Employee ID"] = dr["EMPLOYEE_ID"].ToString();
                workRow["Employee Name"] = dr["EMPNAME"].ToString();
                if (dsEmp.Tables[0].Rows[0]["Level4Name"].ToString() == "")
                {
                    workRow["Sections"] = Convert.ToString(dr["Level4Details"]);
                }
                else
                {
                    workRow[dsEmp.Tables[0].Rows[0]["Level4Name"].ToString()] = dr["Level4Details"].ToString();
                }
                if (dsEmp.Tables[0].Rows[0]["Level3Name"].ToString() == "")
                {
                    workRow["Department"] = dr["Level3Details"].ToString();
                }
                else
                {
                    workRow[dsEmp.Tables[0].Rows[0]["Level3Name"].ToString()] = dr["Level3Details"].ToString();
                }
                if (dsEmp.Tables[0].Rows[0]["Level2Name"].ToString() == "")
                {
                    workRow["Unit"] = dr["Level2Details"].ToString();
                }
                else
                {
                    workRow[dsEmp.Tables[0].Rows[0]["Level2Name"].ToString()] = dr["Level2Details"].ToString();
                }
                workRow["Line Manager"] = dr["LineManager"].ToString();
                workRow["Schedule"] = dr["Schedule"].ToString();
                workRow["Day"] = dr["Day_Name"].ToString();
                workRow["DATE"] = dr["DATE"].ToString();
                workRow["STATUS"] = dr["STATUS"].ToString();
                workRow["Time IN"] = dr["INTIME"].ToString();
                workRow["Time Out"] = dr["OUTTIME"].ToString();
                workRow["Late IN"] = dr["LATEIN"].ToString();
                workRow["Early Out"] = dr["EARLYOUT"].ToString();
                workRow["Worked Hours"] = dr["HRSWORK"].ToString();
                workRow["Required Hours"] = dr["Req_Hours"].ToString();
                workRow["Missed Hours"] = dr["MissedHours"].ToString();
                workRow["Extra Hours"] = dr["ExtraHours"].ToString();
                workRow["Buffer Balance"] = dr["BufferBalance"].ToString();
                dtEmpAtt.Rows.Add(workRow);
            }
            // The original table is emptied and removed, and the new one is added at the end of
            // the collection. When the set held only that table, the new one becomes Tables[0].
            dsEmp.Tables[0].Clear();
            dsEmp.Tables.RemoveAt(0);
            dsEmp.Tables.Add(dtEmpAtt);
        }
    }
    /// <summary>
    /// Builds the 16-column monthly shape in the same way as ToRemoveUnknownColumns, with the same
    /// first-row level headings and rules. DATE leads, and there are no type, line manager,
    /// schedule, required or missed columns.
    /// </summary>
    private static void MonthlyToRemoveUnknownColumns(DataSet dsEmp)
    {
        if (dsEmp != null && dsEmp.Tables.Count > 0)
        {
            DataTable dtEmpAtt = new DataTable();

            int TableRowCount = dsEmp.Tables[0].Rows.Count;

            dtEmpAtt.Columns.Add(dsEmp.Tables[0].Columns["DATE"].ToString(), typeof(string));
            dtEmpAtt.Columns.Add("Employee ID", typeof(string));
            dtEmpAtt.Columns.Add("Employee Name", typeof(string));
            if (dsEmp.Tables[0].Rows[0]["Level4Name"].ToString() == "")
            {
                dtEmpAtt.Columns.Add("Sections", typeof(string));
            }
            else
            {
                dtEmpAtt.Columns.Add(dsEmp.Tables[0].Rows[0]["Level4Name"].ToString(), typeof(string));
            }
            if (dsEmp.Tables[0].Rows[0]["Level3Name"].ToString() == "")
            {
                dtEmpAtt.Columns.Add("Department", typeof(string));
            }
            else
            {
                dtEmpAtt.Columns.Add(dsEmp.Tables[0].Rows[0]["Level3Name"].ToString(), typeof(string));
            }
            if (dsEmp.Tables[0].Rows[0]["Level2Name"].ToString() == "")
            {
                dtEmpAtt.Columns.Add("Unit", typeof(string));
            }
            else
            {
                dtEmpAtt.Columns.Add(dsEmp.Tables[0].Rows[0]["Level2Name"].ToString(), typeof(string));
            }
            dtEmpAtt.Columns.Add("Day", typeof(string));
            dtEmpAtt.Columns.Add("STATUS", typeof(string));
            dtEmpAtt.Columns.Add("Time IN", typeof(string));
            dtEmpAtt.Columns.Add("Time Out", typeof(string));
            dtEmpAtt.Columns.Add("Worked Hours", typeof(string));
            dtEmpAtt.Columns.Add("Adjusted Hours".ToString(), typeof(string));
            dtEmpAtt.Columns.Add("Extra Hours".ToString(), typeof(string));
            dtEmpAtt.Columns.Add("Late IN", typeof(string));
            dtEmpAtt.Columns.Add("Early Out", typeof(string));
            dtEmpAtt.Columns.Add("Buffer Balance", typeof(string));

            DataRow workRow;
            foreach (DataRow dr in dsEmp.Tables[0].Rows)
            {
                workRow = dtEmpAtt.NewRow();
                workRow["DATE"] = dr["DATE"].ToString();
                workRow["Employee ID"] = dr["EMPLOYEE_ID"].ToString();
                workRow["Employee Name"] = dr["EMPNAME"].ToString();
                if (dsEmp.Tables[0].Rows[0]["Level4Name"].ToString() == "")
                {
                    workRow["Sections"] = Convert.ToString(dr["Level4Details"]);
                }
                else
                {
                    workRow[dsEmp.Tables[0].Rows[0]["Level4Name"].ToString()] = dr["Level4Details"].ToString();
                }
                if (dsEmp.Tables[0].Rows[0]["Level3Name"].ToString() == "")
                {
                    workRow["Department"] = dr["Level3Details"].ToString();
                }
                else
                {
                    workRow[dsEmp.Tables[0].Rows[0]["Level3Name"].ToString()] = dr["Level3Details"].ToString();
                }
                if (dsEmp.Tables[0].Rows[0]["Level2Name"].ToString() == "")
                {
                    workRow["Unit"] = dr["Level2Details"].ToString();
                }
                else
                {
                    workRow[dsEmp.Tables[0].Rows[0]["Level2Name"].ToString()] = dr["Level2Details"].ToString();
                }
                workRow["Day"] = dr["Day_Name"].ToString();
                // The monthly shape maps different source fields. STATUS reads ATTENDANCE,
                // Adjusted Hours reads OD_Hours, Extra Hours reads OVERTIME and Buffer Balance
                // reads RemainingBufferHour.
                workRow["STATUS"] = dr["ATTENDANCE"].ToString();
                workRow["Time IN"] = dr["INTIME"].ToString();
                workRow["Time Out"] = dr["OUTTIME"].ToString();
                workRow["Worked Hours"] = dr["HRSWORK"].ToString();
                workRow["Adjusted Hours"] = dr["OD_Hours"].ToString();
                workRow["Extra Hours"] = dr["OVERTIME"].ToString();
                workRow["Late IN"] = dr["LATEIN"].ToString();
                workRow["Early Out"] = dr["EARLYOUT"].ToString();
                workRow["Buffer Balance"] = dr["RemainingBufferHour"].ToString();
                dtEmpAtt.Rows.Add(workRow);
            }
            dsEmp.Tables[0].Clear();
            dsEmp.Tables.RemoveAt(0);
            dsEmp.Tables.Add(dtEmpAtt);
        }
    }
    /// <summary>
    /// Writes one xl68 header cell for the column. The fixed names get a padded label, and any
    /// other name, such as a level heading, Late IN or Adjusted Hours, is written exactly as its
    /// column name.
    /// </summary>
    private int GenerateHeaders(DataTable dt, int increment, DataColumn dc)
    {
        switch (dc.ColumnName)
        {
            case "EmpType":
                Response.Write("<td class='xl68' > EmpType</td>");
                break;
            case "Employee ID":
                Response.Write("<td class='xl68' > Employee ID</td>");
                break;
            case "Employee Name":
                Response.Write("<td class='xl68' > Employee Name </td>");
                break;
            case "Sections":
                Response.Write("<td class='xl68' > Sections </td>");
                break;
            case "Unit":
                Response.Write("<td class='xl68' > Unit </td>");
                break;
            case "Department":
                Response.Write("<td class='xl68' > Department </td>");
                break;
            case "Line Manager":
                Response.Write("<td class='xl68' > Line Manager </td>");
                break;
            case "Schedule":
                Response.Write("<td class='xl68' > Schedule </td>");
                break;
            case "Day":
                Response.Write("<td class='xl68' > Day </td>");
                break;
            case "DATE":
                Response.Write("<td class='xl68' > DATE</td>");
                break;
            case "STATUS":
                Response.Write("<td class='xl68' > STATUS </td>");
                break;
            case "Time IN":
                Response.Write("<td class='xl68' > Time IN </td>");
                break;
            case "Time Out":
                Response.Write("<td class='xl68' > Time Out </td>");
                break;
            case "Early Out":
                Response.Write("<td class='xl68' > Early Out </td>");
                break;
            case "Worked Hours":
                Response.Write("<td class='xl68' >  Worked Hours </td>");
                break;
            case "Required Hours":
                Response.Write("<td class='xl68' >  Required Hours </td>");
                break;
            case "Missed Hours":
                Response.Write("<td class='xl68' >  Missed Hours </td>");
                break;
            case "Extra Hours":
                Response.Write("<td class='xl68' >  Extra Hours </td>");
                break;
            case "Buffer Balance":
                Response.Write("<td class='xl68' >  Buffer Balance </td>");
                break;
            default:
                Response.Write("<td class='xl68' >" + dc.ColumnName + "</td>");
                break;
        }
        return increment;
    }
}
