/*
 * Lists compressed work hours applications and lets the user search, clear filters, go to the add
 * page or delete an application. On the first load it checks page access, builds the menu,
 * registers localized date and time alert messages for client script, applies add and delete
 * rights, localizes the buttons, and picks which data source feeds the grid from the user's group.
 * That group choice is kept in ViewState["GroupName"] and read on every request to hide the
 * employee details row. Search checks the date range before rebinding, and delete refuses
 * applications whose status is Approved.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using Base;
using System.Resources;
using System.Globalization;
using System.Reflection;
using System.Threading;

public partial class Transactions_TA_UI_Transactions_CompressedWorkHoursApplication : BasePage
{
    #region Variables

    CompressedWorkHoursApplicationEventData objCWH = new CompressedWorkHoursApplicationEventData();
    LeaveApplicationEventData objLeave = new LeaveApplicationEventData();
    cls_Common objCommon = new cls_Common();
    Cls_CheckUser objCheck = new Cls_CheckUser();
    string strSetAlert = string.Empty;

    #endregion

    #region PageLoad
    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);

        string source_Language = Convert.ToString(Session["Session_ActiveLanguage"]);
        ResourceManager rm = new ResourceManager(source_Language, Assembly.Load("App_GlobalResources"));
        CultureInfo ci = Thread.CurrentThread.CurrentCulture;
        // Set on every request from session values: the grid's stylesheet and the site map
        // provider.
        gvCWHApplication.Styles.CssFilePath = Convert.ToString(Session["GridCSS"]);
        site.SiteMapProvider = Convert.ToString(Session["SiteMapProvider"]);

        if (!Page.IsPostBack)
        {
            CheckPages(0);
            // Uses the same page id, 335, as the rights check in UserRights.
            objCommon.menu("CompressedWorkHoursApplication", "335");
            // Passes the session's IDateFormat to client script through the hidden field.
            Hidden1.Value = Convert.ToString(Session["IDateFormat"]);

            strSetAlert = "<script language='javascript'>";
            // The arguments are positional, so the order of these resource strings decides which
            // message fills each slot; several keys are deliberately passed twice.
            strSetAlert += "SetAlertCheckDate('" + rm.GetString("Alert_Validmonthdatefourdigit", ci) + "','" + rm.GetString("Alert_Validdatemonthfourdigit", ci) + "','" + rm.GetString("Alert_Invalidyearentry", ci) + "','" + rm.GetString("Alert_Invalidmonthentry", ci) + "','" + rm.GetString("Alert_Invaliddateentry", ci) + "','" + rm.GetString("Alert_IncorrectdateformatDDMONYYYY", ci) + "','" + rm.GetString("Alert_Entertime", ci) + "','" + rm.GetString("Alert_Invalidvalueforhours", ci) + "','" + rm.GetString("Alert_Invalidvalueforminites", ci) + "','" + rm.GetString("Alert_Invalidtimeformat1", ci) + "','" + rm.GetString("Alert_PleaseentervalidDateandTime", ci) + "','" + rm.GetString("Alert_ValiddatemonthMMDDYYHHMM", ci) + "','" + rm.GetString("Alert_ValiddatemonthMMDDYYHHMMTT", ci) + "','" + rm.GetString("Alert_PleaseentervalidDateandTime", ci) + "','" + rm.GetString("Alert_Invalidvalueforhours", ci) + "','" + rm.GetString("Alert_Invalidvalueforminites", ci) + "');";

            strSetAlert += "</script>";
            Page.RegisterStartupScript("SetAlertMessages", strSetAlert);

            // UserRights may hide column 7 and BindGridView may hide columns 2 and 3; the two
            // touch different columns, so their order does not matter.
            UserRights();
            LoadStrings(ci);
            BindGridView();
        }

        // ViewState["GroupName"] is set only on the first load, but this check runs on every
        // request, so the row stays hidden for Normal users after postbacks too.
        if (Convert.ToString(ViewState["GroupName"]) == "Normal")
        {
            trEmployeeDetails.Visible = false;
        }
    }
    #endregion

    #region Grid Binding
    /// <summary>
    /// Uses the first row of the group lookup for the session's EmpAutoId. SuperAdmin, or a session
    /// HasSpecialRights of exactly "True", binds ObjectDataSource1 with all columns. Any other
    /// group, or no group row at all, binds ObjectDataSource2 and hides columns 2 and 3. Setting
    /// DataSourceID lets the grid fetch its own data.
    /// </summary>
    private void BindGridView()
    {
        DataSet dsGroup = objLeave.GetEmployeeGroupName(Convert.ToInt32(Session["EmpAutoId"]));
        if (dsGroup.Tables[0].Rows.Count > 0)
        {
            string groupName = Convert.ToString(dsGroup.Tables[0].Rows[0]["GroupName"]);
            if (groupName == "SuperAdmin" || Convert.ToString(Session["HasSpecialRights"]) == "True")
            {
                gvCWHApplication.DataSourceID = ObjectDataSource1.ID;
                ViewState["GroupName"] = "SuperAdmin";
            }
            else
            {
                gvCWHApplication.DataSourceID = ObjectDataSource2.ID;
                gvCWHApplication.Columns[2].Visible = false;
                gvCWHApplication.Columns[3].Visible = false;
                ViewState["GroupName"] = "Normal";
            }
        }
        else
        {
            gvCWHApplication.DataSourceID = ObjectDataSource2.ID;
            gvCWHApplication.Columns[2].Visible = false;
            gvCWHApplication.Columns[3].Visible = false;
            ViewState["GroupName"] = "Normal";
        }
    }
    #endregion

    #region UserRights
    /// <summary>
    /// Rights are read for page 335 and the session's user group, and OR-ed across rows: if any row
    /// has "True" or "true", that right is granted. For example, rows of addPrv "False" and "true"
    /// show the Add button. Other values such as "1" count as false, and no rows at all hide both
    /// Add and the delete column 7.
    /// </summary>
    private void UserRights()
    {
        DataSet ds = objCheck.checkRights(335, Convert.ToInt32(Session["userGroup_Id"]), "");
        bool addPrv = false;
        bool deletePrv = false;

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strAdd = Convert.ToString(dr["addPrv"]);
                if (strAdd == "True" || strAdd == "true")
                {
                    addPrv = true;
                }

                string strDelete = Convert.ToString(dr["deletePrv"]);
                if (strDelete == "True" || strDelete == "true")
                {
                    deletePrv = true;
                }
            }
        }

        btn_Add.Visible = addPrv;
        if (!deletePrv) { gvCWHApplication.Columns[7].Visible = false; }
    }
    #endregion

    #region Language Conversion
    private void LoadStrings(CultureInfo ci)
    {
        string source_Language = Convert.ToString(Session["Session_ActiveLanguage"]);
        ResourceManager rm = new ResourceManager(source_Language, Assembly.Load("App_GlobalResources"));

        btn_Search.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Search", ci);
        btn_Clear.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Clear", ci);
        btn_Add.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Add", ci);
    }
    #endregion

    #region Add/Search/Clear

    /// <summary>
    /// Adding happens on a separate page.
    /// </summary>
    protected void btn_Add_Click(object sender, EventArgs e)
    {
        Response.Redirect("TA_UI_Transactions_CompressedWorkHoursApplicationAdd.aspx");
    }

    /// <summary>
    /// The range is checked only when both dates are filled; with one or none the grid rebinds
    /// straight away.
    /// </summary>
    protected void btn_Search_Click(object sender, EventArgs e)
    {
        lbl_Error.Text = string.Empty;

        // Validate date range
        if (txtStartDate.Text.Trim() != string.Empty && txtEndDate.Text.Trim() != string.Empty)
        {
            try
            {
                string dateFormat = Convert.ToString(Session["MDateFormat"]);
                // Both dates must match the session's MDateFormat exactly, parsed with the
                // invariant culture; a mismatch falls into the catch and shows the invalid-dates
                // message without rebinding.
                DateTime startDate = DateTime.ParseExact(txtStartDate.Text.Trim(), dateFormat, System.Globalization.CultureInfo.InvariantCulture);
                DateTime endDate = DateTime.ParseExact(txtEndDate.Text.Trim(), dateFormat, System.Globalization.CultureInfo.InvariantCulture);

                // A start date one day after the end date stops the search with an error, and the
                // grid keeps its previous data.
                if (startDate > endDate)
                {
                    lbl_Error.Text = "From Date should not be greater than To Date.";
                    return;
                }
            }
            catch (Exception)
            {
                lbl_Error.Text = "Please enter valid dates.";
                return;
            }
        }

        gvCWHApplication.DataBind();
    }

    protected void btn_Clear_Click(object sender, EventArgs e)
    {
        txt_EmpName.Text = string.Empty;
        txtEmployeeId.Text = string.Empty;
        txtStartDate.Text = string.Empty;
        txtEndDate.Text = string.Empty;
        lbl_Error.Text = string.Empty;

        gvCWHApplication.DataBind();
    }

    /// <summary>
    /// The clicked link carries the application id in CommandName and its status in
    /// CommandArgument.
    /// </summary>
    protected void btn_Delete_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton btn = (LinkButton)sender;
            int applicationId = Convert.ToInt32(btn.CommandName);
            string status = Convert.ToString(btn.CommandArgument);

            // Check status before deleting


            if (status == "Approved")
            {
                lbl_Error.Text = "Approved applications cannot be deleted.";
                return;
            }


             // The session's EmpAutoId is passed along with the application id; the grid is
             // rebound afterwards so the removed row disappears.
             objCWH.DeleteCompressedWorkHoursApplication(applicationId, Convert.ToInt32(Session["EmpAutoId"]));
            gvCWHApplication.DataBind();
            lbl_Error.Text = string.Empty;
        }
        catch (Exception ex)
        {
            // The exception message is shown to the user in the error label.
            lbl_Error.Text = "Error while deleting: " + ex.Message;
        }
    }
    #endregion
}
