/*
 * Lists permission requests in a DevExpress grid with search, clear and add actions. Every label,
 * caption, status and client alert is localized from the global resource set named by the session
 * language. Each load checks the user's rights for entry 23, then binds ObjectDataSource2 with all
 * columns for SuperAdmin group members or users with special rights, and ObjectDataSource1 with
 * the employee columns hidden for everyone else; the choice is kept in ViewState as GroupName.
 * Searching validates the date range and then rebinds or clears the grid, and each data row's
 * duration and status text is rewritten as the row is created.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Resources;
using System.Reflection;
using System.Threading;
using DevExpress.Web;

public partial class Transactions_TA_UI_Transactions_LeavePermission : Base.BasePage
{

    #region Initialization & Declaration

    LeaveApplicationEventData objLeaveApplicationEventData = new LeaveApplicationEventData();
    cls_Common objClassCommon = new cls_Common();
    /// <summary>
    /// Object of User Rights Checking
    /// </summary>
    Cls_CheckUser objCheckUser = new Cls_CheckUser();

    /// <summary>
    /// Dataset Checking if the user has admin rights
    /// </summary>
    DataSet ds_Checkuser = new DataSet();

    /// <summary>
    /// Resource Manager For App_GlobalResources Translation
    /// </summary>
    ResourceManager rm;

    /// <summary>
    /// Current Culture Specific to Current Thread
    /// </summary>
    CultureInfo ci;

    /// <summary>
    /// Source Language for resource manager
    /// </summary>
    string source_Language;

    #endregion
    
    #region Page_Load
    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        // The grid stylesheet path comes from the session on every request, postbacks included.
        grv_Permission.Styles.CssFilePath = System.Convert.ToString(Session["GridCSS"]);
        if (!Page.IsPostBack)
        {
            CheckPages(0);
            objClassCommon.menu("PermissionTransaction", "23");
        }

        source_Language = System.Convert.ToString(Session["Session_ActiveLanguage"]);
        // The resource base name is the session's active language, and strings are looked up in
        // the thread's current culture; rm and ci must both be set before LoadStrings and any
        // handler that reads them.
        rm = new ResourceManager(source_Language, Assembly.Load("App_GlobalResources"));
        ci = Thread.CurrentThread.CurrentCulture;
        site.SiteMapProvider = System.Convert.ToString(Session["SiteMapProvider"]);
        LoadStrings(ci);
        string strScript = "";

        // The startup script passes localized alert texts to client functions, so the argument
        // order must match the parameters of MaxLengthh, SetAlertMessages and SetAlertCheckDate.
        strScript += "<script language='javascript'>";
        strScript = strScript + "MaxLengthh('" + rm.GetString("Alert_MaximumLengthis", ci) + "');";
        strScript = strScript + "SetAlertMessages('" + rm.GetString("Alert_FillDetails", ci) + "','" + rm.GetString("Alert_FillFromToDate", ci) + "');";
        strScript = strScript + "SetAlertCheckDate('" + rm.GetString("Alert_Validmonthdatefourdigit", ci) + "','" + rm.GetString("Alert_Validdatemonthfourdigit", ci) + "'," +
            "'" + rm.GetString("Alert_Invalidyearentry", ci) + "','" + rm.GetString("Alert_Invalidmonthentry", ci) + "','" + rm.GetString("Alert_Invaliddateentry", ci) + "'," +
            "'" + rm.GetString("Alert_IncorrectdateformatDDMONYYYY", ci) + "','" + rm.GetString("Alert_Entertime", ci) + "'," + "'" + rm.GetString("Alert_Invalidvalueforhours", ci) + "'," +
            "'" + rm.GetString("Alert_Invalidvalueforminites", ci) + "','" + rm.GetString("Alert_Invalidtimeformat1", ci) + "','" + rm.GetString("Alert_PleaseentervalidDateandTime", ci) + "'," +

             "'" + rm.GetString("Alert_ValiddatemonthMMDDYYHHMM", ci) + "','" + rm.GetString("Alert_ValiddatemonthMMDDYYHHMMTT", ci) + "'," +
             "'" + rm.GetString("Alert_PleaseentervalidDateandTime", ci) + "','" + rm.GetString("Alert_Invalidvalueforhours", ci) + "'," + "'" + rm.GetString("Alert_Invalidvalueforminites", ci) + "');";

        strScript += "</script>";
        // Registration is keyed, so this script is emitted once per response under the key
        // SetAlertMessages.
        Page.RegisterStartupScript("SetAlertMessages", strScript);

        // Runs on every request and may redirect away before the grid is configured.
        Userrights();
        DataSet dsGroup = new DataSet();
        dsGroup = objLeaveApplicationEventData.GetEmployeeGroupName(Convert.ToInt32(Session["EmpAutoId"]));
        if (dsGroup.Tables[0].Rows.Count > 0)
        {
            // Only the first group row is checked, and the session's special-rights flag grants
            // the same full view as SuperAdmin.
            if (Convert.ToString(dsGroup.Tables[0].Rows[0]["GroupName"]) == "SuperAdmin" || Convert.ToString(Session["HasSpecialRights"]) == "True")
            {
                grv_Permission.DataSourceID = "";
                grv_Permission.DataSourceID = ObjectDataSource2.ID;
                ViewState["GroupName"] = "SuperAdmin";
            }
            else
            {
                grv_Permission.DataSourceID = ObjectDataSource1.ID;
                // Columns 2 to 4 carry the employee id, employee name and level captions, which
                // plain users do not see.
                grv_Permission.Columns[2].Visible = false;
                grv_Permission.Columns[3].Visible = false;
                grv_Permission.Columns[4].Visible = false;
                ViewState["GroupName"] = "Normal";
            }

        }
        else
        {
            grv_Permission.DataSourceID = ObjectDataSource1.ID;
            grv_Permission.Columns[2].Visible = false;
            grv_Permission.Columns[3].Visible = false;
            grv_Permission.Columns[4].Visible = false;
            ViewState["GroupName"] = "Normal";
        }

        if (!Page.IsPostBack)
        {
            // The input date format reaches the client through a hidden field set on the first
            // load; postbacks carry the field's value back.
            Hidden1.Value = System.Convert.ToString(Session["IDateFormat"]);
            btn_Add.Focus();
        }
        // Plain users also lose the swipe-card and employee-detail search rows.
        if (ViewState["GroupName"] == "Normal")
        {
            trSwipeCardNo.Visible = false;
            trEmployeeDetails.Visible = false;
        }
    }
    #endregion

    // Functions related to Globalization
    #region Local Resource For ControlText
    private void LoadStrings(CultureInfo ci)
    {

        lbl_Header.Text = rm.GetString("Menu_Transactions_Permission", ci);
        lbl_EmployeeName.Text = rm.GetString("email_EmployeeName", ci);
        lbl_EmployeeId.Text = rm.GetString("email_EmployeeId", ci);
        lblTimePeriod.Text = rm.GetString("ShiftExchange_DateRange", ci);
        lblPermissionStartDate.Text = rm.GetString("email_FromDate", ci);
        lblPermissionEndDate.Text = rm.GetString("email_ToDate", ci);
        btn_Search.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Search", ci);
        btn_Clear.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Clear", ci);
        btn_Add.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Add", ci);
        // Captions are set by column index, so reordering grid columns means changing these
        // indexes and the column visibility settings elsewhere in this class.
        grv_Permission.Columns[1].Caption = rm.GetString("LeaveApplication_LeaveApplicationDate", ci);
        grv_Permission.Columns[2].Caption = rm.GetString("email_EmployeeId", ci);
        grv_Permission.Columns[3].Caption = rm.GetString("email_EmployeeName", ci);
        grv_Permission.Columns[4].Caption = rm.GetString("LevelDetails_LevelName", ci);
        grv_Permission.Columns[5].Caption = rm.GetString("Report_Duration", ci);
        grv_Permission.Columns[6].Caption = rm.GetString("email_Status", ci);
        grv_Permission.Columns[7].Caption = rm.GetString("email_Reason", ci);
        grv_Permission.Columns[8].Caption = rm.GetString("email_Remarks", ci);
        lblEmpSwipe.Text = rm.GetString("TerminalDataType_Card_No", ci);
        lblFilter.Text = rm.GetString("lblFilter", ci);


    }
    #endregion

    #region All Events

    /// <summary>
    /// Restore Default
    /// </summary>
    private void grid_RestoreDefault()
    {


        // Empties every search box, goes back to page 0, and then rebinds to the data source that
        // matches the stored group.
        txt_EmpName.Text = string.Empty;
        txtEmployeeId.Text = string.Empty;
        txtPermissionStartDate.Text = string.Empty;
        txtPermissionEndDate.Text = string.Empty;
        txtSwipeCard.Text = string.Empty;
        grv_Permission.PageIndex = 0;

        // ViewState GroupName must already be set; Page_Load does this on every request.
        if (ViewState["GroupName"].ToString() == "SuperAdmin")
            grv_Permission.DataSourceID = ObjectDataSource2.ID;
        else
            grv_Permission.DataSourceID = ObjectDataSource1.ID;
    }

    /// <summary>
    /// User Rights checking
    /// </summary>
    private void Userrights()
    {
        // Looks up the rights of the session's user group for entry 23; a missing group id
        // converts to 0.
        ds_Checkuser = objCheckUser.checkRights(23, Convert.ToInt32(Session["userGroup_Id"]), "");
        if (ds_Checkuser.Tables[0].Rows.Count > 0)
        {
            // A DBNull or any value other than 1 hides the Add button, and modifyPrv controls
            // column 11 in the same way.
            if (ds_Checkuser.Tables[0].Rows[0]["addPrv"] != System.DBNull.Value && Convert.ToInt32(ds_Checkuser.Tables[0].Rows[0]["addPrv"]) == 1)
            {
                btn_Add.Visible = true;
            }
            else
            {
                btn_Add.Visible = false;
            }
            if (ds_Checkuser.Tables[0].Rows[0]["modifyPrv"] != System.DBNull.Value && Convert.ToInt32(ds_Checkuser.Tables[0].Rows[0]["modifyPrv"]) == 1)
            {
                grv_Permission.Columns[11].Visible = true;
            }
            else
            {
                grv_Permission.Columns[11].Visible = false;
            }
        }
        else
        {
            // No rights row means no access, and the redirect ends the current request.
            Response.Redirect("TransactionLandingPage.aspx");
        }
    }

    /// <summary>
    /// Fill Grid For Search
    /// </summary>
    private void FillGrid_Search()
    {

        // Trimmed values are written back, so the boxes show exactly what is searched.
        string empName = txt_EmpName.Text.Trim();
        txt_EmpName.Text = empName;
        string employeeId = txtEmployeeId.Text.Trim();
        txtEmployeeId.Text = employeeId;
        string fromDate = txtPermissionStartDate.Text;
        string toDate = txtPermissionEndDate.Text;
        string gstrDateFormat = System.Convert.ToString(Session["MDateFormat"]);
        // The emptiness checks below test these converted values, not the raw box text.
        fromDate = objClassCommon.DateConvertion(gstrDateFormat, fromDate);
        toDate = objClassCommon.DateConvertion(gstrDateFormat, toDate);
        bool restoreDefault = true;
        string strCardNo = "";
        strCardNo = txtSwipeCard.Text.ToString().Trim().Replace("'", "''");
        // A SuperAdmin search with every box empty unbinds the grid instead of listing every
        // record.
        if (empName == string.Empty && employeeId == string.Empty && fromDate == string.Empty && toDate == string.Empty && strCardNo == string.Empty && ViewState["GroupName"].ToString() == "SuperAdmin")
        {
            grv_Permission.DataSourceID = "";
            return;
        }

        // Only two cases are accepted: both dates empty, or both filled. A single date unbinds the
        // grid, and a range from the 10th to the 5th of a month shows the from-before-to alert and
        // also unbinds it.
        if (fromDate == string.Empty && toDate == string.Empty)
        {
            restoreDefault = false;
        }
        else if (fromDate != string.Empty && toDate != string.Empty)
        {

            DateTime dtTo = Convert.ToDateTime(toDate);
            if (dtTo.Date < (Convert.ToDateTime(fromDate)).Date)
            {
                Message(rm.GetString("Alert_FromDateLessThanToDate", ci));
                grv_Permission.DataSourceID = "";
                return;
            }
            restoreDefault = false;
        }
        else
        {
            grv_Permission.DataSourceID = "";
            return;
        }

        if (restoreDefault)
        {
            grid_RestoreDefault();
        }
        else
        {
            // A valid search clears the error, returns to page 0, and rebinds according to the
            // group.
            lbl_Error.Text = string.Empty;
            grv_Permission.PageIndex = 0;
            if (ViewState["GroupName"].ToString() == "SuperAdmin")
                grv_Permission.DataSourceID = ObjectDataSource2.ID;
            else
                grv_Permission.DataSourceID = ObjectDataSource1.ID;
        }
    }

    /// <summary>
    /// Function to Get Empty Data Template
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void GetEmptyText(object sender, EventArgs e)
    {

        // The sender must be a Label or the cast throws; it receives the localized no-records
        // text.
        Label lblEmpty = (Label)sender;
        lblEmpty.Text = rm.GetString("Alert_Norecordsfound", ci);

    }

    /// <summary>
    /// Add Button Event Handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btn_Add_Click(object sender, EventArgs e)
    {
        // Package 155 gets its own add page; Response.Redirect ends the request, so any other
        // package, or none, uses the general add page below.
        if (Convert.ToString(Session["packageID"]) != "")
        {
            if (Convert.ToString(Session["packageID"]) == "155")
            {
                Response.Redirect("TA_UI_Transactions_PermissionAdd_Nordanix.aspx");

            }
        }
        Response.Redirect("TA_UI_Transactions_LeavePermissionAdd.aspx");
    }

    /// <summary>
    /// Clear Button Event Handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btn_Clear_Click(object sender, EventArgs e)
    {
        grid_RestoreDefault();
        lbl_Error.Text = string.Empty;
    }


    /// <summary>
    /// Search Button Event Handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btn_Search_Click(object sender, EventArgs e)
    {
        System.Threading.Thread.Sleep(100);
        FillGrid_Search();
    }


    #endregion


    protected void grv_Permission_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {

        if (e.RowType == GridViewRowType.Data)
        {

            source_Language = System.Convert.ToString(Session["Session_ActiveLanguage"]);
            rm = new ResourceManager(source_Language, Assembly.Load("App_GlobalResources"));
            ci = Thread.CurrentThread.CurrentCulture;
            // Both values must parse as dates: the from value supplies the date and the time,
            // while the to value supplies only its time.
            string ToDateString = e.GetValue("Permission_ToTime").ToString();
            string FromDateString = Convert.ToString(e.GetValue("Permission_FromTime"));
            Label lblDate = (Label)grv_Permission.FindRowCellTemplateControl(e.VisibleIndex, null, "AppDate");
            DateTime toDateTime = System.DateTime.Parse(ToDateString);
            ToDateString = toDateTime.ToString(Session["MTimeFormat"].ToString());
            DateTime fromDateTime = System.DateTime.Parse(FromDateString);
            string FromDateString1 = fromDateTime.ToString(Session["MDateFormat"].ToString());
            string permissionFromDateTime = FromDateString1 + "&nbsp;" + (System.DateTime.Parse(FromDateString)).ToString(Session["MTimeFormat"].ToString());
            // With HH:mm as the time format, a from time of 09:00 and a to time of 10:30 give the
            // from date, a non-breaking space, then 09:00 To 10:30.
            ToDateString = permissionFromDateTime + " To " + ToDateString;

            // Privileged users get the text in cell 4 and everyone else in cell 1; either value of
            // IndividualUsers gives the same text and colour.
            if (System.Convert.ToString(Session["UserGroupName"]) == "SuperAdmin" || System.Convert.ToString(Session["HasSpecialRights"]) == "True")
            {
                switch (System.Convert.ToString(Session["IndividualUsers"]).ToUpper())
                {
                    case "TRUE":
                        e.Row.Cells[4].Text = ToDateString;
                        e.Row.Cells[4].Style.Add("color", "#5D5D5D");
                        break;
                    default:
                        e.Row.Cells[4].Text = ToDateString;
                        e.Row.Cells[4].Style.Add("color", "#5D5D5D");
                        break;

                }

            }
            else
            {
                if (System.Convert.ToString(Session["IndividualUsers"]) == "True")
                {
                    e.Row.Cells[1].Text = ToDateString;
                    e.Row.Cells[1].Style.Add("color", "#5D5D5D");

                }
                else
                {
                    e.Row.Cells[1].Text = ToDateString;
                    e.Row.Cells[1].Style.Add("color", "#5D5D5D");

                }
            }

            Label lblStatus = (Label)grv_Permission.FindRowCellTemplateControl(e.VisibleIndex, null, "lbl_Status");
            // Known status values are replaced by their translations, and any other text is left
            // as stored.
            switch (System.Convert.ToString(lblStatus.Text))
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
    }
}
