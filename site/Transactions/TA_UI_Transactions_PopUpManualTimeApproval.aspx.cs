/*
 * Shows a popup grid of manual time-entry records for sanction, filtered by query-string values,
 * and lets the user set the selected rows to Pending, Approved, Forwarded or Rejected. Page_Load
 * checks the license, requires a selected company whose approval settings call for approval, and
 * builds a default date range from the active year settings. It then calls
 * BindManualEntrySanctionDetails, which fetches the rows and keeps them in
 * Session["DataManualEntrySanction"]. The checkbox handlers mark rows in that cached table through
 * its SelectedRecords column and keep Session["SelectAllStatus"] in step with the header checkbox.
 * Each status button calls UpdatedManualTimeEntryStatus, which sends the selected ids as XML to
 * one group update, mails each affected entry through SendMail, and reports the result with
 * startup scripts that return to the sanction list page.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using System.Text;
using System.Globalization;
using System.Threading;
using System.Resources;
using System.Reflection;
using System.IO;

public partial class Transactions_PopUpManualTimeEntryApproval : Base.BasePage
{
    protected Label lbl_Header;
    protected SiteMapPath site;
    protected GridView gdManualEntrySanctionView;
    protected HtmlGenericControl Div1;
    protected Label lblRemarks;
    protected TextBox txtRemarks;
    protected LinkButton btnPending;
    protected LinkButton btnApproved;
    protected LinkButton btnForwarded;
    protected LinkButton btnReject;
    protected LinkButton btn_Back;
    protected Label lblApprovalStatus;

    /// <summary>
    /// Three separate cls_Common instances are kept. This one serves the per-row employee id lookup
    /// during a status update, objClassCommon sets the menu marker and sends mail, and
    /// objcls_Common does the license checks and date conversion.
    /// </summary>
    private cls_Common objCommon = new cls_Common();
    /// <summary>
    /// Both mail-address DataSets are overwritten for each selected row inside
    /// UpdatedManualTimeEntryStatus. Only the EmailId of their first row is read, to pick the
    /// sanction authority and reporting-to recipients passed to SendMail.
    /// </summary>
    DataSet dsEmailIdOfSanctionAuthority = new DataSet();
    DataSet dsEmailIdOfReportingTo = new DataSet();
    PermissionEventData objPermissionEventData = new PermissionEventData();

    ManualEntryEventData objManualEntry = new ManualEntryEventData();
    /// <summary>
    /// Used only after the group update, to read back the stored details of each entry by its id:
    /// parent id, applicant mail address, in/out dates, times and punch types.
    /// </summary>
    ManualEntryEventData objManualEntryGetBack = new ManualEntryEventData();
    cls_Common objClassCommon = new cls_Common();
    Cls_CheckUser objCheckUser = new Cls_CheckUser();
    /// <summary>
    /// Serves both the grid fetch (two variants, chosen by user group) and the single group status
    /// update.
    /// </summary>
    ManualEntryEventData objManualEntryEventData = new ManualEntryEventData();
    LeaveApplicationEventData objLeaveApplicationEventData = new LeaveApplicationEventData();
    YearSettingsEventData objYearSettingsEventData = new YearSettingsEventData();
    cls_Common objcls_Common = new cls_Common();
    Rpt_Common rptcommon = new Rpt_Common();
    /// <summary>
    /// Filled by BindManualEntrySanctionDetails and copied into session. Page fields are rebuilt on
    /// every request, so postback handlers read the session copy rather than this field.
    /// </summary>
    DataTable dtManualEntrySanctionView = new DataTable();

    DataSet dsYearSetting = new DataSet();
    DataSet ds_Checkuser = new DataSet();
    /// <summary>
    /// Taken from Session["ITimeFormat"] on every request, with "LT" mapped to "hh:mm tt" in
    /// Page_Load. Mail times are reformatted only when this is "HH:mm" or "hh:mm tt"; any other
    /// value leaves the stored time text as it is.
    /// </summary>
    string TimeFormat = string.Empty;
    string strSwipeCard = "";
    /// <summary>
    /// Written by each SendMail call: true after a send, false when no template, no recipient or an
    /// exception occurs. The caller ANDs it into blnAllMailed, so one failed row switches the final
    /// alert to the "not mailed" text.
    /// </summary>
    private bool blnCheckEmail = true;

    private ResourceManager rm;
    private CultureInfo ci;
    private CultureInfo objCultureInfo;
    /// <summary>
    /// Holds the start month number first and is then reused for the end month number while the
    /// default date range is built.
    /// </summary>
    private int vmonthValue;
    private string startDate;
    private bool CheckGrid;
    private bool statusProcess;
    /// <summary>
    /// Defaults to false and is set true only on the last line of Page_Load.
    /// BindManualEntrySanctionDetails reads it to decide whether to sync the header checkbox, and
    /// sets it false when no rows come back.
    /// </summary>
    private bool checkRecordExists;
    /// <summary>
    /// Set to the total number of cached rows at the start of a status update.
    /// grv_Check_CheckedChanged declares a local of the same name, so that handler does not touch
    /// this field.
    /// </summary>
    private int intCount;
    private int EmployeeCategory;
    private int EmployeeType;
    private string endDate;
    private string gstrDateFormat;
    /// <summary>
    /// Org level filter passed to the fetch. It comes from the ParentID query value or from
    /// rptcommon.getNodes, and "0" is turned into null before the fetch, meaning no level filter.
    /// </summary>
    private string LevelId;
    /// <summary>
    /// Filter status from the query string. "-Select Status-" is mapped to "All", and the value
    /// decides which action buttons are enabled. UpdatedManualTimeEntryStatus takes a parameter
    /// with the same name that hides this field.
    /// </summary>
    private string Status;
    private string From_Date;
    private string To_Date;
    private string StartMonth;
    private string EndMonth;
    private string StartYear;
    private string EndYear;
    private string EmployeeID;
    private string EmployeeName;
    private string strEmailIdSanctioningAuthority;
    private string strEmailIdReportingTo;
    private int EmployeeAutoId;

    /// <summary>
    /// Runs on every request. It does the license check and resource setup first, does menu, rights
    /// and label setup only on the first load, reads the query-string filters on every request so
    /// postback handlers see them, and then, on the first load only, gates on company and approval
    /// settings before binding the grid.
    /// </summary>
    protected override void Page_Load(object sender, EventArgs e)
    {
        CheckPages(0);
        base.Page_Load(sender, e);

        int ic = 0;
        // When this license check returns 0, the script hides the parent window's #myModal and the
        // method returns before the query string is read, so nothing is bound and the popup
        // closes.
        ic = objcls_Common.CheckPageExistsInLicense(98);
        if (ic == 0)
        {
            string strScript = "";
            strScript = "<script language='javascript'>";
            strScript += "parent.$('#myModal').modal('hide');</script>";
            Page.RegisterStartupScript("AlertManualApproval", strScript);
            return;
        }

        //Session holds Active language 
        string activeLanguage = Convert.ToString(Session["Session_ActiveLanguage"]);
        // The session's active language name is used as the resource base name in
        // App_GlobalResources. Every localized label, alert and mail caption on this page comes
        // from rm, normally looked up with the thread's current culture held in ci.
        rm = new ResourceManager(activeLanguage, Assembly.Load("App_GlobalResources"));
        ci = Thread.CurrentThread.CurrentCulture;

        //To get Site Map Name
        site.SiteMapProvider = Convert.ToString(Session["SiteMapProvider"]);

        if (!IsPostBack)
        {
            // The menu, active-year cache and year label are built only while
            // Session["TopMenuPrevious"] is empty; loadMenu fills that key, so later requests in
            // the session skip the rebuild. GenerateMenu must run before LoadYear, because
            // LoadYear reads the "ActiveYearSetting" cache entry that GenerateMenu writes.
            if (Convert.ToString(Session["TopMenuPrevious"]) == "")
            {
                GenerateMenu();
                loadMenu();
                LoadYear();
            }
            objClassCommon.menu("ManualTransaction", "98");
            // UserRights redirects users without view rights. Response.Redirect(string) ends the
            // response, so the label and script setup below runs only for permitted users.
            UserRights();
            LoadStrings(ci);


            string strScript = "";

            strScript = "<script language='javascript'>";
            // Passes localized alert texts to the client functions MaxLengthh and
            // SetAlertMessages_DeleteRestore. Calls to rm.GetString without ci use the current UI
            // culture instead of ci.
            strScript = strScript + "MaxLengthh('" + rm.GetString("Alert_MaximumLengthis", ci) + "');";
            strScript = strScript + "SetAlertMessages_DeleteRestore('" + rm.GetString("Alert_ConfirmDelete") + "','" + rm.GetString("Alert_SelectItemsToDelete") + "','" + rm.GetString("Alert_ConfirmDeletePermanent") + "','" + rm.GetString("Alert_Areyousuretorestore") + "','" + rm.GetString("Alert_SelectItemsToRestore") + "','" + rm.GetString("Alert_SelectItemToForwarded") + "','" + rm.GetString("Alert_SelectItemToApproved") + "');";
            strScript += "</script>";

            Page.RegisterStartupScript("SetAlertMessages", strScript);
        }

        // The query string is read on postbacks too, so button handlers and the default bind use
        // the same filters. The raw status is also copied to Session["ActualStatus"] before
        // "-Select Status-" is mapped to "All".
        Status = Convert.ToString(Request.QueryString["Status"]);
        Session["ActualStatus"] = Status;
        From_Date = Convert.ToString(Request.QueryString["FromDate"]);
        To_Date = Convert.ToString(Request.QueryString["ToDate"]);
        EmployeeID = Convert.ToString(Request.QueryString["EmpId"]);
        EmployeeName = Convert.ToString(Request.QueryString["EmpName"]);
        // EmpCategory and EmpType must be present and numeric. A missing key makes ToString()
        // throw NullReferenceException, and an empty value makes Convert.ToInt32 throw
        // FormatException. The approval link that SendMail builds supplies both as 0.
        EmployeeCategory = Convert.ToInt32(Request.QueryString["EmpCategory"].ToString());
        EmployeeType = Convert.ToInt32(Request.QueryString["EmpType"].ToString());
        strSwipeCard = Convert.ToString(Request.QueryString["SwipeCard"]);
        string strParentID;
        strParentID = Convert.ToString(Request.QueryString["ParentID"]);

        // With no ParentID, the level filter is derived from the session's parentLevelId. With a
        // ParentID, that value wins and also overwrites Session["parentLevelId"], which the
        // company gate, GetApprovalStatus lookup and data fetch read afterwards.
        if (strParentID == "" || strParentID == string.Empty || strParentID == null)
        {
            LevelId = rptcommon.getNodes(Convert.ToInt32(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));
        }
        else
        {
            LevelId = strParentID;
            Session["parentLevelId"] = strParentID;
        }

        gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
        TimeFormat = Convert.ToString(Session["ITimeFormat"]);
        // "LT" is replaced by a 12-hour pattern with AM/PM. Every other stored value, such as
        // "HH:mm", is used unchanged.
        if (TimeFormat == "LT")
        {
            TimeFormat = "hh:mm tt";
        }
        // Convert.ToString turns a missing query value into an empty string, so a missing date
        // skips conversion here and is later replaced by the active year's start or end date.
        if (From_Date != string.Empty)
        {
            From_Date = objcls_Common.DateConvertion(gstrDateFormat, From_Date);
        }
        if (To_Date != string.Empty)
        {
            To_Date = objcls_Common.DateConvertion(gstrDateFormat, To_Date);
        }

        if (IsPostBack == false)
        {
            int iEmployeeLevelID;
            string strApprovalStatus = string.Empty;
            string strModule = string.Empty;
            string strScript = "";
            strScript = "<script language='javascript'>";
            bool blnParentCheck = true;
            strModule = "ManualEntry";
            // Company gate: a missing or zero parentLevelId hides the content div, alerts the user
            // to select a company and closes the popup. No data is fetched in that case.
            if (Session["parentLevelId"] == null)
            {
                blnParentCheck = false;
            }
            else
            {
                if (Convert.ToInt32(Session["parentLevelId"]) == 0)
                {
                    blnParentCheck = false;
                }
            }
            if (blnParentCheck == false)
            {
                Div1.Visible = false;
                strScript = strScript + "alert('" + rm.GetString("Alert_SelectCompany", ci) + "');parent.$('#myModal').modal('hide');";
                strScript += "</script>";
                Page.RegisterStartupScript("AlertManualApproval", strScript);
                return;
            }
            // The selected level is mapped to its top parent level, and the approval settings are
            // read for that level with the "ManualEntry" column as the module flag.
            iEmployeeLevelID = getParentCompany(Convert.ToInt32(Session["parentLevelId"]));
            strApprovalStatus = GetApprovalStatus(iEmployeeLevelID, strModule);
            // "ApprovalNotRequired" and "NotDefined" close the popup with a localized alert.
            // "ApprovalRequired", and the empty string that GetApprovalStatus returns when the
            // settings query yields no DataSet or no tables, both fall through to the bind.
            switch (strApprovalStatus)
            {
                case "ApprovalNotRequired":
                    strApprovalStatus = rm.GetString("Alert_ApprovalNotRequiredforthiscompany", ci);
                    Div1.Visible = false;
                    strScript = strScript + "alert('" + strApprovalStatus + "');parent.$('#myModal').modal('hide');";
                    strScript += "</script>";
                    Page.RegisterStartupScript("AlertManualApproval", strScript);
                    return;
                case "NotDefined":
                    strApprovalStatus = rm.GetString("Alert_ApprovalSettingsnotdefinedforthiscompany", ci);
                    Div1.Visible = false;
                    strScript = strScript + "alert('" + strApprovalStatus + "');parent.$('#myModal').modal('hide');";
                    strScript += "</script>";
                    Page.RegisterStartupScript("AlertManualApproval", strScript);
                    return;
            }
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
            // Without an active year-settings row, nothing is bound and the buttons keep their
            // markup defaults.
            dsYearSetting = objYearSettingsEventData.GetActiveYearSettings();
            if (dsYearSetting.Tables[0].Rows.Count > 0)
            {
                StartMonth = dsYearSetting.Tables[0].Rows[0]["StartMonth"].ToString();
                StartYear = dsYearSetting.Tables[0].Rows[0]["StartYear"].ToString();
                vmonthValue = MonthValue(StartMonth);
                // Builds a month/day/year string. A StartMonth of "April" gives month 4, so the
                // text is "4/1/" followed by StartYear. A month name MonthValue does not know
                // gives 0.
                startDate = vmonthValue.ToString() + "/" + 1 + "/" + StartYear;
                EndMonth = dsYearSetting.Tables[0].Rows[0]["EndMonth"].ToString();
                EndYear = dsYearSetting.Tables[0].Rows[0]["EndYear"].ToString();
                vmonthValue = MonthValue(EndMonth);
                // The end date uses the last day of the end month, e.g. February gives 29 in a
                // leap EndYear and 28 otherwise. A month value of 0 makes DateTime.DaysInMonth
                // throw ArgumentOutOfRangeException.
                endDate = vmonthValue.ToString() + "/" + DateTime.DaysInMonth(Convert.ToInt32(EndYear), vmonthValue) + "/" + EndYear;


                // A level id of "0" means no level filter, so null is passed to the fetch instead.
                if (LevelId == "0")
                {
                    LevelId = null;
                }
                if (Status == "-Select Status-")
                {
                    Status = "All";
                }
                // Empty filter dates default to the active year's bounds, so the first view covers
                // the whole year.
                if (From_Date == string.Empty)
                {
                    From_Date = startDate;
                }
                if (To_Date == string.Empty)
                {
                    To_Date = endDate;
                }
                BindManualEntrySanctionDetails();

                // Button matrix by filter status. Pending enables Forwarded and Reject. Forwarded
                // enables Approved and Reject. Approved and Rejected leave only Reject enabled. In
                // all four cases Pending stays disabled. "All" or any other status keeps the
                // markup defaults.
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
                }
            }
        }
        // Marks that Page_Load has completed. BindManualEntrySanctionDetails has already run above
        // by this point, so its header-checkbox sync saw the default false on this request.
        checkRecordExists = true;
    }

    /// <summary>
    /// Builds the side menu as one HTML string and stores it in Session["TopMenu"] and
    /// Session["TopMenuPrevious"]. The Arabic resource set gets a plain nested list with report
    /// sub-menus, and every other language gets a three-level tree whose titles and icons come from
    /// resource keys formed from displayName plus "_Title" or "_Icon".
    /// </summary>
    private void loadMenu()
    {
        string activeLanguage = Convert.ToString(Session["Session_ActiveLanguage"]);
        rm = new ResourceManager(activeLanguage, Assembly.Load("App_GlobalResources"));
        CultureInfo ci = Thread.CurrentThread.CurrentCulture;
        string Demo = string.Empty;
        // Only the values "Standard" and "Express" are passed on as the menu mode. Any other or
        // missing value sends an empty string to getUserMenu.
        if (Session["Demo"] != null)
        {
            if (Session["Demo"].ToString() == "Standard")
            {
                Demo = "Standard";
            }
            else if (Session["Demo"].ToString() == "Express")
            {
                Demo = "Express";
            }
        }
        cls_Common objCommon = new cls_Common();
        DataSet dsMenu = new DataSet();
        DataSet dsSubMenu = new DataSet();
        DataSet dsLevel3Menu = new DataSet();
        DataSet dsReportSubMenu = new DataSet();
        int i = 0, j = 0;

        int count = 1;
        string strHTML = string.Empty;

        #region Standard Menu

        // Branch taken for the Arabic resource set only; every other language goes to the menu
        // branch further down.
        if (activeLanguage == "Resources.Resource_AR") // Arabic
        {
            strHTML += "<ul class='sidebar-menu' id='MainMenu' runat='server'>";
            strHTML += "<ul class='treeview-menu'>";


            // A user group id of 0 skips all menu queries, leaving only the wrapper tags in the
            // HTML.
            if (Convert.ToInt16(Session["userGroup_Id"]) != 0)
            {
                dsMenu = objCommon.getUserMenu(0, Convert.ToInt16(Session["userGroup_Id"]), Demo);
                // getUserMenu with parent id 0 returns the top-level menus. Each row's pageid is
                // then passed back to getUserMenu to fetch that menu's pages.
                for (int menucount = 0; menucount <= dsMenu.Tables[0].Rows.Count - 1; menucount++) //Top menus 
                {
                    string MenuName = dsMenu.Tables[0].Rows[menucount]["displayName"].ToString();
                    strHTML = strHTML + "<li class='hasmore'><a href='" + dsMenu.Tables[0].Rows[menucount]["path"] + "' title='" + rm.GetString(MenuName, ci) + " '><span>" + rm.GetString(MenuName, ci) + "</span> </a>";


                    dsSubMenu = objCommon.getUserMenu(Convert.ToInt32(dsMenu.Tables[0].Rows[menucount]["pageid"]), Convert.ToInt16(Session["userGroup_Id"]), Demo);
                    strHTML = strHTML + "<ul class='treeview-menu'>";
                    for (int pagecount = 0; pagecount <= dsSubMenu.Tables[0].Rows.Count - 1; pagecount++)
                    {
                        string pageName = dsSubMenu.Tables[0].Rows[pagecount]["displayName"].ToString();
                        string[] strPath = dsMenu.Tables[0].Rows[menucount]["path"].ToString().Split('/');
                        if (dsSubMenu.Tables[0].Rows[pagecount]["path"].ToString() != string.Empty)
                        {
                            strHTML = strHTML + "<li class='hasmore'><a href='" + dsSubMenu.Tables[0].Rows[pagecount]["path"] + "' title='" + rm.GetString(pageName, ci) + " '>" + rm.GetString(pageName, ci) + " </a>";
                        }
                        else
                        {
                            strHTML = strHTML + "<li class='hasmore'><a title='" + rm.GetString(pageName, ci) + " '><span class='nav-arrow'>" + rm.GetString(pageName, ci) + " </span></a>";
                        }

                        #region Add Report Menu
                        // The report sub-menu list is fetched again for each page. When a page's
                        // pageId equals a report row's ParentIdForSubMenu, a third-level dropdown
                        // is added under that page from getReportMenu.
                        dsReportSubMenu = objCommon.getReportMenu("ReportsMenu", Convert.ToInt16(Session["userGroup_Id"]));
                        for (i = 0; i <= dsReportSubMenu.Tables[0].Rows.Count - 1; i++)
                        {
                            if (dsSubMenu.Tables[0].Rows[pagecount]["pageId"].ToString() == dsReportSubMenu.Tables[0].Rows[i]["ParentIdForSubMenu"].ToString())
                            {
                                dsLevel3Menu = objCommon.getReportMenu(dsReportSubMenu.Tables[0].Rows[i]["ParentIdForSubMenu"].ToString(), Convert.ToInt16(Session["userGroup_Id"]));
                                strHTML = strHTML + "<ul class='dropdown'>";
                                for (j = 0; j <= dsLevel3Menu.Tables[0].Rows.Count - 1; j++)
                                {
                                    string strSubMenuName = dsLevel3Menu.Tables[0].Rows[j]["displayName"].ToString();
                                    strHTML = strHTML + "<li class='hasmore'><a href='" + dsLevel3Menu.Tables[0].Rows[j]["path"] + "' title='" + rm.GetString(strSubMenuName, ci) + " '>" + rm.GetString(strSubMenuName, ci) + "</a></li>";
                                }
                                strHTML = strHTML + "</ul>";
                            }
                        }
                        #endregion

                        // Closes the page item after any report dropdown, so the dropdown stays
                        // nested inside its page's list item.
                        strHTML = strHTML + "</li>";
                    }
                    strHTML = strHTML + "</ul>";
                    strHTML = strHTML + "</li>";
                    dsSubMenu.Dispose();
                    count++;
                }
            }
            strHTML = strHTML + "</ul>";
            strHTML = strHTML + "</ul>";
        }
        #endregion
        #region Modern Menu

        else
        {
            // Menu branch for every language other than the Arabic resource set.
            if (Convert.ToInt16(Session["userGroup_Id"]) != 0)
            {
                dsMenu = objCommon.getUserMenu(0, Convert.ToInt16(Session["userGroup_Id"]), Demo);
                for (int menucount = 0; menucount <= dsMenu.Tables[0].Rows.Count - 1; menucount++) //Top menus 
                {
                    string MenuName = Convert.ToString(dsMenu.Tables[0].Rows[menucount]["displayName"]);
                    string MenuDispName = MenuName + "_Title";
                    string MenuIconName = MenuName + "_Icon";
                    dsSubMenu = objCommon.getUserMenu(Convert.ToInt32(dsMenu.Tables[0].Rows[menucount]["pageid"]), Convert.ToInt16(Session["userGroup_Id"]), Demo);
                    // A top menu gets the right-arrow icon and an opening nested list only when it
                    // has child pages. The matching close further down checks the same row count,
                    // so the tags stay balanced.
                    if (dsSubMenu.Tables[0].Rows.Count > 0)
                    {
                        strHTML = strHTML + "<li id='" + Convert.ToString(dsMenu.Tables[0].Rows[menucount]["displayName"]) + "'><a class='menu-hed' href='" + dsMenu.Tables[0].Rows[menucount]["path"] + "' id='" + Convert.ToString(dsMenu.Tables[0].Rows[menucount]["pageid"]) + "' title='" + rm.GetString(MenuDispName, ci) + " '><img class='icon' src='dist/img/" + rm.GetString(MenuIconName, ci) + "'><span>" + rm.GetString(MenuName, ci) + "</span><i class='fa fa-angle-right pull-right'></i></a>";
                        strHTML = strHTML + "<ul class='treeview-menu'>";
                    }
                    else
                    {
                        strHTML = strHTML + "<li id='" + Convert.ToString(dsMenu.Tables[0].Rows[menucount]["displayName"]) + "'><a class='menu-hed' href='" + dsMenu.Tables[0].Rows[menucount]["path"] + "' id='" + Convert.ToString(dsMenu.Tables[0].Rows[menucount]["pageid"]) + "' title='" + rm.GetString(MenuDispName, ci) + " '><img class='icon' src='dist/img/" + rm.GetString(MenuIconName, ci) + "'><span>" + rm.GetString(MenuName, ci) + "</span></a>";
                    }
                    for (int pagecount = 0; pagecount <= dsSubMenu.Tables[0].Rows.Count - 1; pagecount++)
                    {
                        string MenuName1 = Convert.ToString(dsSubMenu.Tables[0].Rows[pagecount]["displayName"]);
                        string MenuDispName1 = MenuName1 + "_Title";
                        string[] strPath = Convert.ToString(dsMenu.Tables[0].Rows[menucount]["path"]).Split('/');
                        // A page with an empty path is written without an href and with a trailing
                        // arrow, so it acts only as a parent for its third-level items.
                        if (dsSubMenu.Tables[0].Rows[pagecount]["path"].ToString() != string.Empty)
                        {
                            strHTML = strHTML + "<li id='" + Convert.ToString(dsSubMenu.Tables[0].Rows[pagecount]["displayName"]) + "'><a href='" + dsSubMenu.Tables[0].Rows[pagecount]["path"] + "' id='" + Convert.ToString(dsSubMenu.Tables[0].Rows[pagecount]["pageid"]) + "' title='" + rm.GetString(MenuDispName1, ci) + " '><i class='fa fa-circle-o'></i>" + rm.GetString(MenuName1, ci) + " </a>";
                        }
                        else
                        {
                            strHTML = strHTML + "<li id='" + Convert.ToString(dsSubMenu.Tables[0].Rows[pagecount]["displayName"]) + "'><a id='" + Convert.ToString(dsSubMenu.Tables[0].Rows[pagecount]["pageid"]) + "' title='" + rm.GetString(MenuDispName1, ci) + " '><i class='fa fa-circle-o'></i>" + rm.GetString(MenuName1, ci) + " <i class='fa fa-angle-right pull-right' style='padding-left:10px' ></i></a>";
                        }
                        #region Add Level 3 Menu
                        // Third-level items come from getUserMenu with the page's own id as the
                        // parent. The nested list id reuses the page's displayname.
                        dsLevel3Menu = objCommon.getUserMenu(Convert.ToInt32(dsSubMenu.Tables[0].Rows[pagecount]["pageId"]), Convert.ToInt16(Session["userGroup_Id"]), Demo);
                        if (dsLevel3Menu.Tables[0].Rows.Count > 0)
                        {
                            strHTML = strHTML + "<ul class='treeview-menu' id='" + dsSubMenu.Tables[0].Rows[pagecount]["displayname"].ToString() + "' style='padding:10px'>";
                            for (j = 0; j <= dsLevel3Menu.Tables[0].Rows.Count - 1; j++)
                            {
                                string strChildMenuName = Convert.ToString(dsLevel3Menu.Tables[0].Rows[j]["displayName"]);
                                string strChildMenuDispName = strChildMenuName + "_Title";
                                strHTML = strHTML + "<li class='active' id='" + Convert.ToString(dsLevel3Menu.Tables[0].Rows[j]["displayName"]) + "' style='padding-left:8px'><a href='" + dsLevel3Menu.Tables[0].Rows[j]["path"] + "' id='" + Convert.ToString(dsLevel3Menu.Tables[0].Rows[j]["pageid"]) + "' title='" + rm.GetString(strChildMenuDispName, ci) + " '><i class='fa fa-circle-o'></i>" + rm.GetString(strChildMenuName, ci) + "</a></li>";
                            }
                            // When a page has exactly two third-level items, an extra 'line-spec'
                            // list item is appended after them.
                            if (dsLevel3Menu.Tables[0].Rows.Count == 2)
                            {
                                strHTML = strHTML + "<li class='line-spec'></li>";
                            }
                            strHTML = strHTML + "</ul>";
                        }
                        #endregion
                        strHTML = strHTML + "</li>";
                    }
                    if (dsSubMenu.Tables[0].Rows.Count > 0)
                    {
                        strHTML = strHTML + "</ul>";
                    }
                    strHTML = strHTML + "</li>";
                    dsSubMenu.Dispose();
                    count++;
                }
            }
        }
        dsMenu.Clear();
        dsMenu.Dispose();
        // Both keys receive the same HTML. A non-empty TopMenuPrevious is what Page_Load checks to
        // skip rebuilding the menu on later requests.
        Session["TopMenu"] = strHTML;
        Session["TopMenuPrevious"] = strHTML;
        #endregion
    }

    /// <summary>
    /// Reads the active year setting into session (its id, from/to texts and search start date) and
    /// caches the period text under "ActiveYearSetting" for LoadYear to show in the master page.
    /// </summary>
    protected void GenerateMenu()
    {
        cls_Common objclscommon = new cls_Common();
        DataSet dsActiveYearSetting = new DataSet();
        string strSearchPeriod = string.Empty;
        string strFromYear = string.Empty;
        string strToYear = string.Empty;
        string strFromMonth = string.Empty;
        string strToMonth = string.Empty;
        dsActiveYearSetting = objclscommon.GetYearsetting();
        if (dsActiveYearSetting.Tables[0].Rows.Count > 0)
        {
            Session["YearSettingsId"] = Convert.ToInt32(dsActiveYearSetting.Tables[0].Rows[0]["YearSettings_Id"]);
            Session["YearSettingFromDate"] = Convert.ToString(dsActiveYearSetting.Tables[0].Rows[0]["YearSettingFromDate"]);
            Session["YearSettingToDate"] = Convert.ToString(dsActiveYearSetting.Tables[0].Rows[0]["YearSettingToDate"]);
            strFromYear = dsActiveYearSetting.Tables[0].Rows[0]["StartYear"].ToString();
            strFromMonth = dsActiveYearSetting.Tables[0].Rows[0]["StartMonth"].ToString();
            strToYear = dsActiveYearSetting.Tables[0].Rows[0]["EndYear"].ToString();
            strToMonth = dsActiveYearSetting.Tables[0].Rows[0]["EndMonth"].ToString();
            Session["SearchFromDate"] = Convert.ToDateTime(dsActiveYearSetting.Tables[0].Rows[0]["FromDate"]);
            // Period text is StartMonth, a space, StartYear, then " - ", EndMonth, a space and
            // EndYear, e.g. "April" and "March" with their years around the dash.
            strSearchPeriod = strFromMonth + " " + strFromYear + " - " + strToMonth + " " + strToYear;
            string cacheValue = Convert.ToString(Cache["ActiveYearSetting"]);
            // The cache entry is written only when it is empty or differs from the current period,
            // so unchanged requests leave it alone.
            if (cacheValue == null || cacheValue == string.Empty)
            {
                // The TimeSpan arguments are days, hours, minutes, seconds and milliseconds, so
                // the sliding expiration equals the session timeout in minutes, e.g. a timeout of
                // 20 keeps the entry for 20 idle minutes.
                System.TimeSpan timeout = new System.TimeSpan(0, 0, HttpContext.Current.Session.Timeout, 0, 0);
                HttpContext.Current.Cache.Insert("ActiveYearSetting", strSearchPeriod, null, System.Web.Caching.Cache.NoAbsoluteExpiration, timeout, System.Web.Caching.CacheItemPriority.NotRemovable, null);
            }
            else if (strSearchPeriod != cacheValue)
            {
                System.TimeSpan timeout = new System.TimeSpan(0, 0, HttpContext.Current.Session.Timeout, 0, 0);
                HttpContext.Current.Cache.Remove("ActiveYearSetting");
                HttpContext.Current.Cache.Insert("ActiveYearSetting", strSearchPeriod, null, System.Web.Caching.Cache.NoAbsoluteExpiration, timeout, System.Web.Caching.CacheItemPriority.NotRemovable, null);
            }
        }
        else
        {
            // With no active year, the cache holds an empty string so LoadYear clears the label.
            // SearchFromDate becomes today's date as a string in MDateFormat, whereas the branch
            // above stores a DateTime.
            System.TimeSpan timeout = new System.TimeSpan(0, 0, HttpContext.Current.Session.Timeout, 0, 0);
            HttpContext.Current.Cache.Remove("ActiveYearSetting");
            HttpContext.Current.Cache.Insert("ActiveYearSetting", "", null, System.Web.Caching.Cache.NoAbsoluteExpiration, timeout, System.Web.Caching.CacheItemPriority.NotRemovable, null);
            Session["SearchFromDate"] = Convert.ToDateTime(DateTime.Now.ToShortDateString()).ToString(Session["MDateFormat"].ToString());
        }
    }

    /// <summary>
    /// Shows the cached period in the master page's year labels, shortening full month names to
    /// three letters, e.g. "September" becomes "Sep". An empty cache value clears the data label.
    /// </summary>
    private void LoadYear()
    {
        Label lbl = (Label)Master.FindControl("lblYear");
        Label lblData = (Label)Master.FindControl("lblYearData");
        string cacheValue = Convert.ToString(Cache["ActiveYearSetting"]);
        if (cacheValue != null && cacheValue != "")
        {
            lbl.Text = rm.GetString("Year", ci);
            lblData.Text = cacheValue;
            if (lblData.Text.Contains("January")) { lblData.Text = lblData.Text.Replace("January", "Jan"); }
            if (lblData.Text.Contains("February")) { lblData.Text = lblData.Text.Replace("February", "Feb"); }
            if (lblData.Text.Contains("March")) { lblData.Text = lblData.Text.Replace("March", "Mar"); }
            if (lblData.Text.Contains("April")) { lblData.Text = lblData.Text.Replace("April", "Apr"); }
            if (lblData.Text.Contains("May")) { lblData.Text = lblData.Text.Replace("May", "May"); }
            if (lblData.Text.Contains("June")) { lblData.Text = lblData.Text.Replace("June", "Jun"); }
            if (lblData.Text.Contains("July")) { lblData.Text = lblData.Text.Replace("July", "Jul"); }
            if (lblData.Text.Contains("August")) { lblData.Text = lblData.Text.Replace("August", "Aug"); }
            if (lblData.Text.Contains("September")) { lblData.Text = lblData.Text.Replace("September", "Sep"); }
            if (lblData.Text.Contains("October")) { lblData.Text = lblData.Text.Replace("October", "Oct"); }
            if (lblData.Text.Contains("November")) { lblData.Text = lblData.Text.Replace("November", "Nov"); }
            if (lblData.Text.Contains("December")) { lblData.Text = lblData.Text.Replace("December", "Dec"); }
        }
        else
        {
            lblData.Text = string.Empty;
        }
    }

    /// <summary>
    /// Calls GetOrgParentLevels_FromID and then GetOrgParentLevels on the same object, in that
    /// order, and returns LevelID from the first row of the second call's result. A null result or
    /// no rows returns 0.
    /// </summary>
    public int getParentCompany(int iEmployeeLevelID)
    {

        org_levelsEventData orgLevelEventData = new org_levelsEventData();
        orgLevelEventData.GetOrgParentLevels_FromID(iEmployeeLevelID);
        DataSet ds = new DataSet();
        ds = orgLevelEventData.GetOrgParentLevels();

        int ilevalID = 0;
        if (ds != null)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                ilevalID = Convert.ToInt32(ds.Tables[0].Rows[0]["LevelID"].ToString());
            }
        }
        return ilevalID;
    }

    /// <summary>
    /// Returns "ApprovalRequired" whenever the license check for 228 does not return 1. Otherwise
    /// it reads the boolean column named by strModule from the first settings row: false gives
    /// "ApprovalNotRequired", true gives "ApprovalRequired", and no rows gives "NotDefined". A null
    /// DataSet or one without tables returns the empty string.
    /// </summary>
    public string GetApprovalStatus(int intCompanyId, string strModule)
    {
        int ic = 0;
        ic = objcls_Common.CheckPageExistsInLicense(228);
        string strResult = string.Empty;
        if (ic == 1)
        {
            DataSet dsApprovalSettings = new DataSet();
            ShiftEvenData objShiftEventData = new ShiftEvenData();
            dsApprovalSettings = objShiftEventData.SelectApprovalSettings(intCompanyId);
            if (dsApprovalSettings != null)
            {
                if (dsApprovalSettings.Tables.Count > 0)
                {
                    if (dsApprovalSettings.Tables[0].Rows.Count > 0)
                    {
                        // Convert.ToBoolean throws InvalidCastException on a DBNull value, so the
                        // module column must hold a value in the settings row.
                        if (!Convert.ToBoolean(dsApprovalSettings.Tables[0].Rows[0][strModule]))
                        {
                            strResult = "ApprovalNotRequired";
                            return strResult;
                        }
                        else
                        {
                            strResult = "ApprovalRequired";
                            return strResult;
                        }
                    }
                    else
                    {
                        strResult = "NotDefined";
                        return strResult;
                    }
                }
            }
        }
        else
        {
            strResult = "ApprovalRequired";
        }
        return strResult;
    }

    /// <summary>
    /// Fetches the rows for the current filters and stores them and their count in session, then
    /// binds the grid. SuperAdmin and special-rights users get a fetch that takes the date strings
    /// as they are; everyone else gets the dates converted with Convert.ToDateTime in the current
    /// culture.
    /// </summary>
    public void BindManualEntrySanctionDetails()
    {

        if (Convert.ToString(Session["UserGroupName"]) == "SuperAdmin" || Convert.ToString(Session["HasSpecialRights"]) == "True")
        {
            dtManualEntrySanctionView = objManualEntryEventData.GetManualEntrySanctionDetailsForSuperAdmin(Convert.ToInt32(Session["EmpAutoId"]), LevelId, Status, EmployeeID, EmployeeName, EmployeeCategory, EmployeeType, From_Date, To_Date, strSwipeCard, Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(Session["parentLevelId"]));

            Session["TotalEmployees"] = dtManualEntrySanctionView.Rows.Count; 
            Session["DataManualEntrySanction"] = dtManualEntrySanctionView;
        }
        else
        {
            dtManualEntrySanctionView = objManualEntryEventData.GetManualEntrySanctionDetails(Convert.ToInt32(Session["EmpAutoId"]), LevelId, Status, EmployeeID, EmployeeName, EmployeeCategory, EmployeeType, Convert.ToDateTime(From_Date), Convert.ToDateTime(To_Date), strSwipeCard, Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(Session["parentLevelId"]));

            Session["TotalEmployees"] = dtManualEntrySanctionView.Rows.Count; 
            Session["DataManualEntrySanction"] = dtManualEntrySanctionView;
        }
        // Both branches bind the table so that an empty result still renders the grid's empty
        // state. On no rows, the action buttons and remark controls are hidden as well.
        if (dtManualEntrySanctionView.Rows.Count > 0)
        {
            gdManualEntrySanctionView.DataSource = dtManualEntrySanctionView;
            gdManualEntrySanctionView.DataBind();
        }
        else
        {
            gdManualEntrySanctionView.DataSource = dtManualEntrySanctionView;
            gdManualEntrySanctionView.DataBind();
            btnApproved.Visible = false;
            btnForwarded.Visible = false;
            btnPending.Visible = false;
            btnReject.Visible = false;
            lblRemarks.Visible = false;
            txtRemarks.Visible = false;
            checkRecordExists = false;
        }

        if (checkRecordExists == true)
        {
            CheckBox myCheckBox = new CheckBox();
            myCheckBox = (CheckBox)gdManualEntrySanctionView.HeaderRow.Cells[0].FindControl("checkall");
            // Session["SelectAllStatus"].ToString() throws when the key was never set. The paging
            // handler reads the same key through Convert.ToBoolean, which gives false for a
            // missing value.
            myCheckBox.Checked = Convert.ToBoolean(Session["SelectAllStatus"].ToString());
        }
    }

    /// <summary>
    /// Maps an exact, case-sensitive English month name to 1 through 12, e.g. "March" gives 3.
    /// Abbreviations and other spellings give 0.
    /// </summary>
    public int MonthValue(string monthName)
    {
        int ret = 0;
        switch (monthName)
        {
            case "January":
                ret = 1;
                break;
            case "February":
                ret = 2;
                break;
            case "March":
                ret = 3;
                break;
            case "April":
                ret = 4;
                break;
            case "May":
                ret = 5;
                break;
            case "June":
                ret = 6;
                break;
            case "July":
                ret = 7;
                break;
            case "August":
                ret = 8;
                break;
            case "September":
                ret = 9;
                break;
            case "October":
                ret = 10;
                break;
            case "November":
                ret = 11;
                break;
            case "December":
                ret = 12;
                break;

            default:
                ret = 0;
                break;
        }

        return ret;
    }

    /// <summary>
    /// Sets the localized header and button texts. The leading non-breaking spaces put a gap
    /// between each button's icon and its text. Grid columns 2 through 8 are addressed by index, so
    /// changing the column order in the markup must be matched here.
    /// </summary>
    private void LoadStrings(CultureInfo ci)
    {
        lbl_Header.Text = rm.GetString("UserGroups_ManualTimeEntrySanction", ci);
        btnPending.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Pending", ci);
        btnApproved.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Approved", ci);
        btnForwarded.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Forwarded", ci);
        btnReject.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Reject", ci);
        lblRemarks.Text = rm.GetString("email_Remarks", ci);
        btn_Back.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Back", ci);

        gdManualEntrySanctionView.Columns[2].HeaderText = rm.GetString("email_EmployeeId", ci);
        gdManualEntrySanctionView.Columns[3].HeaderText = rm.GetString("email_EmployeeName", ci);
        gdManualEntrySanctionView.Columns[4].HeaderText = rm.GetString("ManualTimeEntry_ManualTimeEntryDate", ci);
        gdManualEntrySanctionView.Columns[5].HeaderText = rm.GetString("ManualTimeEntrySanction_InEntry", ci);
        gdManualEntrySanctionView.Columns[6].HeaderText = rm.GetString("ManualTimeEntrySanction_OutEntry", ci);
        gdManualEntrySanctionView.Columns[7].HeaderText = rm.GetString("email_Reason", ci);
        gdManualEntrySanctionView.Columns[8].HeaderText = rm.GetString("email_Status", ci);
    }
    /// <summary>
    /// Checks view rights for page 98 for the session's user group and redirects to the transaction
    /// landing page when no rights row comes back.
    /// </summary>
    private void UserRights()
    {
        ds_Checkuser = objCheckUser.checkRights(98, Convert.ToInt32(Session["userGroup_Id"]), "viewPrv");
        if (ds_Checkuser.Tables[0].Rows.Count == 0)
        {
            Response.Redirect("TransactionLandingPage.aspx");
        }
    }
    /// <summary>
    /// Requires Session["DataManualEntrySanction"] to hold the bound table. Rows whose
    /// SelectedRecords is 1 are copied, their display columns dropped, and the rest written as XML
    /// for one group update call. Mails then go out row by row, and the update result decides which
    /// alert and redirect are shown.
    /// </summary>
    protected void UpdatedManualTimeEntryStatus(string Status)
    {
        string strRemarks = string.Empty;
        DataTable dtManualEntrySanctionView1 = new DataTable();
        dtManualEntrySanctionView1 = (DataTable)Session["DataManualEntrySanction"];
        strRemarks = txtRemarks.Text.Trim();
        intCount = dtManualEntrySanctionView1.Rows.Count;

        if (dtManualEntrySanctionView1.Rows.Count > 0)
        {
            DataTable dt1;
            // The RowFilter is set on the session table's DefaultView, and ToTable returns a copy,
            // so removing columns below leaves the cached table intact.
            dtManualEntrySanctionView1.DefaultView.RowFilter = "SelectedRecords = 1";
            dt1 = dtManualEntrySanctionView1.DefaultView.ToTable();

            // CheckGrid turns true only when at least one row is selected. The button handlers
            // show the "select any record" alert when it stays false.
            if (dt1.Rows.Count > 0)
            {
                CheckGrid = true;
                // Only the columns left after these removals, including ManualTimeEntry_Id, go
                // into the XML. Adding a display column to the fetch means removing it here too if
                // the update must not receive it.
                dt1.Columns.Remove("name");
                dt1.Columns.Remove("Employee_Code_Id");
                dt1.Columns.Remove("Employee_FirstName");
                dt1.Columns.Remove("ManualTimeEntry_Date");
                dt1.Columns.Remove("InDateTime");
                dt1.Columns.Remove("OutDateTime");
                dt1.Columns.Remove("ManualTimeEntry_Status");
                dt1.Columns.Remove("ManualTimeEntry_Reason");
                dt1.Columns.Remove("SelectedRecords");
                StringWriter sw = new StringWriter();
                dt1.WriteXml(sw);

                DataSet dsUpdateStatus = new DataSet();
                // One call updates every selected entry to the new status with the typed remarks
                // and the acting user's id. It runs before any mail is sent.
                dsUpdateStatus = objManualEntryEventData.UpdateManualTimeEntrySanction_Group(Status, strRemarks, Convert.ToInt32(Session["EmpAutoId"]), sw.ToString());

                DataSet dsManualTimeEntryApplication = new DataSet();
                DataTable dtManualEntrySanctionViewTemp = new DataTable();
                // The selected rows are copied again from the session table because the first copy
                // lost its display columns, and the mails need the employee, date, time, status
                // and reason values.
                dtManualEntrySanctionViewTemp = (DataTable)Session["DataManualEntrySanction"];
                dtManualEntrySanctionViewTemp.DefaultView.RowFilter = "SelectedRecords = 1";
                dt1 = dtManualEntrySanctionViewTemp.DefaultView.ToTable();
                dsManualTimeEntryApplication.Tables.Add(dt1);
                bool blnAllMailed = true;

                // Mails go out for every selected row before the update result below is examined.
                for (int j = 0; dsManualTimeEntryApplication.Tables[0].Rows.Count > j; j++)
                {
                    int intManulTimeEntryApplicationId = Convert.ToInt32(dsManualTimeEntryApplication.Tables[0].Rows[j]["ManualTimeEntry_Id"]);
                    string EmployeeId = Convert.ToString(dsManualTimeEntryApplication.Tables[0].Rows[j]["Employee_Code_Id"]);
                    string strEmployeeName = Convert.ToString(dsManualTimeEntryApplication.Tables[0].Rows[j]["Employee_FirstName"]);
                    string strEntryDate = Convert.ToString(dsManualTimeEntryApplication.Tables[0].Rows[j]["ManualTimeEntry_Date"]);
                    string strInDate = Convert.ToString(dsManualTimeEntryApplication.Tables[0].Rows[j]["InDateTime"]);
                    string strOutDate = Convert.ToString(dsManualTimeEntryApplication.Tables[0].Rows[j]["OutDateTime"]);
                    string strManualTimeEntryStatus = Convert.ToString(dsManualTimeEntryApplication.Tables[0].Rows[j]["ManualTimeEntry_Status"]);
                    string txt_Reason = Convert.ToString(dsManualTimeEntryApplication.Tables[0].Rows[j]["ManualTimeEntry_Reason"]);
                    DataSet dsEmployee = new DataSet();
                    dsEmployee = objCommon.getEmployeeAutoId(EmployeeId);

                    // When the lookup returns no row, EmployeeAutoId keeps the value set for the
                    // previous row, since it is a field and is not reset here.
                    if ((dsEmployee.Tables.Count > 0) && (dsEmployee.Tables[0].Rows.Count > 0) && (dsEmployee.Tables[0].Rows[0]["Employee_Id"] != null))
                    {
                        EmployeeAutoId = Convert.ToInt32(dsEmployee.Tables[0].Rows[0]["Employee_Id"]);
                    }
                    DataSet dsGetInsertedValue = new DataSet();
                    dsEmailIdOfReportingTo = objPermissionEventData.SelectMailIdOfReportingTo(EmployeeAutoId);
                    dsEmailIdOfSanctionAuthority = objPermissionEventData.SelectMailIdOfSanctionAuthority(EmployeeAutoId);
                    // The stored details are read from the first row of the result by entry id.
                    // The row must exist, because Rows[0] is read directly.
                    dsGetInsertedValue = objManualEntryGetBack.SelectInsertedValueGetBack("", DateTime.Parse(strEntryDate), "", "", Convert.ToString(intManulTimeEntryApplicationId));
                    string ParentID = Convert.ToString(dsGetInsertedValue.Tables[0].Rows[0]["ParentID"]);
                    string strManulTimeEntryEmailID = Convert.ToString(dsGetInsertedValue.Tables[0].Rows[0]["EmailId"]);
                    string strInDatelink = Convert.ToString(dsGetInsertedValue.Tables[0].Rows[0]["ManualTimeEntry_InDate"]);
                    string strOutDatelink = Convert.ToString(dsGetInsertedValue.Tables[0].Rows[0]["ManualTimeEntry_OutDate"]);

                    string InDate = Convert.ToString(dsGetInsertedValue.Tables[0].Rows[0]["ManualTimeEntry_InDate"]);
                    string InTime = Convert.ToString(dsGetInsertedValue.Tables[0].Rows[0]["ManualTimeEntry_InTime"]);
                    string InPunchType = Convert.ToString(dsGetInsertedValue.Tables[0].Rows[0]["ManualTimeEntry_InPunchType"]);
                    string OutDate = Convert.ToString(dsGetInsertedValue.Tables[0].Rows[0]["ManualTimeEntry_OutDate"]);
                    string OutTime = Convert.ToString(dsGetInsertedValue.Tables[0].Rows[0]["ManualTimeEntry_OutTime"]);
                    string OutPunchType = Convert.ToString(dsGetInsertedValue.Tables[0].Rows[0]["ManualTimeEntry_OutPunchType"]);
                    string Remarks = Convert.ToString(dsGetInsertedValue.Tables[0].Rows[0]["ManualTimeEntry_Remarks"]);

                    // For the three listed session date formats, the stored in/out dates are
                    // parsed exactly as month/day/four-digit year with a 12-hour time and AM/PM,
                    // then rewritten in the session format, e.g. dd-MMM-yyyy gives the day, a
                    // three-letter month and the year. Any other session format leaves the stored
                    // text unchanged.
                    if (gstrDateFormat == "dd-MMM-yyyy")
                    {
                        if (InDate != string.Empty)
                        {
                            DateTime dtInDate = DateTime.ParseExact(InDate, "MM/dd/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                            InDate = dtInDate.ToString(gstrDateFormat);
                        }
                        if (OutDate != string.Empty)
                        {
                            DateTime dtOutDate = DateTime.ParseExact(OutDate, "MM/dd/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                            OutDate = dtOutDate.ToString(gstrDateFormat);
                        }
                    }
                    if (gstrDateFormat == "dd/MM/yyyy")
                    {
                        if (InDate != string.Empty)
                        {
                            DateTime dtInDate = DateTime.ParseExact(InDate, "MM/dd/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                            InDate = dtInDate.ToString(gstrDateFormat);
                        }
                        if (OutDate != string.Empty)
                        {
                            DateTime dtOutDate = DateTime.ParseExact(OutDate, "MM/dd/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                            OutDate = dtOutDate.ToString(gstrDateFormat);
                        }
                    }
                    if (gstrDateFormat == "MM/dd/yyyy")
                    {
                        if (InDate != string.Empty)
                        {
                            DateTime dtInDate = DateTime.ParseExact(InDate, "MM/dd/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                            InDate = dtInDate.ToString(gstrDateFormat);
                        }
                        if (OutDate != string.Empty)
                        {
                            DateTime dtOutDate = DateTime.ParseExact(OutDate, "MM/dd/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                            OutDate = dtOutDate.ToString(gstrDateFormat);
                        }
                    }

                    // The link dates are always written as dd/MM/yyyy, whatever the session
                    // format, after DateTime.Parse reads them in the current culture.
                    if (strInDatelink != string.Empty) { DateTime dtFromDate = DateTime.Parse(strInDatelink); strInDatelink = dtFromDate.ToString("dd/MM/yyyy"); }

                    if (strOutDatelink != string.Empty) { DateTime dtToDate = DateTime.Parse(strOutDatelink); strOutDatelink = dtToDate.ToString("dd/MM/yyyy"); }


                    // In and out times are reformatted only for the two known patterns.
                    // Convert.ToDateTime must be able to parse the stored time text.
                    if (TimeFormat == "HH:mm")
                    {
                        if (InTime != "")
                        {
                            DateTime newInTime = (Convert.ToDateTime(InTime));
                            InTime = newInTime.ToString("HH:mm");
                        }
                    }
                    else if (TimeFormat == "hh:mm tt")
                    {
                        if (InTime != "")
                        {
                            DateTime newInTime = (Convert.ToDateTime(InTime));
                            InTime = newInTime.ToString("hh:mm tt");
                        }
                    }

                    if (TimeFormat == "HH:mm")
                    {
                        if (OutTime != "")
                        {
                            DateTime newOutTime = (Convert.ToDateTime(OutTime));
                            OutTime = newOutTime.ToString("HH:mm");
                        }
                    }
                    else if (TimeFormat == "hh:mm tt")
                    {
                        if (OutTime != "")
                        {
                            OutTime = Convert.ToDateTime(OutTime).ToString("hh:mm tt");
                        }
                    }

                    // Both addresses are reset for each row, so a row whose lookup has no address
                    // does not reuse the previous row's recipient.
                    strEmailIdSanctioningAuthority = string.Empty;
                    strEmailIdReportingTo = string.Empty;
                    if (dsEmailIdOfSanctionAuthority != null)
                    {
                        if (dsEmailIdOfSanctionAuthority.Tables.Count > 0)
                        {
                            if (dsEmailIdOfSanctionAuthority.Tables[0].Rows.Count > 0)
                            {
                                if (dsEmailIdOfSanctionAuthority.Tables[0].Rows[0]["EmailId"] != DBNull.Value)
                                {
                                    if (Convert.ToString(dsEmailIdOfSanctionAuthority.Tables[0].Rows[0]["EmailId"]) != "")
                                    {
                                        strEmailIdSanctioningAuthority = Convert.ToString(dsEmailIdOfSanctionAuthority.Tables[0].Rows[0]["EmailId"]);
                                    }
                                }
                            }
                        }
                    }

                    if (dsEmailIdOfReportingTo != null)
                    {
                        if (dsEmailIdOfReportingTo.Tables.Count > 0)
                        {
                            if (dsEmailIdOfReportingTo.Tables[0].Rows.Count > 0)
                            {
                                if (dsEmailIdOfReportingTo.Tables[0].Rows[0]["EmailId"] != DBNull.Value)
                                {
                                    if (Convert.ToString(dsEmailIdOfReportingTo.Tables[0].Rows[0]["EmailId"]) != "")
                                    {
                                        strEmailIdReportingTo = Convert.ToString(dsEmailIdOfReportingTo.Tables[0].Rows[0]["EmailId"]);

                                        int checkMail = Convert.ToInt32(ConfigurationManager.AppSettings.Get("isRequiredEmail"));
                                    }
                                }
                            }
                        }
                    }

                    // Status here is the method parameter, the new status chosen by the button,
                    // not the Status field from the query string.
                    SendMail(intManulTimeEntryApplicationId, strManulTimeEntryEmailID, strEmailIdReportingTo, strEmailIdSanctioningAuthority, EmployeeId, strEmployeeName, strEntryDate, strInDate, strInDatelink, strOutDate, strOutDatelink, txt_Reason, Status, ParentID,strRemarks, InDate, InTime, InPunchType, OutDate, OutTime, OutPunchType);
                    blnAllMailed = blnAllMailed && blnCheckEmail;
                }
                // Result flags from the first row of the update result. UpdateCount > 0 with
                // ProcessedDataCount > 0 shows the "already processed" message and then the saved
                // alert. UpdateCount > 0 with none processed shows the saved alert, with the
                // mail-failure variant when any mail failed. UpdateCount 0 with processed rows
                // reloads the page after the message. Zero for both shows nothing.
                if (dsUpdateStatus.Tables[0].Rows.Count > 0)
                {
                    statusProcess = true;
                    if (Convert.ToInt16(dsUpdateStatus.Tables[0].Rows[0]["UpdateCount"]) > 0)
                    {
                        if (Convert.ToInt16(dsUpdateStatus.Tables[0].Rows[0]["ProcessedDataCount"]) > 0)
                        {
                            // Message registers under the key "setScript" and the saved alert
                            // under "alert", so both scripts run: the processed warning first,
                            // then the saved alert and redirect.
                            Message(rm.GetString("Msg_TheRecordhasbeenalreadyprocessedCannotModifytheStatus", ci));
                            // Clearing the cached table before returning to the list page makes
                            // the next popup fetch fresh rows instead of reusing the selection.
                            Session["DataManualEntrySanction"] = null;
                            string strScript = "<script language=\"javascript\">";
                            strScript = strScript + "alert('" + rm.GetString("Alert_SavedSuccessfully", ci) + "');location.replace('TA_UI_Transactions_ManualTimeEntrySanction.aspx');";
                            strScript += "</script>";
                            Page.RegisterStartupScript("alert", strScript);
                        }
                        else
                        {
                            if (blnAllMailed == true)
                            {
                                Session["DataManualEntrySanction"] = null;
                                string strScript = "<script language=\"javascript\">";
                                strScript = strScript + "alert('" + rm.GetString("Alert_SavedSuccessfullyManualApproval", ci) + "');location.replace('TA_UI_Transactions_ManualTimeEntrySanction.aspx');";
                                strScript += "</script>";
                                Page.RegisterStartupScript("alert", strScript);
                            }
                            else
                            {
                                Session["DataManualEntrySanction"] = null;
                                string strScript = "<script language=\"javascript\">";
                                strScript = strScript + "alert('" + rm.GetString("Alert_SavedSuccessfullyManualApprovalNot", ci) + "');location.replace('TA_UI_Transactions_ManualTimeEntrySanction.aspx');";
                                strScript += "</script>";
                                Page.RegisterStartupScript("alert", strScript);
                            }
                        }
                    }
                    else
                    {
                        if (Convert.ToInt16(dsUpdateStatus.Tables[0].Rows[0]["ProcessedDataCount"]) > 0)
                        {
                            // Message2 alerts and then reloads the page at its current address
                            // with the same query string, so the grid is fetched again.
                            Message2(rm.GetString("Msg_TheRecordhasbeenalreadyprocessedCannotModifytheStatus", ci));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds and sends one notification per entry. Pending and Forwarded use the
    /// "ManualtimeEntryApproval" template with a link back to this popup; any other status uses the
    /// "ManualtimeEntryApprovalStatus" template without a link. Any exception, including a
    /// FormatException from a malformed address in MailAddress, sets blnCheckEmail to false instead
    /// of reaching the caller.
    /// </summary>
    private void SendMail(int intManulTimeEntryApplicationId, string strManulTimeEntryEmailID, string strEmailIdReportingTo, string strEmailIdSanctioningAuthority, string EmployeeId, string strEmployeeName, string strEntryDate, string strInDate, string strInDatelink, string strOutDate, string OutDateLink, string txt_Reason, string strManualTimeEntryStatus, string ParentID, string strRemarks, string InDate, string InTime, string InPuchType, string OutDate, string OutTime, string OutPuchType)
    {
        string strLink = string.Empty;
        MailMessage objmail = new MailMessage();
        try
        {
            DataTable dt = new DataTable();
            if (strManualTimeEntryStatus == "Pending" || strManualTimeEntryStatus == "Forwarded")
            {
                dt = objLeaveApplicationEventData.GetEmailScripts("ManualtimeEntryApproval");
            }
            else
            {
                dt = objLeaveApplicationEventData.GetEmailScripts("ManualtimeEntryApprovalStatus");
            }
            // With no template row, nothing is sent and the row counts as not mailed.
            if (dt.Rows.Count > 0)
            {
                string MailScript = "";
                MailScript = Convert.ToString(dt.Rows[0]["ScriptText"]);
                objmail.From = new MailAddress(ConfigurationManager.AppSettings.Get("FromId"));
                string FromID = Convert.ToString(ConfigurationManager.AppSettings.Get("FromId"));

                // Recipient rules when both addresses exist: Pending with two different people
                // goes To reporting-to and CC authority. Forwarded goes To the authority (the same
                // address when they match). Approved and Rejected go To the applicant and CC the
                // approvers. The applicant is copied only when their address is non-empty.
                if ((strEmailIdReportingTo != "" && strEmailIdReportingTo != string.Empty))
                {
                    if ((strEmailIdSanctioningAuthority != "") & (strEmailIdSanctioningAuthority != string.Empty))
                    {
                        if ((strManualTimeEntryStatus == "Pending") && (strEmailIdReportingTo != strEmailIdSanctioningAuthority))
                        {
                            objmail.To.Add(new MailAddress(strEmailIdReportingTo));
                            objmail.CC.Add(new MailAddress(strEmailIdSanctioningAuthority));
                            if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                            {
                                objmail.CC.Add(new MailAddress(strManulTimeEntryEmailID));
                            }
                        }
                        else if ((strManualTimeEntryStatus == "Forwarded") && (strEmailIdReportingTo == strEmailIdSanctioningAuthority))
                        {
                            objmail.To.Add(new MailAddress(strEmailIdReportingTo));
                            if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                            {
                                objmail.CC.Add(new MailAddress(strManulTimeEntryEmailID));
                            }
                        }
                        else if ((strManualTimeEntryStatus == "Approved") && (strEmailIdReportingTo == strEmailIdSanctioningAuthority))
                        {
                            objmail.CC.Add(new MailAddress(strEmailIdReportingTo));
                            if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                            {
                                objmail.To.Add(new MailAddress(strManulTimeEntryEmailID));
                            }
                        }
                        else if ((strManualTimeEntryStatus == "Rejected") && (strEmailIdReportingTo == strEmailIdSanctioningAuthority))
                        {
                            objmail.CC.Add(new MailAddress(strEmailIdReportingTo));
                            if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                            {
                                objmail.To.Add(new MailAddress(strManulTimeEntryEmailID));
                            }
                        }
                        else if ((strManualTimeEntryStatus == "Forwarded") && (strEmailIdReportingTo != strEmailIdSanctioningAuthority))
                        {
                            objmail.CC.Add(new MailAddress(strEmailIdReportingTo));
                            objmail.To.Add(new MailAddress(strEmailIdSanctioningAuthority));
                            if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                            {
                                objmail.CC.Add(new MailAddress(strManulTimeEntryEmailID));
                            }
                        }
                        else if ((strManualTimeEntryStatus == "Approved") && (strEmailIdReportingTo != strEmailIdSanctioningAuthority))
                        {
                            objmail.CC.Add(new MailAddress(strEmailIdReportingTo));
                            objmail.CC.Add(new MailAddress(strEmailIdSanctioningAuthority));
                            if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                            {
                                objmail.To.Add(new MailAddress(strManulTimeEntryEmailID));
                            }
                        }
                        else if ((strManualTimeEntryStatus == "Rejected") && (strEmailIdReportingTo != strEmailIdSanctioningAuthority))
                        {
                            objmail.CC.Add(new MailAddress(strEmailIdReportingTo));
                            objmail.CC.Add(new MailAddress(strEmailIdSanctioningAuthority));
                            if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                            {
                                objmail.To.Add(new MailAddress(strManulTimeEntryEmailID));
                            }
                        }
                    }
                    else if ((strManualTimeEntryStatus == "Pending"))
                    {
                        objmail.To.Add(new MailAddress(strEmailIdReportingTo));
                        if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                        {
                            objmail.CC.Add(new MailAddress(strManulTimeEntryEmailID));
                        }
                    }
                    else if ((strManualTimeEntryStatus == "Forwarded"))
                    {
                        objmail.To.Add(new MailAddress(strEmailIdReportingTo));
                        if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                        {
                            objmail.CC.Add(new MailAddress(strManulTimeEntryEmailID));
                        }
                    }
                    else if ((strManualTimeEntryStatus == "Approved"))
                    {
                        objmail.CC.Add(new MailAddress(strEmailIdReportingTo));
                        if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                        {
                            objmail.To.Add(new MailAddress(strManulTimeEntryEmailID));
                        }
                    }
                    else if ((strManualTimeEntryStatus == "Rejected"))
                    {
                        objmail.CC.Add(new MailAddress(strEmailIdReportingTo));
                        if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                        {
                            objmail.To.Add(new MailAddress(strManulTimeEntryEmailID));
                        }
                    }
                }
                else if ((strEmailIdSanctioningAuthority != "") & (strEmailIdSanctioningAuthority != string.Empty))
                {
                    if ((strManualTimeEntryStatus == "Pending"))
                    {
                        objmail.To.Add(new MailAddress(strEmailIdSanctioningAuthority));
                        if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                        {
                            objmail.CC.Add(new MailAddress(strManulTimeEntryEmailID));
                        }
                    }
                    else if ((strManualTimeEntryStatus == "Forwarded"))
                    {
                        if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                        {
                            objmail.CC.Add(new MailAddress(strManulTimeEntryEmailID));
                        }
                        objmail.To.Add(new MailAddress(strEmailIdSanctioningAuthority));
                    }
                    else if ((strManualTimeEntryStatus == "Approved"))
                    {
                        objmail.CC.Add(new MailAddress(strEmailIdSanctioningAuthority));
                        if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                        {
                            objmail.To.Add(new MailAddress(strManulTimeEntryEmailID));
                        }
                    }
                    else if ((strManualTimeEntryStatus == "Rejected"))
                    {
                        objmail.CC.Add(new MailAddress(strEmailIdSanctioningAuthority));
                        if ((strManulTimeEntryEmailID != "") & (strManulTimeEntryEmailID != string.Empty))
                        {
                            objmail.To.Add(new MailAddress(strManulTimeEntryEmailID));
                        }
                    }
                }

                string strTEApprovalLinkPath = Convert.ToString(ConfigurationManager.AppSettings.Get("ManualTimeEntryApprovallink"));
                strLink = Convert.ToString(Session["HostServerURL"]);
                 // Link base selection: with no cached host URL and no configured link, the
                 // current request's scheme, host, port and path, without its query, are cached in
                 // session. A configured link clears the session value so the configured path is
                 // used. Otherwise the cached host URL is reused.
                 if (strLink == string.Empty && strTEApprovalLinkPath == string.Empty)
                 {
                    string ipPath = Request.Url.AbsoluteUri;
                    Session["HostServerURL"] = ipPath; 
                    UriBuilder ub = new UriBuilder(Request.Url.Scheme ,Request.Url.Host , Request.Url.Port , Request.Url.AbsolutePath);
                    strLink =Convert.ToString(ub);
                    Session["HostServerURL"] = strLink;
                 }
                else if (strTEApprovalLinkPath != string.Empty)
                {
                    Session["HostServerURL"] = "";
                }

                if (strManualTimeEntryStatus == "Pending" || strManualTimeEntryStatus == "Forwarded")
                {
                    // Because & binds tighter than ||, the check reads as "reporting-to is
                    // non-empty, or the authority is non-empty". With neither present, no mail is
                    // built and the row counts as not mailed.
                    if ((strEmailIdReportingTo != "") & (strEmailIdReportingTo != string.Empty) || ((strEmailIdSanctioningAuthority != "") & (strEmailIdSanctioningAuthority != string.Empty)))
                    {
                        objmail.Subject = "Manual Time Entry Approval Form - " + strEntryDate + " | " + EmployeeId + " - " + strEmployeeName + " | " + strManualTimeEntryStatus;
                        objmail.Body = MailScript.Replace("<<lblManulaTimeEntryApplicationform>>", "Manual Time Entry Approval Form");
                        objmail.Body = objmail.Body.Replace("<<lblapplicationdate>>", rm.GetString("email_ManualTimeEntryApplicationDate", objCultureInfo));
                        objmail.Body = objmail.Body.Replace("<<lblEntrydate>>", rm.GetString("email_ManualTimeEntryDate", objCultureInfo));
                        objmail.Body = objmail.Body.Replace("<<ltr_rtl>>", rm.GetString("Direction", objCultureInfo));
                        objmail.Body = objmail.Body.Replace("<<lblemployeeid>>", rm.GetString("email_EmployeeId", objCultureInfo));
                        objmail.Body = objmail.Body.Replace("<<employeeid>>", EmployeeId);
                        objmail.Body = objmail.Body.Replace("<<employeename>>", strEmployeeName);
                        objmail.Body = objmail.Body.Replace("<<lblemployeename>>", rm.GetString("email_EmployeeName", objCultureInfo));
                        objmail.Body = objmail.Body.Replace("<<applicationdate>>", strEntryDate);
                        // Empty template values are shown as "-" so the mail never has a blank
                        // cell.
                        objmail.Body = objmail.Body.Replace("<<Indate>>", InDate == "" ? "-" : InDate);
                        objmail.Body = objmail.Body.Replace("<<lblIndate>>", "IN Date");
                        objmail.Body = objmail.Body.Replace("<<InTime>>", InTime == "" ? "-" : InTime);
                        objmail.Body = objmail.Body.Replace("<<lblInTime>>", "IN Time");
                        objmail.Body = objmail.Body.Replace("<<InPunchType>>", InPuchType == "" ? "-" : InPuchType);
                        objmail.Body = objmail.Body.Replace("<<lblInPunchTypename>>", "IN PunchType");
                        objmail.Body = objmail.Body.Replace("<<Outdate>>", OutDate == "" ? "-" : OutDate);
                        objmail.Body = objmail.Body.Replace("<<lblOutdate>>", "Out Date");
                        objmail.Body = objmail.Body.Replace("<<OutTime>>", OutTime == "" ? "-" : OutTime);
                        objmail.Body = objmail.Body.Replace("<<lblOutTime>>", "Out Time");
                        objmail.Body = objmail.Body.Replace("<<OutPunchType>>", OutPuchType == "" ? "-" : OutPuchType);
                        objmail.Body = objmail.Body.Replace("<<lblOutPunchTypename>>", "Out PunchType");
                        objmail.Body = objmail.Body.Replace("<<Status>>", strManualTimeEntryStatus);
                        objmail.Body = objmail.Body.Replace("<<lblStatus>>", "Status");
                        objmail.Body = objmail.Body.Replace("<<reason>>", txt_Reason);
                        objmail.Body = objmail.Body.Replace("<<lblreason>>", rm.GetString("email_Reason", objCultureInfo));
                        if (strRemarks == "" | strRemarks == string.Empty | strRemarks == null)
                        {
                            strRemarks = "-";
                        }
                        objmail.Body = objmail.Body.Replace("<<Remark>>", strRemarks);
                        objmail.Body = objmail.Body.Replace("<<lblRemark>>", "Remark");
                        // The link carries the query keys Page_Load reads: EmpId, EmpCategory and
                        // EmpType as 0 (which Page_Load requires to be numeric), FromDate and
                        // ToDate as dd/MM/yyyy, the new status, and ParentID, which restores the
                        // company level when the link is opened.
                        objmail.Body = objmail.Body.Replace("<<LinkData>>", (Convert.ToString(Session["HostServerURL"]) == string.Empty ? strTEApprovalLinkPath : Convert.ToString(Session["HostServerURL"])) + "?EmpId=" + Convert.ToString(EmployeeId) + "&EmpName=&EmpCategory=0&EmpType=0&FromDate=" + strInDatelink + "&ToDate=" + OutDateLink + "&Status=" + strManualTimeEntryStatus + "&SwipeCard=&ApprovalType=ManualTimeEntry&ParentID=" + ParentID);
                        objClassCommon.SendMail(objmail);
                        blnCheckEmail = true;
                    }
                    else
                    {
                        blnCheckEmail = false;
                    }
                }
                else
                {
                    if ((strEmailIdReportingTo != "") & (strEmailIdReportingTo != string.Empty) || ((strEmailIdSanctioningAuthority != "") & (strEmailIdSanctioningAuthority != string.Empty)))
                    {
                        // Status mails reuse the same placeholders as approval mails but skip
                        // <<LinkData>>, so the status template is expected not to need a link.
                        objmail.Subject = "Manual Time Entry Approval Form - " + strEntryDate + " | " + EmployeeId + " - " + strEmployeeName + " | " + strManualTimeEntryStatus;
                        objmail.Body = MailScript.Replace("<<lblManulaTimeEntryApplicationform>>", "Manual Time Entry Approval Form");
                        objmail.Body = objmail.Body.Replace("<<lblapplicationdate>>", rm.GetString("email_ManualTimeEntryApplicationDate", objCultureInfo));
                        objmail.Body = objmail.Body.Replace("<<lblEntrydate>>", rm.GetString("email_ManualTimeEntryDate", objCultureInfo));
                        objmail.Body = objmail.Body.Replace("<<ltr_rtl>>", rm.GetString("Direction", objCultureInfo));
                        objmail.Body = objmail.Body.Replace("<<lblemployeeid>>", rm.GetString("email_EmployeeId", objCultureInfo));
                        objmail.Body = objmail.Body.Replace("<<employeeid>>", EmployeeId);
                        objmail.Body = objmail.Body.Replace("<<employeename>>", strEmployeeName);
                        objmail.Body = objmail.Body.Replace("<<lblemployeename>>", rm.GetString("email_EmployeeName", objCultureInfo));
                        objmail.Body = objmail.Body.Replace("<<applicationdate>>", strEntryDate);
                        objmail.Body = objmail.Body.Replace("<<Indate>>", InDate == "" ? "-" : InDate);
                        objmail.Body = objmail.Body.Replace("<<lblIndate>>", "IN Date");
                        objmail.Body = objmail.Body.Replace("<<InTime>>", InTime == "" ? "-" : InTime);
                        objmail.Body = objmail.Body.Replace("<<lblInTime>>", "IN Time");
                        objmail.Body = objmail.Body.Replace("<<InPunchType>>", InPuchType == "" ? "-" : InPuchType);
                        objmail.Body = objmail.Body.Replace("<<lblInPunchTypename>>", "IN PunchType");
                        objmail.Body = objmail.Body.Replace("<<Outdate>>", OutDate == "" ? "-" : OutDate);
                        objmail.Body = objmail.Body.Replace("<<lblOutdate>>", "Out Date");
                        objmail.Body = objmail.Body.Replace("<<OutTime>>", OutTime == "" ? "-" : OutTime);
                        objmail.Body = objmail.Body.Replace("<<lblOutTime>>", "Out Time");
                        objmail.Body = objmail.Body.Replace("<<OutPunchType>>", OutPuchType == "" ? "-" : OutPuchType);
                        objmail.Body = objmail.Body.Replace("<<lblOutPunchTypename>>", "Out PunchType");
                        objmail.Body = objmail.Body.Replace("<<Status>>", strManualTimeEntryStatus);
                        objmail.Body = objmail.Body.Replace("<<lblStatus>>", "Status");
                        objmail.Body = objmail.Body.Replace("<<reason>>", txt_Reason);
                        objmail.Body = objmail.Body.Replace("<<lblreason>>", rm.GetString("email_Reason", objCultureInfo));
                        if (strRemarks == "" | strRemarks == string.Empty | strRemarks == null)
                        {
                            strRemarks = "-";
                        }
                        objmail.Body = objmail.Body.Replace("<<Remark>>", strRemarks);
                        objmail.Body = objmail.Body.Replace("<<lblRemark>>", "Remark");
                        objClassCommon.SendMail(objmail);
                        blnCheckEmail = true;
                    }
                    else
                    {
                        blnCheckEmail = false;
                    }
                }
            }
            else
            {
                blnCheckEmail = false;
            }
        }
        catch (Exception)
        {
            blnCheckEmail = false;
        }
    }
    /// <summary>
    /// Event handler that receives a Label as sender and sets its text to the localized "no records
    /// found" message.
    /// </summary>
    public void GetEmptyText(object sender, EventArgs e)
    {
        Label l1 = (Label)sender;
        l1.Text = rm.GetString("Alert_Norecordsfound", ci);
    }
    /// <summary>
    /// Reformats each data row for display. The date label follows the session date format, the
    /// in/out entries follow a 24-hour pattern when ITimeFormat is "%H:%M" and a 12-hour pattern
    /// otherwise, and the status and reason values are localized.
    /// </summary>
    protected void gdManualEntrySanctionView_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            string time = string.Empty;
            string timeFormat = Convert.ToString(Session["ITimeFormat"]);
            if (timeFormat == "%H:%M")
            {
                time = "HH:mm:ss";
            }
            else
            {
                time = "hh:mm:ss tt";
            }

            // FindControl on a cell searches the row's naming container, so these labels are found
            // whichever column of the row holds them.
            Label l1 = (Label)e.Row.Cells[1].FindControl("lblManualTimeEntryDate");
            l1.Text = Convert.ToDateTime(l1.Text.ToString()).ToString(Session["MDateFormat"].ToString());

            Label lblInEntry = (Label)e.Row.Cells[1].FindControl("lblInEntry");
            if (lblInEntry != null)
            {
                if (lblInEntry.Text != string.Empty && lblInEntry.Text != null)
                {
                    // The entry text is split on single spaces. Token 0 is parsed as the date and
                    // tokens 2 and 3 as the time and its AM/PM part, with token 1 skipped, so text
                    // with fewer than four tokens throws IndexOutOfRangeException.
                    string[] value = lblInEntry.Text.Split(' ');
                    string strTime = value[2].ToString() + ' ' + value[3].ToString();
                    lblInEntry.Text = Convert.ToDateTime(value[0]).ToString(Session["MDateFormat"].ToString()) + ' ' + Convert.ToDateTime(strTime).ToString(time);

                }
            }


            Label lblOutEntry = (Label)e.Row.Cells[1].FindControl("lblOutEntry");
            if (lblOutEntry != null)
            {
                if (lblOutEntry.Text != string.Empty && lblOutEntry.Text != null)
                {
                    string[] value = lblOutEntry.Text.Split(' ');
                    string strTime = value[2].ToString() + ' ' + value[3].ToString();
                    lblOutEntry.Text = Convert.ToDateTime(value[0]).ToString(Session["MDateFormat"].ToString()) + ' ' + Convert.ToDateTime(strTime).ToString(time);
                }

            }
            Label lblStatus = (Label)e.Row.Cells[1].FindControl("lblManualTimeEntryStatus");
            if (lblStatus != null)
            {
                // Only the four known statuses are localized. Rejected uses the reject button's
                // text, and any other value stays as stored.
                switch (Convert.ToString(lblStatus.Text))
                {
                    case "Approved":
                        lblStatus.Text = rm.GetString("btn_Approved", ci);
                        break;
                    case "Forwarded":
                        lblStatus.Text = rm.GetString("btn_Forwarded", ci);
                        break;
                    case "Pending":
                        lblStatus.Text = rm.GetString("btn_Pending", ci);
                        break;
                    case "Rejected":
                        lblStatus.Text = rm.GetString("btn_Reject", ci);
                        break;
                }
            }


            Label lblReason;
            lblReason = (Label)e.Row.Cells[1].FindControl("lblManualTimeEntryReason");
            if (lblReason != null)
            {
                // Only the exact reason "Discrepancy Entry", after trimming, is replaced with its
                // localized text; other reasons are shown as entered.
                if (lblReason.Text.Trim() == "Discrepancy Entry")
                {
                    lblReason.Text = rm.GetString("Discrepancy_Entry", ci);
                }
            }
        }
    }
    /// <summary>
    /// Rebinds the requested page from the cached table, so selections marked in SelectedRecords
    /// carry across pages. The header checkbox is recreated by DataBind and is restored from
    /// session afterwards.
    /// </summary>
    protected void gdManualEntrySanctionView_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gdManualEntrySanctionView.PageIndex = e.NewPageIndex;
        DataTable dt1 = new DataTable();
        dt1 = (DataTable)Session["DataManualEntrySanction"];
        gdManualEntrySanctionView.DataSource = dt1;
        gdManualEntrySanctionView.DataBind();
        CheckBox myCheckBox = new CheckBox();
        myCheckBox = (CheckBox)gdManualEntrySanctionView.HeaderRow.Cells[0].FindControl("checkall");
        myCheckBox.Checked = Convert.ToBoolean(Session["SelectAllStatus"]);
    }

    /// <summary>
    /// Reads the entry id from the label in the same row, marks the matching cached row as selected
    /// or not, and checks the header checkbox only when no unselected rows remain across all pages.
    /// </summary>
    protected void grv_Check_CheckedChanged(object sender, EventArgs e)
    {
        Label lblDet = new Label();
        lblDet.Text = ((Label)((CheckBox)sender).FindControl("lblManualTimeEntryId")).Text.ToString();
        DataTable dt = new DataTable();
        dt = (DataTable)Session["DataManualEntrySanction"];
        // The id is placed directly into the filter expression, so the label must hold a numeric
        // id. A missing match leaves the table unchanged.
        DataRow[] dr = dt.Select("ManualTimeEntry_Id = " + lblDet.Text);

        if (dr.Length > 0)
        {
            if (((CheckBox)sender).Checked)
            {
                dr[0]["SelectedRecords"] = "1";
            }
            else
            {
                dr[0]["SelectedRecords"] = "0";
            }
        }

        // Unselected rows are counted through a temporary filter, which is then cleared so later
        // views of the cached table start unfiltered.
        dt.DefaultView.RowFilter = "SelectedRecords = 0";
        int intCount = dt.DefaultView.ToTable().Rows.Count;
        dt.DefaultView.RowFilter = string.Empty;
        CheckBox myCheckBox = new CheckBox();
        myCheckBox = (CheckBox)gdManualEntrySanctionView.HeaderRow.Cells[0].FindControl("checkall");
        if (intCount == 0)
        {
            myCheckBox.Checked = true;
        }
        else
        {
            myCheckBox.Checked = false;
        }
        Session["SelectAllStatus"] = myCheckBox.Checked;
        Session["DataManualEntrySanction"] = dt;
    }

    /// <summary>
    /// Marks every cached row, on every page, as selected or not, then rebinds from a copy. The
    /// header checkbox has to be set after DataBind because binding recreates the header row.
    /// </summary>
    protected void grv_CheckAll_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            DataTable dt = new DataTable();
            dt = (DataTable)Session["DataManualEntrySanction"];
            foreach (DataRow dr in dt.Rows)
            {
                if (((CheckBox)sender).Checked)
                {
                    dr["SelectedRecords"] = "1";
                }
                else
                {
                    dr["SelectedRecords"] = "0";
                }

            }
            DataTable dtTemp = new DataTable();
            dtTemp = dt.Copy();
            DataSet ds = new DataSet();
            ds.Tables.Add(dtTemp);
            gdManualEntrySanctionView.DataSource = ds.Tables[0];
            gdManualEntrySanctionView.DataBind();
            Session["DataManualEntrySanction"] = dt;
            CheckBox myCheckBox = new CheckBox();
            myCheckBox = (CheckBox)gdManualEntrySanctionView.HeaderRow.Cells[0].FindControl("checkall");
            if (((CheckBox)sender).Checked)
            {
                myCheckBox.Checked = true;
            }
            else
            {
                myCheckBox.Checked = false;
            }
            Session["SelectAllStatus"] = myCheckBox.Checked;
        }
        catch (Exception e1)
        {
            throw e1;
        }
    }

    /// <summary>
    /// Clears the cached rows before returning to the list, so reopening the popup fetches fresh
    /// data. The other back handler below redirects without clearing them.
    /// </summary>
    protected void btnBack_Click(object sender, EventArgs e)
    {
        Session["DataManualEntrySanction"] = null;
        Response.Redirect("TA_UI_Transactions_ManualTimeEntrySanction.aspx");
    }
    /// <summary>
    /// The four status buttons share one path. UpdatedManualTimeEntryStatus sets CheckGrid only
    /// when rows are selected, so an empty selection ends in the "select any record" alert instead
    /// of an update.
    /// </summary>
    protected void btn_Pending_Click(object sender, EventArgs e)
    {
        UpdatedManualTimeEntryStatus("Pending");
        if (CheckGrid == false)
        {
            Message(rm.GetString("Alert_SelectAnyRecord", ci));
        }
    }

    protected void btn_Approved_Click(object sender, EventArgs e)
    {
        UpdatedManualTimeEntryStatus("Approved");
        if (CheckGrid == false)
        {
            Message(rm.GetString("Alert_SelectAnyRecord", ci));
        }
    }

    protected void btn_Forwarded_Click(object sender, EventArgs e)
    {
        UpdatedManualTimeEntryStatus("Forwarded");
        if (CheckGrid == false)
        {
            Message(rm.GetString("Alert_SelectAnyRecord", ci));
        }
    }

    protected void btn_Reject_Click(object sender, EventArgs e)
    {
        UpdatedManualTimeEntryStatus("Rejected");
        if (CheckGrid == false)
        {
            Message(rm.GetString("Alert_SelectAnyRecord", ci));
        }
    }

    protected void btn_Back_Click(object sender, EventArgs e)
    {
        Response.Redirect("TA_UI_Transactions_ManualTimeEntrySanction.aspx");
    }

    /// <summary>
    /// Registers a plain alert under the key "setScript". A second startup script registered under
    /// the same key in the same request is ignored, and Message2 uses that key too, so only the
    /// first of them runs.
    /// </summary>
    private void Message(string messageContent)
    {
        string strMessage = "<script language='javascript' type='text/javascript'>";
        strMessage = strMessage + "alert('" + messageContent + "');";
        strMessage += " </script>";
        Page.RegisterStartupScript("setScript", strMessage);
    }
    /// <summary>
    /// Alerts and then sets the location to empty and back to the saved address, which reloads the
    /// page with its original query string.
    /// </summary>
    private void Message2(string messageContent)
    {
        string strMessage = "<script language='javascript' type='text/javascript'>";
        strMessage = strMessage + "alert('" + messageContent + "');";
        strMessage += "var url = window.location.href;";
        strMessage += "window.location.href='';";
        strMessage += "window.location.href=url;";
        strMessage += " </script>";
        Page.RegisterStartupScript("setScript", strMessage);
    }
}
