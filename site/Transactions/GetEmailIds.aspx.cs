/*
 * Lets the user pick employees from a paged grid filtered by organization level, name and code,
 * collects their email addresses into one semicolon-separated text box, and writes that text into
 * the parent window's TO or CC box, chosen by the MailType query value, before hiding the modal.
 * Selection survives paging through session keys. "EmployeeIds" holds the comma-separated codes
 * checked on pages not shown, and "SelectAllStatus" holds the header check box. "dsEmployees" and
 * "TotalEmployees" hold the last search result. Go has to run first: it resets these keys and
 * binds the grid that the check box, paging and Add handlers all read.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Base;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Globalization;
using System.Threading;
using System.Resources;
using System.Reflection;

public class Transactions_GetEmailIds : BasePage
{
    protected System.Web.UI.HtmlControls.HtmlLink stylebootstrap;
    protected System.Web.UI.HtmlControls.HtmlLink stylefontawesome;
    protected System.Web.UI.HtmlControls.HtmlLink styleAdminLTE;
    protected System.Web.UI.HtmlControls.HtmlLink stylecustom;
    protected System.Web.UI.HtmlControls.HtmlLink stylefonts;
    protected System.Web.UI.HtmlControls.HtmlLink styleselect2;
    protected System.Web.UI.HtmlControls.HtmlLink styleGrid;
    protected System.Web.UI.HtmlControls.HtmlLink styleAutocomp;
    protected System.Web.UI.ScriptManager scViewShiftallocation;
    protected System.Web.UI.WebControls.Label lblError;
    protected System.Web.UI.WebControls.Label lbl_IndicatesMandatoryFields;
    protected System.Web.UI.WebControls.Label lblEmployeeName;
    protected System.Web.UI.WebControls.TextBox txtEmployeeName;
    protected AjaxControlToolkit.AutoCompleteExtender acEmployeeName;
    protected System.Web.UI.WebControls.Label lblEmployeeCode;
    protected System.Web.UI.WebControls.TextBox txtEmployeeCode;
    protected AjaxControlToolkit.AutoCompleteExtender acEmployeeId;
    protected UserControls_TA_uc_OrgLevelFilter_Updated TA_uc_OrgLevel_Filter1;
    protected System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
    protected System.Web.UI.WebControls.LinkButton btn_Go;
    protected System.Web.UI.WebControls.GridView grv_Employee;
    protected System.Web.UI.HtmlControls.HtmlGenericControl Grid;
    protected System.Web.UI.WebControls.LinkButton btnAddCC;
    protected System.Web.UI.WebControls.TextBox txtAddCC;
    protected System.Web.UI.WebControls.LinkButton btn_Ok;
    protected System.Web.UI.WebControls.Button btn_Back;
    protected System.Web.UI.HtmlControls.HtmlForm aspnetForm;
    protected System.Web.UI.HtmlControls.HtmlGenericControl Tran_htmlGetEmail;

    /// <summary>
    /// Turns the chosen level and the group's level rights into the nodes string passed to the
    /// employee query.
    /// </summary>
    Rpt_Common rptcommon = new Rpt_Common();
    EmployeeEventData objEmployeeEventData = new EmployeeEventData();
    userRightsEventData objClass = new userRightsEventData();
    ResourceManager rm;
    CultureInfo ci;
    /// <summary>
    /// The page object is rebuilt on every request, so this flag and the next one only carry
    /// results from EmployeeDataBind to btn_Go_Click within one request.
    /// </summary>
    bool gblnCheckRecordExists = false;
    /// <summary>
    /// Set only when no level was chosen, so that Go stops after EmployeeDataBind has already
    /// written its alert.
    /// </summary>
    bool gblnCheckLevel = false;
    /// <summary>
    /// Read from Session["currentSession"] each time a query is built; 0 means no level is
    /// selected.
    /// </summary>
    int gintLevelID;
 

    protected override void Page_Load(object sender, EventArgs e)
    {
        // Fixes the session's locale identifier before the base page runs, so culture-dependent
        // handling in this request starts from a known locale.
        Session.LCID = 0x0409;

        base.Page_Load(sender, e);
        // Style sheets are chosen before the session check, from whatever language name the
        // session holds.
        loadcss(); 

        // A missing language key is treated as an expired session: the script alerts and hides the
        // parent modal, and the return skips all setup below, including the first-request block.
        if (Session["Session_ActiveLanguage"] == null)
        {
            string strscript2 = "<script language='javascript' type='text/javascript'>";
            strscript2 = strscript2 + "alert('Session Expired...');parent.$('#myModal').modal('hide');";
            strscript2 = strscript2 + " </script>";
            this.RegisterStartupScript("closeScript1", strscript2);
            return;
        }
        if (Session["Session_ActiveLanguage"] == null)
        {
            string strMsg = "<script language=\"javascript\">";
            strMsg = strMsg + "top.location.href = top.location + '?fl=1&sid=" + Session.SessionID + "';";
            strMsg = strMsg + "parent.$('#myModal').modal('hide');";
            strMsg = strMsg + "</script>";
            Response.Write(strMsg);
        }
        else
        {
            // The session value is a resource base name; it selects the string table used for the
            // form's Direction style and for the texts set in LoadStrings.
            string strCultureName = Session["Session_ActiveLanguage"].ToString();
            rm = new System.Resources.ResourceManager(strCultureName, System.Reflection.Assembly.Load("App_GlobalResources"));
            aspnetForm.Attributes.CssStyle.Add("Direction", rm.GetString("Direction", ci));
            ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            LoadStrings(ci);
        
        }


        if (IsPostBack == false)
        {
            // MailType must be present on the first request; if it is missing, ToString on the
            // null value throws.
            string action = Request.QueryString["MailType"].ToString();
            string strscript = "<script language='javascript' type='text/javascript'>";
            // The value is encoded as a JavaScript string literal before it is placed inside the
            // quoted GetEmailList call.
            strscript = strscript + "GetEmailList('" + System.Web.HttpUtility.JavaScriptStringEncode(action.ToString()) + "');";
            strscript = strscript + " </script>";
            this.RegisterStartupScript("setScript", strscript);
           
            // Only the exact value "CC" labels the button Add CC; any other value, including "cc",
            // gives Add TO, which matches the choice of parent field in btn_Ok_Click.
            if (Request.QueryString["MailType"] == "CC")
            {
                btnAddCC.Text = "&nbsp;&nbsp;Add CC";
            }
            else
            {
                btnAddCC.Text = "&nbsp;&nbsp;Add TO";
            }
          


            Session["SelectAllStatus"] = null;
            DataSet dsRights = new DataSet();
            // Looks up the user group's level rights. "LevelRights" defaults to "0" and takes the
            // first row's LevelId only when a row exists and the value is not DBNull; every
            // getNodes call reads it.
            dsRights = objClass.SelectLevelRights(Convert.ToInt32(Session["userGroup_Id"]));

            Session["LevelRights"] = "0";
            if ((dsRights != null) && (dsRights.Tables.Count > 0) && (dsRights.Tables[0].Rows.Count > 0))
            {
                if (dsRights.Tables[0].Rows[0]["LevelId"] != System.DBNull.Value)
                {
                    string strLevelrights = Convert.ToString(dsRights.Tables[0].Rows[0]["LevelId"]);
                    Session["LevelRights"] = strLevelrights;
                }
            }
        }
        // Set true on every request so that only EmployeeDataBind, later in the same request, can
        // clear it.
        gblnCheckRecordExists = true;
        // Returning false stops the post back, so Back only closes the window on the client.
        btn_Back.Attributes.Add("onclick", "window.close();return false;");



    }
    protected void btn_Go_Click(object sender, EventArgs e)
    {
        // A new search drops the codes stored from other pages, since they belonged to the
        // previous result.
        Session["EmployeeIds"] = string.Empty;

        // Moves the level left by the filter in "parentLevelId" into "currentSession", which every
        // query reads. If parentLevelId was null, currentSession becomes null, Convert.ToInt32
        // turns that into 0, and EmployeeDataBind shows the select-level alert.
        Session["currentSession"] = Session["parentLevelId"];
        Session["parentLevelId"] = null;
        Session["SelectAllStatus"] = null;
        // Each search starts on the first page, so the page-count checks in
        // grv_Check_CheckedChanged stay consistent with the new result.
        grv_Employee.PageIndex = 0;
        EmployeeDataBind();
        if (gblnCheckLevel)
        { return; } 
        if (gblnCheckRecordExists)
        {
            btn_Ok.Visible = true;
        }
        else
        {
            // No rows matched: the grid is hidden and an alert is written straight into the
            // response.
            Grid.Visible = false;
            string strscript = "<script language='javascript'>";
            strscript = strscript + "alert('" + rm.GetString("DeletionRecordAlert", ci) + "');";
            strscript = strscript + "</script>";
            Response.Write(strscript);
        }
              
    }

    private void loadcss()
    {
       
        string strCultureName = Convert.ToString(Session["Session_ActiveLanguage"]);

        rm = new System.Resources.ResourceManager(strCultureName, System.Reflection.Assembly.Load("App_GlobalResources"));
        System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
        // The resource's Direction value goes into the dir attribute of the page's root element.
        Tran_htmlGetEmail.Attributes.Add("dir", rm.GetString("Direction", ci));



        // Only the base name "Resources.Resource_AR" switches to the -rtl sheets; fonts.css is
        // shared by both branches.
        if (strCultureName == "Resources.Resource_AR")
        {
            stylebootstrap.Href = "../bootstrap/css/bootstrap-rtl.min.css";
            stylefontawesome.Href = "../bootstrap/font-awesome/css/font-awesome-rtl.css";
            styleAdminLTE.Href = "../dist/css/AdminLTE.min-rtl.css";
            stylecustom.Href = "../dist/css/custom-rtl.css";
            stylefonts.Href = "../dist/css/fonts.css";
            styleselect2.Href = "../plugins/select2/select2.min-rtl.css";
            styleGrid.Href = "../bootstrap/css/GridView-rtl.css";
            styleAutocomp.Href = "../bootstrap/css/autoCompleteNew-rtl.css";
        }
        else
        {
            stylebootstrap.Href = "../bootstrap/css/bootstrap.min.css";
            stylefontawesome.Href = "../bootstrap/font-awesome/css/font-awesome.css";
            styleAdminLTE.Href = "../dist/css/AdminLTE.min.css";
            stylecustom.Href = "../dist/css/custom.css";
            styleGrid.Href = "../bootstrap/css/GridView.css";
            stylefonts.Href = "../dist/css/fonts.css";
            styleselect2.Href = "../plugins/select2/select2.min.css";
            styleAutocomp.Href = "../bootstrap/css/autoCompleteNew.css";
        }
    }

    protected void grv_Employee_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // A row with an empty email gets a disabled check box and a tooltip, so it cannot be
        // picked by hand; select-all also skips these rows.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            CheckBox deletethis = (CheckBox)e.Row.Cells[0].FindControl("deletethis");
            string emailId = Convert.ToString(((Label)e.Row.Cells[0].FindControl("lbl_EmailId")).Text);
            if (emailId == string.Empty)
            {
                deletethis.Enabled = false;
                deletethis.ToolTip = "No Email Id for this Employee";
            }
            else
            {
                deletethis.Enabled = true;
                deletethis.ToolTip = string.Empty;
            }
        }
    }

    public void EmployeeDataBind()
    {
        DataSet dsgrid = new DataSet();
        string nodes = string.Empty;
        // A null session value converts to 0 as well, so a missing level and level 0 both take the
        // alert branch.
        gintLevelID = Convert.ToInt32(Session["currentSession"]);
        if (gintLevelID != 0)
        {
            nodes = rptcommon.getNodes(gintLevelID, Convert.ToString(Session["LevelRights"]));
            lblError.Text=string.Empty;
        }
        else
        {
            // Clears the grid, then sets both flags so that btn_Go_Click returns without writing a
            // second alert.
            grv_Employee.DataSourceID = string.Empty;
            grv_Employee.DataBind();
            Grid.Visible = false;
            string strscript = "<script language='javascript'>";
            strscript = strscript + "alert('" + rm.GetString("Alert_SelectOrganizationlevel1", ci) + "');";
            strscript = strscript + "</script>";
            Response.Write(strscript);
            gblnCheckLevel = true;
            gblnCheckRecordExists = false;
            return;
        }
        // The group name argument is the literal "SuperAdmin", whereas
        // GetEmployeeIdsInOtherPagesOfGrid passes the session's UserGroupName.
        dsgrid = objEmployeeEventData.SelectEmployeeEmailId(nodes, txtEmployeeName.Text, txtEmployeeCode.Text, "SuperAdmin", Convert.ToString(Session["GradeLevel"]));
        if (dsgrid.Tables.Count > 0)
        {
            if (dsgrid.Tables[0].Rows.Count > 0)
            {
                // The whole result is bound and the GridView pages it itself. TotalEmployees
                // counts rows on all pages, and the cached DataSet lets btnAddCC_Click map codes
                // to emails without querying again.
                grv_Employee.DataSource = dsgrid;
                grv_Employee.DataBind();
                Session["TotalEmployees"] = dsgrid.Tables[0].Rows.Count;
                Session["dsEmployees"] = dsgrid;
                Grid.Visible = true;
            }
            else
            {
                // An empty result hides Ok and drops the cache but leaves the grid's visibility to
                // the caller.
                Session["dsEmployees"] = null;
                btn_Ok.Visible = false;
                gblnCheckRecordExists = false;

            }
        }
        else
        {
            gblnCheckRecordExists = false;
        }

        // Binding recreates the header row, so the stored select-all state is put back on the new
        // header check box.
        if (Session["SelectAllStatus"] != null)
        {
            CheckBox ChBx = new CheckBox();
            ChBx = (CheckBox)grv_Employee.HeaderRow.Cells[0].FindControl("checkall");
            ChBx.Checked = Convert.ToBoolean(Session["SelectAllStatus"]);
        }
    }

    protected void grv_CheckAll_CheckedChanged(object sender, EventArgs e)
    {
        CheckBox ch = new CheckBox();
        ch = (CheckBox)grv_Employee.HeaderRow.Cells[0].FindControl("checkall");
        // Remembered so that paging and rebinds restore the header check box.
        Session["SelectAllStatus"] = ch.Checked;

        string strOtherpagesEmp = string.Empty;
        if (ch.Checked)
        {
            // A checked header stores the codes of every row that is not on the current page; the
            // current page's rows are checked directly in the loop below.
            strOtherpagesEmp = GetEmployeeIdsInOtherPagesOfGrid();
            // Throws if EmployeeIds was never set, which happens when Go has not been clicked in
            // this session. The other pages' codes replace the stored ones, which are among them.
            if (Session["EmployeeIds"].ToString() == string.Empty)
                Session["EmployeeIds"] = strOtherpagesEmp;
            else if (strOtherpagesEmp != string.Empty)
                Session["EmployeeIds"] = strOtherpagesEmp;
        }
        else
        {
            // Unchecking the header forgets all selections on other pages.
            Session["EmployeeIds"] = string.Empty;
        }
        string emailId;
        // Only rows that have an email follow the header state, so rows without one stay
        // unchecked.
        foreach (GridViewRow gvr in grv_Employee.Rows)
        {
            emailId = Convert.ToString(((Label)gvr.Cells[0].FindControl("lbl_EmailId")).Text);
            if (emailId != string.Empty)
            {

                ch = (CheckBox)gvr.Cells[0].FindControl("deletethis");
                ch.Checked = ((CheckBox)sender).Checked;
            }
        }
    }
    /// <summary>
    /// Decides whether one row's change should also tick the header check box, which in turn makes
    /// btnAddCC_Click take every cached email.
    /// </summary>
    protected void grv_Check_CheckedChanged(object sender, EventArgs e)
    {
        string strAllEmployeeids = string.Empty;
        int intcountcheckbox = 0, intCurrentPageCount;
        int intpagesize = grv_Employee.PageSize;
        int pageCount = grv_Employee.PageCount;
        bool result = false;
        // Any single-row change cancels a remembered select-all.
        Session["SelectAllStatus"] = null;
        CheckBox chEmployee = new CheckBox();
        CheckBox ChBx = new CheckBox();
        ChBx = (CheckBox)grv_Employee.HeaderRow.Cells[0].FindControl("checkall");
        // Unticking one row always unticks the header, and nothing else needs checking.
        if (((CheckBox)sender).Checked == false)
        {
            ChBx.Checked = false;
            return;
        }
        foreach (GridViewRow gvr in grv_Employee.Rows)
        {
            chEmployee = (CheckBox)gvr.Cells[0].FindControl("deletethis");
            if (chEmployee.Checked)
            {
                intcountcheckbox++;
            }
        }
        // Matches only when every employee sits on this page and is checked; for example, with 8
        // employees and a page size of 10, all 8 ticked sets the header.
        if (Convert.ToInt32(Session["TotalEmployees"].ToString()) == intcountcheckbox)
        {
            ChBx.Checked = true;
        }
        else if ((intcountcheckbox > 0) && (Convert.ToInt32(Session["TotalEmployees"].ToString()) > intcountcheckbox) && (Convert.ToInt32(Session["TotalEmployees"].ToString()) > intpagesize))
        {
            // A full page is ticked. The header is set only if the stored codes from other pages
            // equal exactly the codes of every other row.
            if (intcountcheckbox == intpagesize)
            {
                if (Session["EmployeeIds"] != null && Session["EmployeeIds"].ToString() != string.Empty)
                {
                    strAllEmployeeids = GetEmployeeIdsInOtherPagesOfGrid();
                    char[] splitter = { ',' };
                    string[] split = Session["EmployeeIds"].ToString().Split(splitter);
                    string[] EmployeesSplit = strAllEmployeeids.Split(splitter);
                    // Both lists are sorted so order does not matter. For example, stored "3,1"
                    // and other pages "1,3" both become [1,3], so result becomes true and the
                    // header is ticked.
                    Array.Sort(split);
                    Array.Sort(EmployeesSplit);
                    if (split.Length == EmployeesSplit.Length)
                    {
                        for (int Empcount = 0; Empcount < EmployeesSplit.Length; Empcount++)
                        {
                            if (split[Empcount] != EmployeesSplit[Empcount])
                            {
                                result = false;
                                break;
                            }
                            result = true;
                        }
                    }
                    if (result == true)
                    {
                        ChBx.Checked = true;
                        return;
                    }
                }
            }
            else if (grv_Employee.PageIndex == (pageCount - 1))
            {
                intCurrentPageCount = Convert.ToInt32(Session["TotalEmployees"].ToString()) - (intpagesize * (pageCount - 1));
                if (intcountcheckbox == intCurrentPageCount)
                {
                    if (Session["EmployeeIds"] != null && Session["EmployeeIds"].ToString() != string.Empty)
                    {
                        strAllEmployeeids = GetEmployeeIdsInOtherPagesOfGrid();
                        char[] splitter = { ',' };
                        string[] split = Session["EmployeeIds"].ToString().Split(splitter);
                        string[] EmployeesSplit = strAllEmployeeids.Split(splitter);
                        Array.Sort(split);
                        Array.Sort(EmployeesSplit);
                        if (split.Length == EmployeesSplit.Length)
                        {
                            for (int Empcount = 0; Empcount < EmployeesSplit.Length; Empcount++)
                            {
                                if (split[Empcount] != EmployeesSplit[Empcount])
                                {
                                    result = false;
                                    break;
                                }
                                result = true;
                            }
                        }
                        if (result == true)
                        {
                            ChBx.Checked = true;
                        }
                    }
                }
            }

        }
    }
    /// <summary>
    /// Runs the search again with the current text boxes and level, and returns the comma-joined
    /// codes of every result row not shown on the current grid page, including rows without an
    /// email. For example, results A,B,C,D with B and C on the page give "A,D".
    /// </summary>
    protected string GetEmployeeIdsInOtherPagesOfGrid()
    {
        Rpt_Common rptcommon = new Rpt_Common();
        DataSet ds = new DataSet();
         string nodes = string.Empty;
        string Empcode;
        string strAllEmployeeids = string.Empty;
        // A level of 0 leaves nodes empty, and the query still runs with that empty string.
        gintLevelID = Convert.ToInt32(Session["currentSession"]);
        if (gintLevelID != 0)
        {
            nodes = rptcommon.getNodes(gintLevelID, Convert.ToString(Session["LevelRights"]));
        }
       // UserGroupName must be in the session, since ToString is called on it directly.
       ds = objEmployeeEventData.SelectEmployeeEmailId(nodes, txtEmployeeName.Text, txtEmployeeCode.Text, this.Session["UserGroupName"].ToString(), Convert.ToString(Session["GradeLevel"]));
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            bool found = false;
            foreach (GridViewRow gvr in grv_Employee.Rows)
            {
                Empcode = ((Label)gvr.FindControl("lbl_EmpId")).Text.ToString();
                if (Empcode == dr["Employee_Code_Id"].ToString())
                {
                    found = true;
                    break;
                }
            }
            if (found == false)
            {
                if (strAllEmployeeids == string.Empty)
                    strAllEmployeeids = dr["Employee_Code_Id"].ToString();
                else
                    strAllEmployeeids = strAllEmployeeids + ',' + dr["Employee_Code_Id"].ToString();
            }

        }
        return strAllEmployeeids;
    }

    protected void grv_Employee_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        CheckBox ChEmployees = new CheckBox();
        string EmployeeIDSelected = string.Empty;
        grv_Employee.EnableViewState = true;
        // Collects the codes of rows ticked on the page being left.
        foreach (GridViewRow gvr in grv_Employee.Rows)
        {
            ChEmployees = (CheckBox)gvr.Cells[0].FindControl("deletethis");
            if (ChEmployees.Checked)
            {
                if (EmployeeIDSelected == string.Empty)
                    EmployeeIDSelected = ((Label)gvr.FindControl("lbl_EmpId")).Text.ToString();
                else
                    EmployeeIDSelected = EmployeeIDSelected + ',' + ((Label)gvr.FindControl("lbl_EmpId")).Text.ToString();
            }
        }

        // Needs Go to have run first, because EmployeeIds must be non-null here. New codes are
        // appended after a comma.
        if (Session["EmployeeIds"].ToString() == string.Empty)
            Session["EmployeeIds"] = EmployeeIDSelected;
        else
            if (EmployeeIDSelected != string.Empty)
                Session["EmployeeIds"] = Session["EmployeeIds"] + ","+ EmployeeIDSelected;



        CheckBox ChBx = new CheckBox();
        ChBx = (CheckBox)grv_Employee.HeaderRow.Cells[0].FindControl("checkall");
        // The header is restored before the rebind, and EmployeeDataBind restores it again on the
        // new header.
        if (Session["SelectAllStatus"] != null)
        {
            ChBx.Checked = Convert.ToBoolean(Session["SelectAllStatus"]);
        }

        // After binding the new page, CheckEmployeeId_CheckBox ticks its stored rows and takes
        // their codes out of the list, so EmployeeIds keeps only codes of pages not shown.
        grv_Employee.PageIndex = e.NewPageIndex;
        EmployeeDataBind();
        CheckEmployeeId_CheckBox();


    }

    /// <summary>
    /// For each row on the current page whose code is in EmployeeIds, ticks the row and removes
    /// that code from the stored list. EmployeeIds must be non-null, because its Length is read at
    /// once.
    /// </summary>
    public void CheckEmployeeId_CheckBox()
    {
        CheckBox chEmployee = new CheckBox();
        string Employeeids = string.Empty;
        Employeeids = (string)Session["EmployeeIds"];
        int Employeelength = Employeeids.Length;

        char[] splitter = { ',' };
        string[] split = Employeeids.Split(splitter);

        string Employeeid;
        foreach (GridViewRow gvr in grv_Employee.Rows)
        {

            Employeeid = ((Label)gvr.FindControl("lbl_EmpId")).Text.ToString();
            foreach (string s1 in split)
            {
                if (s1 == Employeeid)
                {
                    chEmployee = (CheckBox)gvr.Cells[0].FindControl("deletethis");
                    chEmployee.Checked = true;
                    int Emplength = Employeeid.Length;
                    if (Employeelength > Emplength)
                    {
                        // A code in the middle loses its leading comma and itself: "1,22,3" finds
                        // ",22," at index 1 and removes 3 characters, leaving "1,3".
                        int indexValue = Employeeids.IndexOf("," + s1 + ",");
                        if (indexValue != -1)
                            Employeeids = Employeeids.Remove(indexValue, Emplength + 1);
                        else if (Employeeids.IndexOf(s1 + ",") != -1 && Employeeids.IndexOf(s1 + ",") == 0)
                            Employeeids = Employeeids.Remove(0, Emplength + 1);
                        else if (Employeeids.LastIndexOf("," + s1) != -1 && Employeeids.LastIndexOf("," + s1) + Emplength + 1 == Employeelength)
                            Employeeids = Employeeids.Substring(0, Employeelength - (Emplength + 1));
                    }
                    else
                        Employeeids = Employeeids.Replace(Employeeid, "");


                    // The length is recomputed so the next row's position checks use the shortened
                    // list.
                    Employeelength = Employeeids.Length;
                    Session["EmployeeIds"] = Employeeids;
                    // The first match is enough; the row is already ticked.
                    break;
                }
            }

        }
    }

    private void LoadStrings(CultureInfo ci)
    {
        lblEmployeeName.Text = rm.GetString("email_EmployeeName", ci);
        lblEmployeeCode.Text= rm.GetString("email_EmployeeId", ci);
        // Go and Ok get two non-breaking spaces before their text, like the Add button's label.
        btn_Go.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Go", ci);
        btn_Ok.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Ok", ci);
        btn_Back.Text = rm.GetString("btn_Back", ci);
    }

    protected void btnAddCC_Click(object sender, EventArgs e)
    {

        // With no visible grid, there is no search result to take addresses from.
        if (Grid.Visible != true) { return;}
        Rpt_Common rptcommon = new Rpt_Common();
        CheckBox chEmployee = new CheckBox();
        CheckBox ChBx = new CheckBox();
        DataSet dsEmployees = new DataSet();
        int intEMP, intCountGrid;
        string emp_email_id = string.Empty;
        string emailid = string.Empty;

        // Starts from the text already in the box, so picked addresses are added to what was typed
        // or added before.
        emailid = txtAddCC.Text;
        string localemailid = Session["EmployeeIds"].ToString();

        char[] splitter = { ',' };
        string[] split = localemailid.Split(splitter);
        string nodes;

        gintLevelID = Convert.ToInt32(Session["currentSession"]);
        if (gintLevelID != 0)
        {
            nodes = rptcommon.getNodes(gintLevelID, Convert.ToString(Session["LevelRights"]));
        }

        // Uses the DataSet cached by the last bind, which covers every page of the result.
        if (Session["dsEmployees"] != null)
        {
            dsEmployees = (DataSet)Session["dsEmployees"];
        }

        intEMP = dsEmployees.Tables[0].Rows.Count;
        ChBx = (CheckBox)grv_Employee.HeaderRow.Cells[0].FindControl("checkall");

        // With the header ticked, every cached row that has an email is taken, so rows on all
        // pages are included.
        if (ChBx.Checked == true)
        {
            foreach (DataRow dr in dsEmployees.Tables[0].Rows)
            {
                emp_email_id = dr["EmailId"].ToString();
                     if (emp_email_id != string.Empty)
                {
                    if (emailid == string.Empty)
                        emailid = emp_email_id;
                    else if (!(";" + emailid + ";").Contains(";" + emp_email_id + ";"))
                    emailid = emailid + ";" + emp_email_id;
                }
            }
        }

        else
        {
            // Without select-all, the rows ticked on the current page are looked up by code in the
            // cached rows.
            foreach (GridViewRow gvrchk in grv_Employee.Rows)
            {
                chEmployee = (CheckBox)gvrchk.Cells[0].FindControl("deletethis");
                if (chEmployee.Checked)
                {
                    string strEmpID = ((Label)gvrchk.FindControl("lbl_EmpId")).Text.ToString();
                    intCountGrid = 0;
                    while (intCountGrid < intEMP)
                    {
                        if (dsEmployees.Tables[0].Rows[intCountGrid]["Employee_Code_Id"].ToString() == strEmpID)
                        {
                            emp_email_id = dsEmployees.Tables[0].Rows[intCountGrid]["EmailId"].ToString();
                             if (emp_email_id != string.Empty)
                            {
                                if (emailid == string.Empty)
                                    emailid = emp_email_id;
                                else if (!(";" + emailid + ";").Contains(";" + emp_email_id + ";"))
                                    emailid = emailid + ";" + emp_email_id;
                            }
                        }
                        intCountGrid = intCountGrid + 1;
                    }
                }
            }
          
            // Then the codes stored from other pages are looked up the same way.
            foreach (string id in split)
            {
                intCountGrid = 0;
                while (intCountGrid < intEMP)
                {
                    if (dsEmployees.Tables[0].Rows[intCountGrid]["Employee_Code_Id"].ToString() == id)
                    {
                        emp_email_id = dsEmployees.Tables[0].Rows[intCountGrid]["EmailId"].ToString();
                        if (emp_email_id != string.Empty)
                        {
                            if (emailid == string.Empty)
                                emailid = emp_email_id;
                            else if (!(";" + emailid + ";").Contains(";" + emp_email_id + ";"))
                                emailid = emailid + ";" + emp_email_id;
                        }
                    }
                    intCountGrid = intCountGrid + 1;
                }
            }

        }
        // Ok validates this combined text and sends it to the parent window.
        txtAddCC.Text = emailid;
    }
    protected void btn_Ok_Click(object sender, EventArgs e)
    {
        // Each non-empty part is checked against the address pattern. The first failing part
        // raises an alert with that part and returns, so the parent field is not updated and the
        // modal stays open.
        if (txtAddCC.Text != string.Empty)
        {
            char[] splitter = { ';' };
            string storeemail = string.Empty;
            string strEmail = txtAddCC.Text;
            string[] split = strEmail.Split(splitter);
            foreach (string s1 in split)
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(s1, @"^((?>[a-zA-Z\d!#$%&'*+\-/=?^_`{|}~]+\x20*|'((?=[\x01-\x7f])[^'\\]|\\[\x01-\x7f])*'\x20*)*(?<angle><))?((?!\.)(?>\.?[a-zA-Z\d!#$%&'*+\-/=?^_`{|}~]+)+|'((?=[\x01-\x7f])[^'\\]|\\[\x01-\x7f])*')@(((?!-)[a-zA-Z\d\-]+(?<!-)\.)+[a-zA-Z]{2,}|\[(((?(?<!\[)\.)(25[0-5]|2[0-4]\d|[01]?\d?\d)){4}|[a-zA-Z\d\-]*[a-zA-Z\d]:((?=[\x01-\x7f])[^\\\[\]]|\\[\x01-\x7f])+)\])(?(angle)>)$"))
                {
                    if (s1 != string.Empty)
                    {
                      
                        string Scriptstring = "<script language='javascript' type='text/javascript'>";
                       Scriptstring = Scriptstring + "alert('" + rm.GetString("Alert_InvalidEmail", ci) + " -  " + System.Web.HttpUtility.JavaScriptStringEncode(s1) + "');";
                        Scriptstring = Scriptstring + " </script>";
                        this.RegisterStartupScript("Incorrect", Scriptstring);
                        return;
                    }
                }
                else
                {
                    if (s1 != string.Empty)
                    {
                        if (storeemail == string.Empty)
                            storeemail = s1;
                        else
                            storeemail = storeemail + ";" + s1;
                    }
                }
            }
            txtAddCC.Text = storeemail;
        }
        string strscript = "<script language=\"javascript\">";
        // Writes into the parent's CC field for MailType "CC" and into its TO field otherwise,
        // using fixed element ids. An empty text box still runs this and sets the field to empty.
        if (Request.QueryString["MailType"] == "CC") { strscript = strscript + "{window.top.parent.document.getElementById('ctl00_BodyContentPH_txtApprovalCC').value='" + System.Web.HttpUtility.JavaScriptStringEncode(txtAddCC.Text) + "';}"; } else { strscript = strscript + "{window.top.parent.document.getElementById('ctl00_BodyContentPH_txtApprovalTO').value='" + System.Web.HttpUtility.JavaScriptStringEncode(txtAddCC.Text) + "';}"; }

        strscript = strscript + "parent.$('#myModal').modal('hide');";
        strscript = strscript + "</script>";
        Response.Write(strscript);
    }
}
