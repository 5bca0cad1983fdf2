/*
 * Runs a web page that records manual In and Out punches for one employee or for a group of
 * employees. Page_Load reads the session settings (language, date and time formats, user id) and,
 * on the first request, fills the entrance, terminal, punch-type and route lists; the query value
 * fl=1 puts the page into group mode. btn_Add_Click runs its field checks in a fixed order. It
 * then hands off to AddManualEntryDetails for one employee or AddManualEntryDetails_GroupEntry for
 * the group grid. Both paths get a status from GetManualTimeEntryStatus and the approval settings,
 * insert through ManualEntryEventData, and clear the per-user temporary employee list. The single
 * path also e-mails the approvers through SendMail.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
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
using System.Text;
using System.Net.Mail;
using System.IO;


/// <summary>
/// A new page object is built for each request, so fields such as gstrEmployeeIds, blnCheckEmail or
/// dtmIn start fresh on every postback. Only Session and ViewState carry values from one request to
/// the next.
/// </summary>
public class Transactions_TA_UI_Transactions_ManualTimeEntryAdd : Base.BasePage
{

    #region Controls

    protected Label lbl_Header;
    protected SiteMapPath site;
    protected Label lblLoading;
    protected Panel pnlLoading;
    protected Panel pnlProgress;
    protected HiddenField hdnProgress;
    protected AjaxControlToolkit.ModalPopupExtender popupProgress;
    protected UpdatePanel upLeave;
    protected Label lblSelectEmployee;
    protected HtmlGenericControl iframePopup;
    protected Label lblFilter;
    protected Label lbl_IndicatesMandatoryFields;
    protected Label lbl_Error;
    protected Label lbl_TypeOfManualEntry;
    protected RadioButton rbtSingle;
    protected RadioButton rbtGroup;
    protected GridView grv_EmployeesGroup;
    protected HtmlGenericControl GroupEmployeeGrid;
    protected Label lbl_GroupEntryType;
    protected RadioButton rbtBusLate;
    protected RadioButton rbtOnDuty;
    protected Label lblGroupEntryEmployees;
    protected Button btnGroupEmployees;
    protected Label lbl_EmployeeId;
    protected TextBox txt_EmployeeId;
    protected LinkButton btn_Search;
    protected HiddenField hfEmployeeCode;
    protected Label lbl_EmployeeName;
    protected TextBox txt_Name;
    protected Label lbl_Employees;
    protected Button btn_ViewEmployees;
    protected GridView grvEmployees;
    protected RadioButton rbExcludingWeeklyOff;
    protected RadioButton rbIncludingWeeklyOff;
    protected Label lbl_ManualTimeEntryDate;
    protected Label lbl_EntryDate;
    protected Label lbl_EntranceName;
    protected DropDownList ddlEntranceName;
    protected Label lbl_InDate;
    protected TextBox txt_InDate;
    protected CustomValidator CustomValidator1;
    protected Label lbl_InTime;
    protected TextBox txt_ShiftIn;
    protected Label lbl_InTerminal;
    protected DropDownList ddlInTerminals;
    /// <summary>
    /// Holds the In reader id that the insert methods turn into InReaderId. FillTerminals seeds it
    /// with the selected dropdown value, and an empty value is stored as reader 0.
    /// </summary>
    protected HtmlInputHidden hdn_InTerminal;
    protected Label lbl_InPunchType;
    protected DropDownList ddlInPunchTypes;
    /// <summary>
    /// Holds the chosen In punch type, which the insert methods store in place of the dropdown
    /// value. When an In date and time are given, btn_Add_Click treats an empty value or "-Select-"
    /// as nothing chosen. Every failed check clears this field.
    /// </summary>
    protected HtmlInputHidden hdn_InPunchType;
    protected Label lbl_OutDate;
    protected TextBox txt_OutDate;
    protected CustomValidator CustomValidator3;
    protected Label lbl_OutTime;
    protected TextBox txt_ShiftOut;
    protected Label lbl_OutTerminal;
    protected DropDownList ddlOutTerminals;
    protected HtmlInputHidden hdn_OutTerminal;
    protected Label lbl_OutPunchType;
    /// <summary>
    /// Hidden1 and Hidden2 receive the session date and time formats on every load, and hiddenTime
    /// receives "HH:mm" or "LT". This hands the active formats to the browser.
    /// </summary>
    protected HiddenField Hidden1;
    protected HiddenField Hidden2;
    protected HiddenField hiddenTime;
    protected DropDownList ddlOutPunchTypes;
    protected HtmlInputHidden hdn_OutPunchType;
    protected Label lbl_Reason;
    protected DropDownList ddl_Reason;
    protected TextBox txt_Reason;
    protected Label lbl_RouteName;
    protected DropDownList ddlRouteName;
    protected Button btn_View;
    protected LinkButton btn_Add;
    protected LinkButton btn_Cancel;
    protected ValidationSummary ValidationSummary1;
    protected Label lblname;

    #endregion

    #region Variable Declaration

    #region SystemDefined

    /// <summary>
    /// Used only to send the finished MailMessage in SendMail. Date conversion, license checks and
    /// year settings go through objCommon, a second instance of the same class.
    /// </summary>
    cls_Common objClassCommon = new cls_Common();

    /// <summary>
    /// Filled in AddManualEntryDetails right after the insert, from the employee's auto id. Only
    /// their first row's EmailId is read when choosing the mail recipients.
    /// </summary>
    DataSet dsEmailIdOfSanctionAuthority = new DataSet();
    DataSet dsEmailIdOfReportingTo = new DataSet();
    PermissionEventData objPermissionEventData = new PermissionEventData();
    LeaveApplicationEventData objLeaveApplicationEventData = new LeaveApplicationEventData();

    ResourceManager rm;
    CultureInfo objCultureInfo;
    CultureInfo ci;
    Cls_CheckUser objCheckUser = new Cls_CheckUser();
    DataSet ds_Checkuser = new DataSet();

    EmployeeEventData objEmployeeEventData = new EmployeeEventData();
    ManualEntryEventData objManualEntry = new ManualEntryEventData();
    /// <summary>
    /// A separate instance used only to read back the row that was just inserted. That row supplies
    /// its id, the employee's e-mail, name and ParentID.
    /// </summary>
    ManualEntryEventData objManualEntryGetBack = new ManualEntryEventData();
    PunchTypesEventdata objPunchTypes = new PunchTypesEventdata();
    EntranceEventData objEntrance = new EntranceEventData();
    ShiftEvenData objShift = new ShiftEvenData();
    DiscrepancyEventData objDis = new DiscrepancyEventData();
    LeaveApplicationEventData objLeave = new LeaveApplicationEventData();

    #endregion

    #region UserDefined

    /// <summary>
    /// Holds the result of CheckManualEntry. Zero lets the single-employee save go ahead, and any
    /// other value is reported as an entry that already exists.
    /// </summary>
    private int count;
    private int gintUserId;

    private int gintInsertCount;

    /// <summary>
    /// Set to 1 when CheckPageExistsInLicense reports the manual-entry page as licensed. Any other
    /// value makes every new entry "Approved" at once, without reading approval settings.
    /// </summary>
    private int manualEntryExists = 0;
    /// <summary>
    /// Set to 1 when the approval-settings page is licensed. Only then is the company's ManualEntry
    /// approval flag read.
    /// </summary>
    private int approvalSettingsPageExists=0;

    string gstrDateFormat;
    /// <summary>
    /// The session time format, which Page_Load turns into exactly "HH:mm" or "hh:mm tt".
    /// AddManualEntryDetails uses it to pick the time layout shown in the mail.
    /// </summary>
    string TimeFormat = string.Empty;

    /// <summary>
    /// Comma-joined codes of employees whose row was skipped because a joining-date or shift check
    /// failed while CheckManualEntry found no clash. The first code is stored alone and later ones
    /// after a comma, e.g. "E1" and then "E1,E7".
    /// </summary>
    private string gstrEmployeeIds = string.Empty;

    private string strApplicationDate;
    private string strTypeOfLeave;

    private string strFromDate;
    private string strToDate;
    private string strSessionFrom;
    private string strSessionTo;

    private string strReason;
    private string strEmailIdReportingTo;
    private string strEmailIdSanctioningAuthority;
    private string strEmployeeName;
    private string strEmployeeCodeId;

    private string strEmpFirstName;
    private string strEmpLastName;

    private string gstrUserGroupName = string.Empty;

    private string strFromDateTime;
    private string strToDateTime;

    private string strlevelName;
    private string strDateofJoining;
    private string onDuty = string.Empty;

    /// <summary>
    /// These collect codes for employees failing the joining-date or shift check, each code
    /// prefixed with a space. They are filled only when AddManualEntryDetails runs with Type " ". A
    /// Type "S" call stops with an alert instead.
    /// </summary>
    private string gstrDOJValidation = string.Empty;
    private string gstrPermissionValidation = string.Empty;
    private string gstrShiftValidation = string.Empty;

    private DataSet ds = new DataSet();

    /// <summary>
    /// Holds the result of GetCommaSeparatedValues over the employees returned by the group checks,
    /// and is filled only inside the two group save methods.
    /// </summary>
    private string strEmployeeIds = string.Empty;
    ShiftAllocationEvendata objShiftAllocation = new ShiftAllocationEvendata();
    EmployeeEventData objEmployee = new EmployeeEventData();
    /// <summary>
    /// Combined date-and-time strings and their parsed values, built in btn_Add_Click. The later
    /// span check reads dtmIn and dtmOut, so both blocks that set them must run earlier in the same
    /// request.
    /// </summary>
    private string strIn = string.Empty;
    private string strOut = string.Empty;
    private DateTime dtmIn = new DateTime();
    private DateTime dtmOut = new DateTime();

    /// <summary>
    /// Starts as true, and SendMail sets it. It becomes true once a mail is handed to
    /// objClassCommon.SendMail, and false when there is no template, no approver address or an
    /// exception. The success alert in AddManualEntryDetails picks its text from this flag.
    /// </summary>
    private bool blnCheckEmail = true;

    cls_Master_Transportation objRoute = new cls_Master_Transportation();
    ShiftExchangeEventData objShiftExchange = new ShiftExchangeEventData();

    cls_Common objCommon = new cls_Common();

    /// <summary>
    /// Set by GetEmployeeName from Session["EmpAutoId"] and used there to load the logged-in
    /// employee's details.
    /// </summary>
    private int intEmployeeId;

    #endregion

    #endregion
    #region Properties
    /// <summary>
    /// Casts the context's ApplicationInstance to the generated global_asax class for typed access.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    /// <summary>
    /// Get the Typed Profile object
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    #endregion

    #region Events

    #region Page Load

    /// <summary>
    /// Runs on every request, after base.Page_Load. The first request only does the rights check,
    /// loads the labels and fills the lists. Every request re-applies the Single/Group radio rules
    /// and the employee-field lock for users who are not administrators.
    /// </summary>
    protected override void Page_Load(object sender, EventArgs e)
    {

        base.Page_Load(sender, e);

        //Retrieve Active language For Resource

        string strPath = Convert.ToString(Session["Session_ActiveLanguage"]);

        // rm must be set before LoadStrings runs or any alert text is built. The session value
        // names the resource base that every string on this page comes from.
        rm = new ResourceManager(strPath, Assembly.Load("App_GlobalResources"));
        ci = Thread.CurrentThread.CurrentCulture;

        site.SiteMapProvider = Convert.ToString(Session["SiteMapProvider"]);

        //Retrieve The DateFormat

        Hidden1.Value = Convert.ToString(Session["IDateFormat"]);


        //Retrieve the TimeFormat
        Hidden2.Value = Convert.ToString(Session["ITimeFormat"]);
        hiddenTime.Value = "HH:mm";

        TimeFormat = Convert.ToString(Session["ITimeFormat"]);

        // Any session time format other than exactly "HH:mm" is treated as 12-hour. TimeFormat
        // becomes "hh:mm tt", hiddenTime gets "LT" and the labels use the "...1" resource keys. An
        // empty or missing session value also lands in this 12-hour branch.
        if (TimeFormat == "HH:mm")
        {
            hiddenTime.Value = "HH:mm";

            lbl_InTime.Text = rm.GetString("ManualEntry_InTime", ci);
            lbl_OutTime.Text = rm.GetString("ManualEntry_OutTime", ci);
        }
        else
        {
            hiddenTime.Value = "LT";
            TimeFormat = "hh:mm tt";

            lbl_InTime.Text = rm.GetString("ManualEntry_InTime1", ci);
            lbl_OutTime.Text = rm.GetString("ManualEntry_OutTime1", ci);

        }

        //get the user id
        gintUserId = Int32.Parse(Convert.ToString(Session["EmpAutoID"]));

        gstrUserGroupName = Convert.ToString(Session["UserGroupName"]);

        int mintFlag;

        // A missing fl value gives 0, which means single mode, because Convert.ToInt32 returns 0
        // for a null string. A non-numeric value throws.
        mintFlag = Convert.ToInt32(Request.QueryString["fl"]);


        // The displayed entry timestamp is rebuilt on every request from the session date format
        // plus " HH:mm:ss tt". The save methods later turn this label text back into the stored
        // entry date through DateConvertion.
        lbl_EntryDate.Text = DateTime.Now.ToString(Convert.ToString(Session["MDateFormat"]) + " HH:mm:ss tt");

        // Both license results are read on every request, because the save methods run on
        // postbacks and decide the status from them.
        manualEntryExists = objCommon.CheckPageExistsInLicense(98);
        approvalSettingsPageExists = objCommon.CheckPageExistsInLicense(228);

        if (!IsPostBack)
        {

            // UserRights runs first, so a user without add rights is redirected before any list is
            // loaded.
            UserRights();

            // Runs before FillEntranceDropDown and GetRouteDetails bind data, so the Items[0]
            // entries it relabels are the items present before binding.
            LoadStrings(ci);

            string strScriptText;

            strScriptText = "";

            strScriptText += "<script language='javascript'>";

            // The localized alert texts go in by position to the client functions MaxLengthh,
            // SetAlertCheckDate and SetAlertMessages. The order of the arguments must match the
            // order of the parameters those functions expect.
            strScriptText = strScriptText + "MaxLengthh('" + rm.GetString("Alert_MaximumLengthis", ci) + "','" + rm.GetString("Select", ci) + "');";

            strScriptText = strScriptText + "SetAlertCheckDate('" + rm.GetString("Alert_Validmonthdatefourdigit", ci) + "','" + rm.GetString("Alert_Validdatemonthfourdigit", ci) + "','" + rm.GetString("Alert_Invalidyearentry", ci) + "','" + rm.GetString("Alert_Invalidmonthentry", ci) + "','" + rm.GetString("Alert_Invaliddateentry", ci) + "','" + rm.GetString("Alert_IncorrectdateformatDDMONYYYY", ci) + "','" + rm.GetString("Alert_Entertime", ci) + "','" + rm.GetString("Alert_Invalidvalueforhours", ci) + "','" + rm.GetString("Alert_Invalidvalueforminites", ci) + "','" + rm.GetString("Alert_Invalidtimeformat1", ci) + "','" + rm.GetString("Alert_PleaseentervalidDateandTime", ci) + "','" + rm.GetString("Alert_ValiddatemonthMMDDYYHHMM", ci) + "','" + rm.GetString("Alert_ValiddatemonthMMDDYYHHMMTT", ci) + "','" + rm.GetString("Alert_PleaseentervalidDateandTime", ci) + "','" + rm.GetString("Alert_Invalidvalueforhours", ci) + "','" + rm.GetString("Alert_Invalidvalueforminites", ci) + "');";

            strScriptText = strScriptText + "SetAlertMessages('" + rm.GetString("Alert_InValidTime", ci) + "','" + rm.GetString("Alert_InValidTimeFormat", ci) + "','" + rm.GetString("Alert_InvalidTimeMoreThan24", ci) + "','" + rm.GetString("Alert_InvalidTimeMoreThan59", ci) + "','" + rm.GetString("Alert_SelectInTerminal", ci) + "','" + rm.GetString("Alert_SelectPunchType", ci) + "','" + rm.GetString("Alert_FillInDate", ci) + "','" + rm.GetString("Alert_FillInTime", ci) + "','" + rm.GetString("Alert_SelectOutTerminal", ci) + "','" + rm.GetString("Alert_RouteName", ci) + "','" + rm.GetString("Alert_InTimeCorrectFormat", ci) + "','" + rm.GetString("Alert_InTimeCorrectFormat", ci) + "','" + rm.GetString("Alert_Are_you_sure_to_Save", ci) + "','" + rm.GetString("Alert_OutDate", ci) + "','" + rm.GetString("Alert_OutTime", ci) + "','" + rm.GetString("Alert_SelectInDate", ci) + "','" + rm.GetString("Alert_SelecttheRouteName", ci) + "','" + rm.GetString("Alert_Norecordsfound", ci) + "','" + rm.GetString("Alert_Errorinretrivingdetails", ci) + "','" + rm.GetString("Alert_SelectEntranceID", ci) + "','" + rm.GetString("Alert_SelectOutPunchType", ci) + "','" + rm.GetString("Alert_EntertheEmployeeID", ci) + "','" + rm.GetString("Validator_ManualTimeEntry_EntranceName", ci) + "','" + rm.GetString("Validator_ManualTimeEntry_Reason", ci) + "');";

            strScriptText += "</script>";

            // Page.RegisterStartupScript ignores a second script under the same key. Later "Show"
            // registrations in this request are therefore dropped, and only the first one reaches
            // the browser.
            Page.RegisterStartupScript("SetAlertMessages", strScriptText);

            objCommon.menu("ManualTransaction", "26");

            // FillEntranceDropDown also selects the first entrance, which cascades into its In and
            // Out terminals and their punch types.
            FillEntranceDropDown();

            GetRouteDetails();

            if (mintFlag == 1)
            {
                rbtGroup.Checked = true;
                rbtOnDuty.Checked = true;
                Page.RegisterStartupScript("Show", "<script> showGroupEntry()</script>");

                // A set CheckRecordsAddInPopUP flag means the request follows the employee popup.
                // In that case the temporary employee list is kept and only the flag is cleared.
                // Otherwise the per-user temporary list left from an earlier visit is deleted
                // together with its session copy.
                if (Session["CheckRecordsAddInPopUP"] != null)
                {
                    Session["CheckRecordsAddInPopUP"] = null;
                }
                else
                {
                    objShiftAllocation.DeleteEmpShiftDetails(gintUserId);
                    Session["EmpDetails"] = null;
                }

                // fillEmployee binds the temporary list to grvEmployees, and GroupManualEmployees
                // binds Session["GroupEmployees"] to the group grid.
                fillEmployee();
                GroupManualEmployees();
            }
            else
            {

                // Single mode starts from an empty temporary list and puts the cursor in the
                // employee ID box.
                rbtSingle.Checked = true;
                Page.RegisterStartupScript("Show", "<script> showGroupEntry()</script>");
                objShiftAllocation.DeleteEmpShiftDetails(gintUserId);
                Session["EmpDetails"] = null;

                txt_EmployeeId.Focus();
            }
        }
        // Runs on every request. For whichever radio combination was posted, the other radios are
        // unchecked so that only one mode stays selected, and showGroupEntry() redraws the client
        // panels.
        if (mintFlag == 1)
        {

            if (rbtGroup.Checked && rbtOnDuty.Checked)
            {
                rbtBusLate.Checked = false;
                rbtSingle.Checked = false;
                Page.RegisterStartupScript("Show", "<script> showGroupEntry();</script>");
            }
            if (rbtGroup.Checked && rbtBusLate.Checked)
            {
                rbtOnDuty.Checked = false;
                rbtSingle.Checked = false;
                Page.RegisterStartupScript("Show", "<script> showGroupEntry()</script>");
            }
            if (rbtSingle.Checked)
            {
                rbtGroup.Checked = false;
                rbtOnDuty.Checked = false;
                rbtBusLate.Checked = false;
                Page.RegisterStartupScript("Show", "<script> showGroupEntry()</script>");
                txt_EmployeeId.Focus();
            }
        }
        else
        {
            // Outside group mode a posted Single choice clears the group radios. A posted Group
            // plus Bus Late choice clears Single and On Duty.
            if (rbtSingle.Checked)
            {
                rbtGroup.Checked = false;
                rbtOnDuty.Checked = false;
                rbtBusLate.Checked = false;
                Page.RegisterStartupScript("Show", "<script> showGroupEntry()</script>");
                txt_EmployeeId.Focus();
            }
            if (mintFlag == 1)
            {
                if (rbtGroup.Checked && rbtOnDuty.Checked)
                {
                    rbtSingle.Checked = false;
                    rbtBusLate.Checked = false;
                    Page.RegisterStartupScript("Show", "<script> showGroupEntry()</script>");

                    if (Session["CheckRecordsAddInPopUP"] != null)
                    {
                        Session["CheckRecordsAddInPopUP"] = null;
                    }

                    fillEmployee();
                }
                if (rbtGroup.Checked && rbtBusLate.Checked)
                {
                    rbtSingle.Checked = false;
                    rbtOnDuty.Checked = false;
                    Page.RegisterStartupScript("Show", "<script> showGroupEntry()</script>");
                }

            }
            else
            {
                if (rbtGroup.Checked && rbtBusLate.Checked)
                {
                    rbtSingle.Checked = false;
                    rbtOnDuty.Checked = false;
                    Page.RegisterStartupScript("Show", "<script> showGroupEntry()</script>");
                }
            }
        }

        // In an "Express" session the Group option is hidden, so only single entries can be made.
        if (Convert.ToString(Session["Demo"]) == "Express")
        {
            rbtGroup.Visible = false;
        }

        // Users whose group is neither "SuperAdmin" nor "HRManger" can only enter their own time:
        // the search is hidden and the ID box is disabled. GetEmployeeName runs on every request,
        // before any button event, so it overwrites the box with the session's own employee code
        // before btn_Add_Click reads it.
        if (Convert.ToString(Session["UserGroupName"]) != "SuperAdmin" && Convert.ToString(Session["UserGroupName"]) != "HRManger")
        {
            btn_Search.Visible = false;
            txt_EmployeeId.Visible = true;

            txt_EmployeeId.Enabled = false;
            hfEmployeeCode.Value = Convert.ToString(Session["EmpAutoId"]);
            GetEmployeeName();
        }
        else
        {
            btn_Search.Visible = true;
            txt_EmployeeId.Visible = true;
        }

        // Asks the page script to fill in the employee name for the ID shown in the box.
        Page.RegisterStartupScript("EmployeeName", "<script> EmpName('ManualTimeEntry')</script>");
    }

    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// Binds the group grid to the DataSet kept in Session["GroupEmployees"], or to nothing when
    /// that value is absent. When Session["GroupEntryDate"] is present, it sets both In and Out
    /// dates to that day in the session format and locks the In date. It is also called after a
    /// page change and after a row deletion.
    /// </summary>
    public void GroupManualEmployees()
    {
        DataSet ds = new DataSet();

        if (Session["GroupEmployees"] != null)
        {

            ds = (DataSet)Session["GroupEmployees"];

            grv_EmployeesGroup.DataSource = ds;
            grv_EmployeesGroup.DataBind();

        }
        else
        {
            grv_EmployeesGroup.DataSource = null;
            grv_EmployeesGroup.DataBind();
        }
        if (Session["GroupEntryDate"] != null)
        {
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);

            string strDate = Convert.ToDateTime(Session["GroupEntryDate"]).ToString(gstrDateFormat);

            txt_InDate.Text = strDate;
            txt_InDate.Enabled = false;
            txt_OutDate.Text = strDate;
        }

    }

    /// <summary>
    /// Rebinds grvEmployees with the per-user temporary list from SelectEmployeeDetails. An empty
    /// table still binds, so the grid shows no rows. A non-null result must contain at least one
    /// table.
    /// </summary>
    private void fillEmployee()
    {
        ds = objShiftAllocation.SelectEmployeeDetails(gintUserId);

        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            grvEmployees.DataSource = ds;
            grvEmployees.DataBind();
        }
        else
        {
            grvEmployees.DataSource = ds;
            grvEmployees.DataBind();
        }

    }

    /// <summary>
    /// Binds the route dropdown from SelectTransportationRouteDetails, called with an empty route
    /// id. When no rows come back, the dropdown keeps its existing items. Every item then gets a
    /// title attribute equal to its text, so long route names appear as a tooltip.
    /// </summary>
    private void GetRouteDetails()
    {
        DataSet dsRoute = new DataSet();
        string strRouteId = string.Empty;

        dsRoute = objRoute.SelectTransportationRouteDetails(strRouteId);

        if (dsRoute != null)
        {
            if (dsRoute.Tables[0].Rows.Count > 0)
            {
                ddlRouteName.DataSource = dsRoute;
                ddlRouteName.DataTextField = "Route_Name";
                ddlRouteName.DataValueField = "Id";
                ddlRouteName.DataBind();
            }

            dsRoute.Dispose();

            // For AutoTool tip the dropdown item
            foreach (ListItem item in ddlRouteName.Items)
            {
                item.Attributes.Add("title", item.Text);
            }

        }
    }

    /// <summary>
    /// Binds the entrances and preselects the first returned row, then loads that entrance's
    /// terminals. When no entrance comes back, the terminal and punch-type lists stay as they were.
    /// </summary>
    public void FillEntranceDropDown()
    {
        DataSet dsEntrance = new DataSet();
        dsEntrance = objEntrance.SelectEntranceDetailsForManualTimeEntry();

        string strEntranceId = string.Empty;

        if (dsEntrance.Tables[0].Rows.Count > 0)
        {
            strEntranceId = dsEntrance.Tables[0].Rows[0]["Entrance_Id"].ToString();

            ddlEntranceName.DataSource = dsEntrance;
            ddlEntranceName.DataTextField = "Entrance_Name";
            ddlEntranceName.DataValueField = "Entrance_Id";
            ddlEntranceName.DataBind();

            ddlEntranceName.SelectedValue = strEntranceId;
            FillTerminals(strEntranceId);
        }

        dsEntrance.Dispose();
    }

    /// <summary>
    /// For one entrance, binds the In readers and then the Out readers. Each side loads the first
    /// reader's punch types and seeds its hidden field from the dropdown's selected item, which is
    /// the first item right after binding.
    /// </summary>
    public void FillTerminals(string strEntranceId)
    {
        DataSet dsEntranceInDetails = new DataSet();

        // strEntranceId must be numeric, because Convert.ToInt32 throws on any other text. The
        // "In" and "Out" arguments pick the reader direction.
        dsEntranceInDetails = objEntrance.SelectEntranceINOUTDetailsByIDview(System.Convert.ToInt32(strEntranceId), "In");

        dsEntranceInDetails.Tables[0].TableName = "InTerminals";

        string strInTerminalid = string.Empty;

        if (dsEntranceInDetails.Tables["InTerminals"].Rows.Count > 0)
        {
            strInTerminalid = System.Convert.ToString(dsEntranceInDetails.Tables["InTerminals"].Rows[0]["Reader_Id"]);
            ddlInTerminals.DataSource = dsEntranceInDetails;
            ddlInTerminals.DataTextField = "Terminal_Name";
            ddlInTerminals.DataValueField = "Reader_Id";
            ddlInTerminals.DataBind();

            FillInPunchTypes(strInTerminalid);
        }

        //Set the Default Value in Hidden Field
        hdn_InTerminal.Value = ddlInTerminals.SelectedItem.Value;

        dsEntranceInDetails.Dispose();

        // The Out side repeats the In steps and renames the table "OutTerminals". Its first
        // Reader_Id drives FillOutPunchTypes.
        DataSet dsEntranceOutDetails = new DataSet();

        dsEntranceOutDetails = objEntrance.SelectEntranceINOUTDetailsByIDview(System.Convert.ToInt32(strEntranceId), "Out");
        dsEntranceOutDetails.Tables[0].TableName = "OutTerminals";

        string strOutTerminalid = string.Empty;

        if (dsEntranceOutDetails.Tables[0].Rows.Count > 0)
        {
            strOutTerminalid = System.Convert.ToString(dsEntranceOutDetails.Tables["OutTerminals"].Rows[0]["Reader_Id"]);
            ddlOutTerminals.DataSource = dsEntranceOutDetails;
            ddlOutTerminals.DataTextField = "Terminal_Name";
            ddlOutTerminals.DataValueField = "Reader_Id";
            ddlOutTerminals.DataBind();

            FillOutPunchTypes(strOutTerminalid);
        }

        //Set the Default Value in Hidden Field
        hdn_OutTerminal.Value = ddlOutTerminals.SelectedItem.Value;

        dsEntranceOutDetails.Dispose();
    }

    /// <summary>
    /// FillTerminals passes the first In reader's Reader_Id here. This binds the "I" punch types,
    /// showing PunchType with PunchType_Value as the value. An empty result leaves the previous
    /// items in place.
    /// </summary>
    public void FillInPunchTypes(string strEntranceId)
    {
        DataSet dsInPunchTypes = new DataSet();
        dsInPunchTypes = objPunchTypes.Select_PunchTypeDetailsByTerminalId(System.Convert.ToInt32(strEntranceId), "I");

        if (dsInPunchTypes.Tables.Count > 0)
        {
            if (dsInPunchTypes.Tables[0].Rows.Count > 0)
            {
                ddlInPunchTypes.DataSource = dsInPunchTypes;
                ddlInPunchTypes.DataTextField = "PunchType";
                ddlInPunchTypes.DataValueField = "PunchType_Value";
                ddlInPunchTypes.DataBind();
            }

            dsInPunchTypes.Dispose();
        }

    }

    /// <summary>
    /// The Out counterpart, using "O". It binds only when a table with rows comes back, and it
    /// disposes the DataSet in every case.
    /// </summary>
    public void FillOutPunchTypes(string strEntranceId)
    {
        DataSet dsOutPunchTypes = new DataSet();
        dsOutPunchTypes = objPunchTypes.Select_PunchTypeDetailsByTerminalId(System.Convert.ToInt32(strEntranceId), "O");

        if (dsOutPunchTypes.Tables.Count > 0 && dsOutPunchTypes.Tables[0].Rows.Count > 0)
        {
            ddlOutPunchTypes.DataSource = dsOutPunchTypes;
            ddlOutPunchTypes.DataTextField = "PunchType";
            ddlOutPunchTypes.DataValueField = "PunchType_Value";
            ddlOutPunchTypes.DataBind();
        }

        dsOutPunchTypes.Dispose();
    }

    /// <summary>
    /// To Add the ManualEntry Details
    /// </summary>
    public void AddManualEntryDetails(string EmployeeId, string Type, int EmployeeAutoId)
    {
        // Saves one employee's entry. It converts the dates, checks the joining date and shift
        // allocation, refuses duplicates through CheckManualEntry, works out the status, inserts
        // the row, reads it back and mails the approvers. Type "S" stops with an alert at the
        // first failure. Type " " records the code in gstrDOJValidation or gstrShiftValidation
        // instead. Type "GB" also reads a route id.
        int InReaderId = 0;
        int OutReaderId = 0;
        int RouteID = 0;
        int ShiftId = 0;

        string inInDateTime = string.Empty;
        string inOutDateTime = string.Empty;


        string status = string.Empty;
        string strInTime = string.Empty;
        string strValidStatus;

        string strEntryDate = string.Empty;

        // Changes to "Y" once an In date exists, so the shift lookup runs on the In day and the
        // Out day's lookup is skipped. With only an Out date, the shift is looked up for the Out
        // day.
        strValidStatus = "N";


        gstrDateFormat = Convert.ToString(Session["MDateFormat"]);

        // The converted strings are later parsed with DateTime.Parse and compared with
        // string.Empty. An empty date box therefore skips every check tied to that date.
        inInDateTime = objCommon.DateConvertion(gstrDateFormat, txt_InDate.Text);
        inOutDateTime = objCommon.DateConvertion(gstrDateFormat, txt_OutDate.Text);
        string strDateOfJoining1 = string.Empty;
        string DOJValidation = "Y";
        DataSet dsDOJ = new DataSet();
        // The joining-date lookup uses the text in txt_EmployeeId, not the EmployeeId argument.
        // When btn_Add_Click calls with Type "S", the two are the same value.
        dsDOJ = objEmployee.GetEmployeeDateOfJoining(txt_EmployeeId.Text, "", "", "S");
        if (dsDOJ.Tables[0].Rows.Count > 0)
        {
            if (dsDOJ.Tables[0].Rows[0]["DateOfJoining"] != DBNull.Value)
            {
                strDateOfJoining1 = Convert.ToString(dsDOJ.Tables[0].Rows[0]["DateOfJoining"]);
            }
        }

        // When no joining date is on file, both the joining-date and the shift checks are skipped,
        // and DOJValidation stays "Y".
        if (strDateOfJoining1 != string.Empty)
        {
            DateTime dateOfJoining;
            dateOfJoining = DateTime.Parse(strDateOfJoining1);
            if (inInDateTime != string.Empty)
            {
                strValidStatus = "Y";
                DateTime inDateValid = DateTime.Parse(inInDateTime);
                // A punch dated before joining is refused. For example, joining on the 10th of a
                // month with an In date on the 9th makes inDateValid less than dateOfJoining.
                if (inDateValid < dateOfJoining)
                {
                    DOJValidation = "N";
                    // For a single entry, an alert is shown and ManualTimeEntry() is queued for
                    // the browser. The punch-type and terminal choices are reset, and the method
                    // returns before any insert.
                    if (Type == "S")
                    {
                        ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_IndateGreaterThanEmpDOJ", ci) + "');", true);

                        string strScript;
                        strScript = "<script>ManualTimeEntry()</script>";
                        Page.RegisterStartupScript("a", strScript);

                        hdn_InPunchType.Value = "";
                        hdn_OutPunchType.Value = "";

                        ddlInPunchTypes.SelectedIndex = 0;
                        ddlOutPunchTypes.SelectedIndex = 0;
                        hdn_InTerminal.Value = "";
                        hdn_OutTerminal.Value = "";
                        txt_InDate.Focus();
                        return;
                    }
                    else if (Type == " ")
                    {
                        gstrDOJValidation = gstrDOJValidation + " " + EmployeeId;
                    }

                }
                // A ShiftId of 0 means no shift is allocated to the employee on the In day, which
                // blocks the entry.
                ShiftId = objShiftExchange.SelectShiftId(EmployeeId, inDateValid.Year.ToString(), inDateValid.Month.ToString(), inDateValid.Day.ToString());
                if (ShiftId == 0)
                {
                    DOJValidation = "N";
                    if (Type == "S")
                    {
                        ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_ManualTimeEntry", ci) + "');", true);

                        string strScript;
                        strScript = "<script>ManualTimeEntry()</script>";
                        Page.RegisterStartupScript("a", strScript);

                        hdn_InPunchType.Value = "";
                        hdn_OutPunchType.Value = "";

                        ddlInPunchTypes.SelectedIndex = 0;
                        ddlOutPunchTypes.SelectedIndex = 0;

                        txt_InDate.Focus();
                        return;
                    }
                    else if (Type == " ")
                    {
                        gstrShiftValidation = gstrShiftValidation + " " + EmployeeId;
                    }
                }
            }
            if (inOutDateTime != string.Empty)
            {
                DateTime outDateValid = DateTime.Parse(inOutDateTime);
                if (outDateValid < dateOfJoining)
                {
                    DOJValidation = "N";
                    if (Type == "S")
                    {
                        ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_OutdategreaterthanEmpDOJ", ci) + "');", true);

                        string strScript;
                        strScript = "<script>ManualTimeEntry()</script>";
                        Page.RegisterStartupScript("a", strScript);

                        hdn_InPunchType.Value = "";
                        hdn_OutPunchType.Value = "";

                        ddlInPunchTypes.SelectedIndex = 0;
                        ddlOutPunchTypes.SelectedIndex = 0;
                        hdn_InTerminal.Value = "";
                        hdn_OutTerminal.Value = "";
                        txt_OutDate.Focus();
                        return;
                    }
                    else if (Type == " ")
                    {
                        gstrDOJValidation = gstrDOJValidation + " " + EmployeeId;
                    }
                }
                // Only when there was no In date does the Out day decide the shift check. An entry
                // with both dates is checked on the In day alone.
                if (strValidStatus == "N")
                {
                    ShiftId = objShiftExchange.SelectShiftId(EmployeeId, outDateValid.Year.ToString(), outDateValid.Month.ToString(), outDateValid.Day.ToString());
                    if (ShiftId == 0)
                    {
                        DOJValidation = "N";
                        if (Type == "S")
                        {
                            ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_ManualTimeEntry", ci) + "');", true);

                            string strScript;
                            strScript = "<script>ManualTimeEntry()</script>";
                            Page.RegisterStartupScript("a", strScript);

                            hdn_InPunchType.Value = "";
                            hdn_OutPunchType.Value = "";

                            ddlInPunchTypes.SelectedIndex = 0;
                            ddlOutPunchTypes.SelectedIndex = 0;

                            txt_OutDate.Focus();
                            return;
                        }
                        else if (Type == " ")
                        {
                            gstrShiftValidation = gstrShiftValidation + " " + EmployeeId;
                        }

                    }
                }
            }
        }

        // Runs whatever the outcome of the checks above. A non-zero result takes the "already
        // added" branch even when a joining-date check also failed.
        count = objManualEntry.CheckManualEntry(EmployeeId, inInDateTime, txt_ShiftIn.Text, inOutDateTime, txt_ShiftOut.Text);

        if (count == 0)
        {
            // Only entries that passed every joining-date and shift check are inserted. The others
            // fall through to the code list in the else branch below.
            if (DOJValidation == "Y")
            {
                int intEntranceId = Int32.Parse(ddlEntranceName.SelectedValue);

                if (Type == "GB")
                {
                    // The route is read only for Type "GB", and the selected route value must be
                    // numeric.
                    RouteID = Int32.Parse(ddlRouteName.SelectedValue);
                }

                string strINPunchType = hdn_InPunchType.Value;
                string strOutPunchType = hdn_OutPunchType.Value;

                // An empty hidden field means no reader was chosen and is stored as reader 0.
                if (hdn_InTerminal.Value != "")
                {
                    InReaderId = Convert.ToInt32(hdn_InTerminal.Value);
                }
                else
                {
                    InReaderId = 0;
                }

                if (hdn_OutTerminal.Value != "")
                {
                    OutReaderId = Convert.ToInt32(hdn_OutTerminal.Value);
                }
                else
                {
                    OutReaderId = 0;
                }

                strEntryDate = objCommon.DateConvertion(gstrDateFormat, lbl_EntryDate.Text);

                // Gives the status before any override: "Pending" or "Forwarded", depending on the
                // employee's approvers.
                status = GetManualTimeEntryStatus(EmployeeId);

                // Times are rewritten in place to the 12-hour "hh:mm tt" layout before the insert,
                // whatever the display format, so the database always receives the same layout.
                // The In value keeps a trailing space.
                if (txt_ShiftIn.Text != string.Empty)
                {
                    txt_ShiftIn.Text = Convert.ToDateTime(txt_ShiftIn.Text).ToString("hh:mm tt ");
                }

                if (txt_ShiftOut.Text != string.Empty)
                {
                    txt_ShiftOut.Text = Convert.ToDateTime(txt_ShiftOut.Text).ToString("hh:mm tt");
                }

                // If the manual-entry page is not licensed, the entry is "Approved" at once. If
                // both pages are licensed and the company's ManualEntry approval flag is false, it
                // is also "Approved". An empty settings table stops the save with an alert. A null
                // or table-less result keeps the computed status.
                if (manualEntryExists == 1)
                {
                    if (approvalSettingsPageExists == 1)
                    {
                        // The approval settings are read for the company that GetCompanyId returns
                        // for this employee's auto id.
                        int intCompanyId = base.GetCompanyId(EmployeeAutoId);

                        DataSet ds = new DataSet();
                        ShiftEvenData objShift = new ShiftEvenData();
                        ds = objShift.SelectApprovalSettings(intCompanyId);
                        if (ds != null && ds.Tables.Count > 0)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                if (Convert.ToBoolean(ds.Tables[0].Rows[0]["ManualEntry"]) == false)
                                {
                                    status = "Approved";
                                }
                            }
                            else
                            {
                                ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_ApprovalSettings", ci) + "');", true);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    status = "Approved";
                }

                // The reason has its single quotes doubled before it is stored. The insert
                // timestamp is the server's current time as "MM/dd/yyyy HH:mm:ss". The
                // year-setting id comes from ViewState, which btn_Add_Click stores before calling
                // this method.
                objManualEntry.InsertManualEntry(EmployeeId, DateTime.Parse(strEntryDate), inInDateTime, txt_ShiftIn.Text, strINPunchType, inOutDateTime, txt_ShiftOut.Text, strOutPunchType, InReaderId, OutReaderId, txt_Reason.Text.Trim().Replace("'", "''"), RouteID, status, DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"), gintUserId, this.ViewState["YearSettings_Id"].ToString(), 0, 0);

                // Once the row is stored, the per-user temporary employee list and its session
                // copy are cleared.
                objShiftAllocation.DeleteEmpShiftDetails(gintUserId);
                Session["EmpDetails"] = null;

                DataSet dsManualEntryGetBack = new DataSet();

                // The approvers' addresses and the new row are fetched after the insert. The
                // read-back uses employee, entry date and the converted In and Out dates, so it
                // relies on the row just written.
                dsEmailIdOfReportingTo = objPermissionEventData.SelectMailIdOfReportingTo(EmployeeAutoId);
                dsEmailIdOfSanctionAuthority = objPermissionEventData.SelectMailIdOfSanctionAuthority(EmployeeAutoId);
                dsManualEntryGetBack = objManualEntryGetBack.SelectInsertedValueGetBack(EmployeeId, DateTime.Parse(strEntryDate), inInDateTime, inOutDateTime, "");

                // Reads the first returned row without a row-count check, so the read-back must
                // return the inserted entry.
                int manulTimeEntryApplicationId = Convert.ToInt32(dsManualEntryGetBack.Tables[0].Rows[0]["ManualTimeEntry_Id"]);
                string manulTimeEntryEmailID = Convert.ToString(dsManualEntryGetBack.Tables[0].Rows[0]["EmailId"]);
                string strEmployeeName = Convert.ToString(dsManualEntryGetBack.Tables[0].Rows[0]["Employeename"]);


                DateTime dtInDate;
                DateTime dtOutDate;
                string strOutTime = string.Empty;

                // The converted strings are parsed back with the layout this code expects for each
                // session format and shown again in that format, so the mail shows dates as the
                // user typed them. The layouts are "dd/MMM/yyyy" for dd-MMM-yyyy and "yyyy/MM/dd"
                // for the two numeric formats. Any other session format leaves the converted
                // strings unchanged.
                if (gstrDateFormat == "dd-MMM-yyyy")
                {
                    dtInDate = System.DateTime.ParseExact(strEntryDate, "dd/MMM/yyyy", CultureInfo.InvariantCulture);
                    strEntryDate = dtInDate.ToString(gstrDateFormat);

                    if (inInDateTime != string.Empty)
                    {
                        dtInDate = System.DateTime.ParseExact(inInDateTime, "dd/MMM/yyyy", CultureInfo.InvariantCulture);
                        inInDateTime = dtInDate.ToString(gstrDateFormat);
                    }
                    if (inOutDateTime != string.Empty)
                    {
                        dtOutDate = System.DateTime.ParseExact(inOutDateTime, "dd/MMM/yyyy", CultureInfo.InvariantCulture);
                        inOutDateTime = dtOutDate.ToString(gstrDateFormat);
                    }


                }
                if (gstrDateFormat == "dd/MM/yyyy")
                {

                    dtInDate = System.DateTime.ParseExact(strEntryDate, "yyyy/MM/dd", CultureInfo.InvariantCulture);
                    strEntryDate = dtInDate.ToString(gstrDateFormat);

                    if (inInDateTime != string.Empty)
                    {
                        dtInDate = System.DateTime.ParseExact(inInDateTime, "yyyy/MM/dd", CultureInfo.InvariantCulture);
                        inInDateTime = dtInDate.ToString(gstrDateFormat);

                    }
                    if (inOutDateTime != string.Empty)
                    {
                        dtOutDate = System.DateTime.ParseExact(inOutDateTime, "yyyy/MM/dd", CultureInfo.InvariantCulture);
                        inOutDateTime = dtOutDate.ToString(gstrDateFormat);

                    }
                }
                if (gstrDateFormat == "MM/dd/yyyy")
                {
                    dtInDate = System.DateTime.ParseExact(strEntryDate, "yyyy/MM/dd", CultureInfo.InvariantCulture);
                    strEntryDate = dtInDate.ToString(gstrDateFormat);

                    if (inInDateTime != string.Empty)
                    {
                        dtInDate = System.DateTime.ParseExact(inInDateTime, "yyyy/MM/dd", CultureInfo.InvariantCulture);
                        inInDateTime = dtInDate.ToString(gstrDateFormat);

                    }
                    if (inOutDateTime != string.Empty)
                    {
                        dtOutDate = System.DateTime.ParseExact(inOutDateTime, "yyyy/MM/dd", CultureInfo.InvariantCulture);
                        inOutDateTime = dtOutDate.ToString(gstrDateFormat);

                    }
                }

                // The time boxes already hold "hh:mm tt" at this point. They are parsed again and
                // shown as 24-hour when TimeFormat is "HH:mm", so "02:30 PM" becomes "14:30". An
                // empty box leaves strInTime or strOutTime empty, which SendMail shows as "-".
                if (TimeFormat == "HH:mm" && txt_ShiftIn.Text != "")
                {
                    DateTime dtInTime = Convert.ToDateTime(txt_ShiftIn.Text);

                    strInTime = dtInTime.ToString("HH:mm");
                }
                else if (TimeFormat == "hh:mm tt" && txt_ShiftIn.Text != "")
                {
                    DateTime dtInTime = Convert.ToDateTime(txt_ShiftIn.Text);

                    strInTime = dtInTime.ToString("hh:mm tt");
                }

                if (TimeFormat == "HH:mm" && txt_ShiftOut.Text != "")
                {
                    DateTime dtOutTime = Convert.ToDateTime(txt_ShiftOut.Text);

                    strOutTime = dtOutTime.ToString("HH:mm");
                }
                else if (TimeFormat == "hh:mm tt" && txt_ShiftOut.Text != "")
                {
                    strOutTime = Convert.ToDateTime(txt_ShiftOut.Text).ToString("hh:mm tt");
                }

                string strParentID = Convert.ToString(dsManualEntryGetBack.Tables[0].Rows[0]["ParentID"]);

                //Mail Sending Functionality

                strEmailIdSanctioningAuthority = string.Empty;
                // Both addresses start empty. Each is replaced only by a first-row EmailId that is
                // neither DBNull nor an empty string.
                strEmailIdReportingTo = string.Empty;

                if (dsEmailIdOfSanctionAuthority != null)
                    if (
                        dsEmailIdOfSanctionAuthority.Tables.Count > 0
                        &&
                        dsEmailIdOfSanctionAuthority.Tables[0].Rows.Count > 0
                        &&
                        dsEmailIdOfSanctionAuthority.Tables[0].Rows[0]["EmailId"] != DBNull.Value
                        &&
                        Convert.ToString(dsEmailIdOfSanctionAuthority.Tables[0].Rows[0]["EmailId"]) != ""
                        )
                    {
                        strEmailIdSanctioningAuthority = Convert.ToString(dsEmailIdOfSanctionAuthority.Tables[0].Rows[0]["EmailId"]);
                    }

                if (dsEmailIdOfReportingTo != null)
                    if (
                        dsEmailIdOfReportingTo.Tables.Count > 0
                        &&
                        dsEmailIdOfReportingTo.Tables[0].Rows.Count > 0
                        &&
                        dsEmailIdOfReportingTo.Tables[0].Rows[0]["EmailId"] != DBNull.Value
                        &&
                        Convert.ToString(dsEmailIdOfReportingTo.Tables[0].Rows[0]["EmailId"]) != ""
                        )
                    {
                        strEmailIdReportingTo = Convert.ToString(dsEmailIdOfReportingTo.Tables[0].Rows[0]["EmailId"]);

                        int intIsReqEmail = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings.Get("isRequiredEmail"));
                    }

                // The mail shows the selected dropdown values for the punch types, not the hidden
                // fields, and the status after any override. SendMail sets blnCheckEmail, which
                // the success alert below reads.
                SendMail(manulTimeEntryApplicationId, manulTimeEntryEmailID, strEmailIdReportingTo, strEmailIdSanctioningAuthority, EmployeeId, strEmployeeName, strEntryDate, inInDateTime, strInTime, Convert.ToString(ddlInPunchTypes.SelectedValue), inOutDateTime, strOutTime, Convert.ToString(ddlOutPunchTypes.SelectedValue), txt_Reason.Text, status, strParentID);

                // Display a Message Only during Single Employee Manual Entry

            }
            else
            {
                // A skipped employee's code is appended to gstrEmployeeIds; the first code is
                // stored without a leading comma.
                if (gstrEmployeeIds == "")
                {
                    gstrEmployeeIds = EmployeeId;
                }
                else
                {
                    gstrEmployeeIds = gstrEmployeeIds + ',' + EmployeeId;
                }
            }

            // Only single entries get a closing alert. That alert then moves the browser back to
            // the manual time entry list.
            if (Type == "S")
            {
                string strScriptText;

                strScriptText = "";

                // When no mail went out, the plain success text is used. objCultureInfo is never
                // assigned in this class, so it is null here, and ResourceManager looks up the
                // text in the current UI culture.
                if (blnCheckEmail == false)
                {
                    strScriptText += "<script language='javascript'>";
                    strScriptText = strScriptText + "alert('" + rm.GetString("Msg_ManualTimeEntrySuccessfull", objCultureInfo) + "');";
                    // location.replace swaps the current history entry, so the browser's Back
                    // button does not return to this filled-in form.
                    strScriptText += "location.replace('TA_UI_Transactions_ManualTimeEntry.aspx');";
                    strScriptText += "</script>";
                }
                else
                {
                    strScriptText += "<script language='javascript'>";
                    strScriptText = strScriptText + "alert('" + rm.GetString("Msg_ManualTimeEntrySuccessfullwithMail", ci) + "');";
                    strScriptText += "location.replace('TA_UI_Transactions_ManualTimeEntry.aspx');";
                    strScriptText += "</script>";
                }

                // Passes false for addScriptTags, because the string already carries its own
                // script tags.
                ScriptManager.RegisterStartupScript(this, GetType(), "Alert", strScriptText, false);
            }
        }
        else
        {
            // A clash reported by CheckManualEntry is only announced for Type "S". Other types
            // return silently.
            if (Type == "S")
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_ManualEntryAddedAlready", ci) + "');", true);

                string strScript;
                strScript = "<script>ManualTimeEntry()</script>";
                Page.RegisterStartupScript("a", strScript);

                hdn_InPunchType.Value = "";
                hdn_OutPunchType.Value = "";

                ddlInPunchTypes.SelectedIndex = 0;
                ddlOutPunchTypes.SelectedIndex = 0;
            }
        }
    }

    /// <summary>
    /// Builds and sends the approval mail from the "ManualTimeEntryMail" template. Recipients
    /// depend on which approver addresses exist and on the status. The outcome is recorded in
    /// blnCheckEmail and never thrown back to the caller.
    /// </summary>
    private void SendMail(int intManulTimeEntryApplicationId, string strManulTimeEntryEmailID, string strEmailIdReportingTo, string strEmailIdSanctioningAuthority, string EmployeeId, string strEmployeeName, string strEntryDate, string strInDate, string strInTime, string InPunchType, string strOutDate, string strOutTime, string OutPunchType, string strEntryReason, string strManualTimeEntryStatus, string ParentID)
    {

        string strEmailIdFrom = string.Empty;
        MailMessage mmMessage = new MailMessage();


        try
        {
            //Retrieve the E-Mail Script

            DataTable dtScriptFormat;

            // Without a template row, no recipient is set and blnCheckEmail becomes false.
            dtScriptFormat = objLeaveApplicationEventData.GetEmailScripts("ManualTimeEntryMail");

            //Retrieve the Script from table
            if (dtScriptFormat.Rows.Count > 0)
            {
                string strScript;
                strScript = "";
                strScript = Convert.ToString(dtScriptFormat.Rows[0]["ScriptText"]);

                // The sender comes from the "FromId" app setting, and MailAddress needs it to be a
                // valid address.
                mmMessage.From = new MailAddress(System.Configuration.ConfigurationManager.AppSettings.Get("FromId"));

                strEmailIdFrom = Convert.ToString(System.Configuration.ConfigurationManager.AppSettings.Get("FromId"));

                // With both approvers: "Pending" goes To the reporting-to person with the sanction
                // authority and the employee in CC, and "Forwarded" goes To the reporting-to
                // person with the employee in CC. With only a reporting-to person, both statuses
                // go To them with the employee in CC. An "Approved" status adds no recipient in
                // these branches.
                if (strEmailIdReportingTo != "" && strEmailIdReportingTo != string.Empty)
                {
                    if (strEmailIdSanctioningAuthority != "" & strEmailIdSanctioningAuthority != string.Empty)
                    {
                        if (strManualTimeEntryStatus == "Pending")
                        {
                            mmMessage.To.Add(new MailAddress(strEmailIdReportingTo));
                            mmMessage.CC.Add(new MailAddress(strEmailIdSanctioningAuthority));

                            if (strManulTimeEntryEmailID != "" & strManulTimeEntryEmailID != string.Empty)
                            {
                                mmMessage.CC.Add(new MailAddress(strManulTimeEntryEmailID));
                            }

                        }
                        else if (strManualTimeEntryStatus == "Forwarded")
                        {
                            mmMessage.To.Add(new MailAddress(strEmailIdReportingTo));
                            if (strManulTimeEntryEmailID != "" & strManulTimeEntryEmailID != string.Empty)
                            {
                                mmMessage.CC.Add(new MailAddress(strManulTimeEntryEmailID));
                            }

                        }
                    }
                    else
                    {
                        if (strManualTimeEntryStatus == "Pending")
                        {
                            mmMessage.To.Add(new MailAddress(strEmailIdReportingTo));
                            if (strManulTimeEntryEmailID != "" & strManulTimeEntryEmailID != string.Empty)
                            {
                                mmMessage.CC.Add(new MailAddress(strManulTimeEntryEmailID));
                            }
                        }
                        else if (strManualTimeEntryStatus == "Forwarded")
                        {
                            mmMessage.To.Add(new MailAddress(strEmailIdReportingTo));
                            if (strManulTimeEntryEmailID != "" & strManulTimeEntryEmailID != string.Empty)
                            {
                                mmMessage.CC.Add(new MailAddress(strManulTimeEntryEmailID));
                            }
                        }
                    }
                }
                else
                {
                    // With only a sanction authority, both "Pending" and "Forwarded" go To that
                    // address. The employee is copied whatever the status, so an "Approved" entry
                    // gets only the employee in CC.
                    if (strEmailIdSanctioningAuthority != "" & strEmailIdSanctioningAuthority != string.Empty)
                    {
                        if (strManualTimeEntryStatus == "Pending")
                        {
                            mmMessage.To.Add(new MailAddress(strEmailIdSanctioningAuthority));
                        }
                        else if (strManualTimeEntryStatus == "Forwarded")
                        {
                            mmMessage.To.Add(new MailAddress(strEmailIdSanctioningAuthority));
                        }
                        if (strManulTimeEntryEmailID != "" & strManulTimeEntryEmailID != string.Empty)
                        {
                            mmMessage.CC.Add(new MailAddress(strManulTimeEntryEmailID));
                        }
                    }
                }

                string strHostServerURL;

                // The approval link base is chosen between a value kept in
                // Session["HostServerURL"] and the "ManualTimeEntryApprovallink" app setting.
                string strManualTimeEntryApprovalLink = System.Configuration.ConfigurationManager.AppSettings.Get("ManualTimeEntryApprovallink");
                //Retrieve the Host Server URL from Session Variable
                strHostServerURL = Convert.ToString(Session["HostServerURL"]);

                // When neither is set, the base is built from the current request's scheme, host,
                // port and path without its query string, and then kept in the session. When the
                // app setting is present, the session value is blanked so that the setting is used
                // below.
                if (strHostServerURL == string.Empty && strManualTimeEntryApprovalLink == string.Empty)
                {
                    string HostPath = Request.Url.AbsoluteUri;
                    Session["HostServerURL"] = HostPath;
                    UriBuilder u = new UriBuilder(Request.Url.Scheme, Request.Url.Host, Request.Url.Port, Request.Url.AbsolutePath);
                    strHostServerURL = Convert.ToString(u);
                    Session["HostServerURL"] = strHostServerURL;

                }
                else if (strManualTimeEntryApprovalLink != string.Empty)
                {
                    Session["HostServerURL"] = "";
                }

                // The mail is composed and sent only when at least one approver address exists;
                // otherwise blnCheckEmail is set to false.
                if (strEmailIdReportingTo != "" & strEmailIdReportingTo != string.Empty || strEmailIdSanctioningAuthority != "" & strEmailIdSanctioningAuthority != string.Empty)
                {
                    mmMessage.Subject = "Manual Time Entry Form - " + strEntryDate + " | " + EmployeeId + " - " + strEmployeeName + " | " + strManualTimeEntryStatus;

                    // Each <<...>> placeholder in the template is replaced one after another.
                    // Label placeholders get resource texts in the culture objCultureInfo, and
                    // value placeholders get the entry data.
                    mmMessage.Body = strScript.Replace("<<lblManulaTimeEntryApplicationform>>", rm.GetString("email_ManualTimeEntryApplicationForm", objCultureInfo));
                    mmMessage.Body = mmMessage.Body.Replace("<<lblapplicationdate>>", rm.GetString("email_ManualTimeEntryApplicationDate", objCultureInfo));

                    mmMessage.Body = mmMessage.Body.Replace("<<lblEntrydate>>", rm.GetString("email_ManualTimeEntryDate", objCultureInfo));
                    mmMessage.Body = mmMessage.Body.Replace("<<ltr_rtl>>", rm.GetString("Direction", objCultureInfo));

                    mmMessage.Body = mmMessage.Body.Replace("<<lblemployeeid>>", rm.GetString("email_EmployeeId", objCultureInfo));
                    mmMessage.Body = mmMessage.Body.Replace("<<employeeid>>", EmployeeId);

                    mmMessage.Body = mmMessage.Body.Replace("<<employeename>>", strEmployeeName);
                    mmMessage.Body = mmMessage.Body.Replace("<<lblemployeename>>", rm.GetString("email_EmployeeName", objCultureInfo));

                    mmMessage.Body = mmMessage.Body.Replace("<<applicationdate>>", strEntryDate);

                    // Empty dates and times are shown as "-", so an entry with only an Out punch
                    // reads "-" for the In date and In time.
                    mmMessage.Body = mmMessage.Body.Replace("<<Indate>>", strInDate == "" ? "-" : strInDate);
                    mmMessage.Body = mmMessage.Body.Replace("<<lblIndate>>", "IN Date");

                    mmMessage.Body = mmMessage.Body.Replace("<<InTime>>", strInTime == "" ? "-" : strInTime);
                    mmMessage.Body = mmMessage.Body.Replace("<<lblInTime>>", "IN Time");

                    // A punch type value of "0" is shown as "-" in the mail.
                    mmMessage.Body = mmMessage.Body.Replace("<<InPunchType>>", InPunchType == "0" ? "-" : InPunchType);
                    mmMessage.Body = mmMessage.Body.Replace("<<lblInPunchTypename>>", "IN PunchType");

                    mmMessage.Body = mmMessage.Body.Replace("<<Outdate>>", strOutDate == "" ? "-" : strOutDate);
                    mmMessage.Body = mmMessage.Body.Replace("<<lblOutdate>>", "Out Date");

                    mmMessage.Body = mmMessage.Body.Replace("<<OutTime>>", strOutTime == "" ? "-" : strOutTime);
                    mmMessage.Body = mmMessage.Body.Replace("<<lblOutTime>>", "Out Time");

                    mmMessage.Body = mmMessage.Body.Replace("<<OutPunchType>>", OutPunchType == "0" ? "-" : OutPunchType);
                    mmMessage.Body = mmMessage.Body.Replace("<<lblOutPunchTypename>>", "Out PunchType");

                    mmMessage.Body = mmMessage.Body.Replace("<<Status>>", strManualTimeEntryStatus);
                    mmMessage.Body = mmMessage.Body.Replace("<<lblStatus>>", "Status");

                    // Only the reason is HTML-encoded before it goes into the body; the other
                    // values are inserted as they are.
                    mmMessage.Body = mmMessage.Body.Replace("<<reason>>", HttpUtility.HtmlEncode(strEntryReason));
                    mmMessage.Body = mmMessage.Body.Replace("<<lblreason>>", rm.GetString("email_Reason", objCultureInfo));

                    // Builds the approval link as the chosen base plus a query string. It carries
                    // EmpId, FromDate (the In date), ToDate (the Out date), Status,
                    // ApprovalType=ManualTimeEntry and ParentID, with the other filters left empty
                    // or 0.
                    mmMessage.Body = mmMessage.Body.Replace("<<LinkData>>", (Convert.ToString(Session["HostServerURL"]) == string.Empty ? strManualTimeEntryApprovalLink : Convert.ToString(Session["HostServerURL"])) + "?EmpId=" + Convert.ToString(EmployeeId) + "&EmpName=&EmpCategory=0&EmpType=0&FromDate=" + strInDate + "&ToDate=" + strOutDate + "&Status=" + strManualTimeEntryStatus + "&SwipeCard=&ApprovalType=ManualTimeEntry&ParentID=" + ParentID);


                    objClassCommon.SendMail(mmMessage);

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
            // Any failure while building or sending, such as a badly formed address rejected by
            // MailAddress, only clears blnCheckEmail. The entry already saved stays stored.
            blnCheckEmail = false;
        }

    }

    /// <summary>
    /// To Add the ManualEntry Details
    /// </summary>
    public void AddManualEntryDetails_Group(DataTable dtEmpDetails, string Type)
    {
        // Group save driven by a type code: the route id is read only for Type "GB". The steps
        // match AddManualEntryDetails_GroupEntry: batch the checks, shrink the list through the
        // temporary table, set a status per row and insert everything in one call.
        int InReaderId = 0;
        int OutReaderId = 0;
        int RouteID = 0;

        if (Type == "GB")
        {
            RouteID = Int32.Parse(ddlRouteName.SelectedValue);
        }

        string inInDateTime = string.Empty;
        string inOutDateTime = string.Empty;
        string status = string.Empty;

        gstrDateFormat = Convert.ToString(Session["MDateFormat"]);

        inInDateTime = objCommon.DateConvertion(gstrDateFormat, txt_InDate.Text);
        inOutDateTime = objCommon.DateConvertion(gstrDateFormat, txt_OutDate.Text);

        // An empty date leaves its DateTime at DateTime.MinValue. That value is used only when the
        // matching string is non-empty.
        DateTime inDateValid = new DateTime();
        DateTime outDateValid = new DateTime();
        if (inInDateTime != string.Empty)
        {
            inDateValid = DateTime.Parse(inInDateTime);
        }
        if (inOutDateTime != string.Empty)
        {
            outDateValid = DateTime.Parse(inOutDateTime);
        }

        // The employee table is serialised to XML once, and the same text is sent to every batch
        // check and lookup below.
        System.IO.StringWriter sw = new System.IO.StringWriter();
        dtEmpDetails.WriteXml(sw);

        DataSet dsDateOfJoining = new DataSet();
        // Joining-date results for the In day and the Out day are combined: Merge adds the Out
        // results when the In lookup returned rows, and otherwise the Out result replaces it.
        if (inInDateTime != string.Empty)
        {
            dsDateOfJoining = objEmployee.GetEmployeeDateOfJoining("", sw.ToString(), inInDateTime, "G");
        }
        if (inOutDateTime != string.Empty)
        {
            if (dsDateOfJoining.Tables.Count > 0 && dsDateOfJoining.Tables[0].Rows.Count > 0)
            {
                dsDateOfJoining.Merge(objEmployee.GetEmployeeDateOfJoining("", sw.ToString(), inOutDateTime, "G"));
            }
            else
            {
                dsDateOfJoining = objEmployee.GetEmployeeDateOfJoining("", sw.ToString(), inOutDateTime, "G");
            }
        }


        // Shift lookups for both days are combined the same way as the joining-date results.
        DataSet dsEmpRoute = new DataSet();
        if (inInDateTime != string.Empty)
        {
            dsEmpRoute = objShiftExchange.SelectShiftId_Group(inDateValid.Year.ToString(), inDateValid.Month.ToString(), inDateValid.Day.ToString(), sw.ToString());
        }
        if (inOutDateTime != string.Empty)
        {
            if (dsEmpRoute.Tables.Count > 0 && dsEmpRoute.Tables[0].Rows.Count > 0)
            {
                dsEmpRoute.Merge(objShiftExchange.SelectShiftId_Group(outDateValid.Year.ToString(), outDateValid.Month.ToString(), outDateValid.Day.ToString(), sw.ToString()));
            }
            else
            {
                dsEmpRoute = objShiftExchange.SelectShiftId_Group(outDateValid.Year.ToString(), outDateValid.Month.ToString(), outDateValid.Day.ToString(), sw.ToString());
            }
        }

        // The permission-clash and existing-entry checks always run, each with the same dates,
        // times and employee XML.
        DataSet dsCheckPermission = new DataSet();
        dsCheckPermission = objManualEntry.CheckPermissionForManualEntry_Group(inInDateTime, txt_ShiftIn.Text, inOutDateTime, txt_ShiftOut.Text, sw.ToString());

        DataSet dsCheckExists = new DataSet();
        dsCheckExists = objManualEntry.CheckManualEntry_Group(inInDateTime, txt_ShiftIn.Text, inOutDateTime, txt_ShiftOut.Text, sw.ToString());

        // dt starts with only EmployeeAutoId. DataTable.Merge adds any other columns the merged
        // tables bring, so dt gathers the rows of all four checks. Each set's Tables[0] is read
        // directly, so every lookup that ran must have returned a table.
        DataTable dt = new DataTable();
        dt.TableName = "Table";
        dt.Columns.Add("EmployeeAutoId", typeof(long));

        if (dsDateOfJoining.Tables[0].Rows.Count > 0)
        {
            dt.Merge(dsDateOfJoining.Tables[0]);
        }
        if (dsEmpRoute.Tables[0].Rows.Count > 0)
        {
            dt.Merge(dsEmpRoute.Tables[0]);
        }
        if (dsCheckPermission.Tables[0].Rows.Count > 0)
        {
            dt.Merge(dsCheckPermission.Tables[0]);
        }
        if (dsCheckExists.Tables[0].Rows.Count > 0)
        {
            dt.Merge(dsCheckExists.Tables[0]);
        }

        DataSet ds = new DataSet();
        // When any check returned rows, they are serialised and sent to DeleteEmpFromTempTable,
        // whose result becomes the set to insert, and strEmployeeIds gets their comma-separated
        // form. When none did, a copy of the incoming employee table is used as it is.
        if (dt.Rows.Count > 0)
        {
            System.IO.StringWriter sw1 = new System.IO.StringWriter();
            dt.WriteXml(sw1);
            strEmployeeIds = objShiftAllocation.GetCommaSeparatedValues(sw1.ToString());
            ds = objShiftAllocation.DeleteEmpFromTempTable(sw1.ToString(), gintUserId);
        }
        else
        {
            ds.Tables.Add(dtEmpDetails.Copy());
        }

        int intEntranceId = Int32.Parse(ddlEntranceName.SelectedValue);

        string strINPunchType = hdn_InPunchType.Value;

        string strOutPunchType = hdn_OutPunchType.Value;

        if (hdn_InTerminal.Value != "")
        {
            InReaderId = Convert.ToInt32(hdn_InTerminal.Value);
        }
        else
        {
            InReaderId = 0;
        }

        if (hdn_OutTerminal.Value != "")
        {
            OutReaderId = Convert.ToInt32(hdn_OutTerminal.Value);
        }
        else
        {
            OutReaderId = 0;
        }

        string strEntryDate = objCommon.DateConvertion(gstrDateFormat, lbl_EntryDate.Text);

        // Times are normalised to "hh:mm tt" before the insert, the same layout the single save
        // stores.
        if (txt_ShiftIn.Text != string.Empty)
        {
            txt_ShiftIn.Text = Convert.ToDateTime(txt_ShiftIn.Text).ToString("hh:mm tt");
        }

        if (txt_ShiftOut.Text != string.Empty)
        {
            txt_ShiftOut.Text = Convert.ToDateTime(txt_ShiftOut.Text).ToString("hh:mm tt");
        }

        // Every remaining row receives a Status column. The approval settings are read once, for
        // the company of the first row's EmpId, and that company's flag is applied to every row.
        if (ds.Tables[0].Rows.Count > 0)
        {
            ds.Tables[0].Columns.Add("Status", typeof(System.String));
            int intCompanyId = base.GetCompanyId(Convert.ToInt32(ds.Tables[0].Rows[0]["EmpId"]));

            DataSet dsApprovalSettings = new DataSet();
            ShiftEvenData objShift = new ShiftEvenData();
            dsApprovalSettings = objShift.SelectApprovalSettings(intCompanyId);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The base status is computed per employee. The override rules then match the
                // single save: "Approved" when unlicensed or when ManualEntry is false, and an
                // alert plus an early return when the settings table is empty.
                status = GetManualTimeEntryStatus(dr["EmployeeId"].ToString());
                if (manualEntryExists == 1)
                {
                    if (approvalSettingsPageExists == 1)
                    {
                        if (dsApprovalSettings != null && dsApprovalSettings.Tables.Count > 0)
                        {
                            if (dsApprovalSettings.Tables[0].Rows.Count > 0)
                            {
                                if (Convert.ToBoolean(dsApprovalSettings.Tables[0].Rows[0]["ManualEntry"]) == false)
                                {
                                    status = "Approved";
                                }
                            }
                            else
                            {
                                ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_ApprovalSettings", ci) + "');", true);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    status = "Approved";
                }
                dr["Status"] = status;
            }
        }
        // All rows, each with its own Status, go to InsertManualEntry_Group as one XML document,
        // together with the shared dates, times, punch types, readers, reason and route.
        if (ds.Tables[0].Rows.Count > 0)
        {
            System.IO.StringWriter sw2 = new System.IO.StringWriter();
            ds.WriteXml(sw2);

            objManualEntry.InsertManualEntry_Group(DateTime.Parse(strEntryDate), inInDateTime, txt_ShiftIn.Text, strINPunchType, inOutDateTime, txt_ShiftOut.Text, strOutPunchType, InReaderId, OutReaderId, txt_Reason.Text.Trim().Replace("'", "''"), RouteID, DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"), gintUserId, this.ViewState["YearSettings_Id"].ToString(), sw2.ToString());
        }

        // Only the session copy of the employee list is cleared here.
        Session["EmpDetails"] = null;

    }

    /// <summary>
    /// Works out the starting approval status from the employee's reporting-to and leave sanction
    /// authority ids. A missing row, DBNull or an empty value counts as 0. The result is "Pending"
    /// only when both ids are set and differ; otherwise it is "Forwarded". For example, 12 and 15
    /// give "Pending", 12 and 12 give "Forwarded", and 0 and 15 give "Forwarded".
    /// </summary>
    public string GetManualTimeEntryStatus(string inEmployeeCodeId)
    {
        DataSet dsEmp = new DataSet();
        DataTable dt = new DataTable();

        string strEmployeeStatus = string.Empty;

        long reportingTo = 0;
        long sanctionAuthority = 0;


        dsEmp = objEmployee.GetReportingToSanctionAuthorityByCodeID(inEmployeeCodeId);

        dt = dsEmp.Tables[0];

        if (dt.Rows.Count > 0)
        {
            if (dt.Rows[0]["Reporting_To"] != System.DBNull.Value && dt.Rows[0]["Reporting_To"].ToString() != string.Empty)
            {
                reportingTo = long.Parse(dt.Rows[0]["Reporting_To"].ToString());
            }
            if (dt.Rows[0]["Leave_Sanc_Authority"] != System.DBNull.Value && dt.Rows[0]["Leave_Sanc_Authority"].ToString() != string.Empty)
            {
                sanctionAuthority = long.Parse(dt.Rows[0]["Leave_Sanc_Authority"].ToString());
            }
        }

        if (reportingTo != 0 && sanctionAuthority != 0 && reportingTo != sanctionAuthority)
        {
            strEmployeeStatus = "Pending";
        }
        else
        {
            strEmployeeStatus = "Forwarded";
        }

        return strEmployeeStatus;

    }

    /// <summary>
    /// Shows an alert and then goes to the manual time entry list. It uses the key "Alert", like
    /// every other alert here, and a second script with the same type and key in one request is
    /// ignored.
    /// </summary>
    private void DisplayMessage(string Message)
    {
        string strScript = "<script language='javascript' type='text/javascript'>";
        strScript = strScript + "alert('" + Message + "');location.replace('TA_UI_Transactions_ManualTimeEntry.aspx');";
        strScript += " </script>";
        ScriptManager.RegisterStartupScript(this, GetType(), "Alert", strScript, false);
    }

    /// <summary>
    /// Same alert without a redirect, so the user stays on the form.
    /// </summary>
    private void DisplayShiftTimingMessage(string Message)
    {
        string strScript = "<script language='javascript' type='text/javascript'>";
        strScript = strScript + "alert('" + Message + "');";
        strScript += " </script>";
        ScriptManager.RegisterStartupScript(this, GetType(), "Alert", strScript, false);
    }

    /// <summary>
    /// Server-side check on the In date, skipped entirely when On Duty is checked. An empty box is
    /// valid. A filled one is valid only when the current moment is later than the parsed date.
    /// </summary>
    public void CheckInDate(object s, ServerValidateEventArgs e)
    {
        if (rbtOnDuty.Checked == false)
        {
            string strInDate1 = "";
            if (txt_InDate.Text != "")
            {
                gstrDateFormat = Convert.ToString(Session["MDateFormat"]);

                strInDate1 = objCommon.DateConvertion(gstrDateFormat, txt_InDate.Text);

                DateTime dtCurrentDate = DateTime.Now;


                DateTime leaveInDate = DateTime.Parse(strInDate1);

                // If the converted text holds only a date, it parses to midnight. Today's date is
                // then valid because the current time is past midnight, while tomorrow's is
                // refused with an alert.
                int dtDateCompareResult = dtCurrentDate.CompareTo(leaveInDate);

                if (dtDateCompareResult > 0)
                {
                    e.IsValid = true;
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Validator_ManualTimeEntry_InDate", ci) + "');", true);
                    txt_InDate.Focus();
                    e.IsValid = false;
                }
            }
            else
            {

                e.IsValid = true;
            }
        }

    }

    /// <summary>
    /// Out-date counterpart of CheckInDate, with the same On Duty skip, the same empty-is-valid
    /// rule and the same comparison against the current moment.
    /// </summary>
    public void CheckOutDate(object s, ServerValidateEventArgs e)
    {
        if (rbtOnDuty.Checked == false)
        {
            string strOutDate1 = "";
            if (txt_OutDate.Text != "")
            {
                gstrDateFormat = Convert.ToString(Session["MDateFormat"]);

                strOutDate1 = objCommon.DateConvertion(gstrDateFormat, txt_OutDate.Text);

                DateTime dtCurrentDate = DateTime.Now;


                DateTime outDate = DateTime.Parse(strOutDate1);

                int dtDateCompareResult = dtCurrentDate.CompareTo(outDate);

                if (dtDateCompareResult > 0)
                {
                    e.IsValid = true;
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Validator_ManualTimeEntry_OutDate", ci) + "');", true);
                    txt_OutDate.Focus();
                    e.IsValid = false;
                }
            }
            else
            {

                e.IsValid = true;
            }
        }
    }

    /// <summary>
    /// Compares only the two time boxes, and only when both are filled; otherwise e.IsValid is left
    /// unchanged.
    /// </summary>
    public void CheckTime(object s, ServerValidateEventArgs e)
    {
        if (txt_ShiftIn.Text != "" && txt_ShiftOut.Text != "")
        {
            // Convert.ToDateTime puts both times on today's date. An overnight pair such as In
            // 22:00 and Out 06:00 is therefore invalid, while In 09:00 and Out 17:30 is valid.
            DateTime dtShiftIn = Convert.ToDateTime(txt_ShiftIn.Text);
            DateTime dtShiftOut = Convert.ToDateTime(txt_ShiftOut.Text);

            int mShiftInTimeResult = dtShiftOut.CompareTo(dtShiftIn);

            if (mShiftInTimeResult > 0)
            {
                e.IsValid = true;
            }
            else
            {
                e.IsValid = false;
            }
        }
    }

    #endregion
    #region UserDefinedFunctions

    /// <summary>
    /// Displaying the Strings in Corresponding Language Files
    /// </summary>
    /// <param name="ci"></param>
    private void LoadStrings(CultureInfo ci)
    {
        // Sets the visible texts from the resource set for the culture passed in. Page_Load calls
        // it only on the first request.
        lbl_Header.Text = rm.GetString("UserGroups_ManualTimeEntry", ci);
        lbl_GroupEntryType.Text = rm.GetString("ManualTimeEntry_GroupEntryType", ci);
        lbl_EmployeeId.Text = rm.GetString("email_EmployeeId", ci);
        lbl_EmployeeName.Text = rm.GetString("email_EmployeeName", ci);
        lbl_EntranceName.Text = rm.GetString("EntranceMaster_Entrance_Name", ci);
        lbl_InDate.Text = rm.GetString("ManualTimeEntry_InDate", ci);
        lbl_InTerminal.Text = rm.GetString("Label_InTerminals", ci);
        lbl_InPunchType.Text = rm.GetString("ManualTimeEntry_InPunchType", ci);
        lbl_ManualTimeEntryDate.Text = rm.GetString("ManualTimeEntry_ManualTimeEntryDate", ci);
        lbl_OutDate.Text = rm.GetString("ManualTimeEntry_OutDate", ci);
        lbl_OutTerminal.Text = rm.GetString("Label_OutTerminals", ci);
        lbl_OutPunchType.Text = rm.GetString("ManualTimeEntry_OutPunchType", ci);
        lbl_Reason.Text = rm.GetString("email_Reason", ci);
        lbl_RouteName.Text = rm.GetString("Transportation_Route_RouteName", ci);
        lbl_TypeOfManualEntry.Text = rm.GetString("ManualTimeEntry_TypeOfManualEntry", ci);
        lbl_IndicatesMandatoryFields.Text = rm.GetString("IndicatesMandatoryFields", ci);

        // The two date validators show the same resource texts that CheckInDate and CheckOutDate
        // use in their alerts.
        CustomValidator1.ErrorMessage = rm.GetString("Validator_ManualTimeEntry_InDate", ci);
        CustomValidator3.ErrorMessage = rm.GetString("Validator_ManualTimeEntry_OutDate", ci);

        rbtSingle.Text = rm.GetString("rbtn_EmployeeMaster_Single", ci);
        rbtGroup.Text = rm.GetString("rbtn_ManualTimeEntry_Group", ci);
        rbtBusLate.Text = rm.GetString("rbtn_ManualTimeEntry_BusLate", ci);
        rbtOnDuty.Text = rm.GetString("Dash_OnDuty", ci);

        // The leading non-breaking spaces are written into the button text itself.
        btn_Add.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Save", ci);
        btn_Cancel.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Back", ci);
        btn_View.Text = rm.GetString("btn_View", ci);

        //Employee Addition
        lbl_Employees.Text = rm.GetString("ManualTimeEntry_EmployeesAdd", ci);
        btn_ViewEmployees.Text = rm.GetString("btn_Add", ci);

        //ddl
        ddlRouteName.Items[0].Text = rm.GetString("Select", ci);
        // Like the route list just above, this relabels the first entrance item before
        // FillEntranceDropDown binds data.
        ddlEntranceName.Items[0].Text = rm.GetString("Select", ci);

        // Employee Grid
        grvEmployees.Columns[2].HeaderText = rm.GetString("email_EmployeeId", ci);
        // Header texts go to fixed column positions 2 and 3 of grvEmployees, so reordering the
        // grid's columns changes which headers receive these texts.
        grvEmployees.Columns[3].HeaderText = rm.GetString("email_EmployeeName", ci);
        lblLoading.Text = rm.GetString("ProgressBarText", ci);

        //Setting the Radio Button Text

        rbExcludingWeeklyOff.Text = rm.GetString("ShiftSetting_No", ci);
        btnGroupEmployees.Text = rm.GetString("btn_Add", ci);
        lblFilter.Text = rm.GetString("lblFilter", ci);
        lblSelectEmployee.Text = rm.GetString("lblSelectEmployee", ci);

    }


    /// <summary>
    /// Without a row granting add rights to the session's user group, the user is redirected to
    /// TransactionLandingPage.aspx.
    /// </summary>
    private void UserRights()
    {
        // Checking the Add Rights of the User From the Rights Table
        ds_Checkuser = objCheckUser.checkRights(26, Convert.ToInt32(Session["userGroup_Id"]), "addPrv");
        if (ds_Checkuser.Tables[0].Rows.Count == 0)
        {
            Response.Redirect("TransactionLandingPage.aspx");
        }
    }

    /// <summary>
    /// Group save called by btn_Add_Click for the rows of the group grid. It follows the steps of
    /// AddManualEntryDetails_Group, but the route id is read whenever Bus Late is checked.
    /// btn_Add_Click has already required at least one date, so at least one joining-date lookup
    /// and one shift lookup run.
    /// </summary>
    public void AddManualEntryDetails_GroupEntry(DataTable dtEmpDetails)
    {
        int InReaderId = 0;
        int OutReaderId = 0;
        // The route dropdown must hold a numeric value when Bus Late is checked; otherwise no
        // route is stored (0).
        int RouteID = rbtBusLate.Checked ? Int32.Parse(ddlRouteName.SelectedValue) : 0;

        string inInDateTime = string.Empty;
        string inOutDateTime = string.Empty;
        string status = string.Empty;

        gstrDateFormat = Convert.ToString(Session["MDateFormat"]);

        inInDateTime = objCommon.DateConvertion(gstrDateFormat, txt_InDate.Text);
        inOutDateTime = objCommon.DateConvertion(gstrDateFormat, txt_OutDate.Text);

        DateTime inDateValid = new DateTime();
        DateTime outDateValid = new DateTime();
        if (inInDateTime != string.Empty)
        {
            inDateValid = DateTime.Parse(inInDateTime);
        }
        if (inOutDateTime != string.Empty)
        {
            outDateValid = DateTime.Parse(inOutDateTime);
        }

        System.IO.StringWriter sw = new System.IO.StringWriter();
        // The XML written here holds the columns that btn_Add_Click builds from the grid: EmpID,
        // EmployeeId, EmployeeName and LoginEmployeeId.
        dtEmpDetails.WriteXml(sw);

        DataSet dsDateOfJoining = new DataSet();
        if (inInDateTime != string.Empty)
        {
            dsDateOfJoining = objEmployee.GetEmployeeDateOfJoining("", sw.ToString(), inInDateTime, "G");
        }
        if (inOutDateTime != string.Empty)
        {
            if (dsDateOfJoining.Tables.Count > 0 && dsDateOfJoining.Tables[0].Rows.Count > 0)
            {
                dsDateOfJoining.Merge(objEmployee.GetEmployeeDateOfJoining("", sw.ToString(), inOutDateTime, "G"));
            }
            else
            {
                dsDateOfJoining = objEmployee.GetEmployeeDateOfJoining("", sw.ToString(), inOutDateTime, "G");
            }
        }

        DataSet dsEmpRoute = new DataSet();
        if (inInDateTime != string.Empty)
        {
            dsEmpRoute = objShiftExchange.SelectShiftId_Group(inDateValid.Year.ToString(), inDateValid.Month.ToString(), inDateValid.Day.ToString(), sw.ToString());
        }
        if (inOutDateTime != string.Empty)
        {
            if (dsEmpRoute.Tables.Count > 0 && dsEmpRoute.Tables[0].Rows.Count > 0)
            {
                dsEmpRoute.Merge(objShiftExchange.SelectShiftId_Group(outDateValid.Year.ToString(), outDateValid.Month.ToString(), outDateValid.Day.ToString(), sw.ToString()));
            }
            else
            {
                dsEmpRoute = objShiftExchange.SelectShiftId_Group(outDateValid.Year.ToString(), outDateValid.Month.ToString(), outDateValid.Day.ToString(), sw.ToString());
            }
        }

        // The permission-clash and existing-entry checks use the raw time box text, before the
        // "hh:mm tt" rewrite further down.
        DataSet dsCheckPermission = new DataSet();
        dsCheckPermission = objManualEntry.CheckPermissionForManualEntry_Group(inInDateTime, txt_ShiftIn.Text, inOutDateTime, txt_ShiftOut.Text, sw.ToString());

        DataSet dsCheckExists = new DataSet();
        dsCheckExists = objManualEntry.CheckManualEntry_Group(inInDateTime, txt_ShiftIn.Text, inOutDateTime, txt_ShiftOut.Text, sw.ToString());

        // Rows merged here come from the four checks. Only the result of DeleteEmpFromTempTable
        // for these rows, or the untouched input when there are none, goes on to the insert.
        DataTable dt = new DataTable();
        dt.TableName = "Table";
        dt.Columns.Add("EmployeeAutoId", typeof(long));

        if (dsDateOfJoining.Tables[0].Rows.Count > 0)
        {
            dt.Merge(dsDateOfJoining.Tables[0]);
        }
        if (dsEmpRoute.Tables[0].Rows.Count > 0)
        {
            dt.Merge(dsEmpRoute.Tables[0]);
        }
        if (dsCheckPermission.Tables[0].Rows.Count > 0)
        {
            dt.Merge(dsCheckPermission.Tables[0]);
        }
        if (dsCheckExists.Tables[0].Rows.Count > 0)
        {
            dt.Merge(dsCheckExists.Tables[0]);
        }

        DataSet ds = new DataSet();
        if (dt.Rows.Count > 0)
        {
            System.IO.StringWriter sw1 = new System.IO.StringWriter();
            dt.WriteXml(sw1);
            strEmployeeIds = objShiftAllocation.GetCommaSeparatedValues(sw1.ToString());
            ds = objShiftAllocation.DeleteEmpFromTempTable(sw1.ToString(), gintUserId);
        }
        else
        {
            ds.Tables.Add(dtEmpDetails.Copy());
        }

        int intEntranceId = Int32.Parse(ddlEntranceName.SelectedValue);

        string strINPunchType = hdn_InPunchType.Value;

        string strOutPunchType = hdn_OutPunchType.Value;

        if (hdn_InTerminal.Value != "")
        {
            InReaderId = Convert.ToInt32(hdn_InTerminal.Value);
        }
        else
        {
            InReaderId = 0;
        }

        if (hdn_OutTerminal.Value != "")
        {
            OutReaderId = Convert.ToInt32(hdn_OutTerminal.Value);
        }
        else
        {
            OutReaderId = 0;
        }

        string strEntryDate = objCommon.DateConvertion(gstrDateFormat, lbl_EntryDate.Text);


        if (txt_ShiftIn.Text != string.Empty)
        {
            txt_ShiftIn.Text = Convert.ToDateTime(txt_ShiftIn.Text).ToString("hh:mm tt");
        }

        if (txt_ShiftOut.Text != string.Empty)
        {
            txt_ShiftOut.Text = Convert.ToDateTime(txt_ShiftOut.Text).ToString("hh:mm tt");
        }

        if (ds.Tables[0].Rows.Count > 0)
        {
            ds.Tables[0].Columns.Add("Status", typeof(System.String));
            // The first row's EmpId decides the company whose approval settings apply to the whole
            // group.
            int intCompanyId = base.GetCompanyId(Convert.ToInt32(ds.Tables[0].Rows[0]["EmpId"]));

            DataSet dsApprovalSettings = new DataSet();
            ShiftEvenData objShift = new ShiftEvenData();
            dsApprovalSettings = objShift.SelectApprovalSettings(intCompanyId);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                status = GetManualTimeEntryStatus(dr["EmployeeId"].ToString());
                if (manualEntryExists == 1)
                {
                    if (approvalSettingsPageExists == 1)
                    {
                        if (dsApprovalSettings != null && dsApprovalSettings.Tables.Count > 0)
                        {
                            if (dsApprovalSettings.Tables[0].Rows.Count > 0)
                            {
                                if (Convert.ToBoolean(dsApprovalSettings.Tables[0].Rows[0]["ManualEntry"]) == false)
                                {
                                    status = "Approved";
                                }
                            }
                            else
                            {
                                ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_ApprovalSettings", ci) + "');", true);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    status = "Approved";
                }
                dr["Status"] = status;
            }
        }
        // Nothing is inserted when the remaining set is empty. An early return from the
        // missing-settings alert also skips the insert.
        if (ds.Tables[0].Rows.Count > 0)
        {
            System.IO.StringWriter sw2 = new System.IO.StringWriter();
            ds.WriteXml(sw2);

            objManualEntry.InsertManualEntry_Group(DateTime.Parse(strEntryDate), inInDateTime, txt_ShiftIn.Text, strINPunchType, inOutDateTime, txt_ShiftOut.Text, strOutPunchType, InReaderId, OutReaderId, txt_Reason.Text.Trim().Replace("'", "''"), RouteID, DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"), gintUserId, this.ViewState["YearSettings_Id"].ToString(), sw2.ToString());
        }

        // Only the session copy is cleared. btn_Add_Click redirects right after this method
        // returns.
        Session["EmpDetails"] = null;
    }
    #endregion

    #region ButtonEvents

    /// <summary>
    /// Checks the form in a fixed order, and the first failure alerts, resets the punch-type
    /// choices and returns. The order is: fields present, punch types, On Duty completeness, the
    /// active year, payroll closure, punches later than now and Out before In. The save then goes
    /// to the single or group path.
    /// </summary>
    protected void btn_Add_Click(object sender, EventArgs e)
    {
        // Any earlier error text is cleared before the checks run.
        lbl_Error.Text = string.Empty;

        string strTempScript = "";
        // Outside On Duty, at least one of the four date and time fields must be filled.
        if (rbtOnDuty.Checked == false && txt_InDate.Text == "" && txt_ShiftIn.Text == "" && txt_OutDate.Text == "" && txt_ShiftOut.Text == "")
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_EitherInDateTime", ci) + "');", true);

            strTempScript = "<script>ManualTimeEntry()</script>";
            Page.RegisterStartupScript("a", strTempScript);

            hdn_InPunchType.Value = "";
            hdn_OutPunchType.Value = "";

            ddlInPunchTypes.SelectedIndex = 0;
            ddlOutPunchTypes.SelectedIndex = 0;

            txt_InDate.Focus();
            return;
        }

        // Each date needs its time and each time needs its date. Together with the check above, at
        // least one full date-and-time pair therefore reaches the save methods.
        if (txt_InDate.Text != "" && txt_ShiftIn.Text == "")
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_IntimeEmpty", ci) + "');", true);

            strTempScript = "<script>ManualTimeEntry()</script>";
            Page.RegisterStartupScript("a", strTempScript);

            hdn_InPunchType.Value = "";
            hdn_OutPunchType.Value = "";

            ddlInPunchTypes.SelectedIndex = 0;
            ddlOutPunchTypes.SelectedIndex = 0;

            txt_ShiftIn.Focus();
            return;
        }

        if (txt_InDate.Text == string.Empty && txt_ShiftIn.Text != string.Empty)
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_InDate", ci) + "');", true);

            strTempScript = "<script>ManualTimeEntry()</script>";
            Page.RegisterStartupScript("a", strTempScript);

            hdn_InPunchType.Value = "";
            hdn_OutPunchType.Value = "";

            ddlInPunchTypes.SelectedIndex = 0;
            ddlOutPunchTypes.SelectedIndex = 0;

            txt_InDate.Focus();
            return;
        }

        // A complete In pair needs an In punch type. The hidden field, not the dropdown, is what
        // gets tested.
        if (txt_InDate.Text != "" && txt_ShiftIn.Text != "")
        {
            if (hdn_InPunchType.Value == "-Select-" || hdn_InPunchType.Value == "")
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Alert_SelectPunchType", ci) + "');", true);

                strTempScript = "<script>ManualTimeEntry()</script>";
                Page.RegisterStartupScript("a", strTempScript);

                hdn_InPunchType.Value = "";
                hdn_OutPunchType.Value = "";

                ddlInPunchTypes.SelectedIndex = 0;
                ddlOutPunchTypes.SelectedIndex = 0;

                ddlInPunchTypes.Focus();
                return;
            }
        }

        if (txt_OutDate.Text != "" && txt_ShiftOut.Text == "")
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_OutTimeEmpty", ci) + "');", true);

            strTempScript = "<script>ManualTimeEntry()</script>";
            Page.RegisterStartupScript("a", strTempScript);

            hdn_InPunchType.Value = "";
            hdn_OutPunchType.Value = "";

            ddlInPunchTypes.SelectedIndex = 0;
            ddlOutPunchTypes.SelectedIndex = 0;

            txt_ShiftOut.Focus();
            return;
        }

        if (txt_OutDate.Text == "" && txt_ShiftOut.Text != "")
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_OutDateEmpty", ci) + "');", true);

            strTempScript = "<script>ManualTimeEntry()</script>";
            Page.RegisterStartupScript("a", strTempScript);

            hdn_InPunchType.Value = "";
            hdn_OutPunchType.Value = "";

            ddlInPunchTypes.SelectedIndex = 0;
            ddlOutPunchTypes.SelectedIndex = 0;


            txt_OutDate.Focus();
            return;
        }

        // A complete Out pair likewise needs an Out punch type in its hidden field.
        if (txt_OutDate.Text != "" && txt_ShiftOut.Text != "")
        {
            if (hdn_OutPunchType.Value == "-Select-" || hdn_OutPunchType.Value == "")
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Alert_SelectOutPunchType", ci) + "');", true);

                strTempScript = "<script>ManualTimeEntry()</script>";
                Page.RegisterStartupScript("a", strTempScript);

                hdn_InPunchType.Value = "";
                hdn_OutPunchType.Value = "";

                ddlInPunchTypes.SelectedIndex = 0;
                ddlOutPunchTypes.SelectedIndex = 0;

                ddlOutPunchTypes.Focus();
                return;
            }
        }
        // On Duty entries must carry all four values: In date, In time, Out date and Out time.
        if (rbtOnDuty.Checked == true)
        {
            if (txt_InDate.Text == "" || txt_ShiftIn.Text == "" || txt_OutDate.Text == "" || txt_ShiftOut.Text == "")
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Alert_EnterInDateInTimeOutDateandOutTime", ci) + "')", true);

                strTempScript = "<script>ManualTimeEntry()</script>";
                Page.RegisterStartupScript("a", strTempScript);

                hdn_InPunchType.Value = "";
                hdn_OutPunchType.Value = "";

                ddlInPunchTypes.SelectedIndex = 0;
                ddlOutPunchTypes.SelectedIndex = 0;

                txt_InDate.Focus();
                return;
            }
        }

        string inInDateTime = "";
        string inOutDateTime = "";

        gstrDateFormat = Convert.ToString(Session["MDateFormat"]);

        inInDateTime = objCommon.DateConvertion(gstrDateFormat, txt_InDate.Text);
        inOutDateTime = objCommon.DateConvertion(gstrDateFormat, txt_OutDate.Text);

        DateTime dtYearFromDate = new DateTime();
        DateTime dtYearToDate = new DateTime();

        //To Validate between Year Settings

        DataSet dsDetails = new DataSet();

        // The active year range comes from the first row of GetYearsetting.
        dsDetails = objCommon.GetYearsetting();

        // A missing FromDate or ToDate stays DateTime.MinValue. When both are missing, the range
        // is a single point, so every real date fails the active-year check.
        if (dsDetails != null && dsDetails.Tables[0].Rows.Count > 0)
        {
            if (dsDetails.Tables[0].Rows[0]["FromDate"] != DBNull.Value)
            {
                dtYearFromDate = DateTime.Parse(dsDetails.Tables[0].Rows[0]["FromDate"].ToString());
            }
            if (dsDetails.Tables[0].Rows[0]["ToDate"] != DBNull.Value)
            {
                dtYearToDate = DateTime.Parse(dsDetails.Tables[0].Rows[0]["ToDate"].ToString());
            }
            // Stored here before any save method reads ViewState["YearSettings_Id"]. ViewState
            // keeps it across later postbacks.
            this.ViewState["YearSettings_Id"] = dsDetails.Tables[0].Rows[0]["YearSettings_Id"].ToString();
        }


        // An empty result means no payroll closure date, and the closure check below is skipped.
        string PayrollMinDate = objManualEntry.SelectMaxPayrollClosureDate();

        if (txt_InDate.Text != string.Empty)
        {
            DateTime CheckIn = DateTime.Parse(inInDateTime);
            if (!(dtYearFromDate <= CheckIn && CheckIn <= dtYearToDate))
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_ActiveYear", ci) + "');", true);

                string strScript;
                strScript = "<script>ManualTimeEntry()</script>";
                Page.RegisterStartupScript("a", strScript);

                hdn_InPunchType.Value = "";
                hdn_OutPunchType.Value = "";

                ddlInPunchTypes.SelectedIndex = 0;
                ddlOutPunchTypes.SelectedIndex = 0;

                txt_InDate.Focus();
                return;
            }
            // SuperAdmin users and sessions with HasSpecialRights "True" may enter dates inside a
            // closed payroll period. Everyone else is refused on or before the closure date: a
            // closure on the 31st rejects an In date on the 31st and accepts one on the 1st of the
            // next month.
            if (Convert.ToString(Session["UserGroupName"]) != "SuperAdmin" && Convert.ToString(Session["HasSpecialRights"]) != "True")
            {
                if (PayrollMinDate != "")
                {
                    DateTime dtPayroll = DateTime.Parse(PayrollMinDate);

                    if (CheckIn <= dtPayroll)
                    {
                        ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_InDateProcessed", ci) + "');", true);

                        string strScript;
                        strScript = "<script>ManualTimeEntry()</script>";
                        Page.RegisterStartupScript("a", strScript);

                        hdn_InPunchType.Value = "";
                        hdn_OutPunchType.Value = "";

                        ddlInPunchTypes.SelectedIndex = 0;
                        ddlOutPunchTypes.SelectedIndex = 0;

                        txt_InDate.Focus();
                        return;
                    }
                }
            }
        }

        // The Out date gets the same active-year and payroll-closure checks as the In date, each
        // with its own message.
        if (txt_OutDate.Text != "")
        {
            DateTime CheckOut = DateTime.Parse(inOutDateTime);

            if (!(dtYearFromDate <= CheckOut && CheckOut <= dtYearToDate))
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_OutdateSetting", ci) + "');", true);

                string strScript;
                strScript = "<script>ManualTimeEntry()</script>";
                Page.RegisterStartupScript("a", strScript);

                hdn_InPunchType.Value = "";
                hdn_OutPunchType.Value = "";

                ddlInPunchTypes.SelectedIndex = 0;
                ddlOutPunchTypes.SelectedIndex = 0;

                txt_OutDate.Focus();
                return;
            }

            // Reads the group name from gstrUserGroupName, which Page_Load loaded from the same
            // session value used in the In-date check.
            if (gstrUserGroupName != "SuperAdmin" && Convert.ToString(Session["HasSpecialRights"]) != "True")
            {
                if (PayrollMinDate != "")
                {
                    DateTime dtPayroll = DateTime.Parse(PayrollMinDate);

                    if (CheckOut <= dtPayroll)
                    {
                        ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_InvalidPayroll", ci) + "');", true);

                        string strScript;
                        strScript = "<script>ManualTimeEntry()</script>";
                        Page.RegisterStartupScript("a", strScript);

                        hdn_InPunchType.Value = "";
                        hdn_OutPunchType.Value = "";

                        ddlInPunchTypes.SelectedIndex = 0;
                        ddlOutPunchTypes.SelectedIndex = 0;

                        txt_OutDate.Focus();
                        return;
                    }
                }
            }
        }

        DateTime dtCurDate = DateTime.Now;

        // Rebuilds "now" from its short date and short time strings, which drops the seconds. At
        // 14:35:50, an In punch at 14:35 today passes and one at 14:36 is refused.
        DateTime dtCompareDateTime = DateTime.Parse(dtCurDate.ToShortDateString() + ' ' + DateTime.Now.ToShortTimeString());

        if (txt_InDate.Text != "" && txt_ShiftIn.Text != "")
        {
            // Joins the converted date and the raw time text with a space; DateTime.Parse must
            // accept that combined string.
            strIn = inInDateTime + ' ' + txt_ShiftIn.Text;

            dtmIn = DateTime.Parse(strIn);

            // On Duty entries may lie in the future; every other entry must not be later than now.
            if (dtmIn > dtCompareDateTime && rbtOnDuty.Checked == false)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_InDategreater", ci) + "');", true);

                string strTempScripts;
                strTempScripts = "<script>ManualTimeEntry()</script>";
                Page.RegisterStartupScript("a", strTempScripts);

                hdn_InPunchType.Value = "";
                hdn_OutPunchType.Value = "";

                ddlInPunchTypes.SelectedIndex = 0;
                ddlOutPunchTypes.SelectedIndex = 0;
                txt_ShiftIn.Focus();
                return;
            }
        }

        if (txt_OutDate.Text != "" && txt_ShiftOut.Text != "")
        {
            strOut = inOutDateTime + ' ' + txt_ShiftOut.Text;
            dtmOut = DateTime.Parse(strOut);

            if (dtmOut > dtCompareDateTime && rbtOnDuty.Checked == false)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_OutDategreater", ci) + "');", true);

                string strTempScripts;
                strTempScripts = "<script>ManualTimeEntry()</script>";
                Page.RegisterStartupScript("a", strTempScripts);

                hdn_InPunchType.Value = "";
                hdn_OutPunchType.Value = "";

                ddlInPunchTypes.SelectedIndex = 0;
                ddlOutPunchTypes.SelectedIndex = 0;
                txt_ShiftOut.Focus();
                return;
            }
        }

        // Only when both punches are complete is the span checked, using dtmIn and dtmOut from the
        // two blocks above.
        if (txt_InDate.Text != "" && txt_ShiftIn.Text != "" && txt_OutDate.Text != "" && txt_ShiftOut.Text != "")
        {
            TimeSpan Diff = dtmOut.Subtract(dtmIn);

            double Hours = Diff.TotalHours;

            // Only a negative span, an Out before the In, is refused. In at 18:00 with Out at
            // 09:00 the same day gives -9 hours and is rejected. In at 22:00 with Out at 06:00 the
            // next day gives +8 and passes.
            if (!(Hours > 24))
            {
                if (Hours < 0)
                {
                    ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_InDatetimeGreater", ci) + "');", true);

                    string strTempScripts;
                    strTempScripts = "<script>ManualTimeEntry()</script>";
                    Page.RegisterStartupScript("a", strTempScripts);

                    hdn_InPunchType.Value = "";
                    hdn_OutPunchType.Value = "";

                    ddlInPunchTypes.SelectedIndex = 0;
                    ddlOutPunchTypes.SelectedIndex = 0;
                    txt_InDate.Focus();
                    return;
                }
            }
        }

        // Single mode needs an employee code. That code is resolved to its auto id before
        // AddManualEntryDetails runs with Type "S".
        if (rbtSingle.Checked == true)
        {
            // Single Entry
            if (txt_EmployeeId.Text == "")
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("Msg_FillEmployee", ci) + "');", true);

                string strTempScripts;
                strTempScripts = "<script>ManualTimeEntry()</script>";
                Page.RegisterStartupScript("a", strTempScripts);

                hdn_InPunchType.Value = "";
                hdn_OutPunchType.Value = "";

                ddlInPunchTypes.SelectedIndex = 0;
                ddlOutPunchTypes.SelectedIndex = 0;
                txt_EmployeeId.Focus();
                return;
            }
            else
            {
                DataSet dsEmployee = new DataSet();
                // Looks up the auto id for the typed code. A missing table or an empty table ends
                // with the "Employee Not Found" message.
                dsEmployee = objCommon.getEmployeeAutoId(txt_EmployeeId.Text);

                if (dsEmployee.Tables.Count > 0)
                {
                    if (dsEmployee.Tables[0].Rows.Count > 0)
                    {
                        if (dsEmployee.Tables[0].Rows[0]["Employee_Id"] != null)
                        {
                            int intEmployeeId = Convert.ToInt32(dsEmployee.Tables[0].Rows[0]["Employee_Id"]);
                            AddManualEntryDetails(txt_EmployeeId.Text, "S", intEmployeeId);
                        }
                        else
                        {
                            Message("Employee Not Found");
                        }
                    }
                    else
                    {
                        Message("Employee Not Found");
                    }
                }
                else
                {
                    Message("Employee Not Found");
                }
            }

        }
        else if (rbtGroup.Checked == true)
        {
            DataTable dt = new DataTable();

            dt.Columns.Add("EmpID");
            dt.Columns.Add("EmployeeId");
            dt.Columns.Add("EmployeeName");
            dt.Columns.Add("LoginEmployeeId");
            dt.TableName = "Table";

            // Paging is turned off before rebinding from Session["GroupEmployees"], so the loop
            // below sees every selected employee and not only the current page.
            grv_EmployeesGroup.AllowPaging = false;
            grv_EmployeesGroup.DataSource = Session["GroupEmployees"];
            grv_EmployeesGroup.DataBind();

            // Each grid row is copied into the table through its template labels, so the label IDs
            // must match the grid markup.
            for (int i = 0; i < grv_EmployeesGroup.Rows.Count; i++)
            {
                DataRow dr = dt.NewRow();

                dr["EmpID"] = ((Label)grv_EmployeesGroup.Rows[i].FindControl("lbl_EmpAutoId")).Text;
                dr["EmployeeId"] = ((Label)grv_EmployeesGroup.Rows[i].FindControl("lbl_EmpId")).Text;
                dr["EmployeeName"] = ((Label)grv_EmployeesGroup.Rows[i].FindControl("lbl_EmpName")).Text;
                dr["LoginEmployeeId"] = ((Label)grv_EmployeesGroup.Rows[i].FindControl("lbl_LoginEmployeeId")).Text;

                dt.Rows.Add(dr);
            }

            if (dt != null && dt.Rows.Count > 0)
            {
                // Saves every collected employee in one call, then returns to the manual time
                // entry list.
                AddManualEntryDetails_GroupEntry(dt);
                Response.Redirect("../Transactions/TA_UI_Transactions_ManualTimeEntry.aspx");
            }
            else
            {
                // With no employees in the grid, nothing is saved and an alert asks the user to
                // add employees.
                ScriptManager.RegisterStartupScript(this, GetType(), "Alert", "alert('" + rm.GetString("ManualTimeEntry_EmployeesAdd", ci) + "');", true);

                string strTempScripts;
                strTempScripts = "<script>ManualTimeEntry()</script>";
                Page.RegisterStartupScript("a", strTempScripts);
            }

        }

    }

    /// <summary>
    /// Discards the per-user temporary employee list and its session copy, then returns to the
    /// manual time entry list.
    /// </summary>
    protected void btn_Cancel_Click(object sender, EventArgs e)
    {
        objShiftAllocation.DeleteEmpShiftDetails(gintUserId);

        Session["EmpDetails"] = null;

        Response.Redirect("../Transactions/TA_UI_Transactions_ManualTimeEntry.aspx");
    }

    #endregion

    #region Gridview Events

    /// <summary>
    /// Moves the group grid to the new page and rebinds it from the session DataSet.
    /// </summary>
    protected void grv_Employees_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        grv_EmployeesGroup.PageIndex = e.NewPageIndex;

        GroupManualEmployees();
    }

    /// <summary>
    /// Removes one employee from the group in two places: the temporary table through
    /// DeleteEmpDetails, and the session DataSet that feeds the grid.
    /// </summary>
    protected void grv_Employees_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        Label lblEmployeeID = (Label)grv_EmployeesGroup.Rows[e.RowIndex].FindControl("lbl_EmpAutoId");
        Label lblLoginEmpId = (Label)grv_EmployeesGroup.Rows[e.RowIndex].FindControl("lbl_LoginEmployeeId");

        objShiftAllocation.DeleteEmpDetails(Convert.ToInt32(lblEmployeeID.Text), Convert.ToInt32(lblLoginEmpId.Text));

        // The grid row index counts only within the current page, so it is shifted to the
        // DataSet's row index. With PageSize 10, page index 2 and row 3, the index is 23.
        int intRowIndex = grv_EmployeesGroup.PageIndex * grv_EmployeesGroup.PageSize + e.RowIndex;

        DataSet dtSummary = (DataSet)Session["GroupEmployees"];

        dtSummary.Tables[0].Rows[intRowIndex].Delete();
        // AcceptChanges removes the deleted row for good, so later rows move up one index before
        // the session copy is stored again.
        dtSummary.Tables[0].AcceptChanges();

        Session["GroupEmployees"] = dtSummary;

        GroupManualEmployees();
    }

    protected void grvEmployees_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        grvEmployees.PageIndex = e.NewPageIndex;

        fillEmployee();
    }

    /// <summary>
    /// Deletes the employee from the temporary table and rebinds grvEmployees from the database,
    /// without any session copy.
    /// </summary>
    protected void grvEmployees_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        Label lblAutoId = (Label)grvEmployees.Rows[e.RowIndex].FindControl("lbl_EmpAutoId");
        Label lblLoginEmpId = (Label)grvEmployees.Rows[e.RowIndex].FindControl("lbl_LoginEmployeeId");

        objShiftAllocation.DeleteEmpDetails(Convert.ToInt32(lblAutoId.Text), Convert.ToInt32(lblLoginEmpId.Text));

        fillEmployee();
    }

    /// <summary>
    /// Relabels each data row's delete link with the localized text. It expects the first control
    /// of the first cell to be a LinkButton, and only a link whose text is "Delete" is changed.
    /// </summary>
    protected void grvEmployees_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            LinkButton lb = new LinkButton();
            lb = (LinkButton)e.Row.Cells[0].Controls[0];

            if (lb.Text == "Delete")
            {
                lb.Text = rm.GetString("btn_Delete", ci);
            }

        }
    }
    #endregion

    /// <summary>
    /// Shows an alert and then sends the browser to ToPage through location.href. It uses the same
    /// "Alert" key as the other alerts.
    /// </summary>
    private void MessageWithRedirect(string messageContent, string ToPage)
    {

        string strScript = "<script language='javascript' type='text/javascript'>";
        strScript = strScript + "alert('" + messageContent + "');";
        strScript = strScript + "location.href='" + ToPage + "';";
        strScript += " </script>";
        ScriptManager.RegisterStartupScript(this, GetType(), "Alert", strScript, false);

    }

    /// <summary>
    /// Without a logged-in user in the session, redirects to the start page. Otherwise fills the ID
    /// box and the hidden field with the session's employee code. It then loads the first and last
    /// name from the first row returned for the session's auto id.
    /// </summary>
    public void GetEmployeeName()
    {
        if (Session["user"] == null || Convert.ToString(Session["user"]) == "")
        {
            Response.Redirect("../Index.aspx");
        }
        else
        {
            txt_EmployeeId.Text = (Convert.ToString(Session["EmployeeCodeId"]));
            hfEmployeeCode.Value = (Convert.ToString(Session["EmployeeCodeId"]));
            intEmployeeId = Convert.ToInt32(Session["EmpAutoId"]);
            DataSet ds = new DataSet();
            ds = objEmployeeEventData.Select_EmployeeDetailsNewbyId(intEmployeeId);
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    strEmpFirstName = Convert.ToString(ds.Tables[0].Rows[0]["Employee_FirstName"]);
                    strEmpLastName = Convert.ToString(ds.Tables[0].Rows[0]["Employee_LastName"]);
                }
            }
        }
    }



}
