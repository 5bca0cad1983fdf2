/*
 * Lists permission (time-off-within-a-day) applications that match criteria held in session, and
 * lets a reviewer tick several rows and forward or approve them in one action. Page_Load runs on
 * every request: it checks view rights, reads the criteria from the query string or session, falls
 * back to the active year's first and last days for missing dates, binds the grid, and on first
 * load decides which action controls to show. The Forward and Approve handlers loop over the
 * ticked ids and, for each one, update the status and conversation and reset the processed-data
 * flag. They then build the conversation HTML with ControlCreation and buildPage and send mail
 * with SendMail, and finally rebind the grid. Fields and ViewState entries such as strHtml,
 * checkEmail, Permission_Id and dtSanctionView carry values between these helpers, so the order of
 * calls inside each loop pass matters.
 */
#region Using Directives

using System;
using System.Net.Mail;
using System.Net.Mime;
using System.Data;
using System.Data.Sql;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Text;

using System.Web.UI;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Profile;


using DevExpress.Web;

#endregion

#region Transactions_TA_UI_Transactions_PermissionBulkSanction_Angler

public partial class Transactions_TA_UI_Transactions_PermissionBulkSanction_Angler : Base.BasePage, System.Web.SessionState.IRequiresSessionState
{
    #region Variables

    private Cls_CheckUser objCheckUser = new Cls_CheckUser();
    /// <summary>
    /// Result of the rights check in UserRights; an empty first table redirects the user before any
    /// criteria are read or data is bound.
    /// </summary>
    private DataSet ds_Checkuser = new DataSet();
    private LeaveEventData objLeave = new LeaveEventData();
    private PermissionEventData_Angler objPermissionEventData = new PermissionEventData_Angler();
    private LeaveApplicationEventData_Angler objLeaveApplicationEventData = new LeaveApplicationEventData_Angler();
    private YearSettingsEventData objYearSettingsEventData = new YearSettingsEventData();
    private cls_Common objcls_Common = new cls_Common();
    private Rpt_Common rptcommon = new Rpt_Common();
    /// <summary>
    /// Rows currently shown in the grid, refilled by bindpermissionsanctiondetails on every request
    /// before any click handler runs. Forward and Approve act only on ticked ids found in this
    /// table, so an id outside the current filter is skipped without a message.
    /// </summary>
    private DataTable dtPermissionSanctionView = new DataTable();
    private System.Resources.ResourceManager rm; 
    private CultureInfo ci;
    /// <summary>
    /// Month number reused twice in Page_Load: first for the year's start month, then overwritten
    /// by the end month before the end date is built.
    /// </summary>
    private int vmonthValue;
    /// <summary>
    /// Year bounds as month/day/year strings; they replace From_Date and To_Date when the criteria
    /// leave those empty.
    /// </summary>
    private string startDate;
    private string endDate;
    private DataSet dsYearSetting = new DataSet();
    private DataTable dtSanctionView = new DataTable();
    private CCGroupEventData_Angler objCCGroup = new CCGroupEventData_Angler();
    /// <summary>
    /// Level filter, either cached in session or resolved from the query string; "0" becomes null
    /// outside the dashboard flow before it reaches the data call.
    /// </summary>
    private string LevelId = "";
    private string gstrDateFormat;
    private string NewStatus;
    private string strSwipeCardNo = string.Empty;
    private string strEmployeeName = string.Empty;
    private string strEmployeeCodeId = string.Empty;
    private string SelectedShift = string.Empty;
    private string Status;
    /// <summary>
    /// Per-item flag that each loop pass resets to true. A missing authority email, or any
    /// exception inside the mail helpers, sets it false, and it then decides both whether mail is
    /// attempted and which alert text is registered.
    /// </summary>
    private bool checkEmail = true;
    private string StartMonth;
    private string EndMonth;
    private string StartYear;
    private string EndYear;
    private string From_Date;
    private string To_Date;
    /// <summary>
    /// These three strings are filled by SanctionViewDetails and read by SendMailToApplicant and
    /// SendMailToSanctionAuthority when they fill the date and time placeholders.
    /// </summary>
    private string lblPermissionDate;
    private string lblPermissionFromTime;
    private string lblPermissionToTime;
    private string LastName = "";
    /// <summary>
    /// Id of the item being processed. The handlers and SanctionViewDetails set it, and
    /// SendMailToApplicant also writes it into the email trigger record when sending fails.
    /// </summary>
    private int Permission_Id; 
    private int Employee_Id;
    private string Remarks; 
    private string EmployeeEamilId;
    private string strEmailIdSanctionAuthority;
    private string EmployeeName;
    private string Employee_Code_Id;
    private string strlevelName;
    private cls_Common objClassCommon = new cls_Common();
    private DataSet ds_EmailIdOfSanctionAuthority = new DataSet();
    private DataSet dsEmailIdOfReportingTo = new DataSet();
    private DataSet dsRecordsCount = new DataSet();
    private string gstrTimeFormat;
    private string source_Language;
    private string NotSendedEmployeeCodeId = "";
    /// <summary>
    /// Ticked permission ids taken from the hdnSelectRow hidden field. Each entry must parse as an
    /// integer; otherwise Convert.ToInt32 throws mid-batch, and ids handled before it stay updated.
    /// </summary>
    private string[] chkBoxIDs;
    private DataSet ds_ReportingToSanctionAuthorityList = new DataSet();
    private int gintCompanyId;
    private string reportingToEmployee;
    private string sanctioningEmployee;
    private string strEmailIdReportingTo;
    /// <summary>
    /// Conversation table HTML built by ControlCreation and inserted by SendMail at the
    /// &lt;&lt;divMailThread&gt;&gt; placeholder. Because it is a field, ControlCreation has to run
    /// before SendMail for each item.
    /// </summary>
    private string strHtml = string.Empty;
    #endregion Variables

    #region PageLoad
    protected override void Page_Load(object sender, System.EventArgs e)
    {
        // The base page load runs first so that whatever it sets up is ready before session values
        // are read here.
        base.Page_Load(sender, e);
        // The resource manager is named after the session's active language and loaded from the
        // App_GlobalResources assembly. LoadStrings and every later rm.GetString call depend on
        // it, so it must be created before LoadStrings runs.
        source_Language = Convert.ToString(this.Session["Session_ActiveLanguage"]);
        rm = new System.Resources.ResourceManager(source_Language, Assembly.Load("App_GlobalResources"));
        ci = System.Threading.Thread.CurrentThread.CurrentCulture;
        LoadStrings(ci);
        string sName = "";
        // Rights are checked before any criteria are read; a user without the view right for menu
        // 261 is redirected, which ends this response.
        UserRights();
        #region Get the Criterias From the Previous Page

        // Criteria come from the query string only on the first visit. Once stored in session they
        // win on later requests and postbacks, until clearAllSession empties them from the Back
        // button.
        if (Convert.ToString(Session["LevelId"]) == string.Empty)
        {
            // A missing or non-numeric LevelId query value throws here; the same getNodes result
            // is stored both as the level name and as the level id.
            LevelId = Request.QueryString["LevelId"].ToString();
            sName = rptcommon.getNodes(Convert.ToInt16(LevelId), Convert.ToString(Session["LevelRights"]));
            LevelId = rptcommon.getNodes(Convert.ToInt16(LevelId), Convert.ToString(Session["LevelRights"]));
            Session["Level"] = sName;
            Session["LevelId"] = LevelId;
        }
        else
        {
            sName = Convert.ToString(Session["Level"]);
            LevelId = Convert.ToString(Session["LevelId"]);
        }

        // The same cache-or-query pattern applies to status, swipe card, employee name and code. A
        // missing query value is cached as an empty string, and the next request reads that empty
        // value as "not cached" again.
        if (Convert.ToString(Session["PermissionSanctionStatus"]) == string.Empty)
        {
            Status = Convert.ToString(Request.QueryString["Status"]);
            Session["PermissionSanctionStatus"] = Status;
        }
        else
        {
            Status = Convert.ToString(Session["PermissionSanctionStatus"]);
        }

        if (Convert.ToString(Session["strSwipeCardNo"]) == string.Empty)
        {
            if (Request.QueryString["strSwipeCardNo"] != null)
            {
                strSwipeCardNo = Convert.ToString(Request.QueryString["strSwipeCardNo"]);
            }
            else
            {
                strSwipeCardNo = "";
            }
            Session["strSwipeCardNo"] = strSwipeCardNo;
        }
        else
        {
            strSwipeCardNo = Convert.ToString(Session["strSwipeCardNo"]);
        }

        if (Convert.ToString(Session["strEmployeeName"]) == string.Empty)
        {
            if (Request.QueryString["strEmployeeName"] != null)
            {
                strEmployeeName = Convert.ToString(Request.QueryString["strEmployeeName"]);
            }
            else
            {
                strEmployeeName = "";
            }
            Session["strEmployeeName"] = strEmployeeName;
        }
        else
        {
            strEmployeeName = Convert.ToString(Session["strEmployeeName"]);
        }

        if (Convert.ToString(Session["strEmployeeCodeId"]) == string.Empty)
        {
            if (Request.QueryString["strEmployeeCodeId"] != null)
            {
                strEmployeeCodeId = Convert.ToString(Request.QueryString["strEmployeeCodeId"]);
            }
            else
            {
                strEmployeeCodeId = "";
            }
            Session["strEmployeeCodeId"] = strEmployeeCodeId;
        }
        else
        {
            strEmployeeCodeId = Convert.ToString(Session["strEmployeeCodeId"]);
        }

        // Session date format used by DateConvertion below and by every date shown in the grid and
        // mails.
        gstrDateFormat = Convert.ToString(this.Session["MDateFormat"]);
        // Query dates are also copied into session so that the sorting and paging postbacks, which
        // lack the query string, keep the same range.
        if (Request.QueryString["From_Date"] != null)
        {
            From_Date = Convert.ToString(Request.QueryString["From_Date"]);
            Session["PermissionFrom_Date"] = From_Date;
        }
        else
        {
            From_Date = "";
        }

        if (Convert.ToString(Session["PermissionFrom_Date"]) != null)
        {
            From_Date = Convert.ToString(Session["PermissionFrom_Date"]);
        }
        
        if (Request.QueryString["To_Date"] != null)
        {
            To_Date = Convert.ToString(Request.QueryString["To_Date"]);
            Session["PermissionTo_Date"] = To_Date;
        }
        else
        {
            To_Date = "";
        }

        if (Convert.ToString(Session["PermissionTo_Date"]) != null)
        {
            To_Date = Convert.ToString(Session["PermissionTo_Date"]);
        }        

        //For Dashboard
        if (Request.QueryString["isDashBoard"] != null && Convert.ToString(Request.QueryString["isDashBoard"]) == "Yes")
        {
            From_Date = Request.QueryString["From_Date"].ToString();
            To_Date = Request.QueryString["To_Date"].ToString();
        }

        if (Request.QueryString["Shift"] != null)
        {
            SelectedShift = Convert.ToString(Request.QueryString["Shift"]);
        }

        // Non-empty dates pass through DateConvertion with the session format, because
        // bindpermissionsanctiondetails later parses them with Convert.ToDateTime under the
        // current culture.
        if (From_Date != "")
        {
            From_Date = objcls_Common.DateConvertion(gstrDateFormat, From_Date);
        }
        if (To_Date != "")
        {
            To_Date = objcls_Common.DateConvertion(gstrDateFormat, To_Date);
        }

        #endregion  Get the Criterias From the Previous Page

        #region Get Year Setting

        // Active year settings supply the default date range. Without a row, Page_Load returns
        // early, and neither the grid nor the buttons are set up.
        dsYearSetting = objYearSettingsEventData.GetActiveYearSettings();

        if (dsYearSetting.Tables[0].Rows.Count > 0)
        {
            StartMonth = Convert.ToString(dsYearSetting.Tables[0].Rows[0]["StartMonth"]);
            StartYear = Convert.ToString(dsYearSetting.Tables[0].Rows[0]["StartYear"]);
            vmonthValue = MonthValue(StartMonth);
            // Start date is the first day of the start month. For example, StartMonth "April"
            // gives MonthValue 4 and the string "4/1/" followed by StartYear.
            startDate = (vmonthValue.ToString() + "/" + "1" + "/" + StartYear);
            EndMonth = Convert.ToString(dsYearSetting.Tables[0].Rows[0]["EndMonth"]);
            EndYear = Convert.ToString(dsYearSetting.Tables[0].Rows[0]["EndYear"]);
            vmonthValue = MonthValue(EndMonth);
            // End date is the last day of the end month; "March" gives 3 and DaysInMonth 31, so
            // "3/31/" followed by EndYear. An unknown month name yields 0, and DaysInMonth then
            // throws ArgumentOutOfRangeException.
            endDate = (vmonthValue.ToString() + "/" + DateTime.DaysInMonth(Convert.ToInt32(EndYear), vmonthValue) + "/" + EndYear);
        }
        else
        {
            return;
        }

        #endregion Get Year Setting

        #region Settings for selected criteria
        //for dashboard
        if (Convert.ToString(Session["isDashBoard"]) != "Yes")
        {
            // Outside the dashboard flow, level "0" means every level and is passed on as null.
            if (LevelId == "0")
            {
                LevelId = null;
            }
        }

        // Both "-Select Status-" and "All" are passed to the data layer as a null status. A null
        // status also fails the Pending/Forwarded test further down, so the action controls stay
        // hidden.
        if (Status == "-Select Status-")
        {
            Status = null;
        }
        else if (Status == "All")
        {
            Status = null;
        }

        // Empty dates fall back to the active year's bounds, so the query always gets both dates.
        if (From_Date == "")
        {
            From_Date = startDate;
        }
        if (To_Date == "")
        {
            To_Date = endDate;
        }

        #endregion Settings for selected criteria


        // Menu setup and clearing of the PermissionChecked session value happen only on the first
        // load, not on sort, page or button postbacks.
        if (!Page.IsPostBack)
        {
            objClassCommon.menu("PermissionTransaction", "261");
            Session["PermissionChecked"] = null;
        }
        // Runs on every request: while the list is filtered to Forwarded items, the Forward button
        // is disabled even if other logic made it visible.
        if (Status == "Forwarded")
        {
            btnForward.Enabled = false;
        }
        #region PermissionSanctionDetails

        // Binding on every request, before postback events fire, gives the Forward and Approve
        // handlers a current dtPermissionSanctionView to check selections against.
        bindpermissionsanctiondetails();

        // For Page Load
        if (!Page.IsPostBack)
        {
            // Everything starts hidden, and the checks below only turn controls on for a
            // qualifying user. On postbacks, visibility persists through view state.
            dvRemarks.Visible = false;
            divMandatory.Visible = false;
            btnForward.Visible = false;
            btnApprove.Visible = false;

            int Emp_IdForSession;
            DataSet ds_Message = new DataSet();
            DataSet ds_NewMessage = new DataSet();
            Emp_IdForSession = Convert.ToInt32(Session["EmpAutoID"].ToString());
            // The first cell of the first row is read as a count. A positive value makes the user
            // a sanctioning person, who gets Approve and the remarks box.
            ds_Message = objPermissionEventData.CheckSanctioningPerson(Emp_IdForSession);
            if (ds_Message != null)
            {
                if (ds_Message.Tables.Count > 0)
                {
                    if (ds_Message.Tables[0].Rows.Count > 0)
                    {
                        // A DBNull or zero count falls through to the reporting-person check;
                        // Approve stays hidden in that branch.
                        if (ds_Message.Tables[0].Rows[0][0] != System.DBNull.Value && Convert.ToInt16(ds_Message.Tables[0].Rows[0][0]) > 0)
                        {
                            btnApprove.Visible = true;
                            dvRemarks.Visible = true;
                            divMandatory.Visible = true;
                        }
                        else
                        {
                            btnApprove.Visible = false;
                            ds_NewMessage = objPermissionEventData.CheckReportingPerson(Emp_IdForSession);
                            // Forward is offered only to reporting persons and only when the list
                            // is not already filtered to Forwarded. This check expects a first
                            // table with at least one row.
                            if (ds_NewMessage.Tables[0].Rows[0][0] != System.DBNull.Value && Convert.ToInt16(ds_NewMessage.Tables[0].Rows[0][0]) > 0 && Status != "Forwarded")
                            {
                                btnForward.Visible = true;
                                dvRemarks.Visible = true;
                                divMandatory.Visible = true;
                            }
                            else
                            {
                                btnForward.Visible = false;
                                // Column 0 holds the selection checkbox, so hiding it removes the
                                // ability to tick rows when the user has no action available.
                                gdPermissionSanctionView.Columns[0].Visible = false;
                            }
                        }
                    }
                }
            }

            // An empty grid hides all action controls regardless of role.
            if (gdPermissionSanctionView.VisibleRowCount == 0)
            {
                dvRemarks.Visible = false;
                divMandatory.Visible = false;
                btnForward.Visible = false;
                btnApprove.Visible = false;
                gdPermissionSanctionView.Columns[0].Visible = false;
            }

            if (Status == "All" || Status == "Approved" || Status == "Rejected" || Status == "Resend" || Status == "Reply")
            {
                dvRemarks.Visible = false;
                divMandatory.Visible = false;
                btnForward.Visible = false;
                btnApprove.Visible = false;
                gdPermissionSanctionView.Columns[0].Visible = false;
            }

            // Only Pending or Forwarded lists are actionable; any other status, including the null
            // that stands for All, hides remarks, both buttons and the checkbox column.
            if (Status != "Pending" && Status != "Forwarded")
            {
                dvRemarks.Visible = false;
                divMandatory.Visible = false;
                btnForward.Visible = false;
                btnApprove.Visible = false;
                gdPermissionSanctionView.Columns[0].Visible = false;
            }
        }
        #endregion PermissionSanctionDetails
    }
    #endregion PageLoad

