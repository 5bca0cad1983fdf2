/*
 * Lists leave applications for sanction in an ASPxGridView, filtered by level, status, swipe card
 * number, employee name, employee code and a date range. Each filter is read from Session when
 * present; otherwise it comes from the query string and is saved to Session, so it survives
 * postbacks until the Back button clears it. Every request checks view rights, reads the active
 * year setting to fill empty dates with the year's first and last day, and binds the grid through
 * LeaveApplicationEventData. The bound table is kept in ViewState for sorting, and row events
 * convert dates to the session date format and translate status text.
 */
#region NameSpaces
using System;
using System.Data;
using System.Web;
using System.Globalization;
using System.Threading;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Resources;
using System.Web.SessionState;
using System.Web.Configuration;
using System.Web.Profile;
using DevExpress.Web;

using System.Data.SqlClient;

using Base;
#endregion

/// <summary>
/// Title  : Leave Approval(Approve/Reject)
/// Date   : 24-Nov-09
/// </summary>
    
public partial class Transactions_TA_UI_Transactions_View : BasePage, IRequiresSessionState
{
    #region Variable Declaration
    protected System.Web.UI.WebControls.SiteMapPath site;
    protected System.Web.UI.WebControls.Label lbl_Header;
    protected System.Web.UI.WebControls.LinkButton btnBack;
    protected ASPxGridView gdLeaveSanctionView;
    /// <summary>
    /// Used by UserRights to look up the view privilege for the user's group.
    /// </summary>
    Cls_CheckUser objCheckUser = new Cls_CheckUser();
    DataSet ds_Checkuser = new DataSet();

    LeaveApplicationEventData objLeaveApplicationEventData = new LeaveApplicationEventData();
    YearSettingsEventData objYearSettingsEventData = new YearSettingsEventData();
    cls_Common objcls_Common = new cls_Common();
    Rpt_Common rptcommon = new Rpt_Common();
    /// <summary>
    /// Table from the last bind, also saved in ViewState for SortGrid.
    /// </summary>
    DataTable dtLeaveTransactionView = new DataTable();
    DataSet dsYearSetting = new DataSet();
    private ResourceManager rm;
    private CultureInfo ci;
    /// <summary>
    /// Month number reused: first for the start month, then for the end month.
    /// </summary>
    int vmonthValue;
    string startDate = string.Empty;
    string endDate = string.Empty;
    private String gstrDateFormat;

    /// <summary>
    /// Filter values passed to the data layer; LevelId "0" and Status "-Select Status-" are
    /// replaced with null before binding.
    /// </summary>
    String LevelId;
    String Status;
    String From_Date;
    String To_Date;
    String StartMonth;
    String EndMonth;
    String StartYear;
    String EndYear;
    private String source_Language;
    String strSwipeCardNo = string.Empty;
    String strEmployeeName = string.Empty;
    String strEmployeeCodeId = string.Empty;
    /// <summary>
    /// Read from the Shift query value and used only when Back returns to the dashboard.
    /// </summary>
    String SelectedShift = string.Empty;
    #endregion

