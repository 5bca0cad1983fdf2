/*
 * Shows one employee's availed leave in a paged, sortable grid and adds up the number-of-days
 * column into the grid footer. On the first request it reads the employee id from the query
 * string, loads the data once and keeps the table in view state. Paging and sorting rebind from
 * that stored copy instead of asking the data layer again, and sorting writes its result back so
 * later pages keep the order. Every request also points the stylesheet links and the page
 * direction at right-to-left or left-to-right variants, based on the session language.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Globalization;
using Base;
public partial class Transactions_PopUp_LeaveAvailedQuota : Base.BasePage
{
    string Employee_code_Id = string.Empty;
    LeaveApplicationEventData_Angler objLeaveApplication = new LeaveApplicationEventData_Angler();
    DataSet dsLeaveAvailed = new DataSet();
    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        // Runs before the postback check, so the style links and the dir attribute are set on
        // every request, postbacks included.
        loadcss();
        if (!Page.IsPostBack)
        {
            // The EmployeeId query parameter must be present on the first request; the value is
            // used only here and is not kept across postbacks.
            Employee_code_Id = Request.QueryString["EmployeeId"].ToString();
            LoadAvailedLeaveofEmployees(Employee_code_Id);
        }
    }

    public void LoadAvailedLeaveofEmployees(string EmployeeId)
    {
        // Only the first table of the returned set is shown; storing it in view state lets paging
        // and sorting rebind without reloading.
        dsLeaveAvailed = objLeaveApplication.LoadEmployeeLeaveAvailed(EmployeeId);
        grv_LeaveAvailed.DataSource = dsLeaveAvailed.Tables[0];
        ViewState["LeaveAvailed"] = dsLeaveAvailed.Tables[0];
        grv_LeaveAvailed.DataBind();
    }

    /// <summary>
    /// Binds from the view-state copy, which holds the most recently sorted order, so changing
    /// pages keeps the current sort.
    /// </summary>
    protected void grv_LeaveAvailed_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        DataTable dt_LeaveAvailed = new DataTable();
        dt_LeaveAvailed = ViewState["LeaveAvailed"] as DataTable;
        grv_LeaveAvailed.DataSource = dt_LeaveAvailed;
        grv_LeaveAvailed.PageIndex = e.NewPageIndex;
        grv_LeaveAvailed.DataBind();
    }

    /// <summary>
    /// One direction is kept for the whole grid, not one per column, and it defaults to Ascending
    /// on first read; it persists across postbacks in view state.
    /// </summary>
    public SortDirection gridviewsortdirection
    {

        get
        {
            if (ViewState["sortdirection"] == null)
                ViewState["sortdirection"] = SortDirection.Ascending;

            return (SortDirection)ViewState["sortdirection"];
        }

        set { ViewState["sortdirection"] = value; }
    }

    protected void grv_LeaveAvailed_Sorting(object sender, GridViewSortEventArgs e)
    {
        try
        {
            // With no stored table, the sort click is ignored.
            if (ViewState["LeaveAvailed"] != null)
            {

                string sortexpression = e.SortExpression;

                // The stored direction is flipped before sorting: on the first click the getter
                // returns the default Ascending, so the grid sorts DESC; the next click, on any
                // column, sorts ASC.
                if (this.gridviewsortdirection == SortDirection.Ascending)
                {
                    this.gridviewsortdirection = SortDirection.Descending;
                    sortgridview(sortexpression, "DESC");
                }
                else
                {
                    this.gridviewsortdirection = SortDirection.Ascending;
                    sortgridview(sortexpression, "ASC");
                }
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Builds a view sorted by a "Column DESC" style expression, saves the sorted copy back into
    /// view state so paging and further sorts start from this order, and binds the grid to the
    /// view.
    /// </summary>
    public void sortgridview(string sortexpression, string direction)
    {
        DataTable dtall = new DataTable();
        dtall = ViewState["LeaveAvailed"] as DataTable;

        DataView view = new DataView(dtall);
        view.Sort = sortexpression + " " + direction;

        ViewState["LeaveAvailed"] = view.ToTable();

        grv_LeaveAvailed.DataSource = view;
        grv_LeaveAvailed.DataBind();
    }

    /// <summary>
    /// Data rows are bound before the footer, so by the time the footer row arrives the field holds
    /// the sum of the rows bound in this request; for example, rows of 1.5, 2 and 0.5 give a footer
    /// of 4. Blank labels are skipped.
    /// </summary>
    protected void grv_LeaveAvailed_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            Label lblNumberOfDays = (Label)e.Row.FindControl("lbl_NumberofDays");
            if (lblNumberOfDays != null && lblNumberOfDays.Text != "")
            {
                dblTotalDays += Convert.ToDouble(lblNumberOfDays.Text);                
            }
        }
        if (e.Row.RowType == DataControlRowType.Footer)
        {
            Label Totaldays = (Label)e.Row.FindControl("lblNumeberofDaysinYear");
            Totaldays.Text = dblTotalDays.ToString();
        }
    }
    /// <summary>
    /// Starts at zero for each request because a new page instance serves each request, so totals
    /// never carry over from an earlier postback.
    /// </summary>
    double dblTotalDays;

    private void loadcss()
    {
        CultureInfo ci;
        string source_Language = Convert.ToString(Session["Session_ActiveLanguage"]);
        // The session language string is used as the resource base name in the App_GlobalResources
        // assembly.
        ResourceManager rm = new ResourceManager(source_Language, Assembly.Load("App_GlobalResources"));
        ci = System.Threading.Thread.CurrentThread.CurrentCulture;

        // The "Direction" resource text for the current culture becomes the dir attribute of the
        // htmlLeaveQuota element.
        htmlLeaveQuota.Attributes.Add("dir", rm.GetString("Direction", ci));

        // Only the Arabic resource selects the -rtl stylesheets; any other value, including an
        // empty session entry, gets the left-to-right files. fonts.css is the same in both
        // branches.
        if (source_Language == "Resources.Resource_AR")
        {
            stylebootstrap.Href = "../bootstrap/css/bootstrap-rtl.min.css";
            stylefontawesome.Href = "../bootstrap/font-awesome/css/font-awesome-rtl.css";
            styleAdminLTE.Href = "../dist/css/AdminLTE.min-rtl.css";
            stylecustom.Href = "../dist/css/custom-rtl.css";
            stylefonts.Href = "../dist/css/fonts.css";
            styleselect2.Href = "../plugins/select2/select2.min-rtl.css";
            styleAutocomp.Href = "../bootstrap/css/autoCompleteNew-rtl.css";
        }
        else
        {
            stylebootstrap.Href = "../bootstrap/css/bootstrap.min.css";
            stylefontawesome.Href = "../bootstrap/font-awesome/css/font-awesome.css";
            styleAdminLTE.Href = "../dist/css/AdminLTE.min.css";
            stylecustom.Href = "../dist/css/custom.css";
            stylefonts.Href = "../dist/css/fonts.css";
            styleselect2.Href = "../plugins/select2/select2.min.css";
            styleAutocomp.Href = "../bootstrap/css/autoCompleteNew.css";
        }
    }
}