    #region Events

    #region GridView Events

    /// <summary>
    /// Page_Load rebinds unsorted data on every request, so after a page change the stored sort is
    /// reapplied to keep the order the user chose.
    /// </summary>
    protected void gdPermissionSanctionView_PageIndexChanged(Object sender, EventArgs e)
    {
        try
        {
            // The sort column is kept in ViewState (per page), while the direction is kept in
            // session and so is shared across pages in the same session.
            if (ViewState["SortExpression"] != null)
            {
                string sortExpression = Convert.ToString(ViewState["SortExpression"]);
                string sortDirection = Convert.ToString(Session["SortOrder"]);
                SortGrid(sortExpression, sortDirection);
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Each header click toggles the direction: empty becomes Asc, Asc becomes Desc, Desc becomes
    /// Asc. The direction toggles even when a different column is clicked.
    /// </summary>
    protected void gdPermissionSanctionView_Sorting(object sender, GridViewSortEventArgs e)
    {
        ViewState["SortExpression"] = e.SortExpression;
        if (Convert.ToString(Session["SortOrder"]) == string.Empty)
        {
            Session["SortOrder"] = "Asc";
        }
        else if (Convert.ToString(Session["SortOrder"]) == "Asc")
        {
            Session["SortOrder"] = "Desc";
        }
        else
        {
            Session["SortOrder"] = "Asc";
        }

        // Sorting works on the table stored in ViewState by the last bind, not on a fresh query.
        SortGrid(e.SortExpression, Convert.ToString(Session["SortOrder"]));
    }

    /// <summary>
    /// Rebuilds the duration text for each data row; the resource manager is recreated here from
    /// the session language before the status labels are translated.
    /// </summary>
    protected void gdPermissionSanctionView_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        if (e.RowType == GridViewRowType.Data)
        {
            source_Language = Convert.ToString(Session["Session_ActiveLanguage"]);
            rm = new System.Resources.ResourceManager(source_Language, Assembly.Load("App_GlobalResources"));
            ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            string appliedDate = (string)e.GetValue("Permission_AppliedDate");
            string From = e.GetValue("Permission_FromTime").ToString();
            string To = e.GetValue("Permission_ToTime").ToString();
            string DateString, status;

            // The To time keeps only its time part. With MTimeFormat "HH:mm", a To value at 11:30
            // becomes "11:30".
            DateTime toDateTime = DateTime.Parse(To);
            To = toDateTime.ToString(Session["MTimeFormat"].ToString());

            DateTime fromDateTime = DateTime.Parse(From);
            // The From side shows date and time separated by a non-breaking space, so a row reads
            // "<date>&nbsp;09:00 To 11:30".
            DateString = fromDateTime.ToString(Session["MDateFormat"].ToString()) + "&nbsp;" + DateTime.Parse(From).ToString(Session["MTimeFormat"].ToString());

            // Stored English statuses are swapped for localized resource strings; any other status
            // text is left as stored.
            Label lbl = (Label)gdPermissionSanctionView.FindRowCellTemplateControl(e.VisibleIndex, null, "lblPermissionStatus");
            if (lbl.Text == "Approved")
            { 
                lbl.Text = rm.GetString("btn_Approved", ci); 
            }
            else if (lbl.Text == "Forwarded")
            {
                lbl.Text = rm.GetString("btn_Forwarded",ci);
            }
            else if ( lbl.Text == "Pending")
            {
                lbl.Text = rm.GetString("btn_Pending",ci);
            }
            else if (lbl.Text == "Rejected")
            {
                lbl.Text = rm.GetString("btn_Reject",ci);
            } 

            // When the checkbox template is found, the duration sits in cell 4, matching the
            // Duration caption set in LoadStrings. When it is absent, cells are counted one lower
            // and cell 3 is used.
            HtmlInputCheckBox chkSelect = (HtmlInputCheckBox)gdPermissionSanctionView.FindRowCellTemplateControl(e.VisibleIndex, null, "chkSelect");
            if (chkSelect != null)
            {
                e.Row.Cells[4].Text = DateString + " To " + To;
            }
            else
            {
                e.Row.Cells[3].Text = DateString + " To " + To;
            }
        }

    }    
    #endregion Gridview Events
    #endregion Events

    #region User Defined Functions

    #region clearSession

    /// <summary>
    /// Clears Session Variables.
    /// </summary>
    public void clearAllSession()
    {
        // Resets the cached criteria to empty strings, which Page_Load treats as "not cached", so
        // the next visit reads them from the query string again. The dashboard flag and sort order
        // are not cleared.
        Session["LevelId"] = string.Empty;
        Session["PermissionSanctionStatus"] = string.Empty;
        Session["strSwipeCardNo"] = string.Empty;
        Session["strEmployeeName"] = string.Empty;
        Session["strEmployeeCodeId"] = string.Empty;
        Session["PermissionFrom_Date"] = string.Empty;
        Session["PermissionTo_Date"] = string.Empty;
    }
    #endregion clearSession

    #region Loadstrings
    /// <summary>
    /// Loads All Text in Multiple Languages
    /// </summary>
    /// <param name="ci">CultureInfo</param>
    private void LoadStrings(CultureInfo ci)
    {
        // Captions are assigned by fixed column index, so the grid's column order in markup must
        // stay in step with these indexes.
        lbl_HeaderPermissionSanction.Text = rm.GetString("Transaction_PermissionSanction_PermissionSanction", ci);
        btnBack.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Back", ci);
        // Columns 1 to 6 get captions; column 0, the checkbox column, gets none.
        gdPermissionSanctionView.Columns[1].Caption = rm.GetString("email_EmployeeName", ci);
        gdPermissionSanctionView.Columns[2].Caption = rm.GetString("LevelDetails_LevelName", ci);
        gdPermissionSanctionView.Columns[3].Caption = rm.GetString("LeaveApplication_LeaveApplicationDate", ci);
        gdPermissionSanctionView.Columns[4].Caption = rm.GetString("Report_Duration", ci);
        gdPermissionSanctionView.Columns[5].Caption = rm.GetString("email_Status", ci);
        gdPermissionSanctionView.Columns[6].Caption = rm.GetString("email_Reason", ci);
        btnForward.Text = "&nbsp;&nbsp;" + rm.GetString("Sanction_Forward", ci);
        btnApprove.Text = "&nbsp;&nbsp;" + rm.GetString("Sanction_Approve", ci); 
        
    }
    #endregion

    #region SortGrid

    /// <summary>
    /// SortGrid
    /// </summary>
    /// <param name="SortColumn">SortColumn</param>
    /// <param name="SortOrder">SortOrder</param>
    public void SortGrid(string SortColumn, string SortOrder)
    {
        DataTable dt = new DataTable();
        DataView dv = new DataView();
        // Uses the table saved by the last bind. The cast throws if ViewState holds no such table,
        // for example if the grid was never bound.
        dt = (DataTable)ViewState["DataPermissionSanction"];
        dv.Table = dt;
        // DataView sort syntax is the column followed by the direction; an expression X with order
        // "Desc" yields "X Desc".
        dv.Sort = SortColumn + " " + SortOrder;
        gdPermissionSanctionView.DataSource = dv;
        gdPermissionSanctionView.DataBind();
    }
    #endregion SortGrid

    #region monthwisesetvalues

    /// <summary>
    /// Calculates Number of Months
    /// </summary>
    /// <param name="monthName">Month Name</param>
    /// <returns></returns>
    public int MonthValue(string monthName)
    {
        // Maps English month names, case-sensitive, to 1 to 12; any other text, including a
        // localized or abbreviated name, returns 0.
        if (monthName == "January")
            return 1;
        else if (monthName == "February")
            return 2;
        else if (monthName == "March")
            return 3;
        else if (monthName == "April")
            return 4;
        else if (monthName == "May")
            return 5;
        else if (monthName == "June")
            return 6;
        else if (monthName == "July")
            return 7;
        else if (monthName == "August")
            return 8;
        else if (monthName == "September")
            return 9;
        else if (monthName == "October")
            return 10;
        else if (monthName == "November")
            return 11;
        else if (monthName == "December")
            return 12;
        else
            return 0;
    }
    #endregion monthwisesetvalues

    #region UserRights

    /// <summary>
    /// Checks For User Rights
    /// </summary>
    private void UserRights()
    {
        // Right 261 with "viewPrv" is checked for the session's user group; a missing group id
        // converts to 0.
        ds_Checkuser = objCheckUser.checkRights(261, Convert.ToInt32(Session["userGroup_Id"]), "viewPrv");

        if (ds_Checkuser.Tables[0].Rows.Count == 0)
        {
           // Response.Redirect with a single argument ends the response, so nothing after this
           // call runs for an unauthorized user.
           Response.Redirect("TransactionLandingPage.aspx");
        }
    }
    #endregion UserRights

    public void bindpermissionsanctiondetails()
    {
        // SuperAdmin users or users flagged with special rights get the query that is not tied to
        // their own employee id; everyone else gets items filtered by their EmpAutoId.
        if ((Convert.ToString(Session["UserGroupName"]) == "SuperAdmin") || (Convert.ToString(Session["HasSpecialRights"]) == "True"))
        {
            // From_Date and To_Date must parse under the current culture here; an unparseable
            // value throws before anything is bound.
            dtPermissionSanctionView = objPermissionEventData.GetPermissionSanctionDetailsForSuperAdmin(LevelId, Status, Convert.ToDateTime(From_Date), Convert.ToDateTime(To_Date), strSwipeCardNo, strEmployeeName, strEmployeeCodeId,Convert.ToString(Session["UserGroupName"]),Convert.ToInt16(Session["parentLevelId"]));
            gdPermissionSanctionView.DataSource = dtPermissionSanctionView;
            // The same table is kept in ViewState for SortGrid, and its row count is kept in
            // session under TotalPermissionID.
            ViewState["DataPermissionSanction"] = dtPermissionSanctionView;
            Session["TotalPermissionID"] = dtPermissionSanctionView.Rows.Count;
            gdPermissionSanctionView.DataBind();
        }
        else
        {
            // The branches differ in how parentLevelId is converted: Int16 above and Int32 here.
            dtPermissionSanctionView = objPermissionEventData.GetPermissionSanctionDetails(Convert.ToInt32(Session["EmpAutoId"]), LevelId, Status, Convert.ToDateTime(From_Date), Convert.ToDateTime(To_Date), strSwipeCardNo, strEmployeeName, strEmployeeCodeId, Convert.ToString(Session["UserGroupName"]), Convert.ToInt32(Session["parentLevelId"]));
            gdPermissionSanctionView.DataSource = dtPermissionSanctionView;
            ViewState["DataPermissionSanction"] = dtPermissionSanctionView;
            Session["TotalPermissionID"] = dtPermissionSanctionView.Rows.Count;
            gdPermissionSanctionView.DataBind();
        }
    }

    #region Calculate Hours and min Applied
    /// <summary>
    /// Both inputs pass through DateConvertion with the session format before parsing, and the
    /// result is End minus Start as a TimeSpan, trimmed to hours and minutes.
    /// </summary>
    public string CalculateNumberOfHoursApplied(string startTime, string EndTime)
    {
        TimeSpan t;
        startTime = objClassCommon.DateConvertion(gstrDateFormat, startTime);
        EndTime = objClassCommon.DateConvertion(gstrDateFormat, EndTime);
        DateTime dtStart = DateTime.Parse(startTime);
        // Subtract Both Dates 
        t = DateTime.Parse(EndTime).Subtract(dtStart);
        // TimeSpan text is "hh:mm:ss", and removing from the last colon drops the seconds: 09:00
        // to 11:30 gives "02:30:00", then "02:30". Spans of a day or more keep the day prefix
        // ("1.02:30"), and a negative span keeps its minus sign.
        String temp = t.ToString();
        int index = temp.LastIndexOf(':');
        return temp.Remove(index);
    }
    #endregion

    /// <summary>
    /// Loads the conversation for one permission and turns it into rows of date, author and
    /// comment, which buildPage renders into strHtml for the mail body. It reads
    /// ViewState["reportingToEmployee"] and ViewState["sanctioningEmployee"], which the button
    /// handlers set just before calling it.
    /// </summary>
    private void ControlCreation(int iPermissionID, string lbl_EmployeeName)
    {
        DataTable dtConversation = new DataTable();
        // The Date, Comments By and Comments columns become the header cells of the mail table, in
        // this order; buildPage widens the third column.
        dtConversation.TableName = "dtReplyResend";
        DataColumn column1 = new DataColumn("Date");
        DataColumn column2 = new DataColumn("Comments By");
        DataColumn column3 = new DataColumn("Comments");
        dtConversation.Columns.Add(column1);
        dtConversation.Columns.Add(column2);
        dtConversation.Columns.Add(column3);
        DataRow dtCreateRow;
        DataSet dsPermissionConversation = new DataSet();
        // A null result skips the row building, but the Tables[0] check after the block still
        // reads the result.
        dsPermissionConversation = objPermissionEventData.GetPermissionConversation(iPermissionID);
        if (dsPermissionConversation != null)
        {
            if (dsPermissionConversation.Tables[0].Rows.Count > 0)
            {
                // A server Table with localized headers is filled row by row alongside
                // dtConversation; only dtConversation reaches the mail.
                Table tblLeaveConversations = new Table();
                tblLeaveConversations.BorderWidth = 1;
                tblLeaveConversations.CellPadding = 5;
                tblLeaveConversations.CellSpacing = 0;
                tblLeaveConversations.Width = Unit.Pixel(600);
                tblLeaveConversations.CssClass = "td";
                tblLeaveConversations.Attributes.Add("border", "1");

                TableHeaderRow tblLeaveConversationsHeaderRow = new TableHeaderRow();
                TableHeaderCell tblLeaveConversationsHeaderCellRepliedOn = new TableHeaderCell();
                tblLeaveConversationsHeaderCellRepliedOn.Text = rm.GetString("TerminalDataType_Date_And_Time", ci);
                tblLeaveConversationsHeaderCellRepliedOn.HorizontalAlign = HorizontalAlign.Left;
                tblLeaveConversationsHeaderRow.Cells.Add(tblLeaveConversationsHeaderCellRepliedOn);

                TableHeaderCell tblLeaveConversationsHeaderCellName = new TableHeaderCell();
                tblLeaveConversationsHeaderCellName.Text = rm.GetString("leaveConversationHeading1", ci);
                tblLeaveConversationsHeaderCellName.HorizontalAlign = HorizontalAlign.Left;
                tblLeaveConversationsHeaderRow.Cells.Add(tblLeaveConversationsHeaderCellName);

                TableHeaderCell tblLeaveConversationsHeaderCellComments = new TableHeaderCell();
                tblLeaveConversationsHeaderCellComments.Text = rm.GetString("leaveConversationHeading2", ci);
                tblLeaveConversationsHeaderCellComments.HorizontalAlign = HorizontalAlign.Left;
                tblLeaveConversationsHeaderRow.Cells.Add(tblLeaveConversationsHeaderCellComments);

                tblLeaveConversations.Rows.Add(tblLeaveConversationsHeaderRow);
                if (dsPermissionConversation.Tables[0].Rows.Count > 0)
                {
                    int iIndex = 0;
                    foreach (DataRow dr in dsPermissionConversation.Tables[0].Rows)
                    {
                        dtCreateRow = dtConversation.NewRow();
                        TableRow tblConversationRow = new TableRow();

                        TableCell tblLeaveConversationCellDateAndTime = new TableCell();
                        Label lblLeaveConversationDateAndTime = new Label();
                        tblLeaveConversationCellDateAndTime.BorderWidth = 1;
                        tblLeaveConversationCellDateAndTime.Width = 120;
                        lblLeaveConversationDateAndTime.ID = "lblLeaveConversationRepliedOn" + iIndex;
                        lblLeaveConversationDateAndTime.Text = Convert.ToDateTime(dr["TimeStamp"]).ToString(Session["MDateFormat"].ToString()) + " " + Convert.ToDateTime(dr["TimeStamp"]).ToString(Session["MTimeFormat"].ToString());
                        dtCreateRow["Date"] = Convert.ToDateTime(dr["TimeStamp"]).ToString(Session["MDateFormat"].ToString()) + " " + Convert.ToDateTime(dr["TimeStamp"]).ToString(Session["MTimeFormat"].ToString());
                        tblLeaveConversationCellDateAndTime.Controls.Add(lblLeaveConversationDateAndTime);
                        tblConversationRow.Cells.Add(tblLeaveConversationCellDateAndTime);

                        TableCell tblLeaveConversationCellName = new TableCell();
                        Label lblLeaveConversationCommentsBy = new Label();
                        tblLeaveConversationCellName.Width = 120;
                        lblLeaveConversationCommentsBy.ID = "lblLeaveConversationCommentsBy" + iIndex;

                        // CommentsBy code 0 shows the applicant name passed in by the caller.
                        if (dr["CommentsBy"].ToString() == "0")
                        {
                            lblLeaveConversationCommentsBy.Text = lbl_EmployeeName;
                            dtCreateRow["Comments By"] = lbl_EmployeeName;
                        }
                        else if (dr["CommentsBy"].ToString() == "1")
                        {
                            // Codes 1 and 2 use the reporting and sanctioning names the handler
                            // stored in ViewState; if that entry was never set, ToString on it
                            // throws.
                            lblLeaveConversationCommentsBy.Text = (string)ViewState["reportingToEmployee"];
                            dtCreateRow["Comments By"] = ViewState["reportingToEmployee"].ToString();
                        }
                        else if (dr["CommentsBy"].ToString() == "2")
                        {
                            lblLeaveConversationCommentsBy.Text = (string)ViewState["sanctioningEmployee"];
                            dtCreateRow["Comments By"] = ViewState["sanctioningEmployee"].ToString();
                        }
                        else if (dr["CommentsBy"].ToString() == "3")
                        {
                            // Code 3 looks up the author's name by the row's Emp_Id. Any other
                            // code leaves the Comments By cell empty.
                            lblLeaveConversationCommentsBy.Text = objLeaveApplicationEventData.GetEmployeeName(Convert.ToInt32(dr["Emp_Id"].ToString()));
                            dtCreateRow["Comments By"] = objLeaveApplicationEventData.GetEmployeeName(Convert.ToInt32(dr["Emp_Id"].ToString()));
                        }
                        tblLeaveConversationCellName.Controls.Add(lblLeaveConversationCommentsBy);
                        tblConversationRow.Cells.Add(tblLeaveConversationCellName);

                        TableCell tblLeaveConversationCellComments = new TableCell();
                        Label lblLeaveConversationComments = new Label();
                        lblLeaveConversationComments.ID = "lblLeaveConversationComments" + iIndex;
                        lblLeaveConversationComments.Text = dr["Comments"].ToString();
                        dtCreateRow["Comments"] = dr["Comments"].ToString();
                        tblLeaveConversationCellComments.Controls.Add(lblLeaveConversationComments);
                        tblConversationRow.Cells.Add(tblLeaveConversationCellComments);
                        tblLeaveConversations.Rows.Add(tblConversationRow);
                        iIndex = iIndex + 1;
                        dtConversation.Rows.Add(dtCreateRow);
                    }
                }
            }
        }

        // strHtml is replaced only when the conversation has rows; otherwise it keeps whatever
        // value it already held.
        if (dsPermissionConversation.Tables[0].Rows.Count > 0)
        {
            strHtml = buildPage("Test", dtConversation);
        }
    }
    /// <summary>
    /// Builds a standalone HTML document with one header row from the column names and one row per
    /// data row; cell values are inserted as raw text.
    /// </summary>
    public string buildPage(string strPageTitle, DataTable myDT)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<html>");
        sb.Append("<head>");
        sb.Append("<title>");
        sb.Append(strPageTitle);
        sb.Append("</title>");
        sb.Append("<style type='text/css'>");
        sb.Append(".Header {color: #FFFFFF; font-family: Arial;font-size: x-small;font-weight: bold;}");
        sb.Append(".rows {font-family: Arial; font-size: x-small;background-color:#FFE3B9}");
        sb.Append(".rowsNew {font-family: Arial; font-size: x-small;background-color:#FFEED5}");
        sb.Append("</style>");
        sb.Append("</head>");

        sb.Append("<body>");
        sb.Append("<table border='1' cellpadding='2' style='border-collapse: collapse' bordercolor='#666666' width='700'>");

        sb.Append("  <tr bgcolor='#003466'>");
        // Header cells follow the DataTable column order, so the column order chosen in
        // ControlCreation decides the mail layout.
        foreach (DataColumn myColumn in myDT.Columns)
        {
            sb.Append("<td><span class='Header'>" + myColumn.ColumnName.ToString() + "</span></td>");

        }
        sb.Append("  </tr>");

        int iRowCnt = 0;
        int iColCnt = 0;
        foreach (DataRow myRow in myDT.Rows)
        {
            iColCnt = 0;

            if (iRowCnt % 2 == 0)
            {
                sb.Append("  <tr>");
            }
            else
            {
                sb.Append("  <tr>");
            }
            foreach (DataColumn myColumn in myDT.Columns)
            {
                // The third column (index 2, the comments) gets 60% of the table width.
                if (iColCnt == 2)
                {
                    sb.Append("<td width='60%'><font face='Arial' size='2'>" + myRow[myColumn.ColumnName].ToString() + "</font></td>");
                }
                else
                {
                    sb.Append("<td><font face='Arial' size='2'>" + myRow[myColumn.ColumnName].ToString() + "</font></td>");
                }
                iColCnt = iColCnt + 1;
            }
            sb.Append("  </tr>");
            iRowCnt = iRowCnt + 1;
        }
        sb.Append("</table>");
        sb.Append("</body>");
        sb.Append("</html>");
        return sb.ToString();
    }
    private string[] SplitCCTo(string CCTo)
    {
        // Splits on semicolons and drops empty pieces; "x;;y;" gives two entries, and an empty
        // string gives none.
        return CCTo.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
    }
    /// <summary>
    /// Picks sender and recipients from the logged-in employee's role and the new status, adds CC
    /// lists, removes duplicates, fills the template and sends it. Any exception, including an
    /// invalid or empty address, sets checkEmail to false instead of propagating.
    /// </summary>
    private void SendMail(int FirstLevelAuthorityId, int SecondLevelAuthorityId, string strEmailIdReportingTo, string strEmailIdSanctionAuthority, string ApplicantEmailId, string Status, string EmployeeCodeId, string EmployeeName, string Remarks, string TotalHours, string levelName, string ApprovalCC, string lbl_EmployeeName, string lblPermissionDate, string lblPermissionFromTime, string lblPermissionToTime, string lblReason)
    {
        #region Send Mail

        try
        {
            MailMessage message = new MailMessage();
            SmtpClient client = new SmtpClient();
            System.Net.Mime.ContentType mimeType = new System.Net.Mime.ContentType("text/plain");
            System.Net.Mime.ContentType mimeType1 = new System.Net.Mime.ContentType("text/html");
            string sEmpScript;
            DataTable dt = new DataTable();
            // Every status uses the same stored template, read from the first row of the scripts
            // lookup; an empty result throws and is caught below.
            String Task = "Forwarded Permission Application Sanction";
            dt = objLeaveApplicationEventData.GetEmailScripts(Task);
            sEmpScript = dt.Rows[0]["ScriptText"].ToString();

            //From Reporting to person or permission granted personTo employee
            int EmpId = 0;
            string CCFrom = string.Empty;
            EmpId = Convert.ToInt32(Session["EmpAutoId"]);
            // The sanction-authority check comes first, so when one person is both reporting-to
            // and sanction authority, this routing wins. The sanction authority always mails the
            // applicant and copies the reporting-to address.
            if (EmpId == SecondLevelAuthorityId)
            {
                if (Status == "Pending" || Status == "Forwarded")
                {
                    message.From = new MailAddress(strEmailIdSanctionAuthority);
                    message.To.Add(new MailAddress(ApplicantEmailId));
                    CCFrom = strEmailIdReportingTo;
                }
                else if (Status == "Rejected")
                {
                    message.From = new MailAddress(strEmailIdSanctionAuthority);
                    message.To.Add(new MailAddress(ApplicantEmailId));
                    CCFrom = strEmailIdReportingTo;
                }
                else if (Status == "Approved")
                {
                    message.From = new MailAddress(strEmailIdSanctionAuthority);
                    message.To.Add(new MailAddress(ApplicantEmailId));
                    CCFrom = strEmailIdReportingTo;
                }
                else if (Status == "Resend")
                {
                    message.From = new MailAddress(strEmailIdSanctionAuthority);
                    message.To.Add(new MailAddress(ApplicantEmailId));
                    CCFrom = strEmailIdReportingTo;
                }
            }
            else if (EmpId == FirstLevelAuthorityId)
            {
                // When the reporting-to person forwards, the mail goes to the sanction authority
                // with the applicant copied. Other statuses go to the applicant with no CC from
                // this branch.
                if (Status == "Forwarded")
                {
                    message.From = new MailAddress(strEmailIdReportingTo);
                    message.To.Add(new MailAddress(strEmailIdSanctionAuthority));
                    CCFrom = ApplicantEmailId;
                }
                else if (Status == "Resend")
                {
                    message.From = new MailAddress(strEmailIdReportingTo);
                    message.To.Add(new MailAddress(ApplicantEmailId));
                    
                }
                else if (Status == "Rejected")
                {
                    message.From = new MailAddress(strEmailIdReportingTo);
                    message.To.Add(new MailAddress(ApplicantEmailId));
                    
                }
                else if (Status == "Approved")
                {
                    message.From = new MailAddress(strEmailIdReportingTo);
                    message.To.Add(new MailAddress(ApplicantEmailId));
                    
                }

            }
            else
            {
                // For any other user, such as an administrator, recipients depend on status, and
                // the sender is set separately below. A status outside these four adds no
                // recipient.
                if (Status == "Pending" || Status == "Rejected")
                {
                    message.To.Add(new MailAddress(ApplicantEmailId));
                    CCFrom = strEmailIdReportingTo;
                }
                else if (Status == "Forwarded")
                {
                    message.To.Add(new MailAddress(strEmailIdSanctionAuthority));
                    CCFrom = strEmailIdReportingTo + ";" + ApplicantEmailId;
                }
                else if (Status == "Approved")
                {
                    message.To.Add(new MailAddress(ApplicantEmailId));
                    CCFrom = strEmailIdSanctionAuthority + ";" + strEmailIdReportingTo;
                }
                else if (Status == "Resend")
                {
                    message.To.Add(new MailAddress(ApplicantEmailId));
                    CCFrom = strEmailIdSanctionAuthority + ";" + strEmailIdReportingTo;
                }

                //Check whether login e-mail id is null, if it takes from the login employee, else it takes from web.config
                if (Session["loginEmailId"] != null && Session["loginEmailId"].ToString() != string.Empty)
                {
                    // The sender is the logged-in user's email if one is in session; otherwise it
                    // is the FromId app setting.
                    message.From = new MailAddress(Session["loginEmailId"].ToString());
                }
                else
                {
                    message.From = new MailAddress(ConfigurationManager.AppSettings.Get("FromId"));
                }
            }

            // Approvals also copy the CC group for the item's level and designation, read from the
            // first row of ViewState["dtSanctionView"], which the handler sets before calling this
            // method.
            if (Status == "Approved")
            {
                DataSet dsCCEmailIds = new DataSet();
                DataTable dtLevelList = (DataTable)ViewState["dtSanctionView"];
                // Level and designation are converted with Convert.ToInt16, so values above 32767
                // throw and are caught below as a failed mail.
                dsCCEmailIds = objCCGroup.GetCCEmailIds(Convert.ToInt16(dtLevelList.Rows[0]["LevelId"].ToString()), Convert.ToInt16(dtLevelList.Rows[0]["DesignationId"].ToString()), "O");
                if (dsCCEmailIds != null)
                {
                    if (dsCCEmailIds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in dsCCEmailIds.Tables[0].Rows)
                        {
                            MailAddressCollection ApproveCC = message.CC;
                            if (dr["EmailId"].ToString() != string.Empty)
                            {
                                MailAddress CCTo = new MailAddress(dr["EmailId"].ToString());
                                ApproveCC.Add(CCTo);
                            }
                        }
                    }
                }
            }

            // The role-based CC string may hold several addresses joined by semicolons; empty
            // pieces are dropped by SplitCCTo.
            if (CCFrom != string.Empty)
            {
                string[] CCIds = SplitCCTo(CCFrom);
                MailAddressCollection CCCollection = message.CC;
                for (int i = 0; i < CCIds.Length; i++)
                {
                    MailAddress CCTo = new MailAddress(CCIds[i]);
                    CCCollection.Add(CCTo);
                }
            }

            // Extra CC addresses are read from the txtApprovalCC box on the page.
            string strApprovalCC = txtApprovalCC.Text;

            if (strApprovalCC != string.Empty)
            {
                string[] CCIds = SplitCCTo(strApprovalCC);
                MailAddressCollection CCCollection = message.CC;
                for (int i = 0; i < CCIds.Length; i++)
                {
                    MailAddress CCTo = new MailAddress(CCIds[i]);
                    CCCollection.Add(CCTo);
                }
            }

            //To remove duplicate Mail Ids from To and CC collection
            Hashtable ToAddresses = new Hashtable();
            Hashtable CCAddresses = new Hashtable();

            // Duplicates are removed by index-keyed Hashtables: To keeps distinct addresses, and
            // CC drops any address already in To or earlier in CC. For example, To {A} and CC {B,
            // A, B} leave CC {B}.
            int toCount = 0;
            int ccCount = 0;
            foreach (MailAddress to in message.To)
            {
                if (!ToAddresses.ContainsValue(to))
                {
                    ToAddresses.Add(toCount++, to);
                }
            }

            // Matching relies on MailAddress equality through ContainsValue.
            foreach (MailAddress cc in message.CC)
            {
                if (!CCAddresses.ContainsValue(cc))
                {
                    if (!ToAddresses.ContainsValue(cc))
                    {
                        CCAddresses.Add(ccCount++, cc);
                    }
                }
            }

            // Both collections are emptied and refilled from the Hashtables, with each address
            // re-added from its string form.
            message.To.Clear();
            message.CC.Clear();

            foreach (DictionaryEntry email in ToAddresses)
            {
                message.To.Add(email.Value.ToString());
            }

            foreach (DictionaryEntry ccmail in CCAddresses)
            {
                message.CC.Add(ccmail.Value.ToString());
            }

            // The subject joins the level name, applicant name and code, the fixed word
            // Permission, and the raw English status.
            message.Subject = "TimeCheck : " + levelName + " | " + lbl_EmployeeName + " - " + EmployeeCodeId + " | Permission  | " + Status;
            // Each <<name>> placeholder in the template is replaced in turn. Labels come from
            // resources in the current culture, and values come from the arguments; a placeholder
            // missing from the template is simply not found.
            message.Body = sEmpScript.Replace("<<lblPermissionSanction>>", rm.GetString("email_PermissionForm", ci));
            message.Body = message.Body.Replace("<<lblEmployeeId>>", rm.GetString("email_EmployeeId", ci));
            message.Body = message.Body.Replace("<<EmployeeId>>", EmployeeCodeId);
            message.Body = message.Body.Replace("<<lblEmployeeName>>", rm.GetString("email_EmployeeName", ci));
            message.Body = message.Body.Replace("<<EmployeeName>>", lbl_EmployeeName);
            message.Body = message.Body.Replace("<<lblDepartment>>", "Department");
            message.Body = message.Body.Replace("<<Department>>", levelName);
            message.Body = message.Body.Replace("<<lblPermissionDate>>", rm.GetString("Permission_PermissionDate", ci));
            message.Body = message.Body.Replace("<<PermissionDate>>", lblPermissionDate);
            message.Body = message.Body.Replace("<<lblNumberOfHoursApplied>>", rm.GetString("email_NumberOfHoursApplied", ci));
            message.Body = message.Body.Replace("<<NumberOfHoursApplied>>", TotalHours);
            message.Body = message.Body.Replace("<<lblPermission>>", rm.GetString("Dash_Permission", ci));
            message.Body = message.Body.Replace("<<lblFromTime>>", rm.GetString("email_FromDate", ci));
            message.Body = message.Body.Replace("<<FromTime>>", lblPermissionFromTime);
            message.Body = message.Body.Replace("<<lblToTime>>", rm.GetString("email_ToDate", ci));
            message.Body = message.Body.Replace("<<ToTime>>", lblPermissionToTime);
            message.Body = message.Body.Replace("<<lblStatus>>", rm.GetString("email_Status", ci));
            message.Body = message.Body.Replace("<<Status>>", Status);
            message.Body = message.Body.Replace("<<lblReason>>", rm.GetString("email_Reason", ci));
            message.Body = message.Body.Replace("<<Reason>>", lblReason);
            // The conversation table from ControlCreation goes into the thread placeholder, so a
            // stale or empty strHtml shows up here unchanged.
            message.Body = message.Body.Replace("<<divMailThread>>", strHtml);
            string serverIP = string.Empty;
            serverIP = System.Configuration.ConfigurationManager.AppSettings["ServerIP"].ToString();
            // Only forwarded items get an approval link, because only they still need the sanction
            // authority's action.
            if (Status == "Forwarded")
            {
                string isDashBoard = "1";
                // The link joins the ServerIP app setting with the modify page and the
                // Permission_Id kept in ViewState. LevelId is fixed to "1" and the other filters
                // are left empty.
                message.Body = message.Body.Replace("<<LinkData>>", serverIP + "Transactions/TA_UI_Transactions_PermissionSanctionModify_Angler.aspx?Permission_Id=" + Convert.ToInt32(ViewState["Permission_Id"]) + "&LevelId=" + isDashBoard + "&ApprovalType=Permission&Status=All&From_Date=&To_Date=&strSwipeCardNo=&strEmployeeName=&strEmployeeCodeId=&Angler=1");
            }
            else
            {
                // For every other status, the exact link markup is removed; if the template's
                // markup differs by any character, the <<LinkData>> text remains in the mail.
                string replaceLink = "<font face=\"Arial\" size=\"2\"><a href=\"<<LinkData>>\">Click here for approval</a></font>";
                message.Body = message.Body.Replace(replaceLink, string.Empty);
            }
            objClassCommon.SendMail(message);
        }
        catch
        {
            // Any failure here only clears checkEmail; the handler then shows the "Email not sent"
            // alert while the status update stays saved.
            checkEmail = false;
        }
        #endregion Send Mail
    }
    /// <summary>
    /// Sends the applicant-facing mail using the "reporting to person" template, with recipients
    /// chosen by comparing the session email against the reporting-to and sanction-authority
    /// addresses. On failure, the message is written to the email trigger table instead.
    /// </summary>
    private void SendMailToApplicant(string EmployeeEamilId, string strEmailIdReportingTo, string strEmailIdSanctionAuthority, string Status, string Remarks, string EmployeeCodeId, string TotalHours, string levelName, string employeename)
    {
        MailMessage message = new MailMessage();
        SmtpClient client = new SmtpClient();
        System.Net.Mime.ContentType mimeType = new System.Net.Mime.ContentType("text/plain");
        System.Net.Mime.ContentType mimeType1 = new System.Net.Mime.ContentType("text/html");
        string sEmpScript;
        DataTable dt = new DataTable();
        string SendingFrom = string.Empty;
        try
        {
            String Task = "Permission Application Sanction By Reporting to Person";
            dt = objLeaveApplicationEventData.GetEmailScripts(Task);
            sEmpScript = dt.Rows[0]["ScriptText"].ToString();

            //Check whether login e-mail id is null, if it takes from the login employee, else it takes from web.config
            if (Session["loginEmailId"] != null && Convert.ToString(Session["loginEmailId"]) != string.Empty)
            {
                // SendingFrom keeps the sender string so that the failure record can store it.
                message.From = new MailAddress(Session["loginEmailId"].ToString());
                SendingFrom = Convert.ToString(Session["loginEmailId"]);
            }
            else
            {
                message.From = new MailAddress(ConfigurationManager.AppSettings.Get("FromId"));
                SendingFrom = Convert.ToString(ConfigurationManager.AppSettings.Get("FromId"));
            }
            #region Passing MailID's in To & CC
            // A forwarded item goes to the sanction authority with the applicant copied; blank
            // addresses are skipped rather than passed to MailAddress.
            if (Status == "Forwarded")
            {
                if (strEmailIdSanctionAuthority != string.Empty)
                {
                    message.To.Add(new MailAddress(strEmailIdSanctionAuthority));
                }
                if (EmployeeEamilId != string.Empty)
                {
                    message.CC.Add(new MailAddress(EmployeeEamilId));
                }
            }

            // For other statuses, when the two authorities differ, the session email decides
            // routing: the sanction authority mails the applicant and copies the reporting-to
            // address, while the reporting-to person mails only the applicant.
            if (Session["loginEmailId"] != null && Session["loginEmailId"].ToString() != string.Empty)
            {
                // When both authority addresses are the same, or no session email exists, the
                // applicant alone receives non-forwarded mail.
                if (strEmailIdSanctionAuthority != strEmailIdReportingTo)
                {
                    if (Status != "Forwarded")
                    {
                        if (Session["loginEmailId"].ToString() == strEmailIdSanctionAuthority)
                        {
                            if (EmployeeEamilId != string.Empty)
                            {
                                message.To.Add(new MailAddress(EmployeeEamilId));
                            }
                            if (strEmailIdReportingTo != string.Empty)
                            {
                                message.CC.Add(new MailAddress(strEmailIdReportingTo));
                            }
                        }
                        if (Session["loginEmailId"].ToString() == strEmailIdReportingTo)
                        {
                            if (EmployeeEamilId != string.Empty)
                            {
                                message.To.Add(new MailAddress(EmployeeEamilId));
                            }
                        }
                    }
                }
                else
                {
                    if (Status != "Forwarded")
                    {
                        if (EmployeeEamilId != string.Empty)
                        {
                            message.To.Add(new MailAddress(EmployeeEamilId));
                        }
                    }
                }
            }
            else
            {
                if (Status != "Forwarded")
                {
                    if (EmployeeEamilId != string.Empty)
                    {
                        message.To.Add(new MailAddress(EmployeeEamilId));
                    }
                }
            }
            #endregion Passing MailID's in To & CC

            #region Assign Strings according to the Language
            // Status is localized before it is used in the subject and body, so the failure record
            // below also stores the localized text.
            if (Status == "Approved")
            {
                Status = rm.GetString("btn_Approved", ci);
            }
            else if (Status == "Forwarded")
            {
                Status = rm.GetString("btn_Forwarded", ci);
            }
            else if (Status == "Pending")
            {
                Status = rm.GetString("btn_Pending", ci);
            }
            else if (Status == "Rejected")
            {
                Status = rm.GetString("btn_Reject", ci);
            }
            #endregion Assign Strings according to the Language

            // The subject uses the lblPermissionDate field, so SanctionViewDetails or a similar
            // setter must have run first.
            message.Subject = rm.GetString("email_YourPermissionApplicationFor", ci) + " - " + lblPermissionDate + " | " + Status;
            message.Body = sEmpScript.Replace("<<lblPermissionSanction>>", rm.GetString("email_PermissionForm", ci));
            message.Body = message.Body.Replace("<<lblEmployeeId>>", rm.GetString("email_EmployeeId", ci));
            message.Body = message.Body.Replace("<<EmployeeId>>", EmployeeCodeId);
            message.Body = message.Body.Replace("<<lblEmployeeName>>", rm.GetString("email_EmployeeName",ci));
            message.Body = message.Body.Replace("<<EmployeeName>>", employeename);
            message.Body = message.Body.Replace("<<lblPermissionDate>>", rm.GetString("Permission_PermissionDate",ci));
            message.Body = message.Body.Replace("<<PermissionDate>>", lblPermissionDate);
            message.Body = message.Body.Replace("<<lblNumberOfHoursApplied>>", rm.GetString("email_NumberOfHoursApplied", ci));
            message.Body = message.Body.Replace("<<NumberOfHoursApplied>>", TotalHours);
            message.Body = message.Body.Replace("<<lblPermission>>", rm.GetString("Dash_Permission", ci));
            message.Body = message.Body.Replace("<<lblFromTime>>", rm.GetString("email_FromDate", ci));
            message.Body = message.Body.Replace("<<FromTime>>", lblPermissionFromTime);
            message.Body = message.Body.Replace("<<lblToTime>>", rm.GetString("email_ToDate", ci));
            message.Body = message.Body.Replace("<<ToTime>>", lblPermissionToTime);
            message.Body = message.Body.Replace("<<lblStatus>>", rm.GetString("email_Status", ci));
            message.Body = message.Body.Replace("<<Status>>", Status);
            message.Body = message.Body.Replace("<<lblReason>>", rm.GetString("email_Reason", ci));
            message.Body = message.Body.Replace("<<Reason>>", Remarks);
            message.Body = message.Body.Replace("<<lblRemarks>>", rm.GetString("email_Remarks", ci));
            message.Body = message.Body.Replace("<<Remarks>>", Remarks);

            objClassCommon.SendMail(message);
        }
        catch
        {
            // A failed send is stored in the email trigger table with the current Permission_Id,
            // sender, addresses, subject and body, and checkEmail is cleared.
            objLeaveApplicationEventData.InsertLeaveApplicationDetailsInEmailTrigger(Permission_Id, SendingFrom, EmployeeEamilId, strEmailIdReportingTo, rm.GetString("email_YourPermissionApplicationFor", ci) + " - " + lblPermissionDate + " | " + Status, message.Body.ToString(), string.Empty, "PermissionSanction");
            checkEmail = false;
        }
    }
    /// <summary>
    /// Sends the forwarded-sanction template straight to one sanction authority address; an empty
    /// address throws inside the try, and checkEmail becomes false.
    /// </summary>
    private void SendMailToSanctionAuthority(string EmailIdSanctionAuthority, string Status, string EmployeeCodeId, string EmployeeName, string Remarks, string TotalHours, string levelName)
    {
        try
        {
            MailMessage message = new MailMessage();
            SmtpClient client = new SmtpClient();
            System.Net.Mime.ContentType mimeType = new System.Net.Mime.ContentType("text/plain");
            System.Net.Mime.ContentType mimeType1 = new System.Net.Mime.ContentType("text/html");
            string sEmpScript;
            DataTable dt = new DataTable();
            String Task = "Forwarded Permission Application Sanction";
            dt = objLeaveApplicationEventData.GetEmailScripts(Task);
            sEmpScript = dt.Rows[0]["ScriptText"].ToString();

            //Check whether login e-mail id is null, if it takes from the login employee, else it takes from web.config
            if (Session["loginEmailId"] != null && Session["loginEmailId"].ToString() != string.Empty)
            {
                message.From = new MailAddress(Session["loginEmailId"].ToString());
            }
            else
            {
                message.From = new MailAddress(ConfigurationManager.AppSettings.Get("FromId"));
            }
            // Only the sanction authority is addressed, with no CC list and no duplicate handling.
            message.To.Add(new MailAddress(EmailIdSanctionAuthority));
            // The subject joins the level name, employee code, the lblPermissionDate field and the
            // status.
            message.Subject = levelName + " |  - " + EmployeeCodeId + " | " + lblPermissionDate + " | Permission " + Status;
            message.Body = sEmpScript.Replace("<<lblPermissionSanction>>", rm.GetString("email_PermissionForm", ci));
            message.Body = message.Body.Replace("<<lblEmployeeId>>", rm.GetString("email_EmployeeId", ci));
            message.Body = message.Body.Replace("<<EmployeeId>>", EmployeeCodeId);
            message.Body = message.Body.Replace("<<lblEmployeeName>>", rm.GetString("email_EmployeeName", ci));
            message.Body = message.Body.Replace("<<lblPermissionDate>>", rm.GetString("Permission_PermissionDate", ci));
            message.Body = message.Body.Replace("<<PermissionDate>>", lblPermissionDate);
            message.Body = message.Body.Replace("<<lblNumberOfHoursApplied>>", rm.GetString("email_NumberOfHoursApplied", ci));
            message.Body = message.Body.Replace("<<NumberOfHoursApplied>>", TotalHours);
            message.Body = message.Body.Replace("<<lblPermission>>", rm.GetString("Dash_Permission", ci));
            message.Body = message.Body.Replace("<<lblFromTime>>", rm.GetString("email_FromDate", ci));
            message.Body = message.Body.Replace("<<FromTime>>", lblPermissionFromTime);
            message.Body = message.Body.Replace("<<lblToTime>>", rm.GetString("email_ToDate", ci));
            message.Body = message.Body.Replace("<<ToTime>>", lblPermissionToTime);
            message.Body = message.Body.Replace("<<lblStatus>>", rm.GetString("email_Status", ci));
            message.Body = message.Body.Replace("<<Status>>", Status);
            message.Body = message.Body.Replace("<<lblRemarks>>", rm.GetString("email_Remarks", ci));
            message.Body = message.Body.Replace("<<Remarks>>", Remarks);
            objClassCommon.SendMail(message);
        }
        catch
        {
            checkEmail = false;
        }
    }
    /// <summary>
    /// Loads one permission and fills the last name, email and display date/time fields that the
    /// applicant and authority mail helpers read. It expects at least one row.
    /// </summary>
    private void SanctionViewDetails(int PermissionID)
    {
        Permission_Id = Convert.ToInt32(PermissionID);
        dtSanctionView = objPermissionEventData.GetPermissionByPermissionId(Permission_Id);
        // The last name is set only when present, so a DBNull leaves the previous value in the
        // field.
        if (dtSanctionView.Rows[0]["Employee_LastName"] != System.DBNull.Value)
        {
            LastName = dtSanctionView.Rows[0]["Employee_LastName"].ToString();
        }
        EmployeeEamilId = dtSanctionView.Rows[0]["EmailId"].ToString();
        lblPermissionDate = Convert.ToDateTime(dtSanctionView.Rows[0]["Permission_Date"]).ToString(Session["MDateFormat"].ToString());
        // The stored from-time's string form is split on spaces into date, time and AM/PM. For
        // example, "<date> 9:30:00 AM" gives the parts "<date>", "9:30:00" and "AM"; a format with
        // fewer than three parts makes words[2] throw.
        string[] words = dtSanctionView.Rows[0]["Permission_FromTime"].ToString().Split(" ".ToCharArray());
        string Time = words[1].ToString() + ' ' + words[2].ToString();
        lblPermissionFromTime = Convert.ToDateTime(words[0]).ToString(Session["MDateFormat"].ToString()) + " " + DateTime.Parse(Time).ToString(Session["MTimeFormat"].ToString());
        // The to-time gets the same split and reformatting with the session date and time formats.
        string[] To = dtSanctionView.Rows[0]["Permission_ToTime"].ToString().Split(" ".ToCharArray());
        string ToHRMIN = To[1].ToString() + ' ' + To[2].ToString();
        lblPermissionToTime = Convert.ToDateTime(To[0]).ToString(Session["MDateFormat"].ToString()) + " " + DateTime.Parse(ToHRMIN).ToString(Session["MTimeFormat"].ToString());
    }
    #endregion User Defined Functions

