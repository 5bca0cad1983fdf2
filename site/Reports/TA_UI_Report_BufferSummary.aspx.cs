/*
 * Serves a buffer-summary report page that collects a month range and employee filters. From there
 * it can open a viewer popup with those filters in its query string, show the data in a DevExpress
 * grid, or stream it as an Excel-readable HTML table or an XML import envelope. When the page is
 * opened with a Source query value, it instead saves the filters for a scheduled email. Page_Load
 * parses the MMM-yy month boxes on every request, and the handlers read the converted from/to
 * strings, session filter keys and individual-user flag it leaves in fields. GetDataFromDatabase
 * feeds both the grid and Excel paths, each reshaping the result with ToRemoveUnknownColumns
 * first, and the grid keeps its data in session for later postbacks.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Linq;
using System.IO;
using System.Drawing.Printing;
using System.Globalization;
using System.Data.SqlClient;
using System.Security;
using DevExpress.Web;
public partial class Reports_TA_UI_Report_BufferSummary : Base.BasePage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Reused by Page_Load for the individual-user check and by UserRights for the view-permission
    /// lookup.
    /// </summary>
    Cls_CheckUser objCheckUser = new Cls_CheckUser();
    DataSet ds_Checkuser = new DataSet();
    GetReports rptEmp = new GetReports();
    Rpt_Common rptcommon = new Rpt_Common();
    EmployeeEventData objEmployee = new EmployeeEventData();
    cls_Common objCommon = new cls_Common();
    /// <summary>
    /// Resource manager built each request from the session language name, with the thread culture
    /// in ci; every localized label and alert on the page is read through this pair.
    /// </summary>
    System.Resources.ResourceManager rm;
    System.Globalization.CultureInfo ci;
    /// <summary>
    /// Converted from/to strings set in Page_Load on every request (first day of the from month,
    /// last day of the to month); the validators overwrite them, and btn_XMl_Click reads them
    /// directly.
    /// </summary>
    string strFromdate;
    string gstrDateFormat;
    string strTodate;
    string sheetName;
    /// <summary>
    /// Set in Page_Load; a value of 1 or more limits every query to the session's own employee code
    /// and hides the employee filters.
    /// </summary>
    int intIndividualUser;
    TimeSpan result;
    /// <summary>
    /// Filled from rbtNormalReport before each query or viewer launch; the viewer URL is the only
    /// place it is sent on.
    /// </summary>
    bool blnNormal;
    string reportName = "";
    /// <summary>
    /// Voucher counter for the XML export, reset to 1 before each export loop and raised once per
    /// data row.
    /// </summary>
    int intXML = 1;
    /// <summary>
    /// Runs on every request. First loads build the filter controls, register the localized client
    /// alert texts, and restore saved filters from a schedule or from session. Every request then
    /// resets the Email-mode visibility, applies the individual-user restrictions and recomputes
    /// the converted date range. The date steps need the month boxes to hold MMM-yy text, which the
    /// first load fills in before they run.
    /// </summary>
    protected override void Page_Load(object sender, System.EventArgs e)
    {
        base.Page_Load(sender, e);

        if (!Page.IsPostBack)
        {
            // Page-level checks from the base page and the menu setup run only on the first
            // request, not on postbacks.
            CheckPages(0);
            objCommon.menu("Exception Reports", "328");
           
        }


        // Hidden on every request, so the XML export button never shows regardless of what markup
        // or LoadStrings set.
        btn_EporttoXML.Visible = false;
        String strCulture = Convert.ToString(Session["Session_ActiveLanguage"]);
        // The resource set name comes straight from the session language value and is looked up in
        // the App_GlobalResources assembly; an empty session value still builds a manager, but
        // lookups then depend on that name.
        rm = new System.Resources.ResourceManager(strCulture, System.Reflection.Assembly.Load("App_GlobalResources"));
        ci = Thread.CurrentThread.CurrentCulture;

        site.SiteMapProvider = Convert.ToString(Session["SiteMapProvider"]);
        gvData.Styles.CssFilePath = Convert.ToString(Session["GridCSS"]);
        if (!IsPostBack)
        {
            // UserRights may redirect away before any of the rest of first-load setup runs.
            UserRights();
            // Labels are localized before the drop-downs are bound, so LoadStrings relabels the
            // first items that come from markup.
            LoadStrings(ci);

            //Message Box in javascript
            String strMsg = "";
            // Hands the localized validation messages to client-side functions once, so the
            // browser's date and time checks show text in the user's language.
            strMsg = "<script language='javascript'>";
            strMsg += "MaxLengthh('" + rm.GetString("Alert_MaximumLengthis", ci) + "');";
            strMsg += "SetAlertMessages('" + rm.GetString("Alert_EnterDate", ci) +
            "','" + rm.GetString("Alert_EnterToDate", ci) + "');";
            strMsg += "SetAlertCheckDate('" + rm.GetString("Alert_Validmonthdatefourdigit", ci) +
            "','" + rm.GetString("Alert_Validdatemonthfourdigit", ci)
            + "','" + rm.GetString("Alert_Invalidyearentry", ci) + "','" + rm.GetString("Alert_Invalidmonthentry", ci)
            + "','" + rm.GetString("Alert_Invaliddateentry", ci) + "','" + rm.GetString("Alert_IncorrectdateformatDDMONYYYY", ci)
            + "','" + rm.GetString("Alert_Entertime", ci) + "','" + rm.GetString("Alert_Invalidvalueforhours", ci)
            + "','" + rm.GetString("Alert_Invalidvalueforminites", ci) + "','" + rm.GetString("Alert_Invalidtimeformat1", ci)
            + "','" + rm.GetString("Alert_PleaseentervalidDateandTime", ci) + "','" + rm.GetString("Alert_ValiddatemonthMMDDYYHHMM", ci)
            + "','" + rm.GetString("Alert_ValiddatemonthMMDDYYHHMMTT", ci) + "','" + rm.GetString("Alert_PleaseentervalidDateandTime", ci) +
            "','" + rm.GetString("Alert_Invalidvalueforhours", ci) + "','" + rm.GetString("Alert_Invalidvalueforminites", ci)
            + "');";
            strMsg += "</script>";
            Page.RegisterStartupScript("SetAlertMessages", strMsg);
            // Drops grid data left from an earlier visit, so the rebinding at the end of Page_Load
            // does not show stale rows on a fresh load.
            Session.Remove("DetailedAttendanceData");


            //Employee Type and Category
            BindingEmployeeCategoryandType();
            FillDesignation();

            // A Source of Email switches the page to filter-saving mode: date inputs and View are
            // hidden and Save is shown; any other Source value leaves visibility as the markup set
            // it, and no Source shows the normal view controls.
            if (Request.QueryString["Source"] != null)
            {
                if (Convert.ToString(Request.QueryString["Source"]) == "Email")
                {
                    divdateTime.Visible = false;
                    trView.Visible = false;
                    trSave.Visible = true;
                }
            }
            else
            { 
                    divdateTime.Visible = true;
                    trView.Visible = true;
                    trSave.Visible = false;
            }


            //Load selected values for resubmit schedule.
            if (Request.QueryString["ScheduleId"] != null && Convert.ToString(Session["hdnReportFilters"]) == string.Empty)
            {
                String strScreen;
                // Registers a call to the client function GethiddenValue for the schedule-resubmit
                // case.
                strScreen = "<script language='javascript' type='text/javascript'>";
                strScreen += "GethiddenValue();";
                strScreen += " </script>";
                RegisterStartupScript("setScript", strScreen);


                if (Request.QueryString["ScheduleId"] != null)
                {
                    DataSet dsEmail = new DataSet();
                    // A non-numeric ScheduleId makes Convert.ToInt32 throw here. Only the first
                    // returned row is used, and each SelectedValue assignment needs a matching
                    // list item.
                    dsEmail = rptEmp.GetEmailSchedulerFilterDetails(Convert.ToInt32(Request.QueryString["ScheduleId"]));
                    if (dsEmail.Tables.Count > 0)
                    {
                        if (dsEmail.Tables[0].Rows.Count > 0)
                        {
                            txtEmpId.Text = Convert.ToString(dsEmail.Tables[0].Rows[0]["empid"]);
                            txtEmployeeName.Text = Convert.ToString(dsEmail.Tables[0].Rows[0]["EmployeeName"]);
                            ddlEmpCatagory.SelectedValue = Convert.ToString(dsEmail.Tables[0].Rows[0]["EmployeeCategory"]);
                            ddlEmpType.SelectedValue = Convert.ToString(dsEmail.Tables[0].Rows[0]["EmployeeType"]);
                            txtSwipeCard.Text = Convert.ToString(dsEmail.Tables[0].Rows[0]["EmpSwipeCard"]);
                            ddlDesignation.SelectedValue = Convert.ToString(dsEmail.Tables[0].Rows[0]["DesignationID"]);
                            ddlGender.SelectedValue = Convert.ToString(dsEmail.Tables[0].Rows[0]["Gender"]);
                            Session["EMailParentId"] = Convert.ToString(dsEmail.Tables[0].Rows[0]["ParentID"]);
                        }
                    }
                }
            }
            else if (Convert.ToString(Session["hdnReportFilters"]) != string.Empty)
            {

                String sFilters;
                String[] sFilterPairs = new String[50];
                String[] sFilterValues = new String[50];

                sFilters = Convert.ToString(Session["hdnReportFilters"]);
                String sWageType;

                sFilterPairs = sFilters.Split(',');
                for (int j = 0; j < sFilterPairs.Length; j++)
                {
                    String[] sFields = new String[5];
                    // Only the text after the first '=' is kept, so a value holding '=' keeps only
                    // its first segment.
                    sFields = sFilterPairs[j].Split('=');
                    sFilterValues[j] = sFields[1];
                }

                // Turns '~' back into commas, undoing the replacement btnSave_Click made for
                // names, ids and levels.
                txtEmployeeName.Text = Convert.ToString(sFilterValues[3]).Replace("~", ",");
                txtEmpId.Text = Convert.ToString(sFilterValues[2]).Replace("~", ",");
                ddlEmpCatagory.SelectedValue = Convert.ToString(sFilterValues[8]);
                ddlEmpType.SelectedValue = Convert.ToString(sFilterValues[9]);
                ddlDesignation.SelectedValue = Convert.ToString(sFilterValues[11]);
                ddlGender.SelectedValue = Convert.ToString(sFilterValues[13]);
                Session["EMailParentId"] = Convert.ToString(sFilterValues[10]);
            }

            // Convert.ToInt16 of a null session value is 0, so the test is true exactly when a
            // value is stored; any stored parent level is cleared on first load.
            if (Session["parentLevelId"] != null || Convert.ToInt16(Session["parentLevelId"])!=0)
            {
                Session["parentLevelId"] = null;
            }
            // Hooked only on the first request, so designation tooltips are re-added just before
            // that render.
            ddlDesignation.PreRender += new EventHandler(LB_PreRender);
            Hidden1.Value = Convert.ToString(Session["IDateFormat"]);
            // Defaults both month boxes to the current month: the from text comes from the month
            // start and the to text from that month's last day, both shown as MMM-yy.
            DateTime sFromDate = Convert.ToDateTime(objCommon.CurrentMonthStartDate());

            txtFromDate.Text = sFromDate.ToString("MMM-yy");
            DateTime sCurrentDate = new DateTime(sFromDate.Year, sFromDate.Month, DateTime.DaysInMonth(sFromDate.Year, sFromDate.Month));
            txtToDate.Text = sCurrentDate.ToString("MMM-yy");
        }

        else
        {
            // Postbacks repeat the Email-mode visibility rules, since Source stays in the query
            // string across postbacks.
            if (Request.QueryString["Source"] != null)
            {
                if (Convert.ToString(Request.QueryString["Source"]) == "Email")
                {
                    divdateTime.Visible = false;
                    trView.Visible = false;
                    trSave.Visible = true;
                }
            }
            else
            {
                divdateTime.Visible = true;
                trView.Visible = true;
                trSave.Visible = false;
            }
        }

        //Check whether individual user or share spc user
        intIndividualUser = objCheckUser.CheckIndividualUser(Convert.ToString(Session["UserGroupName"]));
        if (intIndividualUser >= 1)
        {
            PlaceHolderDetailedAttendance.Controls.Clear();
            divEmployeeDetails.Visible = false;
            lblEmpSwipe.Visible = false;
            txtSwipeCard.Visible = false;
        }

        gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
        // Text not in MMM-yy form makes ParseExact throw here, outside any try block.
        DateTime sd = DateTime.ParseExact(txtFromDate.Text, "MMM-yy", CultureInfo.InvariantCulture);
        DateTime se = DateTime.ParseExact(txtToDate.Text, "MMM-yy", CultureInfo.InvariantCulture);

        // The from date is day 1 of the parsed month, formatted with the session date format and
        // then passed through DateConvertion.
        strFromdate = sd.ToString(gstrDateFormat);

        strFromdate = objCommon.DateConvertion(gstrDateFormat, strFromdate);

        // The to date is the parsed month's last day, e.g. day 29 for a leap-year February, day 28
        // otherwise, day 31 for a 31-day month.
        strTodate = new DateTime(se.Year, se.Month, DateTime.DaysInMonth(se.Year, se.Month)).ToString(gstrDateFormat);

        strTodate = objCommon.DateConvertion(gstrDateFormat, strTodate);

        // The popup master chosen in Page_PreInit has no use for the content header, so it is
        // hidden.
        if (Convert.ToString(Page.MasterPageFile) == "TA_Popup_Report_MasterPage.master")
        {
            conHeader.Visible = false;
        }  
         
        // Reassigns the grid source from session on each request so grid callbacks and exports
        // after lnkbtnGrid_Click work without querying again; no DataBind happens here.
        if (Session["DetailedAttendanceData"] != null)
        {
            gvData.DataSource = (DataSet)Session["DetailedAttendanceData"]; 
        }
    }
    /// <summary>
    /// The master page can only be changed in PreInit, so any Source query value switches this
    /// request to the popup report master before the page tree is built.
    /// </summary>
    protected void Page_PreInit(Object sender, EventArgs e)
    {
        if (Request.QueryString["Source"] != null)
        {
            this.Page.MasterPageFile = "TA_Popup_Report_MasterPage.master";
        }
    }
   
 


    /// <summary>
    /// Fills the category and type drop-downs. An empty result leaves the markup items in place,
    /// but tooltips are still set on whatever items remain. A null DataSet skips that list
    /// entirely.
    /// </summary>
    private void BindingEmployeeCategoryandType()
    {
        DataSet ds = new DataSet();
        ds = objEmployee.SelectCategoryDetailsEmployee("");
        if (ds != null)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                ddlEmpCatagory.DataSource = ds;
                ddlEmpCatagory.DataTextField = "CategoryName";
                ddlEmpCatagory.DataValueField = "CategoryId";
                ddlEmpCatagory.DataBind();
            }
            ds.Dispose(); 

            // Each item's title is set to its text so long names show in full as a tooltip.
            foreach (ListItem item in ddlEmpCatagory.Items)
                item.Attributes.Add("title", item.Text);
        }
        ds = new DataSet();
        ds = objEmployee.SelectTypeDetailsEmployee("");
        if (ds != null)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                ddlEmpType.DataSource = ds;
                ddlEmpType.DataTextField = "TypeName";
                ddlEmpType.DataValueField = "TypeId";
                ddlEmpType.DataBind();
            }
            ds.Dispose();

            foreach (ListItem item in ddlEmpType.Items)
                item.Attributes.Add("title", item.Text);
        }


    }

    /// <summary>
    /// Server check that the from text, once converted, is not later than today: a day difference
    /// of 0 or less passes. Parse errors are swallowed, leaving IsValid as the validator supplied
    /// it.
    /// </summary>
    public void ValidateFromDate(object s, ServerValidateEventArgs e)
    {
        try
        {

            strFromdate = txtFromDate.Text;

            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);

            strFromdate = objCommon.DateConvertion(gstrDateFormat, strFromdate);

            DateTime dtpToday = Convert.ToDateTime(DateTime.Today.Date);

            DateTime dtptxtDate = DateTime.Parse(strFromdate);

            // Both values are midnight dates, so Days is the whole-day gap; e.g. tomorrow gives 1
            // and fails, today gives 0 and passes.
            TimeSpan ts = dtptxtDate.Subtract(dtpToday);

            int count = ts.Days;
            if (count <= 0)
            {
                e.IsValid = true;
            }
            else
            {
                Message(rm.GetString("Alert_EnterValidFromDate", ci));
                e.IsValid = false;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Same rule as ValidateFromDate applied to the to box, with its own localized alert on
    /// failure.
    /// </summary>
    public void ValidateToDate(object s, ServerValidateEventArgs e)
    {
        try
        {
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);

            strTodate = txtToDate.Text;

            strTodate = objCommon.DateConvertion(gstrDateFormat, strTodate);

            DateTime dtpToday = Convert.ToDateTime(DateTime.Today.Date);

            DateTime dtptxtDate = DateTime.Parse(strTodate);

            TimeSpan ts = dtptxtDate.Subtract(dtpToday);

            int count = ts.Days;
            if (count <= 0)
            {
                e.IsValid = true;
            }
            else
            {
                Message(rm.GetString("Alert_EnterValidToDate", ci));
                e.IsValid = false;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Passes when the converted to date is on or after the from date (day difference 0 or more). A
    /// parse failure is swallowed, leaving IsValid unchanged.
    /// </summary>
    public void CompareDate(object s, ServerValidateEventArgs e)
    {
        try
        {
            strFromdate = txtFromDate.Text;
            strTodate = txtToDate.Text;

            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);

            strTodate = objCommon.DateConvertion(gstrDateFormat, strTodate);

            strFromdate = objCommon.DateConvertion(gstrDateFormat, strFromdate);

            DateTime dtpToDate = DateTime.Parse(strTodate);
            DateTime dtptxtDate = DateTime.Parse(strFromdate);

            TimeSpan ts = dtpToDate.Subtract(dtptxtDate);

            int count = ts.Days;
            if (count >= 0)
            {
                e.IsValid = true;
            }
            else
            {
                Message(rm.GetString("Msg_SelectvaliddatecomparewithFromdate", ci));
                e.IsValid = false;
            }

        }
        catch
        {
        }
    }

    /// <summary>
    /// Fills labels, buttons and radio captions from resources. It indexes the first items of the
    /// category and type lists, the first three items of the gender list and the first designation
    /// item, so the markup must supply them.
    /// </summary>
    private void LoadStrings(CultureInfo ci)
    {
        lblFilter.Text = rm.GetString("lblFilter", ci);
        btn_View.Text = "&nbsp;&nbsp;" + rm.GetString("btn_View", ci);
        // The report title is fixed English text rather than a resource lookup.
        lblDetailedAttendanceReport.Text = "Buffer Summary Report";
        lblEmployeeName.Text = rm.GetString("email_EmployeeName", ci);
        lblEmployeeId.Text = rm.GetString("email_EmployeeId", ci);
        lblTimePeriod.Text = rm.GetString("Reports_TimePeriod", ci);
        lblFrom.Text = rm.GetString("email_FromDate", ci);
        lblTo.Text = rm.GetString("email_ToDate", ci);

        lblEmpSwipe.Text = rm.GetString("TerminalDataType_Card_No", ci);
        reqFromDate.ErrorMessage = rm.GetString("Alert_PleaseselectFromDate", ci);
        reqToDate.ErrorMessage = rm.GetString("Alert_PleaseselectToDate", ci);

        lblDesignation.Text = rm.GetString("EmployeeMaster_Designation", ci);
        lblGender.Text = rm.GetString("EmployeeMaster_Gender", ci);
        lblEmpCategory.Text = rm.GetString("Master_Category", ci);
        lblEmpType.Text = rm.GetString("Master_Type", ci);

        ddlEmpCatagory.Items[0].Text = rm.GetString("Select", ci);
        ddlEmpType.Items[0].Text = rm.GetString("Select", ci);
        btnSave.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Save", ci);
        btnBack.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Cancel", ci);
        lblDateFilter.Text = rm.GetString("lbl_DateFilter", ci);
        btn_Export.Text = "&nbsp;&nbsp;" + rm.GetString("btn_ExporttoExcel", ci);
        rbCustom.Text = rm.GetString("rb_Custom", ci);
        rbpreviousMonth.Text = rm.GetString("rb_PreviousMonth", ci);
        rbpreviousweek.Text = rm.GetString("rb_PreviousWeek", ci);
        rbThisMonth.Text = rm.GetString("rb_ThisMonth", ci);
        rbThisweek.Text = rm.GetString("rb_ThisWeek", ci);
        btn_EporttoXML.Text = "&nbsp;&nbsp;" + rm.GetString("Caption_ExportToXML", ci);

        ddlGender.Items[0].Text = rm.GetString("Caption_Both", ci);
        ddlGender.Items[1].Text = rm.GetString("rbtn_EmployeeMaster_Male", ci);
        ddlGender.Items[2].Text = rm.GetString("rbtn_EmployeeMaster_Female", ci);

        ddlDesignation.Items[0].Text = rm.GetString("ExportData_All", ci);
    }

    /// <summary>
    /// A returned row with a null or 1 viewPrv shows the View button, while any other value hides
    /// it. No row at all sends the user to the reports landing page, and Redirect ends the current
    /// response there.
    /// </summary>
    private void UserRights()
    {
        ds_Checkuser = objCheckUser.checkRights(30, Convert.ToInt32(Session["userGroup_Id"]), "viewPrv");
        if (ds_Checkuser.Tables[0].Rows.Count > 0)
        {
            if (ds_Checkuser.Tables[0].Rows[0]["viewPrv"] == DBNull.Value || Convert.ToInt32(ds_Checkuser.Tables[0].Rows[0]["viewPrv"]) == 1)
            {
                btn_View.Visible = true;
            }
            else
            {
                btn_View.Visible = false;
            }
        }
        else
        {
            Response.Redirect("ReportsLandingPage.aspx");
        }
    }

    /// <summary>
    /// Binds designations with TitleId values; an empty result keeps the markup items, and tooltips
    /// are added either way.
    /// </summary>
    private void FillDesignation()
    {
        DataSet ds = new DataSet();
        ds = objEmployee.select_CommonDesignation();
        if (ds != null)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                ddlDesignation.DataSource = ds;
                ddlDesignation.DataTextField = "TitleName";
                ddlDesignation.DataValueField = "TitleId";
                ddlDesignation.DataBind();
            }
            ds.Dispose();

            foreach (ListItem item in ddlDesignation.Items)
                item.Attributes.Add("title", item.Text);
        }
    }

    /// <summary>
    /// Pre-render hook that sets the designation tooltips again after all binding on that request
    /// has finished.
    /// </summary>
    void LB_PreRender(object sender, EventArgs e)
    {
        foreach (ListItem item in ddlDesignation.Items)
            item.Attributes.Add("title", item.Text);
    }

    /// <summary>
    /// Opens the report viewer in a new browser window with every filter in its query string. The
    /// dates are recomputed locally as first-of-month and last-of-month strings, shadowing the
    /// fields. A non-numeric category, type or designation value makes Convert.ToInt32 throw, and
    /// the catch shows the exception text through Message.
    /// </summary>
    protected void btn_View_Click(object sender, System.EventArgs e)
    {
        try
        {
            if (Page.IsValid)
            {
                string strFromdate = "";
                string strTodate = "";

                if (txtFromDate.Text != "")
                {
                    DateTime sFromDate = DateTime.ParseExact(txtFromDate.Text, "MMM-yy", CultureInfo.InvariantCulture);
                    DateTime sCurrentDate = new DateTime(sFromDate.Year, sFromDate.Month, 1);
                    strFromdate = sCurrentDate.ToString(gstrDateFormat);
                    strFromdate = objCommon.DateConvertion(gstrDateFormat, strFromdate);
                }
                if (txtToDate.Text != "")
                {
                    DateTime sToDate = DateTime.ParseExact(txtToDate.Text, "MMM-yy", CultureInfo.InvariantCulture);
                    DateTime sCurrentDate = new DateTime(sToDate.Year, sToDate.Month, DateTime.DaysInMonth(sToDate.Year, sToDate.Month));
                    strTodate = sCurrentDate.ToString(gstrDateFormat);
                    strTodate = objCommon.DateConvertion(gstrDateFormat, strTodate);
                }

                string strEmpId = "";
                string strEmpName = string.Empty;
                string strLevelID = string.Empty;
                if (intIndividualUser >= 1)
                {
                    strEmpName = string.Empty;
                    strLevelID = string.Empty;
                    // Individual users get only their own employee code, with empty name and level
                    // filters.
                    strEmpId = Convert.ToString(Session["EmployeeCodeId"]);
                }
                else
                {
                    String strTemp = Convert.ToString(txtEmployeeName.Text);
                    strEmpId = Convert.ToString(txtEmpId.Text).Trim();
                    // Single quotes in the name are doubled before the name is sent on.
                    strEmpName = txtEmployeeName.Text.Replace("'", "''");
                    // The level list is derived from the session parent level and level rights; a
                    // missing parent level counts as 0.
                    strLevelID = rptcommon.getNodes(Convert.ToInt16(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));
                }

                if (rbtNormalReport.Checked)
                    blnNormal = true;
                else
                    blnNormal = false;

                String strScreen = "";
                // The script is written straight into the response ahead of the page output, so
                // the doctype and IE mode go with it.
                strScreen += "<!DOCTYPE html PUBLIC '-//W3C//DTD XHTML 1.0 Transitional//EN' 'http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd'>";
                strScreen += "<meta http-equiv='X-UA-Compatible' content='IE=edge' />";
                strScreen += "<script language='javascript'>";


                // Every text value is URL-encoded so spaces, ampersands and commas stay inside
                // their parameter; shft is always 0 and Normal carries True or False.
                string strViewerUrl = "TA_UI_Report_ReportViewer.aspx?ReportName=Buffersummary" + "&dtFrom=" + HttpUtility.UrlEncode(strFromdate) + "&dtTo=" + HttpUtility.UrlEncode(strTodate)
                                                                  + "&empid=" + HttpUtility.UrlEncode(strEmpId)
                                                                  + "&shft=" + 0
                                                                  + "&EmpName=" + HttpUtility.UrlEncode(strEmpName)

                                                                  + "&Level=" + HttpUtility.UrlEncode(strLevelID)

                                                                  + "&EmpCategory=" + Convert.ToInt32(ddlEmpCatagory.SelectedValue)
                                                                   + "&EmpType=" + Convert.ToInt32(ddlEmpType.SelectedValue)
                                                                   + "&ParentLevelId=" + Convert.ToInt16(Session["parentLevelId"])
                                                                   + "&UserGroupName=" + HttpUtility.UrlEncode(Convert.ToString(Session["UserGroupName"]))
                                                                  + "&GradeLevel=" + HttpUtility.UrlEncode(Convert.ToString(Session["GradeLevel"]))
                                                                  + "&Normal=" + blnNormal
                                                                   + "&SwipeCard=" + HttpUtility.UrlEncode(txtSwipeCard.Text.Trim())
                                                                  + "&Designation=" + Convert.ToInt32(ddlDesignation.SelectedValue)
                                                                  + "&Gender=" + HttpUtility.UrlEncode(ddlGender.SelectedValue);

                // JavaScriptStringEncode keeps quotes or backslashes in the URL from ending the
                // JavaScript string early; the empty second argument opens a new unnamed window.
                strScreen = strScreen + "window.open('" + HttpUtility.JavaScriptStringEncode(strViewerUrl)
                                                                  + "','" + "" + "','left=10px, top=60px, width=1000px, height=600px, scrollbars=yes, status=no, resizable=yes');";

                strScreen += "</script>";

                Response.Write(strScreen);
            }
        }
        catch (Exception err)
        {
            Message(err.ToString());
        }
    }

    /// <summary>
    /// Email-mode save: builds the filter string, stores it in session for the Page_Load restore,
    /// writes it and the parent level into hidden fields of the top window, then closes the hosting
    /// modal.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            if (Page.IsValid)
            {
                String strEmpId = "";
                string strEmpName = string.Empty;
                string strLevelID = string.Empty;

                if (intIndividualUser >= 1)
                {
                    strEmpName = string.Empty;
                    strLevelID = string.Empty;
                    strEmpId = Convert.ToString(Session["EmployeeCodeId"]);
                }
                else
                {
                    String strTemp = Convert.ToString(txtEmployeeName.Text);
                    strEmpId = Convert.ToString(txtEmpId.Text).Trim();
                    strEmpName = txtEmployeeName.Text.Replace("'", "''");
                    strLevelID = rptcommon.getNodes(Convert.ToInt16(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));

                    // Values are commas-to-'~' because the filter string itself is
                    // comma-delimited; Page_Load reverses this for name and id.
                    if (strLevelID.Contains(","))
                        strLevelID = strLevelID.Replace(",", "~");

                    if (strEmpName.Contains(","))
                        strEmpName = strEmpName.Replace(",", "~");

                    if (strEmpId.Contains(","))
                        strEmpId = strEmpId.Replace(",", "~");
                }

                System.Text.StringBuilder relativeURL = new System.Text.StringBuilder();
                // The two date entries carry the literal words Duration_From and Duration_To
                // instead of dates.
                relativeURL.Append("@fromDat= Duration_From ,");
                relativeURL.Append("@ToDat= Duration_To ,");
                // The append order fixes the positions Page_Load reads back, so new entries belong
                // at the end or both sides must change together.
                relativeURL.Append("@empId=" + strEmpId + ",");
                relativeURL.Append("@EmployeeName=" + strEmpName + ",");
                relativeURL.Append("@LevelID=" + strLevelID + ",");
                relativeURL.Append("@UserGroupName=" + Convert.ToString(Session["UserGroupName"]) + ",");
                relativeURL.Append("@GradeLevel=" + Convert.ToString(Session["GradeLevel"]) + ",");
                relativeURL.Append("@EmpSwipeCard=" + txtSwipeCard.Text.Trim().Replace("'", "''") + ",");
                relativeURL.Append("@EmployeeCategory=" + ddlEmpCatagory.SelectedValue + ",");
                relativeURL.Append("@EmployeeType=" + ddlEmpType.SelectedValue + ",");
                relativeURL.Append("@ParentId=" + Convert.ToInt32(Session["parentLevelId"]) + ",");
                relativeURL.Append("@DesignationID=" + ddlDesignation.SelectedValue + ",");
                relativeURL.Append("@EmpAutoId=0,");
                relativeURL.Append("@Gender=" + ddlGender.SelectedValue);

                // The StringBuilder itself is stored; Page_Load reads it back with
                // Convert.ToString.
                Session["hdnReportFilters"] = string.Empty;
                Session["hdnReportFilters"] = relativeURL;

                String strScript = "<script language=\"javascript\">";
                // Targets hidden inputs by their generated client ids in the top window, so
                // renaming those controls or their container breaks the hand-off.
                strScript += "{window.top.parent.document.getElementById('ctl00_BodyContentPH_hdnFilters').value='" + HttpUtility.JavaScriptStringEncode(relativeURL.ToString()) + "'; window.top.parent.document.getElementById('ctl00_BodyContentPH_hdnCompanyId').value='" + Convert.ToInt32(Session["parentLevelId"]) + "';}";
                strScript += "parent.$('#myModalReport').modal('hide');";


                strScript += "</script>";
                Response.Write(strScript);
            }
        }
        catch (Exception ex)
        {
            Message(ex.ToString());
        }
    }

    /// <summary>
    /// Closes the hosting modal through a startup script without saving anything.
    /// </summary>
    protected void btnBack_Click(object sender, EventArgs e)
    {
        string strMsg = "<script language='javascript'>";
        strMsg += "parent.$('#myModalReport').modal('hide');";
        strMsg += "</script>";

        Page.RegisterStartupScript("close report window", strMsg);
    }

    /// <summary>
    /// Queries the data, stops with an alert when the first table is missing or empty, then
    /// reshapes it and streams the Excel file. Valid data ends in Response.End inside
    /// ExportToExcelHR.
    /// </summary>
    protected void btn_Export_Click(object sender, System.EventArgs e)
    {

        try
        {
            DataSet dsEmp = new DataSet();
            if (Page.IsValid)
            {
                dsEmp = GetDataFromDatabase();
                DataTable dt2 = new DataTable();

                if (Convert.ToInt16(Session["parentLevelId"]) != 0)
                    rptEmp.getHeader(Convert.ToInt16(Session["parentLevelId"]));

                if (dsEmp.Tables["Table"] == null || dsEmp.Tables["Table"].Rows.Count == 0)
                {
                    Message(rm.GetString("Alert_Thereisnorecord", ci));
                    return;
                }



                // The reshape must come after the empty check because ToRemoveUnknownColumns reads
                // the first row.
                ToRemoveUnknownColumns(dsEmp);
                // Kept in session under its own key, apart from the grid's key.
                Session["Export_ExcelData"] = dsEmp;
                ExportToExcelHR(dsEmp);
            }
        }
        catch (ThreadAbortException) { throw; } // Response.End: the download ends with the table, not with the page

        catch (Exception ex)
        {

            Message(ex.ToString());

        }
    }

    /// <summary>
    /// Shared query for the grid and Excel paths. It rebuilds the month bounds from the text boxes,
    /// picks the employee and level filters by user kind, checks the page in the license and calls
    /// SelectBufferSummary. An empty month box passes an empty date string.
    /// </summary>
    private DataSet GetDataFromDatabase()
    {
        DataSet dsEmp = new DataSet();

        if (Session["ReportsBasedOn"] != null && Convert.ToString(Session["ReportsBasedOn"]) != "False")
        {
            String strTEMP = Convert.ToString(Session["EmpAutoID"]);
        }

        string strFromdate = "";
        string strTodate = "";

        if (txtFromDate.Text != "")
        {
            DateTime sFromDate = DateTime.ParseExact(txtFromDate.Text, "MMM-yy", CultureInfo.InvariantCulture);
            // Day 1 of the from month and the last day of the to month, so a single month such as
            // Feb to Feb covers the whole month.
            DateTime sCurrentDate = new DateTime(sFromDate.Year, sFromDate.Month, 1);
            strFromdate = sCurrentDate.ToString(gstrDateFormat);
            strFromdate = objCommon.DateConvertion(gstrDateFormat, strFromdate);
        }
        if (txtToDate.Text != "")
        {
            DateTime sToDate = DateTime.ParseExact(txtToDate.Text, "MMM-yy", CultureInfo.InvariantCulture);
            DateTime sCurrentDate = new DateTime(sToDate.Year, sToDate.Month, DateTime.DaysInMonth(sToDate.Year, sToDate.Month));
            strTodate = sCurrentDate.ToString(gstrDateFormat);
            strTodate = objCommon.DateConvertion(gstrDateFormat, strTodate);
        }

        string strEmpId = "";
        string strEmpName = string.Empty;
        string strLevelID = string.Empty;
        if (intIndividualUser >= 1)
        {
            strEmpName = string.Empty;
            strLevelID = string.Empty;
            strEmpId = Convert.ToString(Session["EmployeeCodeId"]);
        }
        else
        {
            String strTemp = Convert.ToString(txtEmployeeName.Text);
            strEmpId = Convert.ToString(txtEmpId.Text).Trim();
            strEmpName = txtEmployeeName.Text.Replace("'", "''");
            strLevelID = rptcommon.getNodes(Convert.ToInt16(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));
        }

        if (rbtNormalReport.Checked)
            blnNormal = true;
        else
            blnNormal = false;


        // License check for the page runs before the query; its outcome is decided by the common
        // class.
        objCommon.CheckPageExistsInLicense(185);
        // Positional arguments must match SelectBufferSummary's parameter order; category is
        // converted to Int16 while type and designation are Int32, and a missing EmpAutoID counts
        // as 0.
        dsEmp = rptEmp.SelectBufferSummary(strFromdate, strTodate, strEmpId, strEmpName, strLevelID,
                Convert.ToString(Session["UserGroupName"]), Convert.ToString(Session["GradeLevel"]), txtSwipeCard.Text, Convert.ToInt16(Session["parentLevelId"]), Convert.ToInt32(ddlDesignation.SelectedValue), ddlGender.SelectedValue, Convert.ToInt16(ddlEmpCatagory.SelectedValue)
                , Convert.ToInt32(ddlEmpType.SelectedValue), Convert.ToInt32(Session["EmpAutoID"])
                    );

        return dsEmp;
    }

    /// <summary>
    /// Builds an XML import envelope with one voucher per data row and sends it as a DayBook.xml
    /// download. Unlike the other handlers, it takes the from/to strings Page_Load left in the
    /// fields.
    /// </summary>
    protected void btn_XMl_Click(object sender, EventArgs e)
    {
        try
        {
            DataSet dsEmp = new DataSet();
            if (Page.IsValid)
            {
                if (Session["ReportsBasedOn"] != null && Convert.ToString(Session["ReportsBasedOn"]) != "False")
                {
                    String strTEMP = Convert.ToString(Session["EmpAutoID"]);
                }

                string strFromdate = "";
                string strTodate = "";

                if (txtFromDate.Text != "")
                {
                    strFromdate = this.strFromdate;
                }
                if (txtToDate.Text != "")
                {
                    strTodate = this.strTodate;
                }

                string strEmpId = "";
                string strEmpName = string.Empty;
                string strLevelID = string.Empty;
                if (intIndividualUser >= 1)
                {
                    strEmpName = string.Empty;
                    strLevelID = string.Empty;
                    strEmpId = Convert.ToString(Session["EmployeeCodeId"]);
                }
                else
                {
                    String strTemp = Convert.ToString(txtEmployeeName.Text);
                    strEmpId = Convert.ToString(txtEmpId.Text).Trim();
                    strEmpName = txtEmployeeName.Text.Replace("'", "''");
                    strLevelID = rptcommon.getNodes(Convert.ToInt16(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));
                }

                if (rbtNormalReport.Checked)
                    blnNormal = true;
                else
                    blnNormal = false;

                // This export uses its own select, not GetDataFromDatabase, and its result is not
                // reshaped, so the row columns read below come straight from that call.
                dsEmp = rptEmp.Select_DetailAttendanceforExportTally(strFromdate, strTodate, strEmpId, strEmpName, strLevelID,
                    Convert.ToString(Session["UserGroupName"]), Convert.ToString(Session["GradeLevel"]), txtSwipeCard.Text, Convert.ToInt16(Session["parentLevelId"]), Convert.ToInt32(ddlDesignation.SelectedValue), ddlGender.SelectedValue, Convert.ToInt16(ddlEmpCatagory.SelectedValue), Convert.ToInt32(ddlEmpType.SelectedValue)
                    , Convert.ToInt32(Session["EmpAutoID"])
                    );
                DataTable dt2 = new DataTable();

                if (Convert.ToInt16(Session["parentLevelId"]) != 0)
                    rptEmp.getHeader(Convert.ToInt16(Session["parentLevelId"]));

                // With no rows, the popup shows an alert and closes itself instead of downloading.
                if (dsEmp.Tables["Table"] == null || dsEmp.Tables["Table"].Rows.Count == 0)
                {
                    string strMsg1 = "<script language='javascript'>";
                    strMsg1 = strMsg1 + "alert('" + rm.GetString("Alert_Thereisnorecord", ci) + "');window.close();";
                    strMsg1 += "</script>";
                    Page.RegisterStartupScript("Display Message", strMsg1);
                    return;
                }

                String strReport = String.Empty;
                strReport = "<ENVELOPE><HEADER><TALLYREQUEST>Import Data</TALLYREQUEST></HEADER><BODY><IMPORTDATA><REQUESTDATA>";

                // Voucher numbers restart at 1 for each export, so rows get 1, 2, 3 and so on in
                // table order.
                intXML = 1;
                foreach (DataRow row in dsEmp.Tables[0].Rows)
                {
                    // Both voucher dates become yyyyMMdd text after Convert.ToDateTime parses the
                    // converted strings with the current culture. Each row adds attendance entries
                    // for absent, weekly off, holiday, leave, LOP, overtime and present. Overtime
                    // goes in ATTDTYPEVALUE, all others in ATTDTYPETIMEVALUE. Names pass through
                    // SecurityElement.Escape so markup characters stay valid XML.
                    strReport += "<TALLYMESSAGE xmlns:UDF=\"TallyUDF\"><VOUCHER><DATE>" + Convert.ToDateTime(strFromdate).ToString("yyyyMMdd") + "</DATE>" +
                  "<EFFECTIVEDATE>" + Convert.ToDateTime(strTodate).ToString("yyyyMMdd") + "</EFFECTIVEDATE>" +
                  "<VOUCHERTYPENAME>Attendance</VOUCHERTYPENAME><VOUCHERNUMBER>" + Convert.ToString(intXML) + "</VOUCHERNUMBER>" +
                  "<ATTENDANCEENTRIES.LIST><NAME>" + SecurityElement.Escape(Convert.ToString(row["Employee Name"])) + "</NAME><ATTENDANCETYPE>Absent</ATTENDANCETYPE>" +
                  "<ATTDTYPETIMEVALUE>" + Convert.ToString(row["Absent"]) + "</ATTDTYPETIMEVALUE>" +
                  "</ATTENDANCEENTRIES.LIST>" +
                  "<ATTENDANCEENTRIES.LIST><NAME>" + SecurityElement.Escape(Convert.ToString(row["Employee Name"])) + "</NAME><ATTENDANCETYPE>WeeklyOff</ATTENDANCETYPE>" +
                  "<ATTDTYPETIMEVALUE>" + Convert.ToString(row["WeeklyOff"]) + "</ATTDTYPETIMEVALUE>" +
                  "</ATTENDANCEENTRIES.LIST>" +
                  "<ATTENDANCEENTRIES.LIST><NAME>" + SecurityElement.Escape(Convert.ToString(row["Employee Name"])) + "</NAME><ATTENDANCETYPE>Holiday</ATTENDANCETYPE>" +
                  "<ATTDTYPETIMEVALUE>" + Convert.ToString(row["Holiday"]) + "</ATTDTYPETIMEVALUE>" +
                  "</ATTENDANCEENTRIES.LIST>" +
                   "<ATTENDANCEENTRIES.LIST><NAME>" + SecurityElement.Escape(Convert.ToString(row["Employee Name"])) + "</NAME><ATTENDANCETYPE>Leave</ATTENDANCETYPE>" +
                  "<ATTDTYPETIMEVALUE>" + Convert.ToString(row["Leave"]) + "</ATTDTYPETIMEVALUE>" +
                  "</ATTENDANCEENTRIES.LIST><ATTENDANCEENTRIES.LIST><NAME>" + SecurityElement.Escape(Convert.ToString(row["Employee Name"])) + "</NAME><ATTENDANCETYPE>LOP</ATTENDANCETYPE>" +
                  "<ATTDTYPETIMEVALUE>" + Convert.ToString(row["LOP"]) + "</ATTDTYPETIMEVALUE>" +

                  "</ATTENDANCEENTRIES.LIST>" +
                  "<ATTENDANCEENTRIES.LIST><NAME>" + SecurityElement.Escape(Convert.ToString(row["Employee Name"])) + "</NAME><ATTENDANCETYPE>OverTime</ATTENDANCETYPE>" +
                  "<ATTDTYPEVALUE>" + Convert.ToString(row["Total OT Hours"]) + "</ATTDTYPEVALUE>" +
                  "</ATTENDANCEENTRIES.LIST>" +
                  "<ATTENDANCEENTRIES.LIST><NAME>" + SecurityElement.Escape(Convert.ToString(row["Employee Name"])) + "</NAME><ATTENDANCETYPE>Present</ATTENDANCETYPE>" +
                  "<ATTDTYPETIMEVALUE>" + Convert.ToString(row["Present"]) + "</ATTDTYPETIMEVALUE>" +
                  "</ATTENDANCEENTRIES.LIST>" +
                  "</VOUCHER></TALLYMESSAGE>";
                    intXML = intXML + 1;
                }

                strReport += "</REQUESTDATA></IMPORTDATA></BODY></ENVELOPE>";
                // The envelope is written to a GUID-named file under Uploads, read back and
                // deleted, so concurrent exports never share a file name.
                string strXMLPath1 = Server.MapPath("Uploads").ToString();
                string strXMLFile = "/DayBook" + Guid.NewGuid().ToString("N") + ".xml";
                File.WriteAllText(strXMLPath1 + strXMLFile, strReport);
                String path = Server.MapPath("Uploads").ToString() + strXMLFile;
                String strText = null;
                StreamReader reader = null;
                reader = new StreamReader(path);
                strText = reader.ReadToEnd();
                reader.Close();
                File.Delete(path);

                // The download name is always DayBook.xml, and Response.End stops the page so
                // nothing follows the XML.
                string strstrrpt = "attachment; filename=DayBook.xml";
                Response.ClearContent();
                Response.ContentType = "application/xml";
                Response.AddHeader("content-disposition", strstrrpt);
                Response.Write(strText);
                Response.End();


            }
        }
        catch (Exception ex)
        {

            Message(ex.ToString());

        }
    }

    /// <summary>
    /// Loads the report into the on-page grid. Empty results give an alert; otherwise the reshaped
    /// set is saved in session for later rebinding, captions are applied, and the grid tools are
    /// shown.
    /// </summary>
    protected void lnkbtnGrid_Click(object sender, EventArgs e)
    {

        try
        {
            DataSet dsEmp = new DataSet();
            if (Page.IsValid)
            {
                dsEmp = GetDataFromDatabase();
                if (dsEmp.Tables["Table"] == null || dsEmp.Tables["Table"].Rows.Count == 0)
                {
                    Message(rm.GetString("Alert_Thereisnorecord", ci));
                    return;
                }

                ToRemoveUnknownColumns(dsEmp);
                Session["DetailedAttendanceData"] = dsEmp;
                gvData.Visible = true;
                lnkbtnExpand.Visible=true;
                lnkbtnCollapse.Visible=true;
                BindCaption(dsEmp);
                btnCustWindow.Visible = true;
                lnktbnexcel.Visible = true;
                lnkbtnpdf.Visible = true;
                lnbtnClear.Visible = true;
                gvData.SettingsText.Title = "Detailed Attendance Report : " + txtFromDate.Text + " - " + txtToDate.Text;
            }
        }

        catch (Exception ex)
        {

            Message(ex.ToString());

        }

    }

    /// <summary>
    /// Pads the first table to 33 columns with empty iField columns and records every column name
    /// in a caption row. It then renames columns from index 23 onward to Field1, Field2 and so on,
    /// binds the grid and groups it. Finally, those columns get back their recorded names as
    /// captions, and the padding columns are hidden.
    /// </summary>
    private void BindCaption(DataSet dsEmp)
    {
        int temp = 1;
        int temp1 = 0;
        DataTable dtCaption = new DataTable();
        dtCaption.TableName = "HeaderLabels";
        int j = 0;
        int IncrColumns = 0;
        // E.g. the 17-column reshaped table gets j = 16 padding columns iField0 to iField15,
        // giving 33.
        if (dsEmp.Tables[0].Columns.Count < 33)
        {
            j = 33 - dsEmp.Tables[0].Columns.Count;
            for (int k = 0; k < j; k++)
            {
                dsEmp.Tables[0].Columns.Add(new DataColumn("iField" + temp1, typeof(string)));
                temp1++;
            }
        }

        // The caption row keeps each original name, with Others swapped for its localized text,
        // before the renaming below loses them.
        DataRow dr = dtCaption.NewRow();
        int sno = 1;
        for (int i = 0; i < dsEmp.Tables[0].Columns.Count; i++)
        {
            dtCaption.Columns.Add(new DataColumn("Header" + sno, typeof(string)));
            if (dsEmp.Tables[0].Columns[i].ColumnName != "Others")
                dr[i] = dsEmp.Tables[0].Columns[i].ColumnName;
            else if (dsEmp.Tables[0].Columns[i].ColumnName == "Others")
                dr[i] = rm.GetString("Employee_Others", ci);
            sno++;
        }
        dtCaption.Rows.InsertAt(dr, 0);

        // With 33 columns, indexes 23 to 32 become Field1 to Field10.
        for (int l = 23; l < dsEmp.Tables[0].Columns.Count; l++)
        {
            dsEmp.Tables[0].Columns[l].ColumnName = "Field" + temp;
            temp++;
        }


        gvData.DataSource = dsEmp;
        gvData.DataBind();
        ApplyLayout(0);
        IncrColumns = 33;
        // Grid columns from index 23 get the captions saved in the caption row, matched by index.
        for (int i = 23; i < dtCaption.Columns.Count; i++)
        {
            gvData.Columns[i].Caption = dtCaption.Rows[0][i].ToString();
        }
        // Hides the padding: with j = 16 this hides grid columns 17 through 32, leaving the 17
        // real columns shown.
        for (int iCnt = (33 - j); iCnt < IncrColumns; iCnt++)
        {
            gvData.Columns[iCnt].Visible = false;
        }
    }

    /// <summary>
    /// Replaces the first table with a new all-string table of 17 chosen columns. The three level
    /// columns are named from the first row's Level4Name, Level3Name and Level2Name values, with
    /// Sections used when Level4Name is empty. The new table goes on the end of the set. Reading
    /// the first row needs at least one row, which every caller checks beforehand.
    /// </summary>
    private static void ToRemoveUnknownColumns(DataSet dsDetailedAttendanceData)
    {
        if (dsDetailedAttendanceData != null && dsDetailedAttendanceData.Tables.Count > 0)
        {
            DataTable newdt = new DataTable();
            int rowsCount = dsDetailedAttendanceData.Tables[0].Rows.Count;
            // Each source column must exist or the lookup returns null and ToString throws;
            // ToString on a DataColumn gives its name here.
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Columns["Date"].ToString(), typeof(string));
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Columns["Month_YY"].ToString(), typeof(string));
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Columns["Employee Id"].ToString(), typeof(string));
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Columns["Employee Name"].ToString(), typeof(string));
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Columns["Position_Title"].ToString(), typeof(string)); 
            // Level column names come from data, so two equal level names, or one equal to another
            // column's name, make Columns.Add throw DuplicateNameException.
            if (dsDetailedAttendanceData.Tables[0].Rows[0]["Level4Name"].ToString() == "")
            {
                newdt.Columns.Add("Sections", typeof(string));
            }
            else
            {
                newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Rows[0]["Level4Name"].ToString(), typeof(string));
            }
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Rows[0]["Level3Name"].ToString(), typeof(string));
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Rows[0]["Level2Name"].ToString(), typeof(string));
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Columns["Absent"].ToString(), typeof(string));
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Columns["Present"].ToString(), typeof(string));
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Columns["TotalLeaveDays"].ToString(), typeof(string)); 
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Columns["Total_HoursWorkInMins"].ToString(), typeof(string));
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Columns["Total_AdjHoursWorkInMins"].ToString(), typeof(string));
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Columns["Total_ExtraHoursInMins"].ToString(), typeof(string));
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Columns["Total Late Hours"].ToString(), typeof(string));
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Columns["Total Early Exit Hours"].ToString(), typeof(string));
            newdt.Columns.Add(dsDetailedAttendanceData.Tables[0].Columns["Total_BufferHoursInMins"].ToString(), typeof(string));


            foreach (DataRow dr in dsDetailedAttendanceData.Tables[0].Rows)
            {
                DataRow drow = newdt.NewRow();
                drow["Date"] = dr["Date"].ToString();
                drow["Month_YY"] = dr["Month_YY"].ToString();
                drow["Employee Id"] = dr["Employee Id"].ToString();
                drow["Employee Name"] = dr["Employee Name"].ToString();
                drow["Position_Title"] = dr["Position_Title"].ToString();
                // The level headers are taken from the first row for every row, so later rows' own
                // level names are ignored and only their Details values are copied.
                if (dsDetailedAttendanceData.Tables[0].Rows[0]["Level4Name"].ToString() == "")
                {
                    drow["Sections"] = dr["Level4Details"].ToString();
                }
                else
                {
                    drow[dsDetailedAttendanceData.Tables[0].Rows[0]["Level4Name"].ToString()] = dr["Level4Details"].ToString();
                }
                drow[dsDetailedAttendanceData.Tables[0].Rows[0]["Level3Name"].ToString()] = dr["Level3Details"].ToString();
                drow[dsDetailedAttendanceData.Tables[0].Rows[0]["Level2Name"].ToString()] = dr["Level2Details"].ToString();
                drow["Absent"] = dr["Absent"].ToString();
                drow["Present"] = dr["Present"].ToString();
                drow["TotalLeaveDays"] = dr["TotalLeaveDays"].ToString();
                drow["Total_HoursWorkInMins"] = dr["Total_HoursWorkInMins"].ToString();
                drow["Total_AdjHoursWorkInMins"] = dr["Total_AdjHoursWorkInMins"].ToString();
                drow["Total_ExtraHoursInMins"] = dr["Total_ExtraHoursInMins"].ToString();
                drow["Total Late Hours"] = dr["Total Late Hours"].ToString();
                drow["Total Early Exit Hours"] = dr["Total Early Exit Hours"].ToString();
                drow["Total_BufferHoursInMins"] = dr["Total_BufferHoursInMins"].ToString();
                newdt.Rows.Add(drow);
            }

            // After RemoveAt the reshaped table sits last; it becomes Tables[0] only when the set
            // held nothing else.
            dsDetailedAttendanceData.Tables[0].Clear();
            dsDetailedAttendanceData.Tables.RemoveAt(0);
            dsDetailedAttendanceData.Tables.Add(newdt);
        }

        // These removals act on whatever is now Tables[0], and each is skipped when the column is
        // absent.
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("SwipeCardNo"))
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("SwipeCardNo");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("Gender"))
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("Gender");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("WD Spec.OT1"))
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("WD Spec.OT1");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("WD Spec.OT2"))
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("WD Spec.OT2");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("WO Spec.OT1"))
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("WO Spec.OT1");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("WO Spec.OT2"))
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("WO Spec.OT2");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("H Spec.OT1"))
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("H Spec.OT1");
        }
        if (dsDetailedAttendanceData.Tables[0].Columns.Contains("H Spec.OT2"))
        {
            dsDetailedAttendanceData.Tables[0].Columns.Remove("H Spec.OT2");
        }
    }

    /// <summary>
    /// Streams Tables[0] as an HTML table with Excel styles under an .xls attachment name. The
    /// output has an optional company header, a title row with the month range and one header row.
    /// Data rows are limited to the first 21 columns. The response ends when writing finishes.
    /// </summary>
    private void ExportToExcelHR(DataSet dsEmp)
    {
        if (Page.IsValid)
        {

            // Requires a table named Table1 with rows; otherwise only an alert is shown.
            if (dsEmp.Tables["Table1"] == null || dsEmp.Tables["Table1"].Rows.Count == 0)
            {
                Message(rm.GetString("Alert_Thereisnorecord", ci));
                return;
            }

            reportName = "BufferUtilizationSummaryReport";
            sheetName = "BufferUtilizationSummaryReport";

            String filetype = "Buffer Utilization  Summary Report";
            string Html = "";

            // The Excel namespace, mso styles and worksheet XML let Excel open the HTML as a
            // landscape sheet named after sheetName.
            Html += "<HTML xmlns:x='urn:schemas-microsoft-com:office:excel'>";
            Html += "<HEAD><meta charset='utf-8'>";
            Html += "<style type=\"text/css\">  <!--table";
            Html += "  @page {mso-header-data:'&CMultiplication Table\\000ADate\\: &D\\000APage &P';";
            Html += "mso-page-orientation:landscape;}";
            Html += "br{mso-data-placement:same-cell;}";
            Html += ".style0{color:#000000;font-size:11.0pt;font-weight:400;font-style:normal;text-decoration:none;font-family:Calibri;mso-font-charset:134;border:none;mso-protection:locked visible;mso-style-name:'Normal';mso-style-id:0;}";
            Html += "td{mso-style-parent:style0;padding-top:1px;padding-right:1px;padding-left:1px;mso-ignore:padding;color:#000000;font-size:11.0pt;font-weight:400;font-style:normal;text-decoration:none;font-family:Calibri;mso-font-charset:134;border:none;mso-protection:locked visible;}";
            Html += ".xl65{mso-style-parent:style0;text-align:center;white-space:normal;font-size:14.0pt;font-weight:700;mso-generic-font-family:auto;mso-font-charset:134;border:.5pt solid windowtext;}";
            Html += ".xl66{ mso - style - parent:style0; text - align:center; white - space:normal; font - size:16.0pt; mso - font - charset:134; border: .5pt solid windowtext;}";
            Html += ".xl67{mso-style-parent:style0;text-align:center;white-space:normal;font-size:12.0pt;font-weight:700;mso-generic-font-family:auto;mso-font-charset:134;\tborder:.5pt solid windowtext;}";
            Html += ".xl68{ mso - style - parent:style0; text - align:center; white - space:normal; mso - pattern:auto none; background:#00B0F0;color:#F2F2F2;font-size:12.0pt;font-weight:700;mso-font-charset:134;border:.5pt solid windowtext;}";
            Html += ".xl69{mso-style-parent:style0; text - align:center;white-space:normal;mso-pattern:autonone;background:#00B0F0;color:#F2F2F2;font-size:12.0pt;font-weight:700;mso-font-charset:134;border:.5ptsolidwindowtext;}";
            Html += ".xl70{mso-style-parent:style0;white-space:normal;mso-font-charset:134;border:.5pt solid windowtext;}";
            Html += ".xl71{mso-style-parent:style0;mso-number-format:'dd\\-mm\\-yyyy';white-space:normal;mso-font-charset:134;border:.5pt solid windowtext;}";
            Html += "td{ mso - style - parent:style0; padding - top:1px; padding - right:1px; padding - left:1px; mso - ignore:padding; color:#000000;font-size:11.0pt;font-weight:400;font-style:normal;text-decoration:none;font-family:Calibri;mso-font-charset:134;border:none;mso-protection:locked visible;}";
            Html += "--></style>";
            Html += "<!--[if gte mso 9]>";
            Html += "<xml>";
            Html += "<x:ExcelWorkbook>";
            Html += "<x:ExcelWorksheets>";
            Html += "<x:ExcelWorksheet>";
            Html += "<x:Name>" + sheetName + " Report</x:Name>";
            Html += "<x:WorksheetOptions>";
            Html += "<x:Print>";
            Html += "<x:ValidPrinterInfo/>";
            Html += "</x:Print>";
            Html += "</x:WorksheetOptions>";
            Html += "</x:ExcelWorksheet>";
            Html += "</x:ExcelWorksheets>";
            Html += "</x:ExcelWorkbook>";
            Html += "</xml>";
            Html += "<![endif]-->";
            Html += "</HEAD>";
            Html += "<body><table width='868' style='width:651.00pt;border-collapse:collapse;";
            Html += "table-layout:fixed;'";
            Html += " border='0' cellspacing='0' cellpadding='0'>";
            Html += "<colgroup>";
            Html += "<col width='45' style='mso-width-source:userset;mso-width-alt:1645;'>";
            Html += "<col width='90' style='mso-width-source:userset;mso-width-alt:3291;'>";
            Html += "<col width='200' style='mso-width-source:userset;mso-width-alt:7314;'>";
            Html += "<col width='171' style='mso-width-source:userset;mso-width-alt:6253;'>";
            Html += "<col width='55' style='mso-width-source:userset;mso-width-alt:2011;'>";
            Html += "<col width='78' style='mso-width-source:userset;mso-width-alt:2852;'>";
            Html += "<col width='32' style='mso-width-source:userset;mso-width-alt:1170;'>";
            Html += "<col width='88' style='mso-width-source:userset;mso-width-alt:3218;'>";
            Html += "<col width='109' style='mso-width-source:userset;mso-width-alt:3986;'>";
            Html += "</colgroup>";

            Html += "</xml>";
            Html += "<![endif]-->";
            Html += "</HEAD>";
            Html += "<body><table>";




            // Renames whichever table is first in the set; the rows written below come from this
            // table.
            dsEmp.Tables[0].TableName = "Sheet 1";
            DataTable dt = dsEmp.Tables[0];
            dt.TableName = "Sheet 1";

            // The attachment header and Excel content type go out before any body text, which
            // Response.ClearContent has emptied.
            string attachment = "attachment; filename=" + reportName + ".xls";
            Response.ClearContent();
            Response.AddHeader("content-disposition", attachment);
            Response.ContentType = "application/vnd.ms-excel";
            Response.Write(Html);
            DataTable dt2 = new DataTable();

            // When a parent level is set and getHeader returns rows, the first cell of its first
            // row becomes a 17-column company header row.
            if (Convert.ToInt16(Session["parentLevelId"]) != 0)
            {
                dt2 = rptEmp.getHeader(Convert.ToInt16(Session["parentLevelId"]));
                if (dt2.Rows.Count > 0)
                {
                    Response.Write("<tr>");
                    Response.Write("<td  class='header' height='30' width='3470.53' colspan='17' style='height:15.00pt;width:2602.90pt;border:1px solid black;font-size:15pt;font-weight:700;font-family:Calibri' x:str>" + Convert.ToString(dt2.Rows[0][0]) + "</td>");
                    Response.Write("</tr>");
                }
            }
            Response.Write("<tr>");
            Response.Write("<td  class='header' height='20' width='3470.53' colspan='17' style='text-align:center;height:15.00pt;width:2602.90pt;border:1px solid black;font-size:13pt;font-weight:700;font-family:Calibri' x:str>" + filetype + " " + Convert.ToString(txtFromDate.Text) + " To " + Convert.ToString(txtToDate.Text) + "</td>");
            Response.Write("</tr>");
            Response.Write("<tr>");


            int increment = 1;
            // Header cells are written in column order through GenerateHeaders, which maps known
            // names to display captions.
            foreach (DataColumn dc in dt.Columns)
            {
                if (increment == 21)
                {
                    break;
                }
                increment = GenerateHeaders(dt, increment, dc);

            }

            Response.Write("</tr>");





            foreach (DataRow dr in dt.Rows)
            {
                Response.Write("<tr>");
                // Cells past index 20 are skipped, so at most 21 columns are written per row.
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    if (j == 21)
                    {
                        break;
                    }

                    // Values are HTML-encoded so markup characters in data appear as text.
                    string textvalue = HttpUtility.HtmlEncode(dr[j].ToString());

                    // Values containing a dash get the text number format (mso-number-format:\@)
                    // so Excel keeps them as typed instead of converting them to dates or
                    // negatives.
                    if (textvalue.Contains("-"))
                    {
                        Response.Write("<td style='width:5px;border:0.6px solid black;mso-number-format:\\@'>" + textvalue + "</td>");
                    }
                    else
                    {
                        Response.Write("<td style='width:5px;border:0.6px solid black;'>" + textvalue + "</td>");
                    }
                }
                Response.Write("</tr>");
            }
            Response.Write("</table></BODY></HTML>");
            Response.End();
        }

    }

    /// <summary>
    /// Exports the grid through the DevExpress exporter as landscape A3 with small margins and all
    /// rows, choosing XLSX or PDF from the clicked link's CommandName. Other command names write
    /// nothing.
    /// </summary>
    protected void btnExport_Click(object sender, EventArgs e)
    {


        LinkButton lnkPDFExcel = (LinkButton)sender;
        ASPxGridViewExporter1.Landscape = true;
        ASPxGridViewExporter1.LeftMargin = 10;
        ASPxGridViewExporter1.RightMargin = 10;
        ASPxGridViewExporter1.ExportedRowType = DevExpress.Web.GridViewExportedRowType.All;
        ASPxGridViewExporter1.MaxColumnWidth = 400;

        // The {0:d} short date follows the current culture; slashes become dashes and spaces are
        // dropped, so the text becomes DetailedAttendanceReport- followed by the dashed date.
        string headertext = String.Format("Detailed Attendance Report -{0:d}", DateTime.Now).Replace("/", "-").Replace(" ", "");
        ASPxGridViewExporter1.FileName = headertext;
        ASPxGridViewExporter1.PaperKind = System.Drawing.Printing.PaperKind.A3;
        switch (lnkPDFExcel.CommandName)
        {
            case "excel":

                ASPxGridViewExporter1.WriteXlsxToResponse();

                break;

            case "pdf":
                ASPxGridViewExporter1.WritePdfToResponse();
                break;

        }
    }

    /// <summary>
    /// Clears the grid, its session data, filter and tools, so the Page_Load rebinding has nothing
    /// to restore afterward.
    /// </summary>
    protected void lnbtnClear_Click(object sender, EventArgs e)
    {
        
        gvData.DataSource = null;
        gvData.DataBind();
        Session.Remove("DetailedAttendanceData");
        gvData.Visible = false;
        lnkbtnpdf.Visible = false;
        lnktbnexcel.Visible = false;
        lblmanual.Visible = false;
        lnbtnClear.Visible = false;
        lnkbtnExpand.Visible=false;
        lnkbtnCollapse.Visible=false;
        btnCustWindow.Visible = false;
        gvData.FilterExpression = "";

    }

    /// <summary>
    /// Regroups the grid by a preset: 0 groups by Month, 1 and 2 group by Employee Id and Month in
    /// opposite order, and 3 and 4 add Shift Name third. Grouping happens between BeginUpdate and
    /// EndUpdate so the grid processes the changes as one update. Any other index only clears
    /// sorting.
    /// </summary>
    private void ApplyLayout(int layoutIndex)
    {
        gvData.BeginUpdate();
        try
        {
            gvData.ClearSort();
            switch (layoutIndex)
            {
                case 0:
                    {
                        gvData.GroupBy(gvData.Columns["Month"]);
                        break;
                    }
                case 1:
                    {
                        gvData.GroupBy(gvData.Columns["Employee Id"]);
                        gvData.GroupBy(gvData.Columns["Month"]);
                        break;
                    }
                case 2:
                    {
                        gvData.GroupBy(gvData.Columns["Month"]);
                        gvData.GroupBy(gvData.Columns["Employee Id"]);
                        break;
                    }
                case 3:
                    {
                        gvData.GroupBy(gvData.Columns["Employee Id"]);
                        gvData.GroupBy(gvData.Columns["Month"]);
                        gvData.GroupBy(gvData.Columns["Shift Name"]);
                        break;
                    }
                case 4:
                    {
                        gvData.GroupBy(gvData.Columns["Month"]);
                        gvData.GroupBy(gvData.Columns["Employee Id"]);
                        gvData.GroupBy(gvData.Columns["Shift Name"]);
                        break;
                    }
            }
        }
        finally
        {
            gvData.EndUpdate();
        }
        // Runs after EndUpdate so every group row of the new layout starts expanded.
        gvData.ExpandAll();
    }
    /// <summary>
    /// The client sends the layout number as the callback parameter; non-numeric text makes
    /// int.Parse throw.
    /// </summary>
    protected void gvData_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        ApplyLayout(int.Parse(e.Parameters));
    }

    /// <summary>
    /// Writes one header cell per column with class xl68, using fixed captions for known names and
    /// the raw column name otherwise. The caption text does not always echo the name, e.g. Total
    /// Early Exit Hours shows as Total Late OUT. It returns increment exactly as received.
    /// </summary>
    private int GenerateHeaders(DataTable dt2, int increment, DataColumn dc)
    {

        switch (dc.ColumnName)
        {
            case "SlNo":
                Response.Write("<td class='xl68' > Sl.No.</td>");

                break;
            case "EmpType":
                Response.Write("<td class='xl68' > Emp Type</td>");

                break;
            case "Month_YY":
                Response.Write("<td class='xl68' > Month</td>");

                break;
            case "Employee Id":
                Response.Write("<td class='xl68' > Employee Id</td>");

                break;
            case "Employee Name":
                Response.Write("<td class='xl68' >Employee Name</td>");

                break;
            case "Position_Title":
                Response.Write("<td class='xl68' > Position Title</td>");

                break;
            case "Absent":
                Response.Write("<td class='xl68' >Total Absent Days</td>");

                break;
            case "Present":
                Response.Write("<td class='xl68' >Total Present Days</td>");

                break;
            case "TotalLeaveDays":
                Response.Write("<td class='xl68' >Total Days on Leave</td>");

                break;

            case "Total_HoursWorkInMins":
                Response.Write("<td class='xl68' >Total Hours Worked </td>");

                break;
            case "Total_AdjHoursWorkInMins":
                Response.Write("<td class='xl68' > Adjusted Hours </td>");

                break;
            case "Total_ExtraHoursInMins":
                Response.Write("<td class='xl68' > Total Extra hours </td>");

                break;

            case "Total Late Hours":
                Response.Write("<td class='xl68' > Total Late IN Hrs </td>");

                break;
            case "Total Early Exit Hours":
                Response.Write("<td class='xl68' > Total Late OUT </td>");

                break;
            case "Total_BufferHoursInMins":
                Response.Write("<td class='xl68' >  Buffer Balance </td>");

                break;

            default:
                Response.Write("<td class='xl68' >" + dc.ColumnName + "</td>");

                break;
        }

        return increment;

    }

}