    #region "To create profile"
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }


    /// <summary>
    /// Date        : 9-June-2010
    /// <remarks> 
    /// This procedure is executed on page loading.
    /// </remarks>
    /// <retruns>None</retruns>
    /// <params>object ,EventArgs</params>
    /// </summary>
    
    protected override void Page_Load(object sender, EventArgs e)
    {
        // Base page processing runs before any of this page's setup.
        base.Page_Load(sender, e);
        gdLeaveSanctionView.Styles.CssFilePath = Convert.ToString(Session["GridCSS"]);
        source_Language = Convert.ToString(Session["Session_ActiveLanguage"]);
        rm = new System.Resources.ResourceManager(source_Language, System.Reflection.Assembly.Load("App_GlobalResources"));
        ci = System.Threading.Thread.CurrentThread.CurrentCulture;
        // The breadcrumb uses the site-map provider whose name is stored in Session.
        site.SiteMapProvider = Convert.ToString(Session["SiteMapProvider"]);

        LoadStrings(ci);

        // The menu is built only on the first request; 248 is also the id that UserRights passes
        // to checkRights.
        if (Page.IsPostBack == false)
        {
            objcls_Common.menu("Approvals", "248");
        }

        // Runs on every request, postbacks included; Response.Redirect ends the request, so
        // nothing below runs for a user without the right.
        UserRights();

         // Session takes precedence; when it holds no level, the LevelId query value must be
         // present and numeric, is mapped through getNodes with the session's LevelRights, and is
         // cached.
         if ((Session["LevelId"] == string.Empty) || (Session["LevelId"] == null))
        {
            LevelId = Request.QueryString["LevelId"].ToString();
           LevelId = rptcommon.getNodes(Convert.ToInt16(LevelId), Convert.ToString(Session["LevelRights"]));
            Session["LevelId"] = LevelId;
        }
        else
        {
            LevelId = Convert.ToString(Session["LevelId"]);
        }

        if ((Session["LeaveSanctionStatus"] == string.Empty) || (Session["LeaveSanctionStatus"] == null))
        {
            // When no status is cached, the Status query value must be present.
            Status = Request.QueryString["Status"].ToString();
            Session["LeaveSanctionStatus"] = Status;
        }
        else
        {
            Status = Convert.ToString(Session["LeaveSanctionStatus"]);
        }
        // A notification link replaces the cached level and status with its own query values;
        // Convert.ToString of a missing value returns null, so this runs only when isNotification
        // is present.
        if (Convert.ToString(Request.QueryString["isNotification"]) != null)
        {
            Session["LevelId"] = Convert.ToString(Request.QueryString["LevelId"]);            
            Status = Request.QueryString["Status"].ToString();
            Session["LeaveSanctionStatus"] = Status;
        }

        if (Request.QueryString["Shift"] != null) { SelectedShift = Convert.ToString(Request.QueryString["Shift"]); }

        // The three search texts follow one rule: use the cached value, else use the query value
        // or "" when it is absent, then cache it. An empty string is therefore cached when no
        // value is given.
        if ((Session["strSwipeCardNo"] == string.Empty) || (Session["strSwipeCardNo"] == null))
        {
           if (Request.QueryString["strSwipeCardNo"]!=null)
        {
            strSwipeCardNo = Request.QueryString["strSwipeCardNo"].ToString();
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
        if ((Session["strEmployeeName"] == string.Empty) || (Session["strEmployeeName"] == null))
        {
            if (Request.QueryString["strEmployeeName"] != null)
        {
            strEmployeeName = Request.QueryString["strEmployeeName"].ToString();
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
        if ((Session["strEmployeeCodeId"] == string.Empty) || (Session["strEmployeeCodeId"] == null))
        {
         if (Request.QueryString["strEmployeeCodeId"] != null)
         {
             strEmployeeCodeId = Request.QueryString["strEmployeeCodeId"].ToString();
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
        gstrDateFormat = System.Convert.ToString(Session["MDateFormat"]);
        // The dates follow the same session-then-query rule and are cached before conversion.
        if ((Session["LeaveFrom_Date"] == null) || (Session["LeaveFrom_Date"] == string.Empty))
        {
            if (Request.QueryString["From_Date"] != null)
            {
                From_Date = Request.QueryString["From_Date"].ToString();
            }
            else
            {
                From_Date = "";
            }
            Session["LeaveFrom_Date"]= From_Date;
        }
        else
        {
            From_Date = Convert.ToString(Session["LeaveFrom_Date"]);
        }

        if ((Session["LeaveTo_Date"] == null) || (Session["LeaveTo_Date"] == string.Empty))
        {
            if (Request.QueryString["To_Date"] != null)
            {
                To_Date = Request.QueryString["To_Date"].ToString();
            }
            else
            {
                To_Date = "";
            }
            Session["LeaveTo_Date"] = To_Date;
        }
        else
        {
            To_Date = Convert.ToString(Session["LeaveTo_Date"]);
        }

        // Only non-empty dates are converted from the session date format; empty ones get the year
        // defaults below.
        if (From_Date != "")
        {
            From_Date = objcls_Common.DateConvertion(gstrDateFormat, From_Date);
        }

        if (To_Date != "")
        {
            To_Date = objcls_Common.DateConvertion(gstrDateFormat, To_Date);
        }
         // When the first table has no rows, nothing below runs and the grid is not bound on this
         // request.
         dsYearSetting = objYearSettingsEventData.GetActiveYearSettings();

        if (dsYearSetting.Tables[0].Rows.Count > 0)
        {
            StartMonth = dsYearSetting.Tables[0].Rows[0]["StartMonth"].ToString();                      
            StartYear = dsYearSetting.Tables[0].Rows[0]["StartYear"].ToString();
            vmonthValue = MonthValue(StartMonth);
            // For example, StartMonth "April" and StartYear "2024" give "4/1/2024", in
            // month/day/year order.
            startDate = vmonthValue + "/1/" + StartYear;

            EndMonth = dsYearSetting.Tables[0].Rows[0]["EndMonth"].ToString();            
            EndYear = dsYearSetting.Tables[0].Rows[0]["EndYear"].ToString();
            vmonthValue = MonthValue(EndMonth);
            // For example, EndMonth "February" and EndYear "2024" give 29 days, so "2/29/2024". An
            // unknown month name gives 0, and DaysInMonth then throws ArgumentOutOfRangeException.
            endDate = vmonthValue + "/" + DateTime.DaysInMonth(Convert.ToInt32(EndYear), vmonthValue) + "/" + EndYear;

            if (LevelId == "0")
            {
                LevelId = null;
            }

            // The placeholder status becomes null, while "All" is passed on unchanged.
            if (Status == "-Select Status-")
            {
                Status = null;
            }
            else if (Status=="All")
            {
                Status = "All";
            }
            // Empty dates fall back to the year bounds built above.
            if (From_Date == "")
            {
                From_Date = startDate;
            }

            if (To_Date == "")
            {
                To_Date = endDate;
            }
            // The grid is rebound on every request, postbacks included, so paging and sorting
            // handlers run after fresh data is in place.
            bindLeaveSanctionDetails();                        
        }
    }

    #endregion

    /// <summary>
    /// Captions are set by column position 0 to 4 and must follow the grid's column order.
    /// </summary>
    private void LoadStrings(CultureInfo ci)
    {
        lbl_Header.Text = rm.GetString("Menu_Transactions_LeaveSanction", ci);        
        btnBack.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Back", ci);
        gdLeaveSanctionView.Columns[0].Caption = rm.GetString("email_EmployeeId", ci);
        gdLeaveSanctionView.Columns[1].Caption = rm.GetString("email_EmployeeName", ci);
        gdLeaveSanctionView.Columns[2].Caption = rm.GetString("LeaveApplication_LeaveApplicationDate", ci);
        gdLeaveSanctionView.Columns[3].Caption = rm.GetString("Report_Duration", ci);
        gdLeaveSanctionView.Columns[4].Caption = rm.GetString("email_Status", ci);
    }

    /// <summary>
    /// Matches full English month names exactly and case-sensitively, so "March" gives 3 and
    /// anything else, such as "march" or an empty string, gives 0.
    /// </summary>
    public int MonthValue(string monthName)
    {
        if (monthName == "January")
        {
            return 1;
        }
        else if (monthName == "February")
        {
            return 2;
        }
        else if (monthName == "March")
        {
            return 3;
        }
        else if (monthName == "April")
        {
            return 4;
        }
        else if (monthName == "May")
        {
            return 5;
        }
        else if (monthName == "June")
        {
            return 6;
        }
        else if (monthName == "July")
        {
            return 7;
        }
        else if (monthName == "August")
        {
            return 8;
        }
        else if (monthName == "September")
        {
            return 9;
        }
        else if (monthName == "October")
        {
            return 10;
        }
        else if (monthName == "November")
        {
            return 11;
        }
        else if (monthName == "December")
        {
            return 12;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Sorts the table cached in ViewState by the last bind; SortOrder is "Asc" or "Desc", so the
    /// view's sort string is, for example, "X Desc".
    /// </summary>
    public void SortGrid(string SortColumn, string SortOrder)
    {
                DataTable objTable1 = new DataTable();
                DataView objView1 = new DataView();
                objTable1 = (DataTable)(ViewState["DataLeaveSanction"]);
                objView1.Table = objTable1;

                objView1.Sort = SortColumn + " " + SortOrder;

                gdLeaveSanctionView.DataSource = objView1;
                gdLeaveSanctionView.DataBind();
               
    }

    /// <summary>
    /// Sets the sending label's text to the localised no-records message.
    /// </summary>
    public void GetEmptyText(object sender, EventArgs e)
    {
        Label l = (Label)sender;
        l.Text = rm.GetString("Alert_Norecordsfound", ci);
    }

    /// <summary>
    /// No matching row for menu id 248, the user's group and "viewPrv" sends the user to the
    /// landing page.
    /// </summary>
    private void UserRights()
    {
        ds_Checkuser = objCheckUser.checkRights(248, Convert.ToInt32(Session["userGroup_Id"]), "viewPrv");

        if (ds_Checkuser.Tables[0].Rows.Count == 0)
        {
            Response.Redirect("TransactionLandingPage.aspx");
        }
    }

    /// <summary>
    /// SuperAdmin users and users whose session has HasSpecialRights "True" get the query that
    /// takes the dates as strings. All others get the query that first parses From_Date and To_Date
    /// with Convert.ToDateTime, so both must parse in the current culture. Either result is bound
    /// and saved to ViewState for SortGrid.
    /// </summary>
    public void bindLeaveSanctionDetails()
    {
        if ((Convert.ToString(Session["UserGroupName"]) == "SuperAdmin") || (Convert.ToString(Session["HasSpecialRights"]) == "True"))
        {
           dtLeaveTransactionView = objLeaveApplicationEventData.GetLeaveSanctionDetailsForSuperAdmin(Convert.ToInt32(Session["EmpAutoID"]), LevelId, Status, From_Date, To_Date, strSwipeCardNo, strEmployeeName, strEmployeeCodeId, Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(Session["parentLevelId"]),0,0);

            gdLeaveSanctionView.DataSource = dtLeaveTransactionView;
            ViewState["DataLeaveSanction"] = dtLeaveTransactionView;

            gdLeaveSanctionView.DataBind();
        }
        else
        {
            dtLeaveTransactionView = objLeaveApplicationEventData.GetLeaveSanctionDetails(Convert.ToInt32(Session["EmpAutoId"]), LevelId, Status, Convert.ToDateTime(From_Date), Convert.ToDateTime(To_Date), strSwipeCardNo, strEmployeeName, strEmployeeCodeId, Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(Session["parentLevelId"]),0,0);

            gdLeaveSanctionView.DataSource = dtLeaveTransactionView;
            ViewState["DataLeaveSanction"] = dtLeaveTransactionView;

            gdLeaveSanctionView.DataBind();            
        }        
    }
    /// <summary>
    /// Sets the filters to string.Empty, which Page_Load treats as unset, so the next visit reads
    /// them from the query string again; the sort order and SanctionType are not touched here.
    /// </summary>
    public void clearAllSession()
    {
        Session["LevelId"] = string.Empty;
        Session["LeaveSanctionStatus"] = string.Empty;
        Session["strSwipeCardNo"] = string.Empty;
        Session["strEmployeeName"] = string.Empty;
        Session["strEmployeeCodeId"] = string.Empty;
        Session["LeaveFrom_Date"] = string.Empty;
        Session["LeaveTo_Date"] = string.Empty;
    }
    /// <summary>
    /// For each data row, converts the application date and the duration's two dates to the session
    /// date format and translates the status text.
    /// </summary>
    protected void gdLeaveSanctionView_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            Label l1 = (Label)e.Row.Cells[1].FindControl("Label1");
            l1.Text = Convert.ToDateTime(l1.Text).ToString(Session["MDateFormat"].ToString());
            e.Row.Cells[1].Controls.Add(l1);
            Label l3 = (Label)e.Row.Cells[1].FindControl("Label3");
            // Split uses the characters space and hyphen as separate delimiters, so "3/1/2024 -
            // 3/5/2024" becomes ["3/1/2024", "", "", "3/5/2024"]; this is why the end date is
            // taken from index 3.
            String[] dateCls = l3.Text.Split(" - ".ToCharArray());
           String strFromDate = Convert.ToDateTime(dateCls[0]).ToString(Session["MDateFormat"].ToString());
           String strToDate = Convert.ToDateTime(dateCls[3]).ToString(Session["MDateFormat"].ToString());
            l3.Text = strFromDate + " - " + strToDate;

            e.Row.Cells[2].Controls.Add(l3);

            Label lblStatus = (Label)e.Row.Cells[1].FindControl("Label2");
            // Only these four status values are translated; any other text is shown as it is.
            if (lblStatus.Text == "Approved")
            {
                lblStatus.Text = rm.GetString("btn_Approved", ci);
            }
            else if (lblStatus.Text == "Forwarded")
            {
                lblStatus.Text = rm.GetString("btn_Forwarded", ci);
            }
            else if (lblStatus.Text == "Pending")
            {
                lblStatus.Text = rm.GetString("btn_Pending", ci);
            }
            else if (lblStatus.Text == "Rejected")
            {
                lblStatus.Text = rm.GetString("btn_Reject", ci);
            }

        }

    }

    /// <summary>
    /// Paging queries the data again through bindLeaveSanctionDetails instead of using the
    /// ViewState copy.
    /// </summary>
    protected void gdLeaveSanctionView_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gdLeaveSanctionView.PageIndex = e.NewPageIndex;
        bindLeaveSanctionDetails();
    }
    /// <summary>
    /// The sort column goes in ViewState and the direction in Session; the direction toggles empty
    /// to Asc, Asc to Desc and anything else to Asc.
    /// </summary>
    protected void gdLeaveSanctionView_Sorting(object sender, GridViewSortEventArgs e)
    {
        ViewState["SortExpression"] = e.SortExpression;
        if (Convert.ToString(Session["SortOrderLeaveSanction"]) == string.Empty)
        {
            Session["SortOrderLeaveSanction"] = "Asc";
        }
        else if (Convert.ToString(Session["SortOrderLeaveSanction"]) == "Asc")
        {
            Session["SortOrderLeaveSanction"] = "Desc";
        }
        else
        {
            Session["SortOrderLeaveSanction"] = "Asc";
        }
        SortGrid(e.SortExpression, Convert.ToString(Session["SortOrderLeaveSanction"]));
    }

    /// <summary>
    /// Paging rebinds unsorted data, so the last column and direction are applied again after the
    /// page changes.
    /// </summary>
    protected void gdLeaveSanctionView_PageIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (ViewState["SortExpression"] != null)
            {
                String SortBy, SortOrder;
                SortBy = Convert.ToString(ViewState["SortExpression"]);
                SortOrder = Convert.ToString(Session["SortOrderLeaveSanction"]);
                SortGrid(SortBy, SortOrder);
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    #region "New Grid"
    /// <summary>
    /// Called for each row the ASPxGridView renders; rows that are not data rows return at once.
    /// The resource manager and captions are rebuilt on each call, and the template labels are
    /// found by the row's visible index.
    /// </summary>
    protected void gdLeaveSanctionView_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        if (e.RowType != GridViewRowType.Data) return;

        source_Language = Convert.ToString(Session["Session_ActiveLanguage"]);
        rm = new System.Resources.ResourceManager(source_Language, System.Reflection.Assembly.Load("App_GlobalResources"));
        ci = System.Threading.Thread.CurrentThread.CurrentCulture;

        LoadStrings(ci);

        Label l1 = (Label)gdLeaveSanctionView.FindRowCellTemplateControl(e.VisibleIndex, null, "Label1");
        l1.Text = Convert.ToDateTime(l1.Text).ToString(Session["MDateFormat"].ToString());
        e.Row.Cells[1].Controls.Add(l1);
        Label l3 = (Label)gdLeaveSanctionView.FindRowCellTemplateControl(e.VisibleIndex, null, "Label3");
        // Same character split as in RowDataBound, so the end date is at index 3.
        String[] dateCls = l3.Text.Split(" - ".ToCharArray());
         String strFromDate = Convert.ToDateTime(dateCls[0]).ToString(Session["MDateFormat"].ToString());
        String strToDate = Convert.ToDateTime(dateCls[3]).ToString(Session["MDateFormat"].ToString());
        l3.Text = strFromDate + " - " + strToDate;

        e.Row.Cells[2].Controls.Add(l3);

        // The status label is translated with the same four mappings as in RowDataBound.
        Label lblStatus = (Label)gdLeaveSanctionView.FindRowCellTemplateControl(e.VisibleIndex, null, "Label2");
        if (lblStatus.Text == "Approved")
        {
            lblStatus.Text = rm.GetString("btn_Approved", ci);
        }
        else if (lblStatus.Text == "Forwarded")
        {
            lblStatus.Text = rm.GetString("btn_Forwarded", ci);
        }
        else if (lblStatus.Text == "Pending")
        {
            lblStatus.Text = rm.GetString("btn_Pending", ci);
        }
        else if (lblStatus.Text == "Rejected")
        {
            lblStatus.Text = rm.GetString("btn_Reject", ci);
        }
    }
    #endregion

    protected void btnBack_Click(object sender, EventArgs e)
    {
        // Filters are cleared first, so the next visit to this page starts from the query string.
        clearAllSession();
        if (Convert.ToString(Session["isDashBoard"]) == "Yes")
        {
            // Returns to the dashboard with the current level, from-date and shift; passing true
            // ends the response at once.
            Response.Redirect("../DashBoard.aspx?LevelId=" + LevelId + "&From_Date=" + From_Date + "&Shift=" + SelectedShift, true);
        }
        else
        {
            // SanctionType is cleared before the sanctions list opens for leave.
            Session["SanctionType"] = null;
            Response.Redirect("TA_UI_Transaction_Sanctions.aspx?Type=Leave");
        }
    }
}