    #region Events

    #region Save_Click
    /// <summary>
    /// Sends a Reply
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">EventArgs</param>
    protected void btnSave_Click(System.Object sender, System.EventArgs e)
    {

    }
    #endregion Save_Click

    #region GetEmptyText
    /// <summary>
    /// Label SetText
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">EventArgs</param>
    public void GetEmptyText(object sender, System.EventArgs e)
    {
        // Fills the sender label with the localized "no records" text; the sender must be a Label,
        // or the cast throws.
        Label lblEmpty = (Label)sender;
        lblEmpty.Text = rm.GetString("Alert_Norecordsfound", ci);
    }

    #endregion GetEmptyText

    #region btnBack_Click
    /// <summary>
    /// Redirects to Main page
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">EventArgs</param>
    protected void btnBack_Click(System.Object sender, System.EventArgs e)
    {
        // Cached criteria are cleared first, so the criteria page reads fresh query values on the
        // next visit.
        clearAllSession();
        // The dashboard flag stays in session, and it decides where Back returns.
        if (Convert.ToString(Session["isDashBoard"]) != "Yes")
        {
            Response.Redirect("TA_UI_Transactions_PermissionSanction_Angler.aspx");
        }
        else
        {
            // Dashboard return passes LevelId, the converted From_Date and the shift; true ends
            // the response immediately.
            Response.Redirect("../DashBoard.aspx?LevelId=" + LevelId + "&From_Date=" + From_Date + "&Shift=" + SelectedShift, true);
        }
        
    }
    #endregion btnBack_Click

