/*
 * Serves a popup where an approver reviews compressed work hours applications, moves the ticked
 * ones to Pending, Forwarded, Approved or Rejected, and mails the people involved. On the first
 * request Page_Load checks the license, the selected company and its approval settings, fills
 * missing dates from the active year, and loads the matching rows into a DataTable kept in
 * Session["DataCompressedWorkHoursSanction"], which is bound to the grid. Postbacks do not reload
 * the list from the database: the checkbox handlers and SyncRequiredWorkHoursFromGrid edit that
 * session table's SelectedRecords and CompressedWorkHour columns in place. Each action button
 * checks the configured weekdays first, then UpdatedCompressedWorkHoursStatus sends the ticked
 * rows as XML in one update call and mails each row. Rows already Rejected, or whose FromDate
 * falls outside the current Monday-to-Friday week, are kept unticked by the binding code and by
 * both checkbox handlers.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Reflection;
using System.Net.Mail;
using System.Data.SqlClient;
using System.IO;
using System.Xml.Schema;

/// <summary>
/// Compressed Work Hours Approval - Popup
/// </summary>
public partial class Transactions_PopUpCompressedWorkHoursSanction : Base.BasePage
{
    #region Variables
    /// <summary>
    /// Used in the mail loop to turn each row's employee code into the employee auto id.
    /// </summary>
    cls_Common objCommon = new cls_Common();
    /// <summary>
    /// Manager address lookups, replaced for every row in the mail loop of
    /// UpdatedCompressedWorkHoursStatus.
    /// </summary>
    DataSet dsEmailIdOfSanctionAuthority = new DataSet();
    DataSet dsEmailIdOfReportingTo = new DataSet();
    /// <summary>
    /// Only used for the reporting-to and sanctioning authority address lookups.
    /// </summary>
    PermissionEventData objPermissionEventData = new PermissionEventData();
    CompressedWorkHoursApplicationEventData objCompressedWorkHours = new CompressedWorkHoursApplicationEventData();
    /// <summary>
    /// Reads back a saved application, giving its parent id and the applicant's address, for each
    /// mailed row.
    /// </summary>
    CompressedWorkHoursApplicationEventData objCompressedWorkHoursGetBack = new CompressedWorkHoursApplicationEventData();
    /// <summary>
    /// Marks the active menu entry in Page_Load and sends the built message in SendMail.
    /// </summary>
    cls_Common objClassCommon = new cls_Common();
    Cls_CheckUser objCheckUser = new Cls_CheckUser();
    /// <summary>
    /// Runs both list queries and the group status update.
    /// </summary>
    CompressedWorkHoursApplicationEventData objCompressedWorkHoursEventData = new CompressedWorkHoursApplicationEventData();
    /// <summary>
    /// Only used to fetch mail templates by name.
    /// </summary>
    LeaveApplicationEventData objLeaveApplicationEventData = new LeaveApplicationEventData();
    /// <summary>
    /// Supplies the active year whose first and last months give the default date range.
    /// </summary>
    YearSettingsEventData objYearSettingsEventData = new YearSettingsEventData();
    /// <summary>
    /// Provides the license checks and the date conversion of the query string dates.
    /// </summary>
    cls_Common objcls_Common = new cls_Common();
    /// <summary>
    /// Gives the level filter through getNodes when no ParentID is passed.
    /// </summary>
    Rpt_Common rptcommon = new Rpt_Common();
    /// <summary>
    /// Built in Page_Load, and again in loadMenu, from the resource set named by the session
    /// language. It is still null when Page_Load stops at the license check.
    /// </summary>
    private ResourceManager rm;
    /// <summary>
    /// ci holds the thread culture taken in Page_Load for resource lookups; objCultureInfo is what
    /// SendMail passes for its label lookups.
    /// </summary>
    private CultureInfo ci, objCultureInfo;
    /// <summary>
    /// Scratch month number, used first for the start month and then for the end month.
    /// </summary>
    int vmonthValue = 0;
    string startDate;
    /// <summary>
    /// Set only when at least one ticked row reaches the update; the button handlers read it
    /// afterwards to decide whether to show the select-a-record alert.
    /// </summary>
    bool CheckGrid = false;
    bool statusProcess = false;
    /// <summary>
    /// BindCompressedWorkHoursSanctionDetails restores the header checkbox only while this is true;
    /// it is cleared for an empty result and Page_Load sets it at its end.
    /// </summary>
    bool checkRecordExists = false;
    int intCount = 0;
    int EmployeeCategory = 0;
    int EmployeeType = 0;
    string endDate;
    DataSet dsYearSetting = new DataSet();
    string gstrDateFormat;
    private DataSet ds_Checkuser = new DataSet();
    string TimeFormat = string.Empty;
    /// <summary>
    /// Filters read from the query string on every request; From_Date and To_Date are also
    /// defaulted from the year settings on the first request.
    /// </summary>
    string LevelId, Status, From_Date, To_Date, StartMonth, EndMonth, StartYear, EndYear, EmployeeID, EmployeeName;
    string strSwipeCard = "";
    /// <summary>
    /// Holds the lookup result, which is also stored in the session as the working table.
    /// </summary>
    DataTable dtCompressedWorkHoursSanctionView = new DataTable();
    /// <summary>
    /// Starts true and decides which saved alert UpdatedCompressedWorkHoursStatus shows; each
    /// mailed or failed row overwrites it.
    /// </summary>
    bool blnCheckEmail = true;
    /// <summary>
    /// Cleared and refilled for each mailed row.
    /// </summary>
    string strEmailIdSanctioningAuthority, strEmailIdReportingTo;
    int EmployeeAutoId;
    #endregion

    /// <summary>
    /// Compares today's DayOfWeek number with the comma-separated numbers in
    /// CWH_AllowedApprovalDays, where 0 is Sunday and 6 is Saturday. Example: "1,3" allows Monday
    /// and Wednesday, so on a Thursday (4) no entry matches and it returns false.
    /// </summary>
    private bool IsActionAllowedToday()
    {
        int today = (int)DateTime.Today.DayOfWeek;
        string allowedDaysConfig = System.Configuration.ConfigurationManager.AppSettings["CWH_AllowedApprovalDays"];
        if (string.IsNullOrWhiteSpace(allowedDaysConfig))
        {
            // This default is Monday or Tuesday, as GetAllowedDayNames reports when the same setting
            // is missing.
            return today == (int)DayOfWeek.Monday || today == (int)DayOfWeek.Tuesday;
        }

        string[] parts = allowedDaysConfig.Split(',');
        int day;
        foreach (string part in parts)
        {
            // Spaces around each entry are trimmed, and entries that are not integers, such as
            // "x", are skipped.
            if (int.TryParse(part.Trim(), out day) && day == today)
            {
                return true;
            }
        }

        // A non-empty setting with no matching entry, including one that holds no valid number at
        // all, allows no day.
        return false;
    }

    /// <summary>
    /// Builds the day names used in the restriction message from the same setting, comma-separated.
    /// Example: "1,2" gives "Monday, Tuesday".
    /// </summary>
    private string GetAllowedDayNames()
    {
        string configured = System.Configuration.ConfigurationManager.AppSettings["CWH_AllowedApprovalDays"];
        if (string.IsNullOrWhiteSpace(configured))
        {
            return "Monday, Tuesday";
        }

        var names = new System.Collections.Generic.List<string>();
        string[] parts = configured.Split(',');
        int day;
        foreach (string part in parts)
        {
            // Numbers outside 0 to 6, such as 7, are dropped rather than cast to an undefined
            // DayOfWeek name.
            if (int.TryParse(part.Trim(), out day) && day >= (int)DayOfWeek.Sunday && day <= (int)DayOfWeek.Saturday)
            {
                names.Add(((DayOfWeek)day).ToString());
            }
        }

        // Reached when the setting is non-empty but holds no valid day, for example "x,9".
        if (names.Count == 0)
        {
            return "Tuesday";
        }

        return string.Join(", ", names);
    }

    /// <summary>
    /// Picks the alert text in this order: the localized Alert_ActionAllowedOnlyOn resource, then
    /// the DayRestrictionApprovalMessage setting, then a built-in English sentence naming the days
    /// from GetAllowedDayNames.
    /// </summary>
    private string GetDayRestrictionMessage()
    {
        string resourceMessage = string.Empty;
        // Any exception from the lookup, including rm not being built yet, leaves the text empty
        // so the next source is tried.
        try
        {
            resourceMessage = rm.GetString("Alert_ActionAllowedOnlyOn", ci);
        }
        catch { }

        if (!string.IsNullOrWhiteSpace(resourceMessage))
        {
            return resourceMessage;
        }

        string template = System.Configuration.ConfigurationManager.AppSettings["DayRestrictionApprovalMessage"];
        if (!string.IsNullOrWhiteSpace(template))
        {
            // A template without a {0} slot is returned as written, and no day names are added.
            if (!template.Contains("{0}"))
            {
                return template;
            }

            // Example: the template "Approval only on {0}." with the day setting "1,2" gives
            // "Approval only on Monday, Tuesday.".
            return string.Format(template, GetAllowedDayNames());
        }

        return "Action is allowed only on " + GetAllowedDayNames() + " as per company policy.";
    }

    #region Event Handler

    /// <summary>
    /// Runs on every request. Query string values are read each time, while the company checks, the
    /// date defaults, the database lookup and the button states are handled only on the first
    /// request.
    /// </summary>
    protected override void Page_Load(object sender, EventArgs e)
    {
        CheckPages(0);
        base.Page_Load(sender, e);
        int intFlag = 0;
        // When module 335 is not licensed, the popup is closed in the parent window and nothing
        // else is loaded, so rm and the filters stay unset.
        intFlag = objcls_Common.CheckPageExistsInLicense(335); // Compressed Work Hours module ID
        string strScript;
        if (intFlag == 0)
        {
            strScript = "";
            strScript += "<script language='javascript'>";
            strScript = strScript + "parent.$('#myModal').modal('hide');";
            strScript += "</script>";
            Page.RegisterStartupScript("AlertCompressedWorkHoursApproval", strScript);
            return;
        }

        // The session language is used as the resource base name, such as the
        // "Resources.Resource_AR" value that loadMenu tests.
        string strLanguage = Convert.ToString(Session["Session_ActiveLanguage"]);
        rm = new ResourceManager(strLanguage, Assembly.Load("App_GlobalResources"));
        ci = Thread.CurrentThread.CurrentCulture;
        this.site.SiteMapProvider = Convert.ToString(Session["SiteMapProvider"]);

        if (!IsPostBack)
        {
            // The menu HTML is built once per session: loadMenu fills TopMenuPrevious, so later
            // requests skip this block.
            if (Convert.ToString(Session["TopMenuPrevious"]) == "")
            {
                GenerateMenu();
                loadMenu();
                LoadYear();
            }
            objClassCommon.menu("CompressedWorkHoursApplication", "335");
            // UserRights redirects away when the user group lacks view rights for page 335.
            this.UserRights();
            LoadStrings(ci);

            // Hands localized alert texts to client-side functions defined on the page.
            strScript = "";
            strScript += "<script language='javascript'>";
            strScript = strScript + "MaxLengthh('" + rm.GetString("Alert_MaximumLengthis", ci) + "');";
            strScript = strScript + "SetAlertMessages_DeleteRestore('"
                + rm.GetString("Alert_ConfirmDelete") + "','" + rm.GetString("Alert_SelectItemsToDelete")
                + "','" + rm.GetString("Alert_ConfirmDeletePermanent") + "','" + rm.GetString("Alert_Areyousuretorestore")
                + "','" + rm.GetString("Alert_SelectItemsToRestore") + "','" + rm.GetString("Alert_SelectItemToForwarded")
                + "','" + rm.GetString("Alert_SelectItemToApproved") + "');";
            strScript += "</script>";
            Page.RegisterStartupScript("SetAlertMessages", strScript);
        }

        // Retrieve the query strings
        Status = Convert.ToString(Request.QueryString["Status"]);
        // The raw query value is stored in the session before the "-Select Status-" value is
        // mapped to "All" further down.
        Session["ActualStatus"] = Status;

        From_Date = Convert.ToString(Request.QueryString["FromDate"]);
        To_Date = Convert.ToString(Request.QueryString["ToDate"]);
        EmployeeID = Convert.ToString(Request.QueryString["EmpId"]);
        EmployeeName = Convert.ToString(Request.QueryString["EmpName"]);
        // EmpCategory and EmpType must be present and numeric; a missing one throws here, and this
        // runs on postbacks as well.
        EmployeeCategory = Convert.ToInt32(Request.QueryString["EmpCategory"].ToString());
        EmployeeType = Convert.ToInt32(Request.QueryString["EmpType"].ToString());
        strSwipeCard = Convert.ToString(Request.QueryString["SwipeCard"]);
        // A ParentID of "0" is treated as level 1, and a missing ParentID becomes an empty string
        // through Convert.ToString.
        string strIDValue = Convert.ToString(Request.QueryString["ParentID"]) == "0" ? "1" : Convert.ToString(Request.QueryString["ParentID"]);

        // Without a ParentID the level comes from getNodes over the session's parent level and
        // level rights. With one, it also becomes the session parent level that the company check
        // below reads.
        if (strIDValue == "" || strIDValue == string.Empty || strIDValue == null)
            LevelId = rptcommon.getNodes(Convert.ToInt32(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));
        else
        {
            LevelId = strIDValue;
            Session["parentLevelId"] = strIDValue;
        }

        gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
        TimeFormat = Convert.ToString(Session["ITimeFormat"]);
        // An "LT" session time format becomes the 12-hour pattern "hh:mm tt".
        if (TimeFormat == "LT")
            TimeFormat = "hh:mm tt";
        // Dates passed in the session display format are converted by DateConvertion, and empty
        // ones are left for the year defaults.
        if (From_Date != string.Empty)
            From_Date = objcls_Common.DateConvertion(gstrDateFormat, From_Date);
        if (To_Date != string.Empty)
            To_Date = objcls_Common.DateConvertion(gstrDateFormat, To_Date);

        // First request only: postbacks keep using the table already stored in the session.
        if (!IsPostBack)
        {
            int intCompanyId;
            string strAlertMsg = string.Empty, strModule = string.Empty;
            strScript = "";
            strScript += "<script language='javascript'>";

            bool blnParentCheck = true;
            strModule = "CompressedWorkHours";
            // When no company level is chosen (missing or 0), the grid is hidden and the popup
            // closes after an alert.
            if (Session["parentLevelId"] == null)
                blnParentCheck = false;
            else if (Convert.ToInt32(Session["parentLevelId"]) == 0)
                blnParentCheck = false;

            if (!blnParentCheck)
            {
                Div1.Visible = false;
                strScript = strScript + "alert('" + rm.GetString("Alert_SelectCompany", ci) + "');parent.$('#myModal').modal('hide');";
                strScript += "</script>";
                Page.RegisterStartupScript("AlertCompressedWorkHoursApproval", strScript);
                return;
            }

            // The approval settings are read for the top company above the selected level.
            intCompanyId = getParentCompany(Convert.ToInt32(Session["parentLevelId"]));
            strAlertMsg = GetApprovalStatus(intCompanyId, strModule);

            // Only the two listed results stop the page; "ApprovalRequired" and an empty result
            // both go on.
            switch (strAlertMsg)
            {
                case "ApprovalNotRequired":
                    strAlertMsg = rm.GetString("Alert_ApprovalNotRequiredforthiscompany", ci);
                    Div1.Visible = false;
                    strScript = strScript + "alert('" + strAlertMsg + "');parent.$('#myModal').modal('hide');";
                    strScript += "</script>";
                    Page.RegisterStartupScript("AlertCompressedWorkHoursApproval", strScript);
                    return;
                case "NotDefined":
                    strAlertMsg = rm.GetString("Alert_ApprovalSettingsnotdefinedforthiscompany", ci);
                    Div1.Visible = false;
                    strScript = strScript + "alert('" + strAlertMsg + "');parent.$('#myModal').modal('hide');";
                    strScript += "</script>";
                    Page.RegisterStartupScript("AlertCompressedWorkHoursApproval", strScript);
                    return;
                default:
                    break;
            }

            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
            // When there is no active year row, the method returns before binding and the grid
            // stays unbound.
            dsYearSetting = objYearSettingsEventData.GetActiveYearSettings();
            if (dsYearSetting.Tables[0].Rows.Count > 0)
            {
                StartMonth = dsYearSetting.Tables[0].Rows[0]["StartMonth"].ToString();
                StartYear = dsYearSetting.Tables[0].Rows[0]["StartYear"].ToString();
                vmonthValue = MonthValue(StartMonth);
                // Builds a yyyy/MM/dd string (as DateConvertion gives) from the active year settings,
                // which parses in any culture. Example: StartMonth "April", StartYear "2024" gives
                // "2024/04/01". An unknown month name maps to 0, which throws.
                startDate = new DateTime(Convert.ToInt32(StartYear), vmonthValue, 1).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
                EndMonth = dsYearSetting.Tables[0].Rows[0]["EndMonth"].ToString();
                EndYear = dsYearSetting.Tables[0].Rows[0]["EndYear"].ToString();
                vmonthValue = MonthValue(EndMonth);
                // The end date is the last day of the end month, such as "2024/06/30" for "June". It
                // is only used when no ToDate was passed.
                endDate = new DateTime(Convert.ToInt32(EndYear), vmonthValue, 1).AddMonths(1).AddDays(-1).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);

                // A level of "0" is passed to the lookup as null.
                if (LevelId == "0")
                {
                    LevelId = null;
                }

                // The status list's placeholder entry is treated as "All".
                if (Status == "-Select Status-")
                {
                    Status = "All";
                }

                // Example: with no FromDate or ToDate and an April-to-March year, the range runs
                // from the first day of April to the last day of the following March.
                if (From_Date == string.Empty)
                {
                    From_Date = startDate;
                }

                if (To_Date == string.Empty)
                {
                    To_Date = endDate;
                }

                BindCompressedWorkHoursSanctionDetails();
                // Buttons follow the listed status: Pending rows can be forwarded or rejected,
                // Forwarded rows approved or rejected, and Approved or Rejected rows only
                // rejected. Any other status, such as "All", leaves the buttons' existing enabled
                // states.
                switch (Status)
                {
                    case "Pending":
                        btnPending.Enabled = false;
                        btnForwarded.Enabled = true;
                        btnApproved.Enabled = false;
                        btnReject.Enabled = true;
                        break;
                    case "Approved":
                        btnPending.Enabled = false;
                        btnForwarded.Enabled = false;
                        btnApproved.Enabled = false;
                        btnReject.Enabled = true;
                        break;
                    case "Forwarded":
                        btnPending.Enabled = false;
                        btnForwarded.Enabled = false;
                        btnApproved.Enabled = true;
                        btnReject.Enabled = true;
                        break;
                    case "Rejected":
                        btnPending.Enabled = false;
                        btnForwarded.Enabled = false;
                        btnApproved.Enabled = false;
                        btnReject.Enabled = true;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                return;
            }
        }
        // Postback event handlers run after this, so they see the flag set.
        checkRecordExists = true;
    }
    /// <summary>
    /// Builds the sidebar menu HTML from up to three levels of getUserMenu results and stores it in
    /// TopMenu and TopMenuPrevious. In the non-Arabic branch, an entry whose display name is X
    /// takes its label, title and icon file name from the resource keys X, X_Title and X_Icon. The
    /// Arabic resource set gets a simpler list without icons, whose third level comes from
    /// getReportMenu instead.
    /// </summary>
    private void loadMenu()
    {

        string _strLanguage = Convert.ToString(Session["Session_ActiveLanguage"]);
        rm = new ResourceManager(_strLanguage, Assembly.Load("App_GlobalResources"));
        CultureInfo objci;
        objci = Thread.CurrentThread.CurrentCulture;
        String sDemo = string.Empty;
        // The demo edition, "Standard" or "Express", is passed to every menu query; any other
        // value becomes an empty string.
        if (this.Session["Demo"] != null)
        {
            if (this.Session["Demo"].ToString() == "Standard")
            {
                sDemo = "Standard";
            }
            else if (this.Session["Demo"].ToString() == "Express")
            {
                sDemo = "Express";
            }
        }
        cls_Common objclscommon = new cls_Common();
        DataSet dt = new DataSet();
        DataSet ds1 = new DataSet();
        DataSet ds2 = new DataSet();
        DataSet ds3 = new DataSet();
        int j = 0, k = 0;
        int n = 1;
        string strResult = string.Empty;
        if (_strLanguage == "Resources.Resource_AR")
        {
            strResult += "<ul class='sidebar-menu' id='MainMenu' runat='server'>";
            strResult = "<ul class='treeview-menu'>";
            // User group 0 produces no menu entries.
            if (Convert.ToInt16(this.Session["userGroup_Id"]) != 0)
            {
                dt = objclscommon.getUserMenu(0, (Int16)Convert.ToInt16(this.Session["userGroup_Id"]), sDemo);
                for (int i = 0; i <= dt.Tables[0].Rows.Count - 1; i++)
                {
                    string strmenuName = dt.Tables[0].Rows[i]["displayName"].ToString();
                    strResult += "<li class='hasmore'><a href='" + dt.Tables[0].Rows[i]["path"] + "' title='" + rm.GetString(strmenuName, objci) + " '><span>" + rm.GetString(strmenuName, objci) + "</span> </a>";
                    ds1 = objclscommon.getUserMenu(Convert.ToInt32(dt.Tables[0].Rows[i]["pageid"]), Convert.ToInt16(this.Session["userGroup_Id"]), sDemo);
                    strResult += "<ul class='treeview-menu'>";
                    for (int l = 0; l <= ds1.Tables[0].Rows.Count - 1; l++)
                    {
                        string strmenuNameChild = ds1.Tables[0].Rows[l]["displayName"].ToString();
                        if (ds1.Tables[0].Rows[l]["path"].ToString() != string.Empty)
                        {
                            strResult += "<li class='hasmore'><a href='" + ds1.Tables[0].Rows[l]["path"] + "' title='" + rm.GetString(strmenuNameChild, objci) + " '>" + rm.GetString(strmenuNameChild, objci) + " </a>";
                        }
                        else
                        {
                            strResult += "<li class='hasmore'><a title='" + rm.GetString(strmenuNameChild, objci) + " '><span class='nav-arrow'>" + rm.GetString(strmenuNameChild, objci) + " </span></a>";
                        }

                        // For each second-level entry, report groups whose ParentIdForSubMenu
                        // equals its pageId get a nested dropdown of their report pages.
                        ds2 = objclscommon.getReportMenu("ReportsMenu", Convert.ToInt16(this.Session["userGroup_Id"]));
                        j = 0;
                        for (; j <= ds2.Tables[0].Rows.Count - 1; j++)
                        {
                            if (ds1.Tables[0].Rows[l]["pageId"].ToString() == ds2.Tables[0].Rows[j]["ParentIdForSubMenu"].ToString())
                            {
                                ds3 = objclscommon.getReportMenu(ds2.Tables[0].Rows[j]["ParentIdForSubMenu"].ToString(), Convert.ToInt16(this.Session["userGroup_Id"]));
                                strResult += "<ul class='dropdown'>";
                                k = 0;
                                for (; k <= ds3.Tables[0].Rows.Count - 1; k++)
                                {
                                    string subMenuName = ds3.Tables[0].Rows[k]["displayName"].ToString();
                                    strResult += "<li class='hasmore'><a href='" + ds3.Tables[0].Rows[k]["path"] + "' title='" + rm.GetString(subMenuName, objci) + " '>" + rm.GetString(subMenuName, objci) + "</a></li>";
                                }
                                strResult += "</ul>";
                            }
                        }
                        strResult += "</li>";
                    }
                    strResult += "</ul></li>";
                    ds1.Dispose();
                    n++;
                }
            }
            strResult += "</ul></div>";
        }
        else
        {
            if (Convert.ToInt16(this.Session["userGroup_Id"]) != 0)
            {
                dt = objclscommon.getUserMenu(0, (Int16)Convert.ToInt16(this.Session["userGroup_Id"]), sDemo);
                for (int i = 0; i <= dt.Tables[0].Rows.Count - 1; i++)
                {
                    String strmenuName = Convert.ToString(dt.Tables[0].Rows[i]["displayName"]);
                    string strmenuTitle = strmenuName + "_Title";
                    string strmenuIcon = strmenuName + "_Icon";
                    ds1 = objclscommon.getUserMenu(Convert.ToInt32(dt.Tables[0].Rows[i]["pageid"]), Convert.ToInt16(this.Session["userGroup_Id"]), sDemo);
                    // Top entries that have children get an arrow and an open nested list, which
                    // is closed after the child loop.
                    if (ds1.Tables[0].Rows.Count > 0)
                    {
                        strResult += "<li id='" + Convert.ToString(dt.Tables[0].Rows[i]["displayName"]) + "'><a class='menu-hed' href='" + dt.Tables[0].Rows[i]["path"] + "' id='" + Convert.ToString(dt.Tables[0].Rows[i]["pageid"]) + "'" +
                            " title='" + rm.GetString(strmenuTitle, objci) + " '><img class='icon' src='dist/img/" + rm.GetString(strmenuIcon, objci) + "'><span>" + rm.GetString(strmenuName, objci) + "</span><i class='fa fa-angle-right pull-right'></i></a>";
                        strResult += "<ul class='treeview-menu'>";
                    }
                    else
                    {
                        strResult += "<li id='" + Convert.ToString(dt.Tables[0].Rows[i]["displayName"]) + "'><a class='menu-hed' href='" + dt.Tables[0].Rows[i]["path"] + "' id='" + Convert.ToString(dt.Tables[0].Rows[i]["pageid"]) + "'" +
                            " title='" + rm.GetString(strmenuTitle, objci) + " '><img class='icon' src='dist/img/" + rm.GetString(strmenuIcon, objci) + "'><span>" + rm.GetString(strmenuName, objci) + "</span></a>";
                    }
                    for (int l = 0; l <= ds1.Tables[0].Rows.Count - 1; l++)
                    {
                        String strmenuNameChild = Convert.ToString(ds1.Tables[0].Rows[l]["displayName"]);
                        string strmenuTitleChild = strmenuNameChild + "_Title";
                        // A child with no path is rendered without an href and with an arrow.
                        if (ds1.Tables[0].Rows[l]["path"].ToString() != string.Empty)
                        {
                            strResult += "<li id='" + Convert.ToString(ds1.Tables[0].Rows[l]["displayName"]) + "'><a href='" + ds1.Tables[0].Rows[l]["path"] + "' id='" + Convert.ToString(ds1.Tables[0].Rows[l]["pageid"]) + "'" +
                            " title='" + rm.GetString(strmenuTitleChild, objci) + " '><i class='fa fa-circle-o'></i>" + rm.GetString(strmenuNameChild, objci) + " </a>";
                        }
                        else
                        {
                            strResult += "<li id='" + Convert.ToString(ds1.Tables[0].Rows[l]["displayName"]) + "'><a " +
                            "id='" + Convert.ToString(ds1.Tables[0].Rows[l]["pageid"]) + "'" + " title='" + rm.GetString(strmenuTitleChild, objci) + " '><i class='fa fa-circle-o'></i>" + rm.GetString(strmenuNameChild, objci) + " <i class='fa fa-angle-right pull-right' style='padding-left:10px' ></i></a>";
                        }

                        // Third level: the child's own children, nested in a list whose id is the
                        // child's display name.
                        ds2 = objclscommon.getUserMenu(Convert.ToInt32(ds1.Tables[0].Rows[l]["pageId"]), Convert.ToInt16(this.Session["userGroup_Id"]), sDemo);
                        if (ds2.Tables[0].Rows.Count > 0)
                        {
                            strResult = strResult + "<ul class='treeview-menu' id='" + ds1.Tables[0].Rows[l]["displayname"].ToString() + "' style='padding:10px'>";
                            k = 0;
                            for (; k <= ds2.Tables[0].Rows.Count - 1; k++)
                            {
                                String strmenuNameChildChild = Convert.ToString(ds2.Tables[0].Rows[k]["displayName"]);
                                string strmenuTitleChildChild = strmenuNameChildChild + "_Title";
                                strResult += "<li class='active' id='" + Convert.ToString(ds2.Tables[0].Rows[k]["displayName"]) + "' style='padding-left:8px'><a href='" + ds2.Tables[0].Rows[k]["path"] + "' id='" + Convert.ToString(ds2.Tables[0].Rows[k]["pageid"]) + "'" +
                                     " title='" + rm.GetString(strmenuTitleChildChild, objci) + " '><i class='fa fa-circle-o'></i>" + rm.GetString(strmenuNameChildChild, objci) + "</a></li>";
                            }
                            // A list of exactly two third-level items gets a separator item at its
                            // end.
                            if (ds2.Tables[0].Rows.Count == 2)
                            {
                                strResult += "<li class='line-spec'></li>";
                            }
                            strResult += "</ul>";
                        }
                        strResult += "</li>";
                    }
                    if (ds1.Tables[0].Rows.Count > 0)
                    {
                        strResult += "</ul>";
                    }
                    strResult += "</li>";
                    ds1.Dispose();
                    n++;
                }
            }
        }
        dt.Clear();
        dt.Dispose();
        Session["TopMenu"] = strResult;
        Session["TopMenuPrevious"] = strResult;
    }
    /// <summary>
    /// Copies the year settings row into the session and keeps a display text such as "April 2024 -
    /// March 2025" in the application cache under ActiveYearSetting, which LoadYear shows. That
    /// cache entry is shared by all users, has a sliding expiry of the session timeout, and is
    /// replaced only when the text changes. When there is no year row, it caches an empty string
    /// and sets SearchFromDate to today in the session date format.
    /// </summary>
    protected void GenerateMenu()
    {
        cls_Common objcls_Common = new cls_Common();
        DataSet dsYearSetting = new DataSet();
        string yearsetting = string.Empty; string strFromYear;
        string strFromMonth; string strToYear; string strToMonth;
        dsYearSetting = objcls_Common.GetYearsetting();
        if (dsYearSetting.Tables[0].Rows.Count > 0)
        {
            Session["YearSettingsId"] = Convert.ToInt32(dsYearSetting.Tables[0].Rows[0]["YearSettings_Id"]);
            Session["YearSettingFromDate"] = Convert.ToString(dsYearSetting.Tables[0].Rows[0]["YearSettingFromDate"]);
            Session["YearSettingToDate"] = Convert.ToString(dsYearSetting.Tables[0].Rows[0]["YearSettingToDate"]);
            strFromYear = dsYearSetting.Tables[0].Rows[0]["StartYear"].ToString();
            strFromMonth = dsYearSetting.Tables[0].Rows[0]["StartMonth"].ToString();
            strToYear = dsYearSetting.Tables[0].Rows[0]["EndYear"].ToString();
            strToMonth = dsYearSetting.Tables[0].Rows[0]["EndMonth"].ToString();
            Session["SearchFromDate"] = Convert.ToDateTime(dsYearSetting.Tables[0].Rows[0]["FromDate"]);
            yearsetting = strFromMonth + " " + strFromYear + " - " + strToMonth + " " + strToYear;
            string sActiveYearSetting = Convert.ToString(Cache["ActiveYearSetting"]);
            if (sActiveYearSetting == null || sActiveYearSetting == string.Empty)
            {
                // The TimeSpan arguments are days, hours, minutes, seconds and milliseconds, so a
                // 20-minute session timeout gives a 20-minute sliding expiry; DateTime.MaxValue
                // means no absolute expiry.
                TimeSpan timeout = new TimeSpan(0, 0, System.Web.HttpContext.Current.Session.Timeout, 0, 0);
                System.Web.HttpContext.Current.Cache.Insert("ActiveYearSetting", yearsetting, null, DateTime.MaxValue, timeout, System.Web.Caching.CacheItemPriority.NotRemovable, null);
            }
            else
            {
                if (yearsetting != sActiveYearSetting)
                {
                    TimeSpan timeout = new TimeSpan(0, 0, System.Web.HttpContext.Current.Session.Timeout, 0, 0);
                    System.Web.HttpContext.Current.Cache.Remove("ActiveYearSetting");
                    System.Web.HttpContext.Current.Cache.Insert("ActiveYearSetting", yearsetting, null, DateTime.MaxValue, timeout, System.Web.Caching.CacheItemPriority.NotRemovable, null);
                }
            }
        }
        else
        {
            TimeSpan timeout = new TimeSpan(0, 0, System.Web.HttpContext.Current.Session.Timeout, 0, 0);
            System.Web.HttpContext.Current.Cache.Remove("ActiveYearSetting");
            System.Web.HttpContext.Current.Cache.Insert("ActiveYearSetting", string.Empty, null, DateTime.MaxValue, timeout, System.Web.Caching.CacheItemPriority.NotRemovable, null);
            // This branch needs MDateFormat in the session; calling ToString on a missing value
            // throws.
            Session["SearchFromDate"] = Convert.ToDateTime(System.DateTime.Now.ToShortDateString()).ToString(Session["MDateFormat"].ToString());
        }
    }
    /// <summary>
    /// Shows the cached year text on the master page labels with the month names shortened, so
    /// "April 2024 - March 2025" becomes "Apr 2024 - Mar 2025". The master page must contain
    /// lblYear and lblYearData.
    /// </summary>
    private void LoadYear()
    {
        Label lblYear = (Label)Master.FindControl("lblYear");
        Label lblYearData = (Label)Master.FindControl("lblYearData");
        string sActiveYearSetting = Convert.ToString(Cache["ActiveYearSetting"]);
        if (sActiveYearSetting != null && sActiveYearSetting != "")
        {
            lblYear.Text = rm.GetString("Year", ci);
            lblYearData.Text = sActiveYearSetting;
            // Each entry is "full|short"; "May|May" leaves May unchanged.
            string[] strDate = new string[] { "January|Jan", "February|Feb", "March|Mar", "April|Apr", "May|May", "June|Jun", "July|Jul", "August|Aug", "September|Sep", "October|Oct", "November|Nov", "December|Dec" };
            foreach (string str in strDate)
            {
                string[] strMain = str.Split('|');
                if (lblYearData.Text.Contains(strMain[0]))
                {
                    lblYearData.Text = lblYearData.Text.Replace(strMain[0], strMain[1]);
                }
            }
        }
        else
        {
            lblYearData.Text = string.Empty;
        }
    }

    /// <summary>
    /// Returns the LevelID in the first row of the parent levels of the given level, or 0 when
    /// there is no row or no DataSet. The level is first given to GetOrgParentLevels_FromID, and
    /// the rows are then read with GetOrgParentLevels on the same object.
    /// </summary>
    public int getParentCompany(int iEmployeeLevelID)
    {
        org_levelsEventData myEventData = new org_levelsEventData();
        myEventData.GetOrgParentLevels_FromID(iEmployeeLevelID);

        DataSet myDataset = new DataSet();
        myDataset = myEventData.GetOrgParentLevels();

        int iLevelUserID = 0;
        if (myDataset != null)
        {
            // A non-null DataSet must contain at least one table here.
            if (myDataset.Tables[0].Rows.Count > 0)
                iLevelUserID = Convert.ToInt32(myDataset.Tables[0].Rows[0]["LevelID"].ToString());
        }
        return iLevelUserID;
    }
    /// <summary>
    /// Maps the company's approval settings to a code that Page_Load switches on. It gives
    /// "ApprovalNotRequired" when the module column named by strModule is false, and
    /// "ApprovalRequired" when that column is true or when license page 228 is absent. It gives
    /// "NotDefined" when the company has no settings row, and an empty string when the query
    /// returns no table.
    /// </summary>
    public string GetApprovalStatus(int intCompanyId, string strModule)
    {
        int intflag = 0;

        intflag = objcls_Common.CheckPageExistsInLicense(228);
        string strAlertMsg = string.Empty;

        if (intflag == 1)
        {
            DataSet myDataSet = new DataSet();
            ShiftEvenData myEventData = new ShiftEvenData();
            myDataSet = myEventData.SelectApprovalSettings(intCompanyId);
            if (myDataSet != null && myDataSet.Tables.Count > 0)
            {
                if (myDataSet.Tables[0].Rows.Count > 0)
                {
                    // The column named by strModule must exist and must not be null; DBNull cannot
                    // be converted to bool and throws.
                    if (!Convert.ToBoolean(myDataSet.Tables[0].Rows[0][strModule]))
                    {
                        strAlertMsg = "ApprovalNotRequired";
                    }
                    else
                    {
                        strAlertMsg = "ApprovalRequired";
                    }
                }
                else
                {
                    strAlertMsg = "NotDefined";
                }
            }
        }
        else
        {
            strAlertMsg = "ApprovalRequired";
        }
        return strAlertMsg;
    }

    /// <summary>
    /// Loads the rows for the current filters and stores them, with their count, in the session.
    /// That stored table is the one every later handler reads and edits.
    /// </summary>
    public void BindCompressedWorkHoursSanctionDetails()
    {
        // SuperAdmin users and users with HasSpecialRights get the super-admin query, which takes
        // the date strings as they are. The other query parses them with Convert.ToDateTime in the
        // current culture, so an unparsable date throws there.
        if (Convert.ToString(Session["UserGroupName"]) == "SuperAdmin" || Convert.ToString(Session["HasSpecialRights"]) == "True")
        {
            dtCompressedWorkHoursSanctionView = objCompressedWorkHoursEventData.GetCWHSanctionDetailsForSuperAdmin(
                Convert.ToInt32(Session["EmpAutoId"]), LevelId, Status, EmployeeID, EmployeeName,
                EmployeeCategory, EmployeeType, From_Date, To_Date, strSwipeCard, 
                Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(Session["parentLevelId"]));
        }
        else
        {
            dtCompressedWorkHoursSanctionView = objCompressedWorkHoursEventData.GetCWHSanctionDetails(
                Convert.ToInt32(Session["EmpAutoId"]), LevelId, Status, EmployeeID, EmployeeName,
                EmployeeCategory, EmployeeType, Convert.ToDateTime(From_Date),
                Convert.ToDateTime(To_Date), strSwipeCard, Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(Session["parentLevelId"]));
        }

        Session["TotalEmployees"] = dtCompressedWorkHoursSanctionView.Rows.Count;
        Session["DataCompressedWorkHoursSanction"] = dtCompressedWorkHoursSanctionView;

        // An empty result is still bound so the grid shows its empty-data text, but the action
        // buttons and remarks are hidden and the flag below is cleared.
        if (dtCompressedWorkHoursSanctionView.Rows.Count > 0)
        {
            gdCompressedWorkHoursSanctionView.DataSource = dtCompressedWorkHoursSanctionView;
            gdCompressedWorkHoursSanctionView.DataBind();
        }
        else
        {
            gdCompressedWorkHoursSanctionView.DataSource = dtCompressedWorkHoursSanctionView;
            gdCompressedWorkHoursSanctionView.DataBind();

            btnApproved.Visible = false;
            btnForwarded.Visible = false;
            btnPending.Visible = false;
            btnReject.Visible = false;
            lblRemarks.Visible = false;
            txtRemarks.Visible = false;
            checkRecordExists = false;
        }

        // Restores the header checkbox from SelectAllStatus, which must already be in the session,
        // because ToString on a missing value throws.
        if (checkRecordExists == true)
        {
            CheckBox chk = new CheckBox();
            chk = (CheckBox)gdCompressedWorkHoursSanctionView.HeaderRow.Cells[0].FindControl("checkall");
            chk.Checked = Convert.ToBoolean(Session["SelectAllStatus"].ToString());
        }
    }

    /// <summary>
    /// Maps an exact, case-sensitive English month name to 1 through 12; anything else, such as
    /// "april" or "Apr", gives 0.
    /// </summary>
    public int MonthValue(string monthName)
    {
        Int32 monthValue = default(Int32);

        switch (monthName)
        {
            case "January":
                monthValue = 1;
                break;
            case "February":
                monthValue = 2;
                break;
            case "March":
                monthValue = 3;
                break;
            case "April":
                monthValue = 4;
                break;
            case "May":
                monthValue = 5;
                break;
            case "June":
                monthValue = 6;
                break;
            case "July":
                monthValue = 7;
                break;
            case "August":
                monthValue = 8;
                break;
            case "September":
                monthValue = 9;
                break;
            case "October":
                monthValue = 10;
                break;
            case "November":
                monthValue = 11;
                break;
            case "December":
                monthValue = 12;
                break;
            default:
                monthValue = 0;
                break;
        }

        return monthValue;
    }

    /// <summary>
    /// Grid columns 2 to 9 get localized headers by position, so the column order in the markup
    /// must match; columns 0 and 1 keep their markup headers.
    /// </summary>
    private void LoadStrings(System.Globalization.CultureInfo ci)
    {
        lbl_Header.Text = rm.GetString("UserGroups_CompressedWorkHoursSanction", ci);
        btnPending.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Pending", ci);
        btnApproved.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Approved", ci);
        btnForwarded.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Forwarded", ci);
        btnReject.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Reject", ci);
        lblRemarks.Text = rm.GetString("email_Remarks", ci);
        btn_Back.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Back", ci);

        gdCompressedWorkHoursSanctionView.Columns[2].HeaderText = rm.GetString("email_EmployeeId", ci);
        gdCompressedWorkHoursSanctionView.Columns[3].HeaderText = rm.GetString("email_EmployeeName", ci);
        gdCompressedWorkHoursSanctionView.Columns[4].HeaderText = rm.GetString("CompressedWorkHours_ApplicationDate", ci);
        gdCompressedWorkHoursSanctionView.Columns[5].HeaderText = rm.GetString("CompressedWorkHours_FromDate", ci);
        gdCompressedWorkHoursSanctionView.Columns[6].HeaderText = rm.GetString("CompressedWorkHours_ToDate", ci);
        gdCompressedWorkHoursSanctionView.Columns[7].HeaderText = rm.GetString("CompressedWorkHours_CompressedWorkHour", ci);
        gdCompressedWorkHoursSanctionView.Columns[8].HeaderText = rm.GetString("email_Reason", ci);
        gdCompressedWorkHoursSanctionView.Columns[9].HeaderText = rm.GetString("email_Status", ci);
    }

    /// <summary>
    /// Requires a viewPrv row for page 335 and the user's group. When there is none, the user is
    /// sent to TransactionLandingPage.aspx and the request ends.
    /// </summary>
    private void UserRights()
    {
        ds_Checkuser = objCheckUser.checkRights(335, Convert.ToInt32(Session["userGroup_Id"]), "viewPrv");

        if (ds_Checkuser.Tables[0].Rows.Count == 0)
        {
            Response.Redirect("TransactionLandingPage.aspx");
        }
    }

    /// <summary>
    /// Synchronize the RequiredWorkHours from the grid textboxes to the DataTable session
    /// </summary>
    private void SyncRequiredWorkHoursFromGrid()
    {
        // Only rows on the grid page being shown exist in Rows, so hours typed on a page are
        // copied only while that page is shown; the pager handler calls this before it changes
        // page.
        DataTable dtSanction = (DataTable)Session["DataCompressedWorkHoursSanction"];
        if (dtSanction == null) return;

        foreach (GridViewRow row in gdCompressedWorkHoursSanctionView.Rows)
        {
            if (row.RowType == DataControlRowType.DataRow)
            {
                Label lblCompressedWorkHoursId = (Label)row.FindControl("lblCompressedWorkHoursId");
                TextBox txtWorkHours = (TextBox)row.FindControl("txtRequiredWorkHours");

                if (lblCompressedWorkHoursId != null && txtWorkHours != null)
                {
                    if (string.IsNullOrEmpty(lblCompressedWorkHoursId.Text.Trim())) continue;
                    // The id label's text goes straight into the filter expression, so it must be
                    // numeric.
                    DataRow[] rows = dtSanction.Select("CWH_App_Id = " + lblCompressedWorkHoursId.Text.Trim());
                    if (rows.Length > 0)
                    {
                        // The trimmed text is stored as typed, so an empty box stores an empty
                        // string.
                        rows[0]["CompressedWorkHour"] = txtWorkHours.Text.Trim();
                    }
                }
            }
        }
        Session["DataCompressedWorkHoursSanction"] = dtSanction;
    }

    /// <summary>
    /// Applies Status to every ticked row of the session table. First the grid hours are copied in,
    /// so the XML and the mails carry them, and the weekday rule is checked. For Approved, the
    /// rejected and current-week checks run again; then one update call saves all rows and each row
    /// is mailed. The session table must exist, and it is null after a successful save.
    /// </summary>
    protected void UpdatedCompressedWorkHoursStatus(string Status)
    {
        // Synchronize textbox values into session DataTable before save
        SyncRequiredWorkHoursFromGrid();

        // Checked again after the sync, on top of each button's own check.
        if (!IsActionAllowedToday())
        {
            Message(GetDayRestrictionMessage());
            return;
        }

        // These are the same checks as in btn_Approved_Click, run on the table after the hours
        // sync. A ticked Rejected row, or a ticked row with a parseable ApplicationDate outside
        // this week, stops the whole action.
        if (Status == "Approved")
        {
            DataTable dtSanctionValidation = (DataTable)Session["DataCompressedWorkHoursSanction"];
            if (dtSanctionValidation != null)
            {
                DateTime today = DateTime.Today;
                int dow = (int)today.DayOfWeek;
                // Monday of the current week: on Sunday (0) it steps back 6 days, on any other day
                // back DayOfWeek minus 1. Example: on a Wednesday (3) it steps back 2 days; on a
                // Saturday (6) back 5, and on Sunday back 6, so the weekend belongs to the week
                // that began on the Monday before.
                DateTime monday = today.AddDays(dow == 0 ? -6 : -(dow - 1));
                DateTime friday = monday.AddDays(4);

                foreach (DataRow rowVal in dtSanctionValidation.Rows)
                {
                    // Only rows ticked in the session table, with SelectedRecords "1", are
                    // checked.
                    if (Convert.ToString(rowVal["SelectedRecords"]) != "1") continue;

                    string recordStatus = Convert.ToString(rowVal["Status"]).Trim();
                    if (recordStatus.Equals("Rejected", StringComparison.OrdinalIgnoreCase))
                    {
                        Message(rm.GetString("Alert_RejectedRecordCannotBeApproved", ci) ?? "Rejected records cannot be modified to Approved.");
                        return;
                    }

                    // This week check uses ApplicationDate, while the grid and the checkbox
                    // handlers lock rows by FromDate; a missing or unparseable date passes.
                    if (dtSanctionValidation.Columns.Contains("ApplicationDate"))
                    {
                        string applicationDateStr = Convert.ToString(rowVal["ApplicationDate"]);
                        if (!string.IsNullOrEmpty(applicationDateStr))
                        {
                            DateTime applicationDate;
                            if (DateTime.TryParse(applicationDateStr, out applicationDate))
                            {
                                if (applicationDate.Date < monday.Date || applicationDate.Date > friday.Date)
                                {
                                    Message(rm.GetString("Alert_OnlyCurrentWeekRecordsCanBeApproved", ci) ?? "Only current week (Monday to Friday) records can be Approved.");
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        string strRemarks = string.Empty;
        DataTable dt = new DataTable();
        dt = (DataTable)Session["DataCompressedWorkHoursSanction"];
        strRemarks = txtRemarks.Text.Trim();
        intCount = dt.Rows.Count;

        if (dt.Rows.Count > 0)
        {
            DataTable dtSanction = new DataTable();

            // The filter picks the ticked rows, and ToTable copies them, so the column removal
            // below leaves the session table intact.
            dt.DefaultView.RowFilter = "SelectedRecords=1";
            dtSanction = dt.DefaultView.ToTable();

            if (dtSanction.Rows.Count > 0)
            {
                CheckGrid = true;

                // Remove unwanted columns if they exist
                Action<DataTable, string> removeIfExists = (tbl, col) => {
                    if (tbl.Columns.Contains(col)) tbl.Columns.Remove(col);
                };
                // Display columns are dropped, so the XML keeps the id, the edited hours and any
                // other columns the query returned.
                removeIfExists(dtSanction, "EmployeeID");
                removeIfExists(dtSanction, "Employee_Name");
                removeIfExists(dtSanction, "ApplicationDate");
                removeIfExists(dtSanction, "FromDate");
                removeIfExists(dtSanction, "ToDate");
                removeIfExists(dtSanction, "Reason");
                removeIfExists(dtSanction, "Status");
                removeIfExists(dtSanction, "SelectedRecords");

                StringWriter stringwriter = new StringWriter();
                // WriteXml writes one element per row, with the remaining columns as child
                // elements and no schema.
                dtSanction.WriteXml(stringwriter);

                DataSet dsupdation = new DataSet();
                // One call saves every ticked row; the mails below come after it and cannot undo
                // it.
                dsupdation = objCompressedWorkHoursEventData.UpdateCompressedWorkHoursSanction_Group(Status, strRemarks,
                    Convert.ToInt32(Session["EmpAutoId"]), stringwriter.ToString());

                // The ticked rows are taken again from the full session table, because the copy
                // above lost the name, date and reason columns the mail needs. The filter is
                // cleared afterwards so later reads see all rows.
                DataTable dtCompressedWorkHours = (DataTable)Session["DataCompressedWorkHoursSanction"];
                dtCompressedWorkHours.DefaultView.RowFilter = "SelectedRecords=1";
                DataTable dtCompressedWorkHoursSelected = dtCompressedWorkHours.DefaultView.ToTable();
                dtCompressedWorkHours.DefaultView.RowFilter = string.Empty;

                DataSet dsSendMail = new DataSet();
                dsSendMail.Tables.Add(dtCompressedWorkHoursSelected.Copy());

                // Sends one notification per ticked row, using the status that was just saved.
                for (int row = 0; row < dsSendMail.Tables[0].Rows.Count; row++)
                {
                    int intCWHId = 0;
                    string strEmployeeId = string.Empty;
                    string strEmployeeName = string.Empty;
                    string strEntryDate = string.Empty;
                    string strScheduleIn = string.Empty;
                    string strScheduleOut = string.Empty;
                    string strRequiredWorkHours = string.Empty;
                    string strReason = string.Empty;

                    DataRow dr = dsSendMail.Tables[0].Rows[row];
                    
                    // Handle different Alias names
                    if (dsSendMail.Tables[0].Columns.Contains("CWH_App_Id")) intCWHId = Convert.ToInt32(dr["CWH_App_Id"]);
                    
                    if (dsSendMail.Tables[0].Columns.Contains("EmployeeID")) strEmployeeId = Convert.ToString(dr["EmployeeID"]);
                    else if (dsSendMail.Tables[0].Columns.Contains("Employee_Code_Id")) strEmployeeId = Convert.ToString(dr["Employee_Code_Id"]);

                    if (dsSendMail.Tables[0].Columns.Contains("Employee_Name")) strEmployeeName = Convert.ToString(dr["Employee_Name"]);
                    else if (dsSendMail.Tables[0].Columns.Contains("Employee_FirstName")) strEmployeeName = Convert.ToString(dr["Employee_FirstName"]);

                    if (dsSendMail.Tables[0].Columns.Contains("ApplicationDate")) strEntryDate = Convert.ToString(dr["ApplicationDate"]);
                    else if (dsSendMail.Tables[0].Columns.Contains("CompressedWorkHours_Date")) strEntryDate = Convert.ToString(dr["CompressedWorkHours_Date"]);

                    if (dsSendMail.Tables[0].Columns.Contains("FromDate")) strScheduleIn = Convert.ToString(dr["FromDate"]);
                    else if (dsSendMail.Tables[0].Columns.Contains("ScheduleIn")) strScheduleIn = Convert.ToString(dr["ScheduleIn"]);

                    if (dsSendMail.Tables[0].Columns.Contains("ToDate")) strScheduleOut = Convert.ToString(dr["ToDate"]);
                    else if (dsSendMail.Tables[0].Columns.Contains("ScheduleOut")) strScheduleOut = Convert.ToString(dr["ScheduleOut"]);

                    if (dsSendMail.Tables[0].Columns.Contains("CompressedWorkHour")) strRequiredWorkHours = Convert.ToString(dr["CompressedWorkHour"]);
                    else if (dsSendMail.Tables[0].Columns.Contains("RequiredWorkHours")) strRequiredWorkHours = Convert.ToString(dr["RequiredWorkHours"]);

                    if (dsSendMail.Tables[0].Columns.Contains("Reason")) strReason = Convert.ToString(dr["Reason"]);
                    else if (dsSendMail.Tables[0].Columns.Contains("CompressedWorkHours_Reason")) strReason = Convert.ToString(dr["CompressedWorkHours_Reason"]);

                    DataSet dsEmpAutoId = new DataSet();
                    // The employee code is turned into the auto id that the two manager address
                    // lookups are keyed on.
                    dsEmpAutoId = objCommon.getEmployeeAutoId(strEmployeeId);

                    // EmployeeAutoId is a field: it is reset for each row, so an empty lookup gives
                    // 0 (no manager addresses) and not the previous row's employee.
                    EmployeeAutoId = 0;
                    if (dsEmpAutoId.Tables.Count > 0 && dsEmpAutoId.Tables[0].Rows.Count > 0)
                    {
                        EmployeeAutoId = Convert.ToInt32(dsEmpAutoId.Tables[0].Rows[0]["Employee_Id"]);
                    }
                    
                    dsEmailIdOfReportingTo = objPermissionEventData.SelectMailIdOfReportingTo(EmployeeAutoId);
                    dsEmailIdOfSanctionAuthority = objPermissionEventData.SelectMailIdOfSanctionAuthority(EmployeeAutoId);

                    // ParseDate throws on an unparsable date, and an empty get-back result throws on
                    // its first row. The update is already saved, so such a row only gets no mail
                    // and the loop goes on with the next.
                    string ParentID, strFormCWHEmailID;
                    try
                    {
                        DateTime CompressedWorkHoursDate = ParseDate(strEntryDate);
                        DataSet dsInsertedValue = objCompressedWorkHoursGetBack.SelectInsertedValueGetBack("",
                            CompressedWorkHoursDate,
                            "", "", Convert.ToString(intCWHId));
                        ParentID = Convert.ToString(dsInsertedValue.Tables[0].Rows[0]["ParentID"]);
                        strFormCWHEmailID = Convert.ToString(dsInsertedValue.Tables[0].Rows[0]["EmailId"]);
                    }
                    catch (Exception)
                    {
                        blnCheckEmail = false;
                        continue;
                    }
                    
                    // Format Dates
                    string strFormattedDate = FormatDate(strEntryDate, gstrDateFormat);
                    string strFormattedScheduleIn = FormatDate(strScheduleIn, gstrDateFormat);
                    if (strFormattedScheduleIn != strScheduleIn) strScheduleIn = strFormattedScheduleIn;
                    
                    string strFormattedScheduleOut = FormatDate(strScheduleOut, gstrDateFormat);
                    if (strFormattedScheduleOut != strScheduleOut) strScheduleOut = strFormattedScheduleOut;

                    // A missing row or a null EmailId leaves the address empty, which SendMail
                    // reads as no such manager.
                    strEmailIdSanctioningAuthority = string.Empty;
                    if (dsEmailIdOfSanctionAuthority != null && dsEmailIdOfSanctionAuthority.Tables.Count > 0 &&
                            dsEmailIdOfSanctionAuthority.Tables[0].Rows.Count > 0 && dsEmailIdOfSanctionAuthority.Tables[0].Rows[0]["EmailId"] != DBNull.Value)
                    {
                        strEmailIdSanctioningAuthority = Convert.ToString(dsEmailIdOfSanctionAuthority.Tables[0].Rows[0]["EmailId"]);
                    }
                    
                    strEmailIdReportingTo = string.Empty;
                    if (dsEmailIdOfReportingTo != null && dsEmailIdOfReportingTo.Tables.Count > 0 &&
                        dsEmailIdOfReportingTo.Tables[0].Rows.Count > 0 && dsEmailIdOfReportingTo.Tables[0].Rows[0]["EmailId"] != DBNull.Value)
                    {
                        strEmailIdReportingTo = Convert.ToString(dsEmailIdOfReportingTo.Tables[0].Rows[0]["EmailId"]);
                    }

                    // SendMail catches its own failures and records them only in blnCheckEmail, so
                    // one bad address does not stop the loop.
                    SendMail(intCWHId, strFormCWHEmailID, strEmailIdReportingTo, strEmailIdSanctioningAuthority,
                        strEmployeeId, strEmployeeName, strEntryDate, strScheduleIn, strScheduleOut, strRequiredWorkHours, strReason,
                        Status, ParentID, strRemarks, strFormattedDate);
                }

                // The first row of the update result carries UpdateCount and ProcessedDataCount.
                // When rows were updated, the session table is cleared and the popup returns to
                // the approval list after an alert. Otherwise, if some rows were already
                // processed, Message2 shows an alert and reloads; when neither count is above 0,
                // nothing is shown and the session table stays.
                if (dsupdation != null && dsupdation.Tables.Count > 0 && dsupdation.Tables[0].Rows.Count > 0)
                {
                    statusProcess = true;
                    bool blUpdatedAny = Convert.ToInt16(dsupdation.Tables[0].Rows[0]["UpdateCount"]) > 0;
                    bool blAlreadyProcessed = Convert.ToInt16(dsupdation.Tables[0].Rows[0]["ProcessedDataCount"]) > 0;
                    
                    if (blUpdatedAny)
                    {
                        Session["DataCompressedWorkHoursSanction"] = null;
                        // Example: with two rows where the first fails the get-back and the second
                        // is mailed, blnCheckEmail ends true, so the plain saved message is used.
                        string strSavedKey = blnCheckEmail ? "Alert_SavedSuccessfullyManualApproval" : "Alert_SavedSuccessfullyManualApprovalNot";
                        string strScript = "<script language=\"javascript\">";
                        strScript = strScript + "alert('" + rm.GetString(strSavedKey, ci) + "');location.replace('TA_UI_Transactions_CompressedWorkHoursApproval.aspx');";
                        strScript += "</script>";
                        Page.RegisterStartupScript("alert", strScript);
                        return;
                    }
                    else if (blAlreadyProcessed)
                    {
                        Message2(rm.GetString("Msg_TheRecordhasbeenalreadyprocessedCannotModifytheStatus", ci));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tries the three patterns in the invariant culture, then a current-culture parse, and
    /// otherwise throws FormatException. The order matters: when the first two numbers are both 12
    /// or less, MM/dd/yyyy matches first, so 03/05 of a year reads as March 5th and not May 3rd.
    /// </summary>
    private DateTime ParseDate(string dateStr)
    {
        DateTime date;
        string[] formats = { "dd-MMM-yyyy", "MM/dd/yyyy", "dd/MM/yyyy" };
        if (DateTime.TryParseExact(dateStr, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
        {
            return date;
        }
        if (DateTime.TryParse(dateStr, out date))
        {
            return date;
        }
        throw new FormatException("Invalid date format: '" + dateStr + "'. Expected: dd-MMM-yyyy, MM/dd/yyyy, dd/MM/yyyy");
    }

    /// <summary>
    /// Returns the date rewritten in gstrDateFormat when the text parses, by the same rules as
    /// ParseDate, and the format is one of those three patterns. Otherwise, and for null or empty
    /// text, it returns the text unchanged. Month names written through dd-MMM-yyyy follow the
    /// current culture.
    /// </summary>
    private string FormatDate(string dateStr, string gstrDateFormat)
    {
        if (string.IsNullOrEmpty(dateStr)) return dateStr;
        try
        {
            DateTime date;
             string[] formats = { "dd-MMM-yyyy", "MM/dd/yyyy", "dd/MM/yyyy" };
            if (DateTime.TryParseExact(dateStr, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) || DateTime.TryParse(dateStr, out date))
            {
                if (gstrDateFormat == "dd-MMM-yyyy" || gstrDateFormat == "MM/dd/yyyy" || gstrDateFormat == "dd/MM/yyyy")
                {
                    return date.ToString(gstrDateFormat);
                }
            }
        }
        catch { }
        return dateStr;
    }

    /// <summary>
    /// Builds and sends one notification for a row. It picks the template by status, chooses To and
    /// CC from the two manager addresses and the applicant's address, and fills the template's
    /// &lt;&lt;name&gt;&gt; placeholders. It records the outcome in blnCheckEmail: true after a
    /// send, and false when there is no template, no manager address, or any exception.
    /// </summary>
    private void SendMail(int intCWHId, string strCWHEmailID, string strEmailIdReportingTo, string strEmailIdSanctioningAuthority,
        string EmployeeId, string strEmployeeName, string strEntryDate, string strScheduleIn, string strScheduleOut, 
        string strRequiredWorkHours, string txt_Reason,
        string strCWHStatus, string ParentID, string strRemarks, string strFormattedDate)
    {
        MailMessage myMessage = new MailMessage();
        try
        {
            DataTable dtEmailScript = new DataTable();
            // Pending and Forwarded use the request template CompressedWorkHoursApproval; Approved
            // and Rejected use CompressedWorkHoursApprovalStatus.
            if (strCWHStatus == "Pending" || strCWHStatus == "Forwarded")
            {
                dtEmailScript = objLeaveApplicationEventData.GetEmailScripts("CompressedWorkHoursApproval");
            }
            else
            {
                dtEmailScript = objLeaveApplicationEventData.GetEmailScripts("CompressedWorkHoursApprovalStatus");
            }

            if (dtEmailScript.Rows.Count > 0)
            {
                string strMessage = Convert.ToString(dtEmailScript.Rows[0]["ScriptText"]);
                // The sender address comes from the FromId setting.
                myMessage.From = new MailAddress(ConfigurationManager.AppSettings.Get("FromId"));

                // Requests (Pending, Forwarded) go To the manager who must act next and CC the
                // others. Decisions (Approved, Rejected) go To the applicant and CC the managers.
                // When both managers share one address, it is added once.
                if (!string.IsNullOrEmpty(strEmailIdReportingTo))
                {
                    if (!string.IsNullOrEmpty(strEmailIdSanctioningAuthority))
                    {
                        // Pending with two different managers: To the reporting-to address, CC the
                        // sanctioning authority and the applicant.
                        if (strCWHStatus == "Pending" && (strEmailIdReportingTo != strEmailIdSanctioningAuthority))
                        {
                            myMessage.To.Add(new MailAddress(strEmailIdReportingTo));
                            myMessage.CC.Add(new MailAddress(strEmailIdSanctioningAuthority));
                            if (!string.IsNullOrEmpty(strCWHEmailID))
                                myMessage.CC.Add(new MailAddress(strCWHEmailID));
                        }
                        else if ((strCWHStatus == "Pending" || strCWHStatus == "Forwarded") && (strEmailIdReportingTo == strEmailIdSanctioningAuthority))
                        {
                            // Pending or Forwarded with one shared manager address: To that
                            // address, CC the applicant.
                            myMessage.To.Add(new MailAddress(strEmailIdReportingTo));
                            if (!string.IsNullOrEmpty(strCWHEmailID))
                                myMessage.CC.Add(new MailAddress(strCWHEmailID));
                        }
                        else if ((strCWHStatus == "Approved" || strCWHStatus == "Rejected") && (strEmailIdReportingTo == strEmailIdSanctioningAuthority))
                        {
                            // Approved or Rejected with one shared address: To the applicant, CC
                            // the manager.
                            myMessage.CC.Add(new MailAddress(strEmailIdReportingTo));
                            if (!string.IsNullOrEmpty(strCWHEmailID))
                                myMessage.To.Add(new MailAddress(strCWHEmailID));
                        }
                        else if (strCWHStatus == "Forwarded" && (strEmailIdReportingTo != strEmailIdSanctioningAuthority))
                        {
                            // Forwarded with two different managers: To the sanctioning authority,
                            // CC the reporting-to address and the applicant.
                            myMessage.CC.Add(new MailAddress(strEmailIdReportingTo));
                            myMessage.To.Add(new MailAddress(strEmailIdSanctioningAuthority));
                            if (!string.IsNullOrEmpty(strCWHEmailID))
                                myMessage.CC.Add(new MailAddress(strCWHEmailID));
                        }
                        else if ((strCWHStatus == "Approved" || strCWHStatus == "Rejected") && (strEmailIdReportingTo != strEmailIdSanctioningAuthority))
                        {
                            // Approved or Rejected with two different managers: To the applicant,
                            // CC both managers.
                            myMessage.CC.Add(new MailAddress(strEmailIdReportingTo));
                            myMessage.CC.Add(new MailAddress(strEmailIdSanctioningAuthority));
                            if (!string.IsNullOrEmpty(strCWHEmailID))
                                myMessage.To.Add(new MailAddress(strCWHEmailID));
                        }
                    }
                    else
                    {
                        // Only the reporting-to address is known.
                        if (strCWHStatus == "Pending" || strCWHStatus == "Forwarded")
                        {
                            myMessage.To.Add(new MailAddress(strEmailIdReportingTo));
                            if (!string.IsNullOrEmpty(strCWHEmailID))
                                myMessage.CC.Add(new MailAddress(strCWHEmailID));
                        }
                        else if (strCWHStatus == "Approved" || strCWHStatus == "Rejected")
                        {
                            myMessage.CC.Add(new MailAddress(strEmailIdReportingTo));
                            if (!string.IsNullOrEmpty(strCWHEmailID))
                                myMessage.To.Add(new MailAddress(strCWHEmailID));
                        }
                    }
                }
                else
                {
                    // Only the sanctioning authority address is known; when neither is known, no
                    // recipient is added and the mail is not sent.
                    if (!string.IsNullOrEmpty(strEmailIdSanctioningAuthority))
                    {
                        if (strCWHStatus == "Pending" || strCWHStatus == "Forwarded")
                        {
                            myMessage.To.Add(new MailAddress(strEmailIdSanctioningAuthority));
                            if (!string.IsNullOrEmpty(strCWHEmailID))
                                myMessage.CC.Add(new MailAddress(strCWHEmailID));
                        }
                        else if (strCWHStatus == "Approved" || strCWHStatus == "Rejected")
                        {
                            myMessage.CC.Add(new MailAddress(strEmailIdSanctioningAuthority));
                            if (!string.IsNullOrEmpty(strCWHEmailID))
                                myMessage.To.Add(new MailAddress(strCWHEmailID));
                        }
                    }
                }

                // Link base: when the CompressedWorkHoursApprovallink setting and the session
                // HostServerURL are both a single space, the current request URL without its query
                // string is stored in the session. When the setting is anything other than a
                // single space, the session value is cleared so the setting is used below.
                string strlink = ConfigurationManager.AppSettings.Get("CompressedWorkHoursApprovallink");
                string strApproveLinkSession = Convert.ToString(Session["HostServerURL"]);
                if (strApproveLinkSession == " " && strlink == " ")
                {
                    string link = Request.Url.AbsoluteUri;
                    Session["HostServerURL"] = link;
                    UriBuilder siteUri = new UriBuilder(Request.Url.Scheme, Request.Url.Host, Request.Url.Port, Request.Url.AbsolutePath);
                    strApproveLinkSession = Convert.ToString(siteUri);
                    Session["HostServerURL"] = strApproveLinkSession;
                }
                else if (strlink != " ")
                {
                    Session["HostServerURL"] = "";
                }

                // A mail goes out only when at least one manager address is known; the applicant's
                // address alone does not send one.
                bool sendMail = (!string.IsNullOrEmpty(strEmailIdReportingTo) || !string.IsNullOrEmpty(strEmailIdSanctioningAuthority));
                if (sendMail)
                {
                    // The subject holds the formatted date, the employee id and name, and the
                    // status, separated by " | ".
                    myMessage.Subject = "Compressed Work Hours Approval Form - " + strFormattedDate + " | " + EmployeeId + " - " + strEmployeeName + " | " + strCWHStatus;
                    // Each <<name>> placeholder in the template is replaced; missing hours or
                    // dates show "-".
                    myMessage.Body = strMessage.Replace("<<lblCompressedWorkHoursSanctionForm>>", "Compressed Work Hours Approval Form");
                    myMessage.Body = myMessage.Body.Replace("<<ltr_rtl>>", rm.GetString("Direction", objCultureInfo));
                    myMessage.Body = myMessage.Body.Replace("<<lblemployeeid>>", rm.GetString("email_EmployeeId", objCultureInfo));
                    myMessage.Body = myMessage.Body.Replace("<<employeeid>>", EmployeeId);
                    myMessage.Body = myMessage.Body.Replace("<<lblemployeename>>", rm.GetString("email_EmployeeName", objCultureInfo));
                    myMessage.Body = myMessage.Body.Replace("<<employeename>>", strEmployeeName);
                    myMessage.Body = myMessage.Body.Replace("<<lblapplicationdate>>", rm.GetString("CompressedWorkHours_Date", objCultureInfo));
                    myMessage.Body = myMessage.Body.Replace("<<applicationdate>>", strFormattedDate);
                    myMessage.Body = myMessage.Body.Replace("<<lblCompressedWorkHours>>", "Compressed Work Hours");
                    myMessage.Body = myMessage.Body.Replace("<<CompressedWorkHours>>", string.IsNullOrEmpty(strRequiredWorkHours) ? "-" : strRequiredWorkHours);
                    myMessage.Body = myMessage.Body.Replace("<<lblScheduleStartDate>>", "From");
                    myMessage.Body = myMessage.Body.Replace("<<ScheduleStartDate>>", string.IsNullOrEmpty(strScheduleIn) ? "-" : strScheduleIn);
                    myMessage.Body = myMessage.Body.Replace("<<lblScheduleEndDate>>", "To");
                    myMessage.Body = myMessage.Body.Replace("<<ScheduleEndDate>>", string.IsNullOrEmpty(strScheduleOut) ? "-" : strScheduleOut);
                    myMessage.Body = myMessage.Body.Replace("<<lblreason>>", rm.GetString("email_Reason", objCultureInfo));
                    myMessage.Body = myMessage.Body.Replace("<<reason>>", txt_Reason);
                    myMessage.Body = myMessage.Body.Replace("<<lblStatus>>", "Status");
                    myMessage.Body = myMessage.Body.Replace("<<Status>>", strCWHStatus);

                    // Request mails get a link whose query carries the parameters Page_Load reads.
                    // The row's date is used as both FromDate and ToDate, and 0 for EmpCategory
                    // and EmpType, so those required numbers are present. Decision mails get the
                    // remarks instead.
                    if (strCWHStatus == "Pending" || strCWHStatus == "Forwarded")
                    {
                        myMessage.Body = myMessage.Body.Replace("<<LinkData>>",
                            (Convert.ToString(Session["HostServerURL"]) == string.Empty ? strlink : Convert.ToString(Session["HostServerURL"]))
                            + "?EmpId=" + EmployeeId + "&EmpName=" + "" + "&EmpCategory=" + "0" + "&EmpType=" + "0"
                            + "&FromDate=" + strFormattedDate + "&ToDate=" + strFormattedDate
                            + "&Status=" + strCWHStatus + "&SwipeCard=" + "" + "&ApprovalType=CompressedWorkHours" + "&ParentID=" + ParentID);
                    }
                    else
                    {
                        myMessage.Body = myMessage.Body.Replace("<<Remark>>", strRemarks);
                        myMessage.Body = myMessage.Body.Replace("<<lblRemark>>", "Remark");
                    }

                    // An exception from sending lands in the catch below.
                    objClassCommon.SendMail(myMessage);
                    blnCheckEmail = true;
                }
                else
                {
                    blnCheckEmail = false;
                }
            }
            else
            {
                blnCheckEmail = false;
            }
        }
        catch (Exception)
        {
            // Any failure, such as an address MailAddress rejects or a send error, is only
            // recorded as false; the status is already saved by then.
            blnCheckEmail = false;
        }
    }

    /// <summary>
    /// Handler for the grid's empty-data label; sets its localized no-records text.
    /// </summary>
    public void GetEmptyText(object sender, EventArgs e)
    {
        Label lbl = (Label)sender;
        lbl.Text = rm.GetString("Alert_Norecordsfound", ci);
    }

    /// <summary>
    /// For each data row, locks rows that cannot be ticked, shows dates in the session date format,
    /// and localizes the status and one known reason.
    /// </summary>
    protected void gdCompressedWorkHoursSanctionView_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DateTime today = DateTime.Today;
            int dow = (int)today.DayOfWeek;
            // Same current-week calculation as in UpdatedCompressedWorkHoursStatus.
            DateTime monday = today.AddDays(dow == 0 ? -6 : -(dow - 1));
            DateTime friday = monday.AddDays(4);

            string status = string.Empty;
            if (e.Row.DataItem != null) status = Convert.ToString(DataBinder.Eval(e.Row.DataItem, "Status")).Trim();
            
            string fromDateVal = string.Empty;
            if (e.Row.DataItem != null) fromDateVal = Convert.ToString(DataBinder.Eval(e.Row.DataItem, "FromDate")).Trim();

            bool isRejected = status.Equals("Rejected", StringComparison.OrdinalIgnoreCase);

            bool isInvalidDate = false;
            DateTime parsedFromDate;
            // Only a parseable FromDate outside Monday to Friday locks the row; an empty or
            // unparseable one leaves it selectable.
            if (!string.IsNullOrEmpty(fromDateVal) && DateTime.TryParse(fromDateVal, out parsedFromDate))
            {
                if (parsedFromDate.Date < monday.Date || parsedFromDate.Date > friday.Date)
                {
                    isInvalidDate = true;
                }
            }

            CheckBox chk = (CheckBox)e.Row.FindControl("deletethis");
            if (chk != null)
            {
                // A locked row is unticked, disabled, greyed and made unclickable, and its session
                // row gets SelectedRecords "0", because the update reads that column and not the
                // checkbox.
                if (isRejected || isInvalidDate)
                {
                    chk.Enabled = false;
                    chk.Checked = false;
                    chk.AutoPostBack = false;
                    // Mark session record as deselected
                    e.Row.Style["opacity"] = "0.5";
                    e.Row.Style["background-color"] = "#f0f0f0";
                    e.Row.Style["pointer-events"] = "none";

                    Label lblId = (Label)e.Row.FindControl("lblCompressedWorkHoursId");
                    if (lblId != null && !string.IsNullOrEmpty(lblId.Text.Trim()))
                    {
                        DataTable dtSess = (DataTable)Session["DataCompressedWorkHoursSanction"];
                        if (dtSess != null)
                        {
                            DataRow[] drsRow = dtSess.Select("CWH_App_Id = " + lblId.Text.Trim());
                            if (drsRow.Length > 0)
                            {
                                drsRow[0]["SelectedRecords"] = "0";
                            }
                            Session["DataCompressedWorkHoursSanction"] = dtSess;
                        }
                    }
                }
            }

            // Empty or unparseable date labels keep their text, and MDateFormat must be in the
            // session.
            Label lblCompressedWorkHoursDate = (Label)e.Row.FindControl("lblCompressedWorkHoursDate");
            DateTime dtCompressedWorkHoursDate;
            if (lblCompressedWorkHoursDate != null && !string.IsNullOrEmpty(lblCompressedWorkHoursDate.Text) &&
                DateTime.TryParse(lblCompressedWorkHoursDate.Text, out dtCompressedWorkHoursDate))
            {
                lblCompressedWorkHoursDate.Text = dtCompressedWorkHoursDate.ToString(Session["MDateFormat"].ToString());
            }

            Label lblScheduleIn = (Label)e.Row.FindControl("lblScheduleIn");
            DateTime dtScheduleIn;
            if (lblScheduleIn != null && !string.IsNullOrEmpty(lblScheduleIn.Text) &&
                DateTime.TryParse(lblScheduleIn.Text, out dtScheduleIn))
            {
                lblScheduleIn.Text = dtScheduleIn.ToString(Session["MDateFormat"].ToString());
            }

            Label lblScheduleOut = (Label)e.Row.FindControl("lblScheduleOut");
            DateTime dtScheduleOut;
            if (lblScheduleOut != null && !string.IsNullOrEmpty(lblScheduleOut.Text) &&
                DateTime.TryParse(lblScheduleOut.Text, out dtScheduleOut))
            {
                lblScheduleOut.Text = dtScheduleOut.ToString(Session["MDateFormat"].ToString());
            }

            // Statuses other than these four keep the bound text.
            Label lblCompressedWorkHoursStatus = (Label)e.Row.FindControl("lblCompressedWorkHoursStatus");
            if (lblCompressedWorkHoursStatus != null)
            {
                switch (status)
                {
                    case "Approved":
                        lblCompressedWorkHoursStatus.Text = rm.GetString("btn_Approved", ci);
                        break;
                    case "Forwarded":
                        lblCompressedWorkHoursStatus.Text = rm.GetString("btn_Forwarded", ci);
                        break;
                    case "Pending":
                        lblCompressedWorkHoursStatus.Text = rm.GetString("btn_Pending", ci);
                        break;
                    case "Rejected":
                        lblCompressedWorkHoursStatus.Text = rm.GetString("btn_Reject", ci);
                        break;
                }
            }

            Label lblCompressedWorkHoursReason = (Label)e.Row.FindControl("lblCompressedWorkHoursReason");
            // Only the exact text "Discrepancy Entry" is replaced with its localized form.
            if (lblCompressedWorkHoursReason != null && lblCompressedWorkHoursReason.Text.Trim() == "Discrepancy Entry")
            {
                lblCompressedWorkHoursReason.Text = rm.GetString("Discrepancy_Entry", ci);
            }
        }
    }

    protected void gdCompressedWorkHoursSanctionView_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Hours edited on the page being left are kept in the session table before it is rebound.
        SyncRequiredWorkHoursFromGrid();
        // The new page is bound from the session table, not from the database.
        gdCompressedWorkHoursSanctionView.PageIndex = e.NewPageIndex;
        DataTable dt = (DataTable)Session["DataCompressedWorkHoursSanction"];
        gdCompressedWorkHoursSanctionView.DataSource = dt;
        gdCompressedWorkHoursSanctionView.DataBind();

        // The header checkbox follows SelectAllStatus; a missing value converts to false.
        CheckBox chk = (CheckBox)gdCompressedWorkHoursSanctionView.HeaderRow.Cells[0].FindControl("checkall");
        chk.Checked = Convert.ToBoolean(Session["SelectAllStatus"]);
    }

    /// <summary>
    /// Updates SelectedRecords for the row whose checkbox changed, then ticks the header only if no
    /// row in the whole session table, on any page, is unselected.
    /// </summary>
    protected void grv_Check_CheckedChanged(object sender, EventArgs e)
    {
        DateTime today = DateTime.Today;
        int dow = (int)today.DayOfWeek;
        DateTime monday = today.AddDays(dow == 0 ? -6 : -(dow - 1));
        DateTime friday = monday.AddDays(4);

        Label lblCompressedWorkHoursId = new Label();
        // The id label sits in the same grid row as the checkbox, so FindControl called on the
        // checkbox finds it.
        lblCompressedWorkHoursId.Text = ((Label)((CheckBox)sender).FindControl("lblCompressedWorkHoursId")).Text.ToString();
        
        DataTable dtSanction = (DataTable)Session["DataCompressedWorkHoursSanction"];
        // The session table must still exist here; it is null after a successful save.
        DataRow[] drs = dtSanction.Select("CWH_App_Id = " + lblCompressedWorkHoursId.Text);

        if (drs.Length > 0)
        {
            string recordStatus = Convert.ToString(drs[0]["Status"]).Trim();
            bool isRejected = recordStatus.Equals("Rejected", StringComparison.OrdinalIgnoreCase);

            bool isInvalidDate = false;
            string fromDateVal = Convert.ToString(drs[0]["FromDate"]).Trim();
            DateTime parsedFromDate;
            if (!string.IsNullOrEmpty(fromDateVal) && DateTime.TryParse(fromDateVal, out parsedFromDate))
            {
                isInvalidDate = (parsedFromDate.Date < monday.Date || parsedFromDate.Date > friday.Date);
            }

            // Locked rows are forced to "0" whatever the tick says, matching the lock in
            // RowDataBound.
            if (isRejected || isInvalidDate)
            {
                drs[0]["SelectedRecords"] = "0";
            }
            else
            {
                drs[0]["SelectedRecords"] = ((CheckBox)sender).Checked ? "1" : "0";
            }
        }

        // Example: with three rows where one is Rejected, that row stays "0", so ticking the other
        // two does not tick the header.
        dtSanction.DefaultView.RowFilter = "SelectedRecords=0";
        int unselectedCount = dtSanction.DefaultView.ToTable().Rows.Count;
        dtSanction.DefaultView.RowFilter = string.Empty;
        
        CheckBox chk = (CheckBox)gdCompressedWorkHoursSanctionView.HeaderRow.Cells[0].FindControl("checkall");
        chk.Checked = (unselectedCount == 0);
        Session["SelectAllStatus"] = chk.Checked;
        Session["DataCompressedWorkHoursSanction"] = dtSanction;
    }

    /// <summary>
    /// Sets each selectable row's SelectedRecords to the header's state and rebinds. Rejected rows,
    /// and rows with a parseable FromDate outside this week, are set to "0". The header keeps the
    /// clicked state even when locked rows stay unselected.
    /// </summary>
    protected void grv_CheckAll_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            DateTime today = DateTime.Today;
            int dow = (int)today.DayOfWeek;
            DateTime monday = today.AddDays(dow == 0 ? -6 : -(dow - 1));
            DateTime friday = monday.AddDays(4);

            bool isChecked = ((CheckBox)sender).Checked;
            
            // Hours edited in the grid are kept in the session table before it is rebound.
            SyncRequiredWorkHoursFromGrid();
            DataTable dt = (DataTable)Session["DataCompressedWorkHoursSanction"];
            foreach (DataRow dr in dt.Rows)
            {
                string status = Convert.ToString(dr["Status"]).Trim();
                if (status.Equals("Rejected", StringComparison.OrdinalIgnoreCase))
                {
                    dr["SelectedRecords"] = "0";
                    continue;
                }

                string fromDateVal = Convert.ToString(dr["FromDate"]).Trim();
                DateTime parsedFromDate;
                if (!string.IsNullOrEmpty(fromDateVal) && DateTime.TryParse(fromDateVal, out parsedFromDate))
                {
                    if (parsedFromDate.Date < monday.Date || parsedFromDate.Date > friday.Date)
                    {
                        dr["SelectedRecords"] = "0";
                        continue;
                    }
                }

                dr["SelectedRecords"] = isChecked ? "1" : "0";
            }
            Session["DataCompressedWorkHoursSanction"] = dt;
            
            DataTable dtDisplay = dt.Copy();
            gdCompressedWorkHoursSanctionView.DataSource = dtDisplay;
            gdCompressedWorkHoursSanctionView.DataBind();
            
            CheckBox chk = (CheckBox)gdCompressedWorkHoursSanctionView.HeaderRow.Cells[0].FindControl("checkall");
            chk.Checked = isChecked;
            Session["SelectAllStatus"] = isChecked;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Each action button checks the weekday rule first and then calls
    /// UpdatedCompressedWorkHoursStatus; if CheckGrid is still false afterwards, no ticked row
    /// reached the update.
    /// </summary>
    protected void btn_Pending_Click(object sender, EventArgs e)
    {
        if (!IsActionAllowedToday())
        {
            Message(GetDayRestrictionMessage());
            return;
        }
        UpdatedCompressedWorkHoursStatus("Pending");
        if (CheckGrid == false)
            Message(rm.GetString("Alert_SelectAnyRecord", ci));
    }

    /// <summary>
    /// Runs the rejected and current-week checks before the update, which repeats them after
    /// syncing the grid hours.
    /// </summary>
    protected void btn_Approved_Click(object sender, EventArgs e)
    {
        if (!IsActionAllowedToday())
        {
            Message(GetDayRestrictionMessage());
            return;
        }

        DataTable dtSanctionValidation = (DataTable)Session["DataCompressedWorkHoursSanction"];
        if (dtSanctionValidation != null)
        {
            DateTime today = DateTime.Today;
            int dow = (int)today.DayOfWeek;
            DateTime monday = today.AddDays(dow == 0 ? -6 : -(dow - 1));
            DateTime friday = monday.AddDays(4);

            foreach (DataRow rowVal in dtSanctionValidation.Rows)
            {
                if (Convert.ToString(rowVal["SelectedRecords"]) != "1") continue;

                string recordStatus = Convert.ToString(rowVal["Status"]).Trim();
                if (recordStatus.Equals("Rejected", StringComparison.OrdinalIgnoreCase))
                {
                    Message(rm.GetString("Alert_RejectedRecordCannotBeApproved", ci) ?? "Rejected records cannot be modified to Approved.");
                    return;
                }

                if (dtSanctionValidation.Columns.Contains("ApplicationDate"))
                {
                    string applicationDateStr = Convert.ToString(rowVal["ApplicationDate"]);
                    if (!string.IsNullOrEmpty(applicationDateStr))
                    {
                        DateTime applicationDate;
                        if (DateTime.TryParse(applicationDateStr, out applicationDate))
                        {
                            if (applicationDate.Date < monday.Date || applicationDate.Date > friday.Date)
                            {
                                Message(rm.GetString("Alert_OnlyCurrentWeekRecordsCanBeApproved", ci) ?? "Only current week (Monday to Friday) records can be Approved.");
                                return;
                            }
                        }
                    }
                }
            }
        }

        UpdatedCompressedWorkHoursStatus("Approved");
        // When an earlier alert was already registered through Message, this one uses the same key
        // and is not added, so only the first alert shows.
        if (CheckGrid == false)
            Message(rm.GetString("Alert_SelectAnyRecord", ci));
    }

    protected void btn_Forwarded_Click(object sender, EventArgs e)
    {
        if (!IsActionAllowedToday())
        {
            Message(GetDayRestrictionMessage());
            return;
        }
        UpdatedCompressedWorkHoursStatus("Forwarded");
        if (CheckGrid == false)
            Message(rm.GetString("Alert_SelectAnyRecord", ci));
    }

    protected void btn_Reject_Click(object sender, EventArgs e)
    {
        if (!IsActionAllowedToday())
        {
            Message(GetDayRestrictionMessage());
            return;
        }
        UpdatedCompressedWorkHoursStatus("Rejected");
        if (CheckGrid == false)
            Message(rm.GetString("Alert_SelectAnyRecord", ci));
    }

    /// <summary>
    /// Drops the working table and returns to the approval list page.
    /// </summary>
    protected void btn_Back_Click(object sender, EventArgs e)
    {
        Session["DataCompressedWorkHoursSanction"] = null;
        Response.Redirect("TA_UI_Transactions_CompressedWorkHoursApproval.aspx");
    }

    /// <summary>
    /// Registers an alert under the fixed key setScript; a later call in the same request with that
    /// key is ignored.
    /// </summary>
    private void Message(string messageContent)
    {
        string strScript = "<script language='javascript' type='text/javascript'>";
        strScript = strScript + "alert('" + messageContent + "');";
        strScript += " </script>";
        Page.RegisterStartupScript("setScript", strScript);
    }

    /// <summary>
    /// Shows an alert, then sets the window address to the page's own address so the browser
    /// requests the page again.
    /// </summary>
    private void Message2(string messageContent)
    {
        string strScript = "<script language='javascript' type='text/javascript'>";
        strScript = strScript + "alert('" + messageContent + "');";
        strScript += "var url = window.location.href;";
        strScript += "window.location.href='';";
        strScript += "window.location.href=url;";
        strScript += " </script>";
        Page.RegisterStartupScript("setScript", strScript);
    }

    #endregion
}
