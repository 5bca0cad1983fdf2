/*
 * Lists compressed work hours applications for approval and lets a user approve or reject them.
 * The user filters by organisation level, employee, category, type, date range and status; the
 * page checks that matching records exist and then redirects to a pop-up sanction page, passing
 * the filter in the query string. On every request Page_Load localises the labels, registers the
 * client alert texts and the allowed-day list, and checks view rights. btn_View_Click resolves the
 * company, then its approval setting, then the active year, then counts matching rows. The approve
 * and reject handlers act on the application carried by the clicked LinkButton, and only on days
 * IsApprovalAllowedToday accepts.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Threading;

public class Transactions_TA_UI_Transactions_CompressedWorkHoursApproval : Base.BasePage, System.Web.SessionState.IRequiresSessionState
{
    protected Label lbl_Header;
    protected SiteMapPath site;
    protected Label lblFilter;
    protected HiddenField Hidden2;
    protected Label lbl_IndicatesMandatoryFields;
    protected Label lblEmpSwipe;
    protected TextBox txtSwipeCard;
    protected AjaxControlToolkit.AutoCompleteExtender acSwipeCardNo;
    protected Label lblEmployeeName;
    protected TextBox txtEmployeeName;
    protected AjaxControlToolkit.AutoCompleteExtender acEmpName;
    protected Label lblEmployeeId;
    protected TextBox txtEmployeeId;
    protected AjaxControlToolkit.AutoCompleteExtender acEmployeeId;
    protected Label lblEmpCategory;
    protected DropDownList ddlEmpCatagory;
    protected Label lblEmpType;
    protected DropDownList ddlEmpType;
    protected Label lbl_From;
    protected TextBox txtFromDate;
    protected CustomValidator cus_FromDate;
    protected Label lbl_To;
    protected TextBox txtToDate;
    protected CustomValidator cus_ToDate;
    protected CustomValidator cus_ComDate;
    protected Label lbl_Status;
    protected DropDownList ddlStatus;
    protected HtmlGenericControl divEmployeeDetails;
    protected UserControls_TA_uc_OrgLevelFilter_Updated TA_UC_Organisation;
    protected HiddenField Hidden1;
    protected LinkButton btn_View;
    protected HtmlInputHidden hdnCWHApprovalStatus;
    protected Label lblDayRestrictionNote;
    protected HtmlGenericControl iframePopup;

    /// <summary>
    /// These helpers are page fields, so every request builds new instances; nothing in them
    /// carries over from one postback to the next.
    /// </summary>
    Cls_CheckUser objCheckUser = new Cls_CheckUser();
    LeaveApplicationEventData objLeaveApplicationEventData = new LeaveApplicationEventData();
    cls_Common objClassCommon = new cls_Common();
    CompressedWorkHoursApplicationEventData objCWH = new CompressedWorkHoursApplicationEventData();
    YearSettingsEventData objYearSettingsEventData = new YearSettingsEventData();
    EmployeeEventData objEmployee = new EmployeeEventData();
    DataSet dsEmployeeGroup = new DataSet();
    DataSet ds_Checkuser = new DataSet();
    string strScript = String.Empty;
    string strStatus = String.Empty;

    /// <summary>
    /// rm and ci are assigned in Page_Load on every request, before any event handler runs;
    /// LoadStrings and each alert builder read them.
    /// </summary>
    ResourceManager rm;
    CultureInfo ci;
    /// <summary>
    /// Scratch values written by btn_View_Click and the validators; the page object is rebuilt per
    /// request, so they hold nothing between postbacks.
    /// </summary>
    int intCompanyId;
    string startDate;
    int vmonthValue;
    string strFromDateTime;
    string strToDateTime;
    string endDate;
    string gstrDateFormat;
    string LevelId;
    string Status;
    string From_Date;
    string To_Date;
    string StartMonth;
    string EndMonth;
    string StartYear;
    string EndYear;

    protected System.Web.Profile.DefaultProfile Profile { get { return ((System.Web.Profile.DefaultProfile)(Context.Profile)); } }

    protected ASP.global_asax ApplicationInstance { get { return ((ASP.global_asax)(Context.ApplicationInstance)); } }

    protected override void Page_Load(object sender, EventArgs e)
    {
        // The base load runs first so its setup is in place before this page's own checks.
        base.Page_Load(sender, e);
        if (!Page.IsPostBack)
        {
            // ***************** Function Call For Checking the Rights for Page & User
            base.CheckPages(0);
            objClassCommon.menu("CompressedWorkHoursApplication", "336");
        }
        // The session language string is the base name of the resource set, so each language reads
        // its own set from App_GlobalResources.
        string lang = Convert.ToString(Session["Session_ActiveLanguage"]);
        rm = new ResourceManager(lang, Assembly.Load("App_GlobalResources"));
        ci = Thread.CurrentThread.CurrentCulture;

        site.SiteMapProvider = Convert.ToString(Session["SiteMapProvider"]);
        // Must follow the rm and ci assignments, since LoadStrings looks every label up through
        // them.
        LoadStrings(ci);

        string strError;
        strError = "<script language='javascript'>";

        // Passes localised texts to client functions as single-quoted arguments, in the order
        // those functions take them; the whole block is registered under one key on each request,
        // postbacks included.
        strError = strError + "SetAlertMessages('" + rm.GetString("Alert_SelectStatus", ci) + "','" + rm.GetString("Alert_EnterDate", ci)
                           + "','" + rm.GetString("Alert_EnterToDate", ci) + "','" + rm.GetString("Msg_GrearterThanFrmDate", ci) + "');";

        strError = strError + "MaxLengthh('" + rm.GetString("Alert_MaximumLengthis", ci) + "');";

        strError = strError + "SetAlertCheckDate('" + rm.GetString("Alert_Validmonthdatefourdigit", ci) + "','" + rm.GetString("Alert_Validdatemonthfourdigit", ci)
                            + "','" + rm.GetString("Alert_Invalidyearentry", ci) + "','" + rm.GetString("Alert_Invalidmonthentry", ci)
                            + "','" + rm.GetString("Alert_Invaliddateentry", ci) + "','" + rm.GetString("Alert_IncorrectdateformatDDMONYYYY", ci)
                            + "','" + rm.GetString("Alert_Entertime", ci) + "','" + rm.GetString("Alert_Invalidvalueforhours", ci)
                            + "','" + rm.GetString("Alert_Invalidvalueforminites", ci) + "','" + rm.GetString("Alert_Invalidtimeformat1", ci)
                            + "','" + rm.GetString("Alert_PleaseentervalidDateandTime", ci) + "','" + rm.GetString("Alert_ValiddatemonthMMDDYYHHMM", ci)
                            + "','" + rm.GetString("Alert_ValiddatemonthMMDDYYHHMMTT", ci) + "','" + rm.GetString("Alert_PleaseentervalidDateandTime", ci)
                            + "','" + rm.GetString("Alert_Invalidvalueforhours", ci) + "','" + rm.GetString("Alert_Invalidvalueforminites", ci) + "');";

        strError += "</script>";

        Page.RegisterStartupScript("SetAlertMessages", strError);

        // Runs on every request; a user with no view right is redirected before the rest of the
        // load executes.
        UserRights();


        // Both hidden fields receive the session's IDateFormat value so client script can read it.
        Hidden1.Value = Convert.ToString(Session["IDateFormat"]);
        Hidden2.Value = Convert.ToString(Session["IDateFormat"]);

        // Pass allowed approval days of week to client script
        Page.RegisterStartupScript("CWHAllowedDays",
            "<script>var CWH_AllowedDays = " + GetAllowedDaysJs() + ";</script>");

        if (!Page.IsPostBack)
        {
            // Show policy note if today is outside the allowed approval window
            lblDayRestrictionNote.Visible = !IsApprovalAllowedToday();

            // Only users who are neither SuperAdmin nor flagged with special rights get their
            // status options narrowed.
            if (!(Convert.ToString(Session["UserGroupName"]) == "SuperAdmin") && (Convert.ToString(Session["HasSpecialRights"]) != "True"))
            {
                // Each data set is expected to hold one row with a RecordsCount column; Rows[0] is
                // read without a row check.
                DataSet ds1 = objLeaveApplicationEventData.GetRecordsCountLeaveReportingTo(Convert.ToInt32
                                (Session["EmpAutoId"]));

                DataSet ds2 = objLeaveApplicationEventData.GetRecordsCountLeaveSanction(Convert.ToInt32(Session["EmpAutoId"]));

                // Narrowing happens only when exactly one count is positive, and the disabled
                // indices follow LoadStrings' order (0 All, 1 Approved, 2 Forwarded, 3 Pending, 4
                // Reject). Example: reporting-to 3 and sanction 0 disables Approved and Pending;
                // reporting-to 0 and sanction 2 disables Approved and Reject. When both counts are
                // zero or both are positive, every option stays enabled.
                if ((Convert.ToInt32(ds1.Tables[0].Rows[0]["RecordsCount"]) <= 0) || (Convert.ToInt32(ds2.Tables[0].Rows[0]["RecordsCount"]) <= 0))
                {
                    if (Convert.ToInt32(ds1.Tables[0].Rows[0]["RecordsCount"]) > 0)
                    {
                        ddlStatus.Items[1].Enabled = false;
                        ddlStatus.Items[3].Enabled = false;
                    }
                    else if (Convert.ToInt32(ds2.Tables[0].Rows[0]["RecordsCount"]) > 0)
                    {
                        ddlStatus.Items[1].Enabled = false;
                        ddlStatus.Items[4].Enabled = false;
                    }
                }
            }

            // Bound only on the first load, so on postbacks the lists and their selections come
            // back from view state.
            BindingEmployeeCategoryandType();
        }
    }

    #region FromDate/ToDate ServerValidate
    /// <summary>
    /// Converts the text with the session MDateFormat, then requires the date not to be after now.
    /// TimeSpan.Days truncates toward zero: at 10:00, tomorrow at 00:00 is 14 hours ahead, which
    /// gives Days 0 and passes, while the day after that is 38 hours ahead, gives -1 and fails. Any
    /// conversion or parse error marks the date invalid.
    /// </summary>
    public void ValidateFromDate(object s, ServerValidateEventArgs e)
    {
        try
        {
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
            strFromDateTime = objClassCommon.DateTimeConvertion(gstrDateFormat, txtFromDate.Text, "D");
            DateTime fromDate = DateTime.Parse(strFromDateTime);
            TimeSpan tdays = System.DateTime.Now.Subtract(fromDate);
            e.IsValid = (tdays.Days >= 0);
        }
        catch { e.IsValid = false; }
    }

    /// <summary>
    /// Applies the same not-after-now rule to the To date, with the same truncation and error
    /// handling.
    /// </summary>
    public void ValidateToDate(object s, ServerValidateEventArgs e)
    {
        try
        {
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
            strToDateTime = objClassCommon.DateTimeConvertion(gstrDateFormat, txtToDate.Text, "D");
            DateTime toDate = DateTime.Parse(strToDateTime);
            TimeSpan tdays = System.DateTime.Now.Subtract(toDate);
            e.IsValid = (tdays.Days >= 0);
        }
        catch { e.IsValid = false; }
    }

    /// <summary>
    /// Valid when the To date is on or after the From date; equal dates give Days 0 and pass.
    /// </summary>
    public void CompareDate(object s, ServerValidateEventArgs e)
    {
        try
        {
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
            strFromDateTime = objClassCommon.DateTimeConvertion(gstrDateFormat, txtFromDate.Text, "D");
            strToDateTime = objClassCommon.DateTimeConvertion(gstrDateFormat, txtToDate.Text, "D");
            DateTime fromDate = DateTime.Parse(strFromDateTime);
            DateTime toDate = DateTime.Parse(strToDateTime);
            TimeSpan days = toDate.Subtract(fromDate);
            e.IsValid = (days.Days >= 0);
        }
        catch { }
    }
    #endregion

    #region getParentCompany
    /// <summary>
    /// Loads the parent levels into objorg_levelsEventData, then reads them back from the same
    /// object, so the two calls keep this order. The result is the LevelID of the first row, or 0
    /// when the data set is null or empty.
    /// </summary>
    public int getParentCompany(int iEmployeeLevelID)
    {
        org_levelsEventData objorg_levelsEventData = new org_levelsEventData();
        objorg_levelsEventData.GetOrgParentLevels_FromID(iEmployeeLevelID);
        DataSet dspOrg_Levels_SelectOrg_Parent_Levels_FromID;
        dspOrg_Levels_SelectOrg_Parent_Levels_FromID = objorg_levelsEventData.GetOrgParentLevels();
        int intCompanyId = 0;

        if (dspOrg_Levels_SelectOrg_Parent_Levels_FromID != null)
        {
            if (dspOrg_Levels_SelectOrg_Parent_Levels_FromID.Tables[0].Rows.Count > 0)
            {
                intCompanyId = Convert.ToInt32(dspOrg_Levels_SelectOrg_Parent_Levels_FromID.Tables[0].Rows[0]["LevelID"].ToString());
            }

        }
        return intCompanyId;
    }
    #endregion

    #region GetApprovalStatus function
    /// <summary>
    /// Returns one of three strings. When the license check returns 1, the company's approval
    /// settings row decides, using the column named by strModule: true gives ApprovalRequired,
    /// false gives ApprovalNotRequired, and no row gives NotDefined. When the check returns
    /// anything else, approval is treated as required.
    /// </summary>
    public string GetApprovalStatus(int intCompanyId, string strModule)
    {
        int intPageAvailable = objClassCommon.CheckPageExistsInLicense(228);

        string strstatus = string.Empty;

        if (intPageAvailable == 1)
        {
            ShiftEvenData objShift = new ShiftEvenData();

            DataSet ds = objShift.SelectApprovalSettings(intCompanyId);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                strstatus = Convert.ToBoolean(ds.Tables[0].Rows[0][strModule]) ? "ApprovalRequired" : "ApprovalNotRequired";
            }
            else
            {
                strstatus = "NotDefined";
            }
        }
        else
        {
            strstatus = "ApprovalRequired";
        }


        return strstatus;
    }
    #endregion

    // Checks if today's day of week is in the configured allowed approval days.
    // Configure via Web.config: <add key="CWH_AllowedApprovalDays" value="1,2" />  (0=Sunday, 1=Monday, … 6=Saturday)
    // If the key is absent, Monday and Tuesday are allowed.
    private bool IsApprovalAllowedToday()
    {
        // Uses the server's local clock. Entries that fail to parse are skipped, so an empty
        // setting allows no day at all. Example: with "1, 5", a Friday trims " 5" to 5 and
        // matches.
        string configDays = ConfigurationManager.AppSettings["CWH_AllowedApprovalDays"] ?? "1,2";
        int todayDow = (int)DateTime.Now.DayOfWeek; // Sunday=0, Monday=1, …, Saturday=6
        int parsedDay = 0;

        foreach (string day in configDays.Split(','))
        {
            if (int.TryParse(day.Trim(), out parsedDay) && parsedDay == todayDow)
                return true;
        }
        return false;
    }

    // Injects allowed DOWs into a JS array for client-side day-restriction logic
    private string GetAllowedDaysJs()
    {
        // The same setting feeds the client, but its entries are only trimmed and never parsed, so
        // each one appears in the array exactly as written, e.g. "1, 2" becomes [1,2].
        string configDays = ConfigurationManager.AppSettings["CWH_AllowedApprovalDays"] ?? "1,2";
        string[] parts = configDays.Split(',');
        return "[" + string.Join(",", Array.ConvertAll(parts, p => p.Trim())) + "]";
    }

    protected void btn_View_Click(object sender, EventArgs e)
    {
        // Also names the settings column that GetApprovalStatus reads.
        string strModule = "CompressedWorkHours";
        strScript = "<script language='javascript'>";
        // A missing or zero parentLevelId means no company is selected; the alert is shown and
        // nothing else runs.
        if ((Session["parentLevelId"] == null) || (Convert.ToInt32(Session["parentLevelId"]) == 0))
        {
            strScript = strScript + "alert('" + rm.GetString("Alert_SelectCompany", ci) + "');";
            strScript += "</script>";
            Page.RegisterStartupScript("AlertCWHSanction", strScript);
            return;
        }

        intCompanyId = getParentCompany(Convert.ToInt32(Session["parentLevelId"]));

        strStatus = GetApprovalStatus(intCompanyId, strModule);

        // Only ApprovalRequired gets past these two checks; the other two statuses end the click
        // with an alert.
        if (strStatus == "ApprovalNotRequired")
        {
            strScript = strScript + "alert('" + rm.GetString("Alert_ApprovalNotRequiredforthiscompany", ci) + "');";
            strScript += "</script>";
            Page.RegisterStartupScript("AlertCWHSanction", strScript);
            return;
        }

        if (strStatus == "NotDefined")
        {
            strScript = strScript + "alert('" + rm.GetString("Alert_ApprovalSettingsnotdefinedforthiscompany", ci) + "');";
            strScript += "</script>";
            Page.RegisterStartupScript("AlertCWHSanction", strScript);
            return;
        }

        gstrDateFormat = Convert.ToString(Session["MDateFormat"]);

        DataSet YearSettingDs = objYearSettingsEventData.GetActiveYearSettings();
        // With no active year row the click returns without any message.
        if (YearSettingDs.Tables[0].Rows.Count <= 0)
        {
            return;
        }
        // The year runs from the first day of the start month to the last day of the end month.
        // Example: StartMonth "April" gives the first of April in StartYear; EndMonth "March"
        // gives the first of March in EndYear, plus one month, minus one day, which is the 31st of
        // March. MonthValue needs exact English month names here.
        StartMonth = YearSettingDs.Tables[0].Rows[0]["StartMonth"].ToString();
        StartYear = YearSettingDs.Tables[0].Rows[0]["StartYear"].ToString();
        vmonthValue = MonthValue(StartMonth);
        startDate = new DateTime(Convert.ToInt32(StartYear), vmonthValue, 1).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);

        EndMonth = YearSettingDs.Tables[0].Rows[0]["EndMonth"].ToString();
        EndYear = YearSettingDs.Tables[0].Rows[0]["EndYear"].ToString();
        vmonthValue = MonthValue(EndMonth);
        endDate = new DateTime(Convert.ToInt32(EndYear), vmonthValue, 1).AddMonths(1).AddDays(-1).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);

        string startingDate, endingDate;

        // Only the From box is tested: when it is blank the whole active year is used, otherwise
        // both boxes are converted with the session date format.
        if (txtFromDate.Text == "")
        {
            startingDate = startDate;
            endingDate = endDate;
        }
        else
        {
            startingDate = objClassCommon.DateConvertion(gstrDateFormat, txtFromDate.Text);
            endingDate = objClassCommon.DateConvertion(gstrDateFormat, txtToDate.Text);
        }

        int intLevelId = Convert.ToInt32(Session["parentLevelId"]);
        // The count only decides whether to redirect; the pop-up page receives the filters, not
        // these rows.
        int intResCount = BindCWHSanctionDetails(Convert.ToString(intLevelId), ddlStatus.SelectedValue, txtEmployeeId.Text, txtEmployeeName.Text,
                                                ddlEmpCatagory.SelectedValue, ddlEmpType.SelectedValue, startingDate, endingDate, txtSwipeCard.Text);
        if (intResCount == 0)
        {
            strScript = strScript + "alert('" + rm.GetString("Alert_Thereisnorecord", ci) + "');";
            strScript += "</script>";
            Page.RegisterStartupScript("AlertCWHSanction", strScript);
            return;
        }

        // Free-text values are URL-escaped; the drop-down values are appended as they are.
        Response.Redirect("PopUpCompressedWorkHoursSanction.aspx?EmpId=" + Uri.EscapeDataString(txtEmployeeId.Text) + "&EmpName=" + Uri.EscapeDataString(txtEmployeeName.Text) + "&EmpCategory=" +
                           ddlEmpCatagory.SelectedValue + "&EmpType=" + ddlEmpType.SelectedValue + "&FromDate=" + Uri.EscapeDataString(txtFromDate.Text) +
                           "&ToDate=" + Uri.EscapeDataString(txtToDate.Text) + "&Status=" + ddlStatus.SelectedValue + "&SwipeCard=" + Uri.EscapeDataString(txtSwipeCard.Text) + "");
    }

    /// <summary>
    /// SuperAdmin and special-rights users go through a separate query that takes the dates as
    /// strings; everyone else's dates are converted to DateTime first. Category and type must parse
    /// as integers. Only the row count leaves this method.
    /// </summary>
    public int BindCWHSanctionDetails(string LevelID, string Status, string EmployeeID, string EmployeeName, string EmployeeCategory, string EmployeeType, string From_Date, string To_Date, string strSwipeCard)
    {
        int intRowCount = 0;

        DataTable DtCWH = new DataTable();

        if (Convert.ToString(Session["UserGroupName"]) == "SuperAdmin" || Convert.ToString(Session["HasSpecialRights"]) == "True")
        {
            DtCWH = objCWH.GetCWHSanctionDetailsForSuperAdmin(Convert.ToInt32(Session["EmpAutoId"]), LevelID, Status, EmployeeID, EmployeeName, Convert.ToInt32(EmployeeCategory),
                                                       Convert.ToInt32(EmployeeType), From_Date, To_Date, strSwipeCard, Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(Session["parentLevelId"]));
        }
        else
        {
            DtCWH = objCWH.GetCWHSanctionDetails(Convert.ToInt32(Session["EmpAutoId"]), LevelID, Status, EmployeeID, EmployeeName, Convert.ToInt32(EmployeeCategory),
                                                       Convert.ToInt32(EmployeeType), Convert.ToDateTime(From_Date), Convert.ToDateTime(To_Date), strSwipeCard, Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(Session["parentLevelId"]));
        }

        intRowCount = DtCWH.Rows.Count;
        return intRowCount;
    }

    /// <summary>
    /// Expects sender to be the row's LinkButton, with the application id in CommandName and its
    /// current status in CommandArgument. The day check comes first, then the status check, and
    /// only then the approval call, so a refused day or a non-Pending status never reaches the data
    /// layer.
    /// </summary>
    protected void btnApprove_Click(object sender, EventArgs e)
    {
        strScript = "<script language='javascript'>";
        try
        {
            if (!IsApprovalAllowedToday())
            {
                strScript += "alert('Approval is not allowed today as per company policy.');";
                strScript += "</script>";
                Page.RegisterStartupScript("AlertCWHSanction", strScript);
                return;
            }

            LinkButton btn = (LinkButton)sender;
            int intCWH_Id = Convert.ToInt32(btn.CommandName);
            string currentStatus = Convert.ToString(btn.CommandArgument);

            if (currentStatus != "Pending")
            {
                strScript += "alert('Only Pending applications can be approved.');";
                strScript += "</script>";
                Page.RegisterStartupScript("AlertCWHSanction", strScript);
                return;
            }

            objCWH.ApproveCWHApplication(intCWH_Id, Convert.ToInt32(Session["EmpAutoId"]));

            strScript = strScript + "alert('" + rm.GetString("Alert_ApprovedSuccessfully", ci) + "');";
            strScript += "</script>";
            Page.RegisterStartupScript("AlertCWHSanction", strScript);
        }
        catch (Exception ex)
        {
            // Single quotes in the exception text are escaped so the message stays inside the
            // alert's quoted string.
            strScript = strScript + "alert('Error while approving: " + ex.Message.Replace("'", "\\'") + "');";
            strScript += "</script>";
            Page.RegisterStartupScript("AlertCWHSanction", strScript);
        }
    }

    /// <summary>
    /// Mirrors btnApprove_Click: the same day and Pending checks, in the same order, before the
    /// rejection is recorded under the session employee.
    /// </summary>
    protected void btnReject_Click(object sender, EventArgs e)
    {
        strScript = "<script language='javascript'>";
        try
        {
            if (!IsApprovalAllowedToday())
            {
                strScript += "alert('Rejection is not allowed today as per company policy.');";
                strScript += "</script>";
                Page.RegisterStartupScript("AlertCWHSanction", strScript);
                return;
            }

            LinkButton btn = (LinkButton)sender;
            int intCWH_Id = Convert.ToInt32(btn.CommandName);
            string currentStatus = Convert.ToString(btn.CommandArgument);

            if (currentStatus != "Pending")
            {
                strScript += "alert('Only Pending applications can be rejected.');";
                strScript += "</script>";
                Page.RegisterStartupScript("AlertCWHSanction", strScript);
                return;
            }

            objCWH.RejectCWHApplication(intCWH_Id, Convert.ToInt32(Session["EmpAutoId"]));

            strScript = strScript + "alert('" + rm.GetString("Alert_RejectedSuccessfully", ci) + "');";
            strScript += "</script>";
            Page.RegisterStartupScript("AlertCWHSanction", strScript);
        }
        catch (Exception ex)
        {
            strScript = strScript + "alert('Error while rejecting: " + ex.Message.Replace("'", "\\'") + "');";
            strScript += "</script>";
            Page.RegisterStartupScript("AlertCWHSanction", strScript);
        }
    }

    /// <summary>
    /// Relies on ddlStatus holding at least five markup items in a fixed order; Page_Load disables
    /// options by these same indices.
    /// </summary>
    private void LoadStrings(CultureInfo ci)
    {
        lbl_Header.Text = rm.GetString("UserGroups_CompressedWorkHoursSanction", ci);
        lblEmployeeName.Text = rm.GetString("email_EmployeeName", ci);
        lblEmployeeId.Text = rm.GetString("email_EmployeeId", ci);
        lblEmpCategory.Text = rm.GetString("Master_Category", ci);
        lblEmpType.Text = rm.GetString("Master_Type", ci);
        lbl_From.Text = rm.GetString("email_FromDate", ci);
        lbl_To.Text = rm.GetString("email_ToDate", ci);
        lbl_Status.Text = rm.GetString("email_Status", ci);
        cus_ComDate.ErrorMessage = rm.GetString("Custom_TodateShouldbegreaterthanFromdate", ci);
        lbl_IndicatesMandatoryFields.Text = rm.GetString("IndicatesMandatoryFields", ci);
        // A non-breaking space entity is put before the localised text.
        btn_View.Text = "&nbsp;" + rm.GetString("btn_View", ci) + "";
        lblEmpSwipe.Text = rm.GetString("TerminalDataType_Card_No", ci);
        lblFilter.Text = rm.GetString("lblFilter", ci);

        ddlStatus.Items[0].Text = rm.GetString("ExportData_All", ci);
        ddlStatus.Items[1].Text = rm.GetString("btn_Approved", ci);
        ddlStatus.Items[2].Text = rm.GetString("btn_Forwarded", ci);
        ddlStatus.Items[3].Text = rm.GetString("btn_Pending", ci);
        ddlStatus.Items[4].Text = rm.GetString("btn_Reject", ci);

        ddlEmpCatagory.Items[0].Text = rm.GetString("Select", ci);
        ddlEmpType.Items[0].Text = rm.GetString("Select", ci);
    }

    /// <summary>
    /// Each list is bound only when its query returns rows, so an empty result leaves the list's
    /// existing items in place. Every item then gets a title attribute holding its own text.
    /// </summary>
    private void BindingEmployeeCategoryandType()
    {
        DataSet dsCategoryName = new DataSet();
        try
        {
            dsCategoryName = objEmployee.SelectCategoryDetailsEmployee("");

            if (dsCategoryName != null && dsCategoryName.Tables[0].Rows.Count > 0)
            {
                this.ddlEmpCatagory.DataSource = dsCategoryName;
                this.ddlEmpCatagory.DataTextField = dsCategoryName.Tables[0].Columns["CategoryName"].ToString();
                this.ddlEmpCatagory.DataValueField = dsCategoryName.Tables[0].Columns["CategoryId"].ToString();
                ddlEmpCatagory.DataBind();
            }

            dsCategoryName.Dispose();
            foreach (System.Web.UI.WebControls.ListItem li in ddlEmpCatagory.Items)
            {
                li.Attributes.Add("title", li.Text);
            }
        }
        catch (Exception Ex)
        {
            throw Ex;
        }

        #region BindingEmployeeCategoryDropDown

        DataSet dsEmpType = new DataSet();
        try
        {
            dsEmpType = objEmployee.SelectTypeDetailsEmployee("");

            if (dsEmpType != null && dsEmpType.Tables[0].Rows.Count > 0)
            {
                this.ddlEmpType.DataSource = dsEmpType;
                this.ddlEmpType.DataTextField = dsEmpType.Tables[0].Columns["TypeName"].ToString();
                this.ddlEmpType.DataValueField = dsEmpType.Tables[0].Columns["TypeId"].ToString();
                ddlEmpType.DataBind();
            }

            dsEmpType.Dispose();
            foreach (System.Web.UI.WebControls.ListItem li in ddlEmpType.Items)
            {
                li.Attributes.Add("title", li.Text);
            }
        }
        catch (Exception Ex)
        {
            throw Ex;
        }

        #endregion
    }

    void UserRights()
    {
        // Asks for the view right on this page for the session user group; no rows means no right.
        // The redirect ends the response, so the caller's remaining code does not run.
        ds_Checkuser = objCheckUser.checkRights(336, Convert.ToInt32(Session["userGroup_Id"]), "viewPrv");

        if (ds_Checkuser.Tables[0].Rows.Count == 0)
            Response.Redirect("TransactionLandingPage.aspx");
    }

    /// <summary>
    /// Matches exact, case-sensitive English month names; any other text returns 0.
    /// </summary>
    public int MonthValue(string monthName)
    {
        switch (monthName)
        {
            case "January":
                return 1;
            case "February":
                return 2;
            case "March":
                return 3;
            case "April":
                return 4;
            case "May":
                return 5;
            case "June":
                return 6;
            case "July":
                return 7;
            case "August":
                return 8;
            case "September":
                return 9;
            case "October":
                return 10;
            case "November":
                return 11;
            case "December":
                return 12;
            default:
                return 0;
        }
    }
}