    #region btnForward_Click
    /// <summary>
    /// btnForward_Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnForward_Click(object sender, EventArgs e)
    {
        // For each ticked id that is also in the current grid, sets the status to Forwarded,
        // records the remarks in the conversation, resets the processed-data flag, and mails the
        // parties. At the end it restores the list filter and rebinds.
        string strReason ="";
        cls_Common ObjClsCommon = new cls_Common();
        DataSet dsPending = new DataSet();
        DataSet dsLeaveSettings = new DataSet();
        LeaveSettingsEventData_Angler objLeaveSettingsEventData_ = new LeaveSettingsEventData_Angler();
        DataTable dtSanctionDetails = new DataTable();
        // Remarks are mandatory, and the check uses the raw text, so a remarks box holding only
        // spaces passes here.
        if (txtRemarks.Text == string.Empty)
        {
            Message("Remarks is required");
            return;
        }
        // Single quotes are doubled before storage, and the length limit applies to the doubled
        // text. A 999-character remark with two apostrophes becomes 1001 characters and is
        // rejected.
        string strRemarks = txtRemarks.Text.Trim().Replace("'", "''");
        if (strRemarks.Length > 1000)
        {
            Message("Maximum character for Reason is 1000");
            return;
        }

        // The hidden field holds the ticked ids as a comma string, converted to an array here.
        chkBoxIDs = objLeave.commaStringToArray(hdnSelectRow.Value);
        for (int i = 0; i < chkBoxIDs.Length; i++)
        {
            Permission_Id = Convert.ToInt32(chkBoxIDs[i]);
            // Per-item state is reset so one item's missing email or failed send does not carry
            // over to the next.
            checkEmail = true;
            EmployeeEamilId = string.Empty;
            strEmailIdSanctionAuthority = string.Empty;
            strEmailIdReportingTo = string.Empty;
            dtSanctionDetails = objPermissionEventData.GetPermissionByPermissionId(Permission_Id);
            // ViewState keeps this item's id and detail table for SendMail, which reads them for
            // the approval link and the approval CC group.
            ViewState["Permission_Id"] = Permission_Id;
            dtSanctionDetails = objPermissionEventData.GetPermissionByPermissionId(Permission_Id);
            ViewState["dtSanctionView"] = dtSanctionDetails;

            // Items are processed only if they exist and appear in the table bound by Page_Load
            // for the current filter. Since the id is an integer, the Select expression is a plain
            // numeric comparison.
            if (dtSanctionDetails.Rows.Count > 0 && dtPermissionSanctionView.Select("Permission_Id = " + Permission_Id).Length > 0)
            {
                if (dtSanctionDetails.Rows[0]["EmailId"] != System.DBNull.Value)
                {
                    EmployeeEamilId = dtSanctionDetails.Rows[0]["EmailId"].ToString();
                }
                if (dtSanctionDetails.Rows[0]["Employee_Id"] != System.DBNull.Value)
                {
                    Employee_Id = Convert.ToInt32(dtSanctionDetails.Rows[0]["Employee_Id"]);
                }
                if (dtSanctionDetails.Rows[0]["Employee_Code_Id"] != System.DBNull.Value)
                {
                    Employee_Code_Id = dtSanctionDetails.Rows[0]["Employee_Code_Id"].ToString();

                }
                if (dtSanctionDetails.Rows[0]["Employee_FirstName"] != System.DBNull.Value)
                {
                    EmployeeName = dtSanctionDetails.Rows[0]["Employee_FirstName"].ToString();
                }
                if (dtSanctionDetails.Rows[0]["Employee_lastname"] != System.DBNull.Value)
                {
                    // The full name is the first name plus a space and the last name; if either
                    // value is DBNull, the previous item's value for that part may remain.
                    EmployeeName = EmployeeName + " " + dtSanctionDetails.Rows[0]["Employee_lastname"].ToString();
                }
                if (dtSanctionDetails.Rows[0]["name"] != System.DBNull.Value)
                {
                    strlevelName = dtSanctionDetails.Rows[0]["name"].ToString();
                }

                string startDateTime = string.Empty;
                string endDateTime = string.Empty;

                if (dtSanctionDetails.Rows[0]["Permission_Reason"] != System.DBNull.Value)
                {
                    strReason = dtSanctionDetails.Rows[0]["Permission_Reason"].ToString();
                }
                // Applied hours are kept in ViewState and passed to SendMail as TotalHours; if the
                // column is DBNull on the first item, the later ToString on that entry throws.
                if (dtSanctionDetails.Rows[0]["Permission_Hours"] != System.DBNull.Value)
                {
                    ViewState["AppliedHours"] = dtSanctionDetails.Rows[0]["Permission_Hours"].ToString();
                }
                gstrDateFormat = Convert.ToString(this.Session["MDateFormat"]);
                gstrTimeFormat = this.Session["MTimeFormat"].ToString();
                // Same date/time split as SanctionViewDetails: date, time and AM/PM parts
                // reformatted with the session formats for the mail.
                string[] words = dtSanctionDetails.Rows[0]["Permission_FromTime"].ToString().Split(" ".ToCharArray());
                string Time = words[1].ToString() + ' ' + words[2].ToString();
                startDateTime = Convert.ToDateTime(words[0]).ToString(Session["MDateFormat"].ToString()) + " " + DateTime.Parse(Time).ToString(Session["MTimeFormat"].ToString());
                string[] To = dtSanctionDetails.Rows[0]["Permission_ToTime"].ToString().Split(" ".ToCharArray());
                string ToHRMIN = To[1].ToString() + ' ' + To[2].ToString();
                endDateTime = Convert.ToDateTime(To[0]).ToString(Session["MDateFormat"].ToString()) + " " + DateTime.Parse(ToHRMIN).ToString(Session["MTimeFormat"].ToString());
                // The punch date in display format is used for the processed-flag reset and the
                // mail's permission date.
                string strPunchDate = Convert.ToDateTime(dtSanctionDetails.Rows[0]["Permission_Date"]).ToString(Session["MDateFormat"].ToString());
                DataTable dtLeaveSettings = new DataTable();
                string strApprovalCC = string.Empty;
                DataSet dsDepartmentMailIds = new DataSet();
                org_levelsEventData ObjOrganisationlevel = new org_levelsEventData();
                // The parent-level call runs on the same instance just before GetOrgParentLevels.
                // The first row's LevelID from that result is treated as the company id for the
                // leave settings lookup.
                ObjOrganisationlevel.GetOrgParentLevels_FromID(Convert.ToInt32(dtSanctionDetails.Rows[0]["LevelId"]));
                DataSet CompanyID = ObjOrganisationlevel.GetOrgParentLevels();
                gintCompanyId = Convert.ToInt32(CompanyID.Tables[0].Rows[0]["LevelID"].ToString());
                dsDepartmentMailIds = objLeaveSettingsEventData_.GetDepartmentMailIds(Convert.ToInt32(dtSanctionDetails.Rows[0]["LevelId"]));
                // Department To and CC lists are read from the first row and kept in ViewState; a
                // level without a row throws here.
                ViewState["vsStrApprovalToDept"] = dsDepartmentMailIds.Tables[0].Rows[0]["ToMailIds"].ToString();
                ViewState["vsStrApprovalCCDept"] = dsDepartmentMailIds.Tables[0].Rows[0]["CCMailIds"].ToString();
                // ApprovalCC from the company's leave settings is used only when it is present and
                // non-empty.
                dsLeaveSettings = objLeaveSettingsEventData_.GetLeaveSettingsByComId(gintCompanyId);
                if (dsLeaveSettings.Tables.Count > 0)
                {
                    dtLeaveSettings = dsLeaveSettings.Tables[0];
                }
                if (dtLeaveSettings.Rows.Count > 0)
                {
                    if (dtLeaveSettings.Rows[0]["ApprovalCC"] != System.DBNull.Value && dtLeaveSettings.Rows[0]["ApprovalCC"].ToString() != string.Empty)
                    {
                        strApprovalCC = dtLeaveSettings.Rows[0]["ApprovalCC"].ToString();
                    }
                }
                gstrDateFormat = Convert.ToString(this.Session["MDateFormat"]);
                gstrTimeFormat = this.Session["MTimeFormat"].ToString();
                string AppliedHours = CalculateNumberOfHoursApplied(startDateTime, endDateTime);
                // Forward always sets Forwarded. Status is overwritten for this request and
                // restored from session after the loop.
                Status = "Forwarded";
                Remarks = txtRemarks.Text.Trim().Replace("'", "''");

                int apploginEmpId;
                int firstLevelReportingEmpId = 0;
                int secondLevelReportingEmpId = 0;
                int commentsBy = 0;
                DataTable dtEmpDetails = new DataTable();
                apploginEmpId = Convert.ToInt32(Session["EmpAutoId"]);
                // The applicant's reporting-to and sanction-authority ids, with their names, come
                // from the approval authority lookup; the names go to ViewState for
                // ControlCreation.
                dtEmpDetails = objLeaveApplicationEventData.GetApprovalAuthorityIds(Employee_Id);
                if (dtEmpDetails.Rows.Count > 0)
                {
                    if (dtEmpDetails.Rows[0]["Reporting_To"] != System.DBNull.Value && dtEmpDetails.Rows[0]["Reporting_To"].ToString() != string.Empty)
                    {
                        firstLevelReportingEmpId = int.Parse(dtEmpDetails.Rows[0]["Reporting_To"].ToString());
                        reportingToEmployee = dtEmpDetails.Rows[0]["ReportingToEmployee"].ToString();
                        ViewState["reportingToEmployee"] = reportingToEmployee;
                    }
                    if (dtEmpDetails.Rows[0]["Leave_Sanc_Authority"] != System.DBNull.Value && dtEmpDetails.Rows[0]["Leave_Sanc_Authority"].ToString() != string.Empty)
                    {
                        secondLevelReportingEmpId = int.Parse(dtEmpDetails.Rows[0]["Leave_Sanc_Authority"].ToString());
                        sanctioningEmployee = dtEmpDetails.Rows[0]["SanctioningEmployee"].ToString();
                        ViewState["sanctioningEmployee"] = sanctioningEmployee;
                    }
                }
                // commentsBy records who commented. With different authorities, the reporting-to
                // person is 1 and the sanction authority is 2, and anyone else stays 0. With one
                // shared authority, that person is 2 and anyone else is 3. For example,
                // reporting-to 12, sanction 30 and login 30 give 2; reporting-to = sanction = 12
                // with login 40 gives 3.
                if (firstLevelReportingEmpId != secondLevelReportingEmpId)
                {
                    if (apploginEmpId == firstLevelReportingEmpId)
                    {
                        commentsBy = 1;
                    }
                    else if (apploginEmpId == secondLevelReportingEmpId)
                    {
                        commentsBy = 2;
                    }
                }
                else if (firstLevelReportingEmpId == secondLevelReportingEmpId)
                {
                    if (apploginEmpId == secondLevelReportingEmpId)
                    {
                        commentsBy = 2;
                    }
                    else
                    {
                        commentsBy = 3;
                    }
                }
                else
                {
                    commentsBy = 3;
                }
                // The computed code is also kept in ViewState under vsCommentsBy.
                ViewState["vsCommentsBy"] = commentsBy;

                try
                {
                    if (Status != "")
                    {
                        // The conversation entry is written before the sanction status, both with
                        // the logged-in employee as actor.
                        objPermissionEventData.UpdatePermissionApplicationConversation(Permission_Id, Status, commentsBy, Remarks, Convert.ToInt32(Session["EmpAutoId"]));
                        objPermissionEventData.UpdatePermissionSanction(Permission_Id, Status, Remarks, Convert.ToInt32(Session["EmpAutoId"]));

                        // The punch date goes back through DateConvertion, and the processed flag
                        // is reset for that one day, from and to being the same date.
                        objLeaveApplicationEventData.UpdateProcessedDataFlag(Employee_Id, ObjClsCommon.DateConvertion(gstrDateFormat, strPunchDate), ObjClsCommon.DateConvertion(gstrDateFormat, strPunchDate), 0);

                        // The sanction authority's id and email from this lookup replace the
                        // earlier ids used for routing. A missing row or blank email clears
                        // checkEmail, so no mail is sent even if a reporting-to address exists.
                        ds_EmailIdOfSanctionAuthority = objPermissionEventData.SelectMailIdOfSanctionAuthority(Employee_Id);
                        if (ds_EmailIdOfSanctionAuthority.Tables[0].Rows.Count > 0)
                        {
                            if (ds_EmailIdOfSanctionAuthority.Tables[0].Rows[0]["EmailId"] != System.DBNull.Value)
                            {
                                if (ds_EmailIdOfSanctionAuthority.Tables[0].Rows[0]["EmailId"].ToString() != "")
                                {
                                    secondLevelReportingEmpId = int.Parse(ds_EmailIdOfSanctionAuthority.Tables[0].Rows[0]["Employee_Id"].ToString());
                                    strEmailIdSanctionAuthority = ds_EmailIdOfSanctionAuthority.Tables[0].Rows[0]["EmailId"].ToString();
                                }
                                else
                                {
                                    checkEmail = false;
                                }
                            }
                            else
                            {
                                checkEmail = false;
                            }
                        }
                        else
                        {
                            checkEmail = false;
                        }
                        // The reporting-to id and email are replaced only when a non-empty email
                        // is found; otherwise the earlier id stays and the email remains empty.
                        dsEmailIdOfReportingTo = objPermissionEventData.SelectMailIdOfReportingTo(Employee_Id);
                        if (dsEmailIdOfReportingTo.Tables[0].Rows.Count > 0 && dsEmailIdOfReportingTo.Tables[0].Rows[0]["EmailId"] != System.DBNull.Value && dsEmailIdOfReportingTo.Tables[0].Rows[0]["EmailId"].ToString() != string.Empty)
                        {
                            firstLevelReportingEmpId = int.Parse(dsEmailIdOfReportingTo.Tables[0].Rows[0]["Employee_Id"].ToString());
                            strEmailIdReportingTo = dsEmailIdOfReportingTo.Tables[0].Rows[0]["EmailId"].ToString();
                        }
                        // With neither authority address found, mail is skipped.
                        if (strEmailIdSanctionAuthority == string.Empty && strEmailIdReportingTo == string.Empty)
                        {
                            checkEmail = false;
                        }
                        if (strEmailIdSanctionAuthority == null && strEmailIdReportingTo == null)
                        {
                            checkEmail = false;
                        }
                        // ControlCreation runs before SendMail because it fills strHtml for the
                        // conversation placeholder.
                        if (checkEmail)
                        {
                            ControlCreation(Permission_Id, EmployeeName);
                            // Mail is sent only when the isRequiredEmail app setting is 1; a
                            // missing setting converts to 0.
                            if (Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings.Get("isRequiredEmail")) == 1)
                            {
                                // The remarks are passed in their quote-doubled form, and the
                                // display-format punch date becomes the mail's permission date.
                                SendMail(firstLevelReportingEmpId, secondLevelReportingEmpId, strEmailIdReportingTo, strEmailIdSanctionAuthority, EmployeeEamilId, Status, Employee_Code_Id, EmployeeName, txtRemarks.Text.Trim().Replace("'", "''"), ViewState["AppliedHours"].ToString(), strlevelName, strApprovalCC, EmployeeName, strPunchDate, startDateTime, endDateTime, strReason);
                            }
                        }
                        // checkEmail may have been cleared by a lookup or inside SendMail, which
                        // picks the "Email not sent" alert even though the update succeeded.
                        if (checkEmail)
                        {
                            string script = "";
                            script += "<script language='javascript'>";
                            script += "alert('Permission Application saved');";
                            script += "RedirectionFunction();";
                            script += "</script>";
                            // Startup scripts with the same key register only once per page, so a
                            // batch shows at most one alert of each kind.
                            this.Page.RegisterStartupScript("AlertPsaved36774", script);
                        }
                        else
                        {
                            string script = "";
                            script += "<script language='javascript'>";
                            script += "alert('Permission Application saved,Email not sent');";
                            script += "RedirectionFunction();";
                            script += "</script>";
                            this.Page.RegisterStartupScript("AlertPAdd3674", script);
                        }
                    }
                    else
                    {
                        Message("Please change the status");
                        return;
                    }
                }
                catch (Exception E)
                {
                    throw E;
                }
            }
        }
        // Status is restored to the session filter, and the grid is rebound so processed rows drop
        // out or show their new status.
        Status = Convert.ToString(Session["PermissionSanctionStatus"]);
        bindpermissionsanctiondetails();
    }
    #endregion btnForward_Click

    #region btnApprove_Click
    /// <summary>
    /// btnApprove_Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnApprove_Click(object sender, EventArgs e)
    {
        // Same batch flow as btnForward_Click, except that the new status depends on each item's
        // current status: Pending moves to Forwarded and Forwarded moves to Approved.
        string strReason = "";
        cls_Common ObjClsCommon = new cls_Common();
        DataSet dsPending = new DataSet();
        DataSet dsLeaveSettings = new DataSet();
        LeaveSettingsEventData_Angler objLeaveSettingsEventData_ = new LeaveSettingsEventData_Angler();
        DataTable dtSanctionDetails = new DataTable();
        if (txtRemarks.Text == string.Empty)
        {
            Message("Remarks is required");
            return;
        }
        string strRemarks = txtRemarks.Text.Trim().Replace("'", "''");
        if (strRemarks.Length > 1000)
        {
            Message("Maximum character for Reason is 1000");
            return;
        }
        
        // Ticked ids come from the same hidden field, and each id is checked against the currently
        // bound rows before it is processed.
        chkBoxIDs = objLeave.commaStringToArray(hdnSelectRow.Value);
        for (int i = 0; i < chkBoxIDs.Length; i++)
        {
            Permission_Id = Convert.ToInt32(chkBoxIDs[i]);
            checkEmail = true;
            EmployeeEamilId = string.Empty;
            strEmailIdSanctionAuthority = string.Empty;
            strEmailIdReportingTo = string.Empty;
            dtSanctionDetails = objPermissionEventData.GetPermissionByPermissionId(Permission_Id);
            ViewState["Permission_Id"] = Permission_Id;
            dtSanctionDetails = objPermissionEventData.GetPermissionByPermissionId(Permission_Id);
            ViewState["dtSanctionView"] = dtSanctionDetails;

            // Items absent from the table bound for the current filter are skipped without a
            // message.
            if (dtSanctionDetails.Rows.Count > 0 && dtPermissionSanctionView.Select("Permission_Id = " + Permission_Id).Length > 0)
            {
                if (dtSanctionDetails.Rows[0]["EmailId"] != System.DBNull.Value)
                {
                    EmployeeEamilId = dtSanctionDetails.Rows[0]["EmailId"].ToString();
                }
                if (dtSanctionDetails.Rows[0]["Employee_Id"] != System.DBNull.Value)
                {
                    Employee_Id = Convert.ToInt32(dtSanctionDetails.Rows[0]["Employee_Id"]);
                }
                if (dtSanctionDetails.Rows[0]["Employee_Code_Id"] != System.DBNull.Value)
                {
                    Employee_Code_Id = dtSanctionDetails.Rows[0]["Employee_Code_Id"].ToString();

                }
                if (dtSanctionDetails.Rows[0]["Employee_FirstName"] != System.DBNull.Value)
                {
                    EmployeeName = dtSanctionDetails.Rows[0]["Employee_FirstName"].ToString();
                }
                if (dtSanctionDetails.Rows[0]["Employee_lastname"] != System.DBNull.Value)
                {
                    EmployeeName = EmployeeName + " " + dtSanctionDetails.Rows[0]["Employee_lastname"].ToString();
                }
                if (dtSanctionDetails.Rows[0]["name"] != System.DBNull.Value)
                {
                    strlevelName = dtSanctionDetails.Rows[0]["name"].ToString();
                }

                string startDateTime = string.Empty;
                string endDateTime = string.Empty;

                if (dtSanctionDetails.Rows[0]["Permission_Reason"] != System.DBNull.Value)
                {
                    strReason = dtSanctionDetails.Rows[0]["Permission_Reason"].ToString();
                }
                if (dtSanctionDetails.Rows[0]["Permission_Hours"] != System.DBNull.Value)
                {
                    ViewState["AppliedHours"] = dtSanctionDetails.Rows[0]["Permission_Hours"].ToString();
                }
                gstrDateFormat = Convert.ToString(this.Session["MDateFormat"]);
                gstrTimeFormat = this.Session["MTimeFormat"].ToString();
                string[] words = dtSanctionDetails.Rows[0]["Permission_FromTime"].ToString().Split(" ".ToCharArray());
                string Time = words[1].ToString() + ' ' + words[2].ToString();
                startDateTime = Convert.ToDateTime(words[0]).ToString(Session["MDateFormat"].ToString()) + " " + DateTime.Parse(Time).ToString(Session["MTimeFormat"].ToString());
                string[] To = dtSanctionDetails.Rows[0]["Permission_ToTime"].ToString().Split(" ".ToCharArray());
                string ToHRMIN = To[1].ToString() + ' ' + To[2].ToString();
                endDateTime = Convert.ToDateTime(To[0]).ToString(Session["MDateFormat"].ToString()) + " " + DateTime.Parse(ToHRMIN).ToString(Session["MTimeFormat"].ToString());
                string strPunchDate = Convert.ToDateTime(dtSanctionDetails.Rows[0]["Permission_Date"]).ToString(Session["MDateFormat"].ToString());
                DataTable dtLeaveSettings = new DataTable();
                string strApprovalCC = string.Empty;
                DataSet dsDepartmentMailIds = new DataSet();
                org_levelsEventData ObjOrganisationlevel = new org_levelsEventData();
                ObjOrganisationlevel.GetOrgParentLevels_FromID(Convert.ToInt32(dtSanctionDetails.Rows[0]["LevelId"]));
                DataSet CompanyID = ObjOrganisationlevel.GetOrgParentLevels();
                gintCompanyId = Convert.ToInt32(CompanyID.Tables[0].Rows[0]["LevelID"].ToString());
                dsDepartmentMailIds = objLeaveSettingsEventData_.GetDepartmentMailIds(Convert.ToInt32(dtSanctionDetails.Rows[0]["LevelId"]));
                ViewState["vsStrApprovalToDept"] = dsDepartmentMailIds.Tables[0].Rows[0]["ToMailIds"].ToString();
                ViewState["vsStrApprovalCCDept"] = dsDepartmentMailIds.Tables[0].Rows[0]["CCMailIds"].ToString();
                dsLeaveSettings = objLeaveSettingsEventData_.GetLeaveSettingsByComId(gintCompanyId);
                if (dsLeaveSettings.Tables.Count > 0)
                {
                    dtLeaveSettings = dsLeaveSettings.Tables[0];
                }
                if (dtLeaveSettings.Rows.Count > 0)
                {
                    if (dtLeaveSettings.Rows[0]["ApprovalCC"] != System.DBNull.Value && dtLeaveSettings.Rows[0]["ApprovalCC"].ToString() != string.Empty)
                    {
                        strApprovalCC = dtLeaveSettings.Rows[0]["ApprovalCC"].ToString();
                    }
                }
                gstrDateFormat = Convert.ToString(this.Session["MDateFormat"]);
                gstrTimeFormat = this.Session["MTimeFormat"].ToString();
                string AppliedHours = CalculateNumberOfHoursApplied(startDateTime, endDateTime);
                // "Approved" is only the default; it is replaced below by the item's current
                // Permission_Status.
                Status = "Approved";
                Remarks = txtRemarks.Text.Trim().Replace("'", "''");

                int apploginEmpId;
                int firstLevelReportingEmpId = 0;
                int secondLevelReportingEmpId = 0;
                int commentsBy = 0;
                DataTable dtEmpDetails = new DataTable();
                apploginEmpId = Convert.ToInt32(Session["EmpAutoId"]);
                dtEmpDetails = objLeaveApplicationEventData.GetApprovalAuthorityIds(Employee_Id);
                if (dtEmpDetails.Rows.Count > 0)
                {
                    if (dtEmpDetails.Rows[0]["Reporting_To"] != System.DBNull.Value && dtEmpDetails.Rows[0]["Reporting_To"].ToString() != string.Empty)
                    {
                        firstLevelReportingEmpId = int.Parse(dtEmpDetails.Rows[0]["Reporting_To"].ToString());
                        reportingToEmployee = dtEmpDetails.Rows[0]["ReportingToEmployee"].ToString();
                        ViewState["reportingToEmployee"] = reportingToEmployee;
                    }
                    if (dtEmpDetails.Rows[0]["Leave_Sanc_Authority"] != System.DBNull.Value && dtEmpDetails.Rows[0]["Leave_Sanc_Authority"].ToString() != string.Empty)
                    {
                        secondLevelReportingEmpId = int.Parse(dtEmpDetails.Rows[0]["Leave_Sanc_Authority"].ToString());
                        sanctioningEmployee = dtEmpDetails.Rows[0]["SanctioningEmployee"].ToString();
                        ViewState["sanctioningEmployee"] = sanctioningEmployee;
                    }
                }
                // Same commentsBy rules as in forwarding; this code decides which name
                // ControlCreation shows for the new comment.
                if (firstLevelReportingEmpId != secondLevelReportingEmpId)
                {
                    if (apploginEmpId == firstLevelReportingEmpId)
                    {
                        commentsBy = 1;
                    }
                    else if (apploginEmpId == secondLevelReportingEmpId)
                    {
                        commentsBy = 2;
                    }
                }
                else if (firstLevelReportingEmpId == secondLevelReportingEmpId)
                {
                    if (apploginEmpId == secondLevelReportingEmpId)
                    {
                        commentsBy = 2;
                    }
                    else
                    {
                        commentsBy = 3;
                    }
                }
                else
                {
                    commentsBy = 3;
                }
                ViewState["vsCommentsBy"] = commentsBy;

                try
                {
                   if (Status != "")
                   {
                        // The current stored status decides the step. A Pending item is forwarded,
                        // even from the Approve button, and a Forwarded item is approved. Any
                        // other status keeps "Approved".
                        string strStatus = Convert.ToString(dtSanctionDetails.Rows[0]["Permission_Status"]);
                        int PermissionStatus = 0;
                        if (strStatus == "Pending")
                        {
                            Status = "Forwarded";
                            PermissionStatus = 1;
                        }
                        else if (strStatus == "Forwarded")
                        {
                            Status = "Approved";
                            PermissionStatus = 2;
                        }
                        // Conversation and sanction records get the resolved step, not the
                        // button's name.
                        objPermissionEventData.UpdatePermissionApplicationConversation(Permission_Id, Status, commentsBy, Remarks, Convert.ToInt32(Session["EmpAutoId"]));
                        objPermissionEventData.UpdatePermissionSanction(Permission_Id, Status, Remarks, Convert.ToInt32(Session["EmpAutoId"]));

                        cls_Common ObjClsCommon1 = new cls_Common();
                        // strPunchDate is replaced by its DateConvertion result, and that
                        // converted string later reaches SendMail as the permission date.
                        strPunchDate = ObjClsCommon1.DateConvertion(gstrDateFormat, strPunchDate);
                        objLeaveApplicationEventData.UpdateProcessedDataFlag(Employee_Id, strPunchDate, strPunchDate,0);

                        // Same authority email lookups as forwarding; a missing sanction authority
                        // email clears checkEmail and skips mail for this item.
                        ds_EmailIdOfSanctionAuthority = objPermissionEventData.SelectMailIdOfSanctionAuthority(Employee_Id);
                        if (ds_EmailIdOfSanctionAuthority.Tables[0].Rows.Count > 0)
                        {
                            if (ds_EmailIdOfSanctionAuthority.Tables[0].Rows[0]["EmailId"] != System.DBNull.Value)
                            {
                                if (ds_EmailIdOfSanctionAuthority.Tables[0].Rows[0]["EmailId"].ToString() != "")
                                {
                                    secondLevelReportingEmpId = int.Parse(ds_EmailIdOfSanctionAuthority.Tables[0].Rows[0]["Employee_Id"].ToString());
                                    strEmailIdSanctionAuthority = ds_EmailIdOfSanctionAuthority.Tables[0].Rows[0]["EmailId"].ToString();
                                }
                                else
                                {
                                    checkEmail = false;
                                }
                            }
                            else
                            {
                                checkEmail = false;
                            }
                        }
                        else
                        {
                            checkEmail = false;
                        }
                        dsEmailIdOfReportingTo = objPermissionEventData.SelectMailIdOfReportingTo(Employee_Id);
                        if (dsEmailIdOfReportingTo.Tables[0].Rows.Count > 0 && dsEmailIdOfReportingTo.Tables[0].Rows[0]["EmailId"] != System.DBNull.Value && dsEmailIdOfReportingTo.Tables[0].Rows[0]["EmailId"].ToString() != string.Empty)
                        {
                            firstLevelReportingEmpId = int.Parse(dsEmailIdOfReportingTo.Tables[0].Rows[0]["Employee_Id"].ToString());
                            strEmailIdReportingTo = dsEmailIdOfReportingTo.Tables[0].Rows[0]["EmailId"].ToString();
                        }
                        if (strEmailIdSanctionAuthority == string.Empty && strEmailIdReportingTo == string.Empty)
                        {
                            checkEmail = false;
                        }
                        if (strEmailIdSanctionAuthority == null && strEmailIdReportingTo == null)
                        {
                            checkEmail = false;
                        }
                        // For approvals, SendMail adds the level/designation CC group using
                        // ViewState["dtSanctionView"] set at the top of this loop pass.
                        if (checkEmail)
                        {
                            ControlCreation(Permission_Id, EmployeeName);
                            if (Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings.Get("isRequiredEmail")) == 1)
                            {
                                SendMail(firstLevelReportingEmpId, secondLevelReportingEmpId, strEmailIdReportingTo, strEmailIdSanctionAuthority, EmployeeEamilId, Status, Employee_Code_Id, EmployeeName, txtRemarks.Text.Trim().Replace("'", "''"), ViewState["AppliedHours"].ToString(), strlevelName, strApprovalCC, EmployeeName, strPunchDate, startDateTime, endDateTime, strReason);
                            }
                        }
                        if (checkEmail)
                        {
                            string script = "";
                            script += "<script language='javascript'>";
                            script += "alert('Permission Application saved');";
                            script += "RedirectionFunction();";
                            script += "</script>";
                            this.Page.RegisterStartupScript("AlertPsaved36774", script);
                        }
                        else
                        {
                            string script = "";
                            script += "<script language='javascript'>";
                            script += "alert('Permission Application saved,Email not sent');";
                            script += "RedirectionFunction();";
                            script += "</script>";
                            this.Page.RegisterStartupScript("AlertPAdd3674", script);
                        }
                    }
                    else
                    {
                        Message("Please change the status");
                        return;
                    }
                }
                catch (Exception E)
                {
                    throw E;
                }
            }
        }
        // The session filter status is restored and the grid rebound after the batch, so approved
        // or forwarded rows reflect their new state.
        Status = Convert.ToString(Session["PermissionSanctionStatus"]);
        bindpermissionsanctiondetails();
    }
    #endregion btnApprove_Click
    #endregion Events
}
#endregion Transactions_TA_UI_Transactions_PermissionBulkSanction_Angler
