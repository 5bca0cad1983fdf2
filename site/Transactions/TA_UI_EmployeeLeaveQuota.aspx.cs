/*
 * Shows one employee's remaining leave for a leave-year setting in a pop-up: a grid of leave
 * balances by type, a grid of LOP leave, and labels for restricted holidays taken and
 * compensatory-off days. On the first request Page_Load reads the employee id and to-date from the
 * query string and runs four loaders, each fetching a DataSet from LeaveApplicationEventData and
 * binding it. The two grid tables are also kept in Session under the grid names, so paging and
 * sorting postbacks rebind from that copy without querying again. Captions come from a
 * ResourceManager named by the session's active language, and that name also picks left-to-right
 * or right-to-left stylesheets.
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


using System.Data.SqlClient;

using Base;
#endregion

/// <summary>
/// Title  : Employee Leave Quota
/// Date   : 27-Oct-09
/// </summary>

public partial class Transactions_PopUp_EmployeeLeaveQuota : BasePage, IRequiresSessionState
{
    /// <summary>
    /// Data-access object that all four loaders use to fetch their DataSets.
    /// </summary>
    LeaveApplicationEventData objLeaveApplicationEventData = new LeaveApplicationEventData();
    cls_Common objClassCommon = new cls_Common();
    /// <summary>
    /// Set only on the first request from the ToDate query value and read only by LoadCompOffDays,
    /// so it stays empty on postbacks.
    /// </summary>
    string strToDate = string.Empty;
    private ResourceManager rm;
    private CultureInfo ci;
    /// <summary>
    /// Set only on the first request; a missing EmpId query value converts to 0.
    /// </summary>
    private int EmployeeId;
    /// <summary>
    /// Set by LoadLeaves from the ApplicationYearsetting query value and then passed by the three
    /// later loaders, so LoadLeaves must run before them.
    /// </summary>
    private Int32 intYearSettingId;
    #region Controls (the page is served with Src, which adds no control fields)
    protected HtmlGenericControl htmlEmpLeavePop;
    protected HtmlLink stylebootstrap, stylefontawesome, styleAdminLTE, stylecustom, stylefonts;
    protected Label lblbalance, lblLeave, lblLOPLeave, lblOtherDetails, lblRestrictedHoliday, lblRestrictedHolidayData, lblCompOff, lblCompensationOffData;
    protected GridView grvLeaveQuota, grvLOPLeave;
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

#endregion

    #region "Page Load"
    /// <summary>
    /// Captions and stylesheets are set on every request, because the page keeps no state for them,
    /// while data is loaded only on the first request.
    /// </summary>
    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        string source_Language = Convert.ToString(Session["Session_ActiveLanguage"]);
        // The session value is used directly as the resource set name, and every lookup below uses
        // the current thread culture.
        rm = new System.Resources.ResourceManager(source_Language, System.Reflection.Assembly.Load("App_GlobalResources"));
        ci = System.Threading.Thread.CurrentThread.CurrentCulture;
        LoadStrings(ci);
        loadcss();
        // Postbacks from paging or sorting skip this block and rebind from the tables cached in
        // Session.
        if (!IsPostBack)
        {
            EmployeeId = Convert.ToInt32(Request.QueryString["EmpId"]);
            String Gstrdateformat = Convert.ToString(Session["MDateFormat"]);
            // DateConvertion reads the query date in the session's date format; an empty result is
            // left as is and reaches LoadCompOffDays empty.
            strToDate = objClassCommon.DateConvertion(Gstrdateformat, Convert.ToString(Request.QueryString["ToDate"]));
            if (strToDate != string.Empty)
            {
                // The date is normalised to the current culture's short date form before it is
                // passed on.
                strToDate = DateTime.Parse(strToDate).ToShortDateString();
            }
            // Order matters: LoadLeaves fills intYearSettingId, which the next three calls pass to
            // the data layer.
            LoadLeaves();
            LoadLOPLeaves();
            LoadRestrictedHolidays();
            LoadCompOffDays();
        }
    }
    #endregion

    #region"Load Strings"
    /// <summary>
    /// Grid headers are set by column position, so reordering the grid columns means changing these
    /// indexes too.
    /// </summary>
    private void LoadStrings(CultureInfo ci)
    {
        lblLeave.Text = rm.GetString("MonthClosure_LeaveDays", ci);
        grvLeaveQuota.Columns[0].HeaderText = rm.GetString("lbl_leavetype",ci);
        grvLeaveQuota.Columns[1].HeaderText = rm.GetString("LeaveSanction_BalanceUpto", ci);

        lblLOPLeave.Text = rm.GetString("Caption_LOPLeaveDays", ci);
        grvLOPLeave.Columns[0].HeaderText = rm.GetString("lbl_leavetype", ci);
        grvLOPLeave.Columns[1].HeaderText = rm.GetString("LeaveSanction_BalanceUpto", ci);

        lblRestrictedHoliday.Text = rm.GetString("Holiday_RestrictedHoliday", ci);
        lblCompOff.Text = rm.GetString("Caption_CompOffDays", ci);

        lblbalance.Text = rm.GetString("lbl_BalanceLeaveDetails", ci);
        lblOtherDetails.Text = rm.GetString("lbl_Otherdetails", ci);

        
    }

    #endregion

    #region"Binding the Leaves Granted for Employee"
    /// <summary>
    /// This procedure deals with binding the different values of leaves allowed 
    /// for employee
    /// </summary>
    public void LoadLeaves()
    {
        DataSet dsLeavequota = new DataSet();
        // A missing or empty value leaves intYearSettingId at 0.
        if (Request.QueryString["ApplicationYearsetting"] != string.Empty && Request.QueryString["ApplicationYearsetting"] != null)
        {
            intYearSettingId = Convert.ToInt32(Request.QueryString["ApplicationYearsetting"].ToString());
        }
        // With a year setting id of 0 no query runs and the grid stays unbound, but the later
        // loaders still run with 0.
        if (intYearSettingId != 0)
        {
           dsLeavequota = objLeaveApplicationEventData.GetRemainingNumberOfLeavesForLeaveApplication(EmployeeId, -1, intYearSettingId);

            // The grid binds only when the first table has rows; otherwise the Session key keeps
            // whatever it held before.
            if (dsLeavequota.Tables.Count > 0 && dsLeavequota.Tables[0].Rows.Count > 0)
            {
                grvLeaveQuota.DataSource = dsLeavequota.Tables[0];
                // This cached table is the source for paging and sorting on later postbacks.
                Session["grvLeaveQuota"] = dsLeavequota.Tables[0];
                grvLeaveQuota.DataBind();
            }        
        }
    }
    public void LoadLOPLeaves()
    {
        DataSet dsLOP = new DataSet();


        // The current date and time are passed as both date arguments, converted to strings in the
        // current culture's format.
        dsLOP = objLeaveApplicationEventData.GetRemainingNoOfLOP(EmployeeId, -1, Convert.ToString(DateTime.Now), Convert.ToString(DateTime.Now), intYearSettingId);
        
        if (dsLOP.Tables.Count > 0 && dsLOP.Tables[0].Rows.Count > 0)
        {
            grvLOPLeave.DataSource = dsLOP.Tables[0];
            Session["grvLOPLeave"] = dsLOP.Tables[0];
            grvLOPLeave.DataBind();
        }      
    }

    public void LoadRestrictedHolidays()
    {
        DataSet dsRestrictedHoliday = new DataSet();
        dsRestrictedHoliday = objLeaveApplicationEventData.GetNumberOfHolidaysTaken(EmployeeId, -1, intYearSettingId);

        if (dsRestrictedHoliday.Tables.Count > 0 && dsRestrictedHoliday.Tables[0].Rows.Count > 0)
        {
            // Only the first row's NumberOfDays is shown; with no rows the label keeps the text it
            // already has.
            lblRestrictedHolidayData.Text  = dsRestrictedHoliday.Tables[0].Rows[0]["NumberOfDays"].ToString();
        }      
    }

    public void LoadCompOffDays()
    {
        DataSet dsCompOffDays = new DataSet();
        // strToDate is passed even when it is empty.
        dsCompOffDays = objLeaveApplicationEventData.GetCompOffDays(EmployeeId, intYearSettingId, strToDate);

        if (dsCompOffDays.Tables.Count > 0 && dsCompOffDays.Tables[0].Rows.Count > 0)
        {
            lblCompensationOffData.Text = dsCompOffDays.Tables[0].Rows[0]["CompOffDays"].ToString();
        }      
    }

    #endregion

    #region"Grid Paging"
    /// <summary>
    /// Paging rebinds from the Session copy, which holds the order set by the last sortgridview
    /// call.
    /// </summary>
    protected void grvLeaveQuota_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        DataTable objTable = new DataTable();
        objTable = (DataTable)Session["grvLeaveQuota"];
        grvLeaveQuota.DataSource = objTable;
        grvLeaveQuota.PageIndex = e.NewPageIndex;
        grvLeaveQuota.DataBind();
    }
    #endregion


    #region "GridView Sorting"
    protected void grvLeaveQuota_Sorting(object sender, GridViewSortEventArgs e)
    {
        try
        {
            // When no table is cached (the grid was never bound), sorting does nothing.
            if (Session["grvLeaveQuota"] != null)
            {
                string SortExpression = e.SortExpression;
                //Flip the sort direction
                if (gridviewsortdirection == SortDirection.Ascending)
                {
                    // The getter defaults to Ascending, so the first click sorts DESC and the next
                    // click sorts ASC.
                    gridviewsortdirection = SortDirection.Descending;
                    sortgridview(SortExpression, "DESC");
                }
                else
                {
                    gridviewsortdirection = SortDirection.Ascending;
                    sortgridview(SortExpression, "ASC");
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Same as leave-quota paging, but uses the LOP table cached under its own Session key.
    /// </summary>
    protected void grvLOPLeave_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        DataTable objTable = new DataTable();
        objTable = (DataTable)Session["grvLOPLeave"];
        grvLOPLeave.DataSource = objTable;
        grvLOPLeave.PageIndex = e.NewPageIndex;
        grvLOPLeave.DataBind();
    }
    #endregion


    #region "GridView Sorting"
    protected void grvLOPLeave_Sorting(object sender, GridViewSortEventArgs e)
    {
        try
        {
            if (Session["grvLOPLeave"] != null)
            {
                string SortExpression = e.SortExpression;
                //Flip the sort direction
                if (gridviewsortdirection == SortDirection.Ascending)
                {
                    // Flips the same ViewState direction that the leave-quota grid uses.
                    gridviewsortdirection = SortDirection.Descending;
                    sortgridview1(SortExpression, "DESC");
                }
                else
                {
                    gridviewsortdirection = SortDirection.Ascending;
                    sortgridview1(SortExpression, "ASC");
                }
            }
        }
        catch (Exception)
        {
        }
    }
    #endregion

    #region"Grid sort properties"
    /// <summary>
    /// Stored in ViewState so it survives postbacks, and it defaults to Ascending when no value is
    /// set yet; both grids' sort handlers read and flip this one value.
    /// </summary>
    public SortDirection gridviewsortdirection
    {
        get
        {
            if (ViewState["sortdirection"] == null)
                ViewState["sortdirection"] = SortDirection.Ascending;
            return (SortDirection)ViewState["sortdirection"];
        }
        set
        { ViewState["sortdirection"] = value; }
    }

    #endregion

    #region "Sorting Method"
    //Actual Sorting 
    public void sortgridview(string sortexpression, string direction)
    {
        DataTable dtGrid = new DataTable(); ;
        dtGrid = Session["grvLeaveQuota"] as DataTable;
        DataView dv = new DataView(dtGrid);
        // A SortExpression of X with direction "DESC" gives the sort string "X DESC".
        dv.Sort = sortexpression + " " + direction;
        // The sorted copy is stored back, so later paging keeps this order and the next sort
        // starts from it.
        Session["grvLeaveQuota"] = dv.ToTable();
        grvLeaveQuota.DataSource = dv;
        grvLeaveQuota.DataBind();        
    }
    #endregion

    #region "Sorting Method"
    //Actual Sorting 
    public void sortgridview1(string sortexpression, string direction)
    {
        DataTable dtGrid = new DataTable(); ;
        dtGrid = Session["grvLOPLeave"] as DataTable;
        DataView dv = new DataView(dtGrid);
        dv.Sort = sortexpression + " " + direction;
        // Same as sortgridview: the sorted copy is stored back so LOP paging keeps the order.
        Session["grvLOPLeave"] = dv.ToTable();
        grvLOPLeave.DataSource = dv;
        grvLOPLeave.DataBind();
    }

    #endregion

    #region "Load Style"
    /// <summary>
    /// Runs on every request and rebuilds rm from the session language name on its own.
    /// </summary>
    private void loadcss()
        {
            //Header and footer Style
            string source_Language = Convert.ToString(Session["Session_ActiveLanguage"]);
            rm = new System.Resources.ResourceManager(source_Language, System.Reflection.Assembly.Load("App_GlobalResources"));
            CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            // The page's dir attribute comes from the language's "Direction" resource string.
            htmlEmpLeavePop.Attributes.Add("dir", rm.GetString("Direction", ci));


            // Only an exact match on this resource set name picks the RTL stylesheets; any other
            // language gets the LTR set, and fonts.css is the same for both.
            if (source_Language == "Resources.Resource_AR")
            {
                stylebootstrap.Href = "../bootstrap/css/bootstrap-rtl.min.css";
                stylefontawesome.Href = "../bootstrap/font-awesome/css/font-awesome-rtl.css";
                styleAdminLTE.Href = "../dist/css/AdminLTE.min-rtl.css";
                stylecustom.Href = "../dist/css/custom-rtl.css";
                stylefonts.Href = "../dist/css/fonts.css";

            }
            else
            {
                stylebootstrap.Href = "../bootstrap/css/bootstrap.min.css";
                stylefontawesome.Href = "../bootstrap/font-awesome/css/font-awesome.css";               
                styleAdminLTE.Href = "../dist/css/AdminLTE.min.css";
                stylecustom.Href = "../dist/css/custom.css";
                stylefonts.Href = "../dist/css/fonts.css";
            }
        }
        #endregion
}
