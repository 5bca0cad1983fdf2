/*
 * Lets a signed-in user submit a compressed work hours application, either for themselves as a
 * self-service user or for an employee whose code they enter. On first load it checks page rights,
 * loads localized labels and client alert texts, pre-fills the current week's Monday and Thursday,
 * and shows the configured compressed hours. A save first checks the weekday against
 * CWH_AllowedApprovalDays, then the reason and employee code, the dates against the active year
 * and the payroll closure, and then resolves an approval status before inserting the application.
 * After a successful insert it loads the applicant's details into fields that the mail and SMS
 * steps read. Failures in those steps clear blnCheckEmail or blnCheckSMS, which change the final
 * alert text.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Data.SqlClient;
using System.Collections.Generic;

// ============================================================================
// Class      : Transactions_TA_UI_Transactions_CompressedWorkHoursApplicationAdd
// Purpose    : Add Compressed Work Hours Application
// ============================================================================
public partial class Transactions_TA_UI_Transactions_CompressedWorkHoursApplicationAdd :
     Base.BasePage, System.Web.SessionState.IRequiresSessionState
{
    #region Fields

    // Instance of business classes
    CompressedWorkHoursApplicationEventData objCWH = new CompressedWorkHoursApplicationEventData();
    LeaveApplicationEventData objLeave = new LeaveApplicationEventData();
    EmployeeEventData objEmployee = new EmployeeEventData();
    cls_Common objCommon = new cls_Common();
    Cls_CheckUser objCheckUser = new Cls_CheckUser();
    ShiftEvenData objShift = new ShiftEvenData();
    SMSNotification objsms = new SMSNotification();

    /// <summary>
    /// Holds the rights lookup made by UserRights; an empty first table sends the user away from
    /// the page.
    /// </summary>
    DataSet ds_Checkuser = new DataSet();
    String source_Language = String.Empty;
    /// <summary>
    /// Resource manager for the session's active language; Page_Load builds it on every request
    /// before any string is looked up.
    /// </summary>
    private System.Resources.ResourceManager rm;
    private System.Globalization.CultureInfo ci;
    private string gstrDateFormat = string.Empty;
    private int gintUserId;
    private string gstrUserGroupName = string.Empty;
    /// <summary>
    /// Set at the end of every Page_Load, including postbacks, so ResolveApprovalStatus sees a
    /// current value; it is compared with 1.
    /// </summary>
    private int manualEntryExists;
    /// <summary>
    /// Also compared with 1 in ResolveApprovalStatus to decide whether the approval settings table
    /// is consulted.
    /// </summary>
    private int approvalSettingsPageExists;
    /// <summary>
    /// Starts true on each request, because a new page instance is built per request; SendMail sets
    /// it false when no template is found or sending throws.
    /// </summary>
    private bool blnCheckEmail = true;
    /// <summary>
    /// Starts true and is overwritten by each SMS send result, so after several sends only the last
    /// outcome remains.
    /// </summary>
    private bool blnCheckSMS = true;
    private int LevelID;
    /// <summary>
    /// Default status, replaced by ResolveApprovalStatus during a save; SendSMSNotification picks
    /// its template type from this value.
    /// </summary>
    private string strCWHStatus = "Pending";
    /// <summary>
    /// These employee detail fields are filled only after a successful insert and stay empty if the
    /// details lookup returns no row.
    /// </summary>
    private string strEmpFirstName = string.Empty;
    private string strEmpLastName = string.Empty;
    private string strEmployeeCodeId = string.Empty;
    private string strEmployeeName = string.Empty;
    private string strlevelName = string.Empty;
    private string strEmployeeEmailId = string.Empty;
    /// <summary>
    /// Approver addresses; btnSave_Click sends mail only if at least one of the two is non-empty.
    /// </summary>
    private string strEmailIdSanctioningAuthority = string.Empty;
    private string strEmailIdReportingTo = string.Empty;

    #endregion

    #region Page Load

    // ====================================================
    // Function   : Page_Load
    // Purpose    : Page load. Sets up form defaults from config.
    // Arguments  : object sender - control raising the event
    //              EventArgs e - event data
    // ====================================================
    protected override void Page_Load(object sender, EventArgs e)
    {
        // The base page load runs first, so session-dependent base setup is in place before this
        // page reads the session.
        base.Page_Load(sender, e);
        // The session's active language name is used as the resource base name in the next line.
        source_Language = Convert.ToString(Session["Session_ActiveLanguage"]);
        rm = new ResourceManager(source_Language, Assembly.Load("App_GlobalResources"));
        ci = System.Threading.Thread.CurrentThread.CurrentCulture;
        site.SiteMapProvider = Convert.ToString(Session["SiteMapProvider"]);

        // Everything in this block runs only on the first GET; on postbacks the controls keep
        // their posted values.
        if (!Page.IsPostBack)
        {
            // UserRights may redirect, which ends the response before the labels and defaults
            // below are set.
            UserRights();
            LoadStrings(ci);

            // Builds one startup script that hands localized alert texts to the client-side
            // MaxLengthh and SetAlertCheckDate functions, so client validation speaks the user's
            // language.
            string strScript1 = string.Empty;
            strScript1 = "<script language='javascript'>";
            strScript1 += "MaxLengthh('" + rm.GetString("Alert_MaximumLengthis", ci) + "','" + rm.GetString("Select", ci) + "');";
            strScript1 += "SetAlertCheckDate('" + rm.GetString("Alert_Validmonthdatefourdigit", ci) + "','"
                        + rm.GetString("Alert_Validdatemonthfourdigit", ci) + "','" + rm.GetString("Alert_Invalidyearentry", ci) + "','"
                        + rm.GetString("Alert_Invalidmonthentry", ci) + "','" + rm.GetString("Alert_Invaliddateentry", ci) + "','"
                        + rm.GetString("Alert_IncorrectdateformatDDMONYYYY", ci) + "','" + rm.GetString("Alert_Entertime", ci) + "','"
                        + rm.GetString("Alert_Invalidvalueforhours", ci) + "','" + rm.GetString("Alert_Invalidvalueforminites", ci) + "','"
                        + rm.GetString("Alert_Invalidtimeformat1", ci) + "','"
                        + rm.GetString("Alert_PleaseentervalidDateandTime", ci) + "','" + rm.GetString("Alert_ValiddatemonthMMDDYYHHMM", ci) + "','"
                        + rm.GetString("Alert_ValiddatemonthMMDDYYHHMMTT", ci) + "','"
                        + rm.GetString("Alert_PleaseentervalidDateandTime", ci) + "','" + rm.GetString("Alert_Invalidvalueforhours", ci) + "','"
                        + rm.GetString("Alert_Invalidvalueforminites", ci) + "');";
            strScript1 += "</script>";
            // Registered under a fixed key, so the script is emitted once per page render.
            Page.RegisterStartupScript("SetAlertCheckDate", strScript1);

            // The client gets the input date format through a hidden field, while the entry date
            // label uses MDateFormat, which btnSave_Click converts back with DateConvertion.
            hdnDateFormat.Value = Convert.ToString(Session["IDateFormat"]);
            lbl_EntryDate.Text = DateTime.Now.ToString(Session["MDateFormat"].ToString());
            // Fills the From and To boxes with this week's Monday and Thursday as a default range.
            AutoFillWeekDates();

            // Display compressed hours from config
            txt_CompressedHours.Text = objCWH.GetCompressedHoursConfig();
            // The hours value above comes from the business layer's configuration call, not from
            // user input on first load.
            lbl_CompressedHours.Text = "Compressed Hours";

            // Check and assign user
            if (Convert.ToString(Session["IndividualUsers"]) == "True")
            {
                trEmployeeID.Visible = false;
                txt_EmployeeId.Text = Convert.ToString(Session["EmployeeCodeId"]);
                txt_Name.Text = Convert.ToString(Session["user"]);
                hdnEmployeeId.Value = Convert.ToString(Session["EmpAutoId"]);
                lblManCount.Text = "1";
            }
            else
            {
                // Other users must type an employee code; btnSave_Click rejects an empty one.
                trEmployeeID.Visible = true;
            }

            // Pass allowed days to JS for client-side validation
            Page.RegisterStartupScript("CWHAllowedDays", "<script>var CWH_AllowedDays = " + GetAllowedDaysJs() + ";</script>");
        }

        // These values are refreshed on every request; ASP.NET runs Page_Load before button click
        // handlers, so btnSave_Click always sees them set.
        gintUserId = Convert.ToInt32(Session["EmpAutoID"]);
        gstrUserGroupName = Convert.ToString(Session["UserGroupName"]);
        gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
        manualEntryExists = objCommon.CheckPageExistsInLicense(98); // page id for manual time entry
        approvalSettingsPageExists = objCommon.CheckPageExistsInLicense(228);
    }

    #endregion

    #region Day-Restriction Helpers

    /// <summary>
    /// Checks whether today's DayOfWeek value is in the allowed list
    /// configured in web.config CWH_AllowedApprovalDays.
    /// Format: comma-separated integers where 0=Sunday, 1=Monday … 6=Saturday.
    /// </summary>
    private bool IsApprovalAllowedToday()
    {
        // A missing key falls back to "1,2", which are Monday and Tuesday in DayOfWeek numbering.
        string allowedDaysConfig = ConfigurationManager.AppSettings["CWH_AllowedApprovalDays"] ?? "1,2";
        // DayOfWeek counts Sunday as 0, so on a Tuesday todayValue is 2 and matches the default
        // list.
        int todayValue = (int)DateTime.Now.DayOfWeek;
        int parsed;
        foreach (string d in allowedDaysConfig.Split(','))
        {
            // Entries that do not parse as integers are skipped rather than failing the check.
            if (int.TryParse(d.Trim(), out parsed) && parsed == todayValue)
                return true;
        }
        // No match means today is not allowed; the check uses the server clock, not the user's.
        return false;
    }

    /// <summary>
    /// Returns the allowed days config as a JS array literal, e.g. [2,3]
    /// so the client-side Save button can validate the day.
    /// </summary>
    private string GetAllowedDaysJs()
    {
        // Uses the same key and default as IsApprovalAllowedToday so the client and server lists
        // agree.
        string allowedDaysConfig = ConfigurationManager.AppSettings["CWH_AllowedApprovalDays"] ?? "1,2";
        string[] parts = allowedDaysConfig.Split(',');
        for (int i = 0; i < parts.Length; i++)
        {
            // Entries are only trimmed, not parsed; for " 1, 2" the result is "[1,2]".
            parts[i] = parts[i].Trim();
        }
        return "[" + string.Join(",", parts) + "]";
    }

    private void AutoFillWeekDates()
    {
        // Uses the server's current date and the session display format for both text boxes.
        DateTime todDt = DateTime.Now.Date;
        gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
        int dayOfWeek = (int)todDt.DayOfWeek;
        // Maps Sunday (0) to an offset of 6 so it belongs to the week that started the previous
        // Monday; Wednesday (3) gives an offset of 2.
        int mondayOffset = (dayOfWeek == 0) ? 6 : (dayOfWeek - 1);
        DateTime monday = todDt.AddDays(-mondayOffset);
        // Thursday is Monday plus three days, so the default range covers four days.
        DateTime thursday = monday.AddDays(3);
        txt_FromDate.Text = monday.ToString(gstrDateFormat);
        txt_ToDate.Text = thursday.ToString(gstrDateFormat);
    }

    /// <summary>
    /// Returns true if saving is allowed today; otherwise shows an alert and returns false.
    /// Called at the very start of btnSave_Click.
    /// </summary>
    private bool IsSubmissionDayAllowed()
    {
        // Called first in btnSave_Click, so no other validation runs on a day that is not allowed.
        if (!IsApprovalAllowedToday())
        {
            // If the message text contains a {0} placeholder, it is filled with the allowed day
            // names; otherwise it is shown as written.
            string rawMsg = ConfigurationManager.AppSettings["DayRestrictionApplicationMessage"];
            string s = rawMsg.Contains("{0}")
                ? string.Format(rawMsg, GetAllowedDayNames())
                : rawMsg;
            // The final true makes ScriptManager add the script tags around the alert.
            ScriptManager.RegisterStartupScript(this, GetType(), "DayAlert", "alert('" + s + "');", true);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads CWH_AllowedApprovalDays from web.config, converts the comma-separated
    /// DayOfWeek integers (0=Sun … 6=Sat) into their English names and
    /// returns them all, comma-separated.
    /// </summary>
    private string GetAllowedDayNames()
    {
        // Unlike the other helpers, a blank value is also treated as missing here, and it gives
        // the names that match the "1,2" default.
        string raw = ConfigurationManager.AppSettings["CWH_AllowedApprovalDays"];
        if (string.IsNullOrWhiteSpace(raw))
            return "Monday, Tuesday";

        List<string> names = new List<string>();
        foreach (string part in raw.Split(','))
        {
            int parsed;
            // Only values 0 to 6 are kept; for "1,3,9" the names are Monday and Wednesday, and 9
            // is dropped.
            if (int.TryParse(part.Trim(), out parsed) && parsed >= 0 && parsed <= 6)
                names.Add(((DayOfWeek)parsed).ToString());
        }

        // When no entry is valid, the fallback text is the single name Tuesday.
        if (names.Count == 0)
            return "Tuesday";
        // Names are joined with comma and space, for example "Monday, Tuesday".
        return string.Join(", ", names);
    }

    #endregion

    #region Load Strings

    private void LoadStrings(System.Globalization.CultureInfo ci)
    {
        // The header falls back to fixed English text when the resource key is absent.
        lbl_Header.Text = rm.GetString("CWH_Header", ci) ?? "Compressed Work Hour Entry";
        lbl_ManualTimeEntryDate.Text = rm.GetString("LeaveApplication_LeaveApplicationDate", ci);
        lbl_EmployeeId.Text = rm.GetString("email_EmployeeId", ci);
        lbl_EmployeeName.Text = rm.GetString("email_EmployeeName", ci);
        lbl_FromDate.Text = rm.GetString("email_FromDate", ci);
        lbl_ToDate.Text = rm.GetString("email_ToDate", ci);
        lbl_Reason.Text = rm.GetString("email_Reason", ci);
        lbl_IndicatesMandatoryFields.Text = rm.GetString("IndicatesMandatoryFields", ci);
        lblSelectEmployee.Text = rm.GetString("lblSelectEmployee", ci);
        lblLoading.Text = rm.GetString("ProgressBarText", ci);
        // Two non-breaking spaces pad the button captions.
        btn_Add.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Save", ci);
        btn_Cancel.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Back", ci);
    }

    private void UserRights()
    {
        // Rights are checked for page id 335 against the session user group; the third argument is
        // passed empty.
        ds_Checkuser = objCheckUser.checkRights(335, Convert.ToInt32(Session["userGroup_Id"]), "");
        if (ds_Checkuser.Tables[0].Rows.Count == 0)
        {
            // Response.Redirect with only a URL ends the response, so no further page load code
            // runs for users without rights.
            Response.Redirect("TransactionLandingPage.aspx");
        }
    }

    /// <summary>
    /// Returns "Approved", "Pending", a status resolved by the shift layer, or an empty string that
    /// tells the caller to stop the save.
    /// </summary>
    private string ResolveApprovalStatus(int employeeAutoId)
    {
        // The default stays "Pending" when manual entry is licensed but the approval settings page
        // is not.
        string status = "Pending";

        if (manualEntryExists == 1)
        {
            if (approvalSettingsPageExists == 1)
            {
                // Approval settings are read per company of the applicant, not of the signed-in
                // user.
                int companyId = GetCompanyId(employeeAutoId);
                DataSet dsApproval = objShift.SelectApprovalSettings(companyId);

                if (dsApproval != null && dsApproval.Tables.Count > 0 && dsApproval.Tables[0].Rows.Count > 0)
                {
                    // The CompressedWorkHours flag being false means this transaction type needs
                    // no approval, so it is approved at once.
                    if (!Convert.ToBoolean(dsApproval.Tables[0].Rows[0]["CompressedWorkHours"]))
                    {
                        status = "Approved";
                    }
                    else
                    {
                        string applicantAutoId = Convert.ToString(employeeAutoId);
                        // Approval needs a hierarchy lookup based on the signed-in user, the
                        // applicant id as a string and the session's ReportsBasedOn flag.
                        string resolvedStatus = objShift.GetApprovalStatus(
                            Convert.ToInt32(Session["EmpAutoID"]),
                            applicantAutoId,
                            Convert.ToBoolean(Session["ReportsBasedOn"]));

                        // An empty result leaves the status at "Pending".
                        if (!string.IsNullOrEmpty(resolvedStatus))
                        {
                            status = resolvedStatus;
                        }
                    }
                }
                else
                {
                    // With no approval settings row the user is told to configure them, and the
                    // empty return stops btnSave_Click before any insert.
                    ScriptManager.RegisterStartupScript(this, GetType(), "Alert",
                        "alert('" + rm.GetString("Msg_ApprovalSettings", ci) + "');", true);
                    return string.Empty;
                }
            }
        }
        else
        {
            // Without a manual entry license applications are saved as already approved.
            status = "Approved";
        }

        return status;
    }

    private bool ValidateDates(string strFromDate, string strToDate, DateTime dtmFromYear, DateTime dtmToYear, string strMaxPayrollClosure)
    {
        // The inputs are the converted date strings from btnSave_Click, parsed with the current
        // culture; a parse failure is caught by the caller's handler.
        DateTime dtmFromDate = DateTime.Parse(strFromDate);
        DateTime dtmToDate = DateTime.Parse(strToDate);

        // Both dates must lie within the active year range, bounds included; a To date past the
        // year's end fails even if the From date is inside it.
        if (!(dtmFromYear <= dtmFromDate && dtmFromDate <= dtmToYear &&
              dtmFromYear <= dtmToDate && dtmToDate <= dtmToYear))
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "Alert",
                "alert('" + rm.GetString("Msg_ActiveYear", ci) + "');", true);
            return false;
        }

        // SuperAdmin users and users with special rights skip the payroll closure check, and so
        // does any call where no closure date exists.
        if (gstrUserGroupName != "SuperAdmin" &&
            Convert.ToString(Session["HasSpecialRights"]) != "True" &&
            !string.IsNullOrEmpty(strMaxPayrollClosure))
        {
            DateTime dtMaxPayrollClosure = DateTime.Parse(strMaxPayrollClosure);
            // A date on or before the closure date is blocked; a From date equal to the closure
            // date already fails.
            if (dtmFromDate <= dtMaxPayrollClosure || dtmToDate <= dtMaxPayrollClosure)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "Alert",
                    "alert('" + rm.GetString("Msg_InDateProcessed", ci) + "');", true);
                return false;
            }
        }

        return true;
    }

    private void DisplayMessage(string message)
    {
        // The script carries its own tags, so it is registered with addScriptTags set to false.
        string script = "<script language='javascript' type='text/javascript'>alert('" + message + "');</script>";
        ScriptManager.RegisterStartupScript(this, GetType(), "Alert", script, false);
    }

    #endregion

    #region Events

    // ====================================================
    // Function   : btnSave_Click
    // Purpose    : Save button click — validate and insert CWH application
    // Arguments  : object sender - button raising the event
    //              EventArgs e - event data
    // ====================================================
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Clears any error from an earlier postback before validation starts.
        lbl_Error.Text = string.Empty;

        // ---- Day-restriction: save is only allowed on configured days ----
        if (!IsSubmissionDayAllowed())
            return;

        // The reason must not be empty after trimming.
        if (string.IsNullOrEmpty(txt_Reason.Text.Trim()))
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "Alert",
                "alert('Please enter the Reason.');", true);
            return;
        }

        // Only non-self-service users must enter an employee code, since self-service users apply
        // with their session identity.
        if (Convert.ToString(Session["IndividualUsers"]) != "True")
        {
            if (string.IsNullOrEmpty(txt_EmployeeId.Text.Trim()))
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "Alert",
                    "alert('Please enter the Employee ID.');", true);
                return;
            }
        }

        try
        {
            // Both dates are converted from the session display format into the form the parsing
            // and insert steps expect.
            gstrDateFormat = Convert.ToString(Session["MDateFormat"]);
            string strFromDate = objCommon.DateConvertion(gstrDateFormat, txt_FromDate.Text.Trim());
            string strToDate = objCommon.DateConvertion(gstrDateFormat, txt_ToDate.Text.Trim());

            // Year settings
            DateTime dtmFromYear = DateTime.MinValue, dtmToYear = DateTime.MaxValue;
            // Only the first year setting row is used; a missing From or To date keeps the
            // MinValue or MaxValue default, which leaves that side of the range open.
            DataSet dsYear = objCommon.GetYearsetting();
            if (dsYear != null && dsYear.Tables[0].Rows.Count > 0)
            {
                DataRow drYear = dsYear.Tables[0].Rows[0];
                if (drYear["FromDate"] != DBNull.Value) dtmFromYear = DateTime.Parse(Convert.ToString(drYear["FromDate"]));
                if (drYear["ToDate"] != DBNull.Value) dtmToYear = DateTime.Parse(Convert.ToString(drYear["ToDate"]));
                // The year setting id is kept in ViewState and read back below in the same request
                // for the insert.
                ViewState["YearSettings_Id"] = Convert.ToString(drYear["YearSettings_Id"]);
            }
            // The maximum payroll closure date is fetched fresh on each save and passed as a
            // string; ValidateDates registers its own alert on failure.
            if (!ValidateDates(strFromDate, strToDate, dtmFromYear, dtmToYear, new ManualEntryEventData().SelectMaxPayrollClosureDate()))
                return;

            // The applicant: the signed-in self-service user, or the employee of the code entered
            DataSet dsApplicant = objCommon.getEmployeeAutoId(txt_EmployeeId.Text.Trim());
            // Self-service users, or an entered code with no match, fall back to the session
            // EmpAutoId, which is then used for approval and notification lookups.
            int empAutoId = Convert.ToString(Session["IndividualUsers"]) == "True" || dsApplicant.Tables[0].Rows.Count == 0
                ? Convert.ToInt32(Session["EmpAutoId"]) : Convert.ToInt32(dsApplicant.Tables[0].Rows[0]["Employee_Id"]);
            // The result also drives the SMS template choice and the mail subject.
            strCWHStatus = ResolveApprovalStatus(empAutoId);

            // An empty status means ResolveApprovalStatus has already shown an alert, so the save
            // stops here.
            if (string.IsNullOrEmpty(strCWHStatus))
                return;

            // Store status in Session for the email subject
            Session["CWHStatus"] = strCWHStatus;

            // The entry date is read back from the label that Page_Load filled in the display
            // format.
            string appDate = objCommon.DateConvertion(gstrDateFormat, lbl_EntryDate.Text);
            // Empty when no year setting row was found earlier in this request.
            string yearSettingId = Convert.ToString(ViewState["YearSettings_Id"]);

            // Parsed with the current culture; non-numeric text throws and ends in the catch block
            // below.
            float dblCompressedHours = Convert.ToSingle(txt_CompressedHours.Text);

            // Individual users always apply for themselves
            string strApplicantCodeId = Convert.ToString(Session["IndividualUsers"]) == "True"
                ? Convert.ToString(Session["EmployeeCodeId"])
                : txt_EmployeeId.Text.Trim();

            // Insert — pass employee id
            int intOutput = objCWH.InsertCompressedWorkHoursApplication(
                strApplicantCodeId,
                DateTime.Parse(appDate),
                strFromDate,
                strToDate,
                txt_Reason.Text.Trim(),
                strCWHStatus,
                gintUserId,
                yearSettingId,
                dblCompressedHours);

            // -1 signals a duplicate for the period; the alert is followed by a return to the
            // application list.
            if (intOutput == -1)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "Alert",
                    "alert('A Compressed Work Hours application already exists for this period. Duplicate entry is not allowed.'); " +
                    "location.replace('TA_UI_Transactions_CompressedWorkHoursApplication.aspx');", true);
            }
            else if (intOutput > 0)
            {
                // The details of the applicant fill the fields that the mail and SMS steps read.
                DataSet dsEmpDetail = objLeave.GetEmployeeDetails(empAutoId);
                if (dsEmpDetail.Tables[0].Rows.Count > 0)
                {
                    DataRow drEmpDetail = dsEmpDetail.Tables[0].Rows[0];
                    strEmpFirstName = Convert.ToString(drEmpDetail["Employee_FirstName"]);
                    strEmpLastName = Convert.ToString(drEmpDetail["Employee_LastName"]);
                    strEmployeeCodeId = Convert.ToString(drEmpDetail["Employee_Code_Id"]);
                    strEmployeeName = strEmpFirstName + " " + strEmpLastName;
                    strlevelName = Convert.ToString(drEmpDetail["levelName"]);
                    strEmployeeEmailId = Convert.ToString(drEmpDetail["EmailID"]);
                    strEmailIdSanctioningAuthority = Convert.ToString(drEmpDetail["ApprovalAuthorityEmailID"]);
                    strEmailIdReportingTo = Convert.ToString(drEmpDetail["ReportingToEmailID"]);
                    // LevelID is later passed into the mail approval link as ParentID.
                    LevelID = Convert.ToInt32(drEmpDetail["LevelID"]);
                }

                // Email notification
                if (Convert.ToInt32(ConfigurationManager.AppSettings.Get("isRequiredEmail")) == 1)
                {
                    // Mail goes out only when the isRequiredEmail setting is 1 and at least one
                    // approver address exists.
                    if (!string.IsNullOrEmpty(strEmailIdSanctioningAuthority) || !string.IsNullOrEmpty(strEmailIdReportingTo))
                    {
                        // The reporting-to address is preferred; the sanctioning authority is used
                        // only when it is empty.
                        string mailTo = !string.IsNullOrEmpty(strEmailIdReportingTo)
                            ? strEmailIdReportingTo
                            : strEmailIdSanctioningAuthority;
                        // The dates passed here are the text box values as typed, not the
                        // converted strings; the status is read back from the session value set
                        // above.
                        SendMail(intOutput, LevelID, strEmployeeEmailId, mailTo, strEmailIdSanctioningAuthority,
                            txt_FromDate.Text.Trim(), txt_ToDate.Text.Trim(),
                            lbl_EntryDate.Text,
                            strEmployeeName, strEmployeeCodeId,
                            txt_Reason.Text.Trim(), strlevelName,
                            Convert.ToString(Session["CWHStatus"]));
                    }
                }

                // SMS notification
                try
                {
                    // SMS is attempted only when license page 244 is present; any exception is
                    // reported through Message and does not undo the saved application.
                    if (objCommon.CheckPageExistsInLicense(244) > 0)
                        SendSMSNotification(strFromDate, strToDate, empAutoId);
                }
                catch (Exception smsEx)
                {
                    Message(smsEx.ToString());
                }

                // The success text gets a suffix when email or SMS failed, built from the flags
                // those steps set.
                string alertMessage = rm.GetString("Msg_MannualCompressedWorkHoursEntryAdded", ci);
                if (!blnCheckEmail && blnCheckSMS) alertMessage += " ,but email not sent";
                else if (blnCheckEmail && !blnCheckSMS) alertMessage += " ,but SMS is not triggered";
                else if (!blnCheckEmail && !blnCheckSMS) alertMessage += " ,but email not sent and SMS is not triggered";

                ScriptManager.RegisterStartupScript(this, GetType(), "Alert",
                    "alert('" + alertMessage + "'); location.replace('TA_UI_Transactions_CompressedWorkHoursApplication.aspx');", true);
            }
            else
            {
                // Any result other than -1 or a positive id is treated as a failed insert.
                DisplayMessage("Failed to save. Please try again.");
            }
        }
        catch (Exception ex)
        {
            // Exceptions from conversion, parsing or the data calls are shown in the error label
            // instead of an alert.
            lbl_Error.Text = "Error while saving: " + ex.Message;
        }
    }

    // ====================================================
    // Function   : btnBack_Click
    // Purpose    : Cancel and return to application list
    // Arguments  : object sender - button raising the event
    //              EventArgs e - event data
    // ====================================================
    protected void btnBack_Click(object sender, EventArgs e)
    {
        // Leaves without saving and returns to the application list.
        Response.Redirect("TA_UI_Transactions_CompressedWorkHoursApplication.aspx");
    }

    #endregion

    #region Mail

    private void SendMail(int cwhId, int levelId,
        string strEmpEmail, string toMailId, string sanctionMailId,
        string fromDate, string toDate, string applicationDate,
        string employeeName, string employeeCodeId, string strReason, string levelName,
        string cwhStatus)
    {
        // Any exception in building or sending the message clears blnCheckEmail and is reported
        // through Message, so the caller still shows its success alert.
        try
        {
            // Format applicationDate
            String ApplicationDate = applicationDate;
            // A value that parses with the session format in one of the three listed formats is
            // written back in that same format; one that fails to parse is left as given.
            if (!string.IsNullOrEmpty(ApplicationDate))
            {
                try
                {
                    // A null provider makes ParseExact use the current culture.
                    DateTime ApplicationDateTime = DateTime.ParseExact(ApplicationDate, gstrDateFormat, null);
                    if (gstrDateFormat == "dd-MMM-yyyy" || gstrDateFormat == "dd/MM/yyyy" || gstrDateFormat == "MM/dd/yyyy")
                    {
                        ApplicationDate = ApplicationDateTime.ToString(gstrDateFormat);
                        applicationDate = ApplicationDate;
                    }
                }
                catch { }
            }

            // Format fromDate
            String FromDate = fromDate;
            if (!string.IsNullOrEmpty(FromDate))
            {
                try
                {
                    DateTime FromDateTime = DateTime.ParseExact(FromDate, gstrDateFormat, null);
                    if (gstrDateFormat == "dd-MMM-yyyy" || gstrDateFormat == "dd/MM/yyyy" || gstrDateFormat == "MM/dd/yyyy")
                    {
                        FromDate = FromDateTime.ToString(gstrDateFormat);
                        fromDate = FromDate;
                    }
                }
                catch { }
            }

            // Format toDate
            String ToDate = toDate;
            if (!string.IsNullOrEmpty(ToDate))
            {
                try
                {
                    DateTime ToDateTime = DateTime.ParseExact(ToDate, gstrDateFormat, null);
                    if (gstrDateFormat == "dd-MMM-yyyy" || gstrDateFormat == "dd/MM/yyyy" || gstrDateFormat == "MM/dd/yyyy")
                    {
                        ToDate = ToDateTime.ToString(gstrDateFormat);
                        toDate = ToDate;
                    }
                }
                catch { }
            }

            // The mail body comes from the stored template named "CompressedWorkHoursMail"; with
            // no template no mail is sent and blnCheckEmail is cleared.
            DataTable dtScriptData = objLeave.GetEmailScripts("CompressedWorkHoursMail");
            if (dtScriptData.Rows.Count == 0)
            {
                blnCheckEmail = false;
                return;
            }

            string strBody = Convert.ToString(dtScriptData.Rows[0]["ScriptText"]);
            MailMessage Msg = new MailMessage();
            // The sender address comes from the FromId app setting.
            Msg.From = new MailAddress(ConfigurationManager.AppSettings.Get("FromId"));
            Msg.To.Add(new MailAddress(toMailId));

            // The applicant is copied when their own address is known.
            if (!string.IsNullOrEmpty(strEmpEmail))
            {
                Msg.CC.Add(new MailAddress(strEmpEmail));
            }

            // The subject joins application date, employee code and name, and status, separated by
            // bars.
            Msg.Subject = "Compressed Work Hours Request Form - " + applicationDate + " | " +
                          employeeCodeId + " - " + employeeName + " | " + cwhStatus;

            // Each placeholder is replaced with a localized label or a value; the form title and
            // hours label fall back to English when their resource keys are absent.
            Msg.Body = strBody
                .Replace("<<ltr_rtl>>", rm.GetString("Direction", ci))
                .Replace("<<lblCompressedWorkHoursSanctionForm>>", rm.GetString("email_CompressedWorkHoursApplicationForm", ci) ?? "Compressed Work Hours Application")
                .Replace("<<lblemployeeid>>", rm.GetString("email_EmployeeId", ci))
                .Replace("<<employeeid>>", employeeCodeId)
                .Replace("<<lblemployeename>>", rm.GetString("email_EmployeeName", ci))
                .Replace("<<employeename>>", employeeName)
                .Replace("<<lblapplicationdate>>", rm.GetString("CompressedWorkHours_Date", ci))
                .Replace("<<applicationdate>>", applicationDate)
                .Replace("<<lblCompressedWorkHours>>", rm.GetString("email_CompressedWorkHours", ci) ?? "Compressed Hours")
                .Replace("<<CompressedWorkHours>>", txt_CompressedHours.Text.Trim())
                .Replace("<<lblScheduleStartDate>>", rm.GetString("email_FromDate", ci))
                .Replace("<<ScheduleStartDate>>", fromDate)
                .Replace("<<lblScheduleEndDate>>", rm.GetString("email_ToDate", ci))
                .Replace("<<ScheduleEndDate>>", toDate)
                .Replace("<<lblStatus>>", rm.GetString("email_Status", ci))
                .Replace("<<Status>>", cwhStatus)
                .Replace("<<lblreason>>", rm.GetString("email_Reason", ci))
                .Replace("<<reason>>", strReason);

            // Set approval link data using the host server URL
            if (cwhStatus == "Forwarded" || cwhStatus == "Pending")
            {
                // Only Forwarded or Pending applications get an approval link; every query value
                // is URL-escaped, and the level id is passed as ParentID.
                Msg.Body = Msg.Body.Replace("<<LinkData>>",
                    Convert.ToString(Session["HostServerURL"])
                    + "?EmpId=" + Uri.EscapeDataString(employeeCodeId)
                    + "&EmpName=" + Uri.EscapeDataString(employeeName)
                    + "&EmpCategory=0&EmpType=0"
                    + "&FromDate=" + Uri.EscapeDataString(fromDate)
                    + "&ToDate=" + Uri.EscapeDataString(toDate)
                    + "&Status=" + Uri.EscapeDataString(cwhStatus)
                    + "&SwipeCard=" + Uri.EscapeDataString(employeeCodeId)
                    + "&ApprovalType=CompressedWorkHours&ParentID="
                    + Uri.EscapeDataString(Convert.ToString(levelId)));
            }
            else
            {
                // For other statuses the link is removed by an exact match on the template's
                // anchor markup, so a template with different markup keeps its placeholder.
                Msg.Body = Msg.Body.Replace(@"<a href=<<LinkData>>><font face=""Arial"" size=""2"">Click here for approval</font></a>", string.Empty);
            }

            // Sending is delegated to the common class with the fully built message.
            objCommon.SendMail(Msg);
        }
        catch (Exception ex)
        {
            // Clearing the flag adds the "email not sent" suffix to the final alert.
            blnCheckEmail = false;
            Message(ex.ToString());
        }
    }

    #endregion

    #region SMS

    private void SendSMSNotification(string strFromDate, string strToDate, int empAutoId)
    {
        // The SMS template type follows the status: Pending maps to Apply, Forwarded to Forward,
        // and any other status to Approved.
        string strApplicationType = (strCWHStatus == "Pending") ? "CompressedWorkHours - Apply"
            : (strCWHStatus == "Forwarded") ? "CompressedWorkHours - Forward"
            : "CompressedWorkHours - Approved";

        // Returns without sending, and so leaves blnCheckSMS true, when the template is missing or
        // switched off.
        DataSet dsTemplateDetails = objsms.GetTemplateStauts(strApplicationType);
        if (dsTemplateDetails.Tables.Count == 0 || dsTemplateDetails.Tables[0].Rows.Count == 0 ||
            !Convert.ToBoolean(dsTemplateDetails.Tables[0].Rows[0]["Status"]))
        {
            return;
        }

        // Without a gateway row nothing is sent.
        DataSet dsGateway = objsms.SelectGatewayDetails();
        if (dsGateway.Tables.Count == 0 || dsGateway.Tables[0].Rows.Count == 0)
            return;

        DataRow drGateway = dsGateway.Tables[0].Rows[0];
        // These gateway values are passed unchanged to each send call.
        string strServiceUrl = Convert.ToString(drGateway["ServiceUrl"]);
        string strDestinationKey = Convert.ToString(drGateway["DestinationKey"]);
        string strMessageKey = Convert.ToString(drGateway["MessageKey"]);

        // ToEmployee decides whether the applicant also gets a message.
        bool blnEmployee = Convert.ToBoolean(dsTemplateDetails.Tables[0].Rows[0]["ToEmployee"]);
        string strEmpNumber = string.Empty;
        bool isEmpNumberExists = false;

        // Receivers and the message text are looked up with the applicant's code, first name and
        // the date range joined with " To "; the first table holds the message and the second the
        // receivers.
        DataSet dsMsgDetails = objsms.GetReceiversDetails(strApplicationType, strEmployeeCodeId,
            strEmpFirstName, strFromDate + " To " + strToDate, "", string.Empty);

        if (dsMsgDetails.Tables.Count > 0 && dsMsgDetails.Tables[1].Rows.Count > 0)
        {
            // Each receiver with a mobile number gets the first message row.
            foreach (DataRow drEmp in dsMsgDetails.Tables[1].Rows)
            {
                string strMobile = Convert.ToString(drEmp["Mobile_Number"]);
                if (!string.IsNullOrEmpty(strMobile))
                {
                    // Each send overwrites blnCheckSMS, so an early failure can be hidden by a
                    // later success.
                    blnCheckSMS = objsms.SendSMSNotifications(strServiceUrl, strDestinationKey, strMessageKey,
                        Convert.ToString(drEmp["Receivers"]),
                        Convert.ToString(dsMsgDetails.Tables[0].Rows[0]["Message"]),
                        strMobile, strEmployeeCodeId, strApplicationType, Convert.ToString(drEmp["SwipeCardNo"]));

                    // Marks that the applicant was already among the receivers, so the separate
                    // applicant message below is skipped.
                    if (Convert.ToString(drEmp["SwipeCardNo"]) == strEmployeeCodeId)
                        isEmpNumberExists = true;
                }
                else
                {
                    // A receiver without a mobile number gets a failed log entry, with the {User
                    // Name} placeholder filled by the receiver name.
                    string strLogMessage = Convert.ToString(dsMsgDetails.Tables[0].Rows[0]["Message"]);
                    if (strLogMessage.Contains("{User Name}"))
                        strLogMessage = strLogMessage.Replace("{User Name}", Convert.ToString(drEmp["Receivers"]));
                    objsms.InsertLogDetails(strApplicationType, Convert.ToString(drEmp["SwipeCardNo"]),
                        strEmployeeCodeId, false, strLogMessage, "Mobile Number is not configured in employee master");
                }
            }
        }

        if (blnEmployee)
        {
            // The applicant's mobile number is looked up by auto id only when the template targets
            // the employee.
            DataSet dsEmp = objLeave.GetEmployeeDetails(empAutoId);
            if (dsEmp.Tables[0].Rows.Count > 0)
                strEmpNumber = Convert.ToString(dsEmp.Tables[0].Rows[0]["Mobile_Number"]);
        }

        // The applicant gets the message only with a known number and when not already reached as
        // a receiver; the message is read from the first table of the receiver lookup.
        if (!string.IsNullOrEmpty(strEmpNumber) && !isEmpNumberExists)
        {
            blnCheckSMS = objsms.SendSMSNotifications(strServiceUrl, strDestinationKey, strMessageKey,
                strEmpFirstName,
                Convert.ToString(dsMsgDetails.Tables[0].Rows[0]["Message"]),
                strEmpNumber, strEmployeeCodeId, strApplicationType, strEmployeeCodeId);
        }
        else if (string.IsNullOrEmpty(strEmpNumber) && blnEmployee && !isEmpNumberExists)
        {
            // When the template targets the employee but no number is configured, a failed log
            // entry is written instead.
            objsms.InsertLogDetails(strApplicationType, strEmployeeCodeId, strEmployeeCodeId, false,
                Convert.ToString(dsMsgDetails.Tables[0].Rows[0]["Message"]),
                "Mobile Number is not configured in employee master");
        }
    }

    #endregion
}
