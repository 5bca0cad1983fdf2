/*
 * Edits an existing leave encashment. On every request, Page_Load reads the employee, leave type
 * and encashment ID from the query string. It fetches the days already encashed and the remaining
 * leave balance, and adds the two, so the limit the user may enter counts the current encashment
 * as available. On the first load it fills the labels and inputs. btn_Save_Click, which runs after
 * Page_Load, checks the entered days against that limit and above zero. It then updates the
 * encashment record and passes the difference between the new and old day counts to the
 * year-closure update. Alerts come from the ResourceManager built each load.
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
using System.Globalization;
using System.Threading;
using System.Text;
using System.Data.SqlClient;

public partial class Transactions_TA_UI_Transaction_EncashmentModify : Base.BasePage
{
    #region "Variable Declaration"
    System.Data.DataSet ds_RemainigNoLeaves = new DataSet();
    LeaveApplicationEventData objLeaveApplicationEventData = new LeaveApplicationEventData();
    EmployeeEventData objEmployeeEventData = new EmployeeEventData();
    EncashmentEventData ObjEncashmentEventData = new EncashmentEventData();

    private ResourceManager rm;
    private int MonthType;
    private int intEmpId;
    private int intLeaveTypeId;
    private int intEncashmentId;
    private string strLeaveTypeName;
    private string strEmployeeCodeId;
    private string strEmployeeName;
    private double dNumberOfDays;
    private double dRemainingLeaves;
    private CultureInfo ci;

    #endregion 


    #region "Page events"

    /// <summary>
    /// Page load Avents
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);

        string source_Language = Convert.ToString(Session["Session_ActiveLanguage"]);
        rm = new ResourceManager(source_Language, Assembly.Load("App_GlobalResources"));
        ci = Thread.CurrentThread.CurrentCulture;

        site.SiteMapProvider = Convert.ToString(Session["SiteMapProvider"]);

        // LoadStrings reads rm and ci, so both must be set before this call.
        LoadStrings(ci);


        string AlertRemainingDays = "";
        AlertRemainingDays += "<script language='javascript'>";
        // Passes localised alert texts into the client functions MaxLengthh and SetAlertMessages.
        // The key is fixed, so the script block is emitted once per response.
        AlertRemainingDays = AlertRemainingDays + "MaxLengthh('" + rm.GetString("Alert_MaximumLengthis", ci) + "');";
        AlertRemainingDays += "SetAlertMessages('" + rm.GetString("Alert_DayEmpty", ci) + "','" + rm.GetString("Alert_ReasonShouldNotbeEmpty", ci) + "','" + rm.GetString("Alert_NumberOfDaysAppliedShouldbelesserthanRemainingnumberofDays", ci) + "','" + rm.GetString("Alert_Are_you_sure_to_Save", ci) + "','" + rm.GetString("Alert_NumberOfDaysenteredisnotvalid", ci) + "');";
        AlertRemainingDays += "</script>";
        this.Page.RegisterStartupScript("SetAlertMessages", AlertRemainingDays);


        // On this early return dRemainingLeaves stays 0, so a save posted in this state fails the
        // remaining-days check for any positive entry.
        if (string.IsNullOrEmpty(Request.QueryString["EmployeeId"]) || string.IsNullOrEmpty(Request.QueryString["LeaveTypeId"]) || Request.QueryString["LeaveTypeId"].ToString() == "-Select-")
        {
            lbl_Error.Text = "";
            return;
        }

        intEmpId = Convert.ToInt32(Request.QueryString["EmployeeId"]);
        intLeaveTypeId = Convert.ToInt32(Request.QueryString["LeaveTypeId"]);
        strLeaveTypeName = Request.QueryString["LeaveTypeName"];
        strEmployeeCodeId = Request.QueryString["EmployeeCodeId"];
        strEmployeeName = Request.QueryString["EmployeeName"];
        // Convert.ToInt32 of a missing EncashmentId gives 0, and that 0 is what gets looked up and
        // later updated.
        dNumberOfDays = ObjEncashmentEventData.GetEncashmentDays(Convert.ToInt32(Request.QueryString["EncashmentId"]));
        intEncashmentId = Convert.ToInt32(Request.QueryString["EncashmentId"]);



        ////For getting Remaining no.of days 

        dRemainingLeaves = 0;
        // These values live in page fields, which do not survive between requests, so they are
        // recomputed on every postback before the Save handler reads them.
        ds_RemainigNoLeaves = objLeaveApplicationEventData.GetRemainingNumberOfLeave(Convert.ToString(intEmpId), intLeaveTypeId);
        if (ds_RemainigNoLeaves.Tables[0].Rows.Count > 0)//if condition
        {
            // The current encashment is added back to the balance. For example, 5 remaining plus 3
            // already encashed gives a limit of 8. With no row the limit stays 0.
            dRemainingLeaves = Convert.ToDouble(ds_RemainigNoLeaves.Tables[0].Rows[0]["RemainingNoOfLeaves"]) + dNumberOfDays;
        }

        // Controls are filled only on the first load, so values the user edits survive postbacks.
        if (!IsPostBack)
        {
            lbl_EmpCode.Text = HttpUtility.HtmlEncode(strEmployeeCodeId);
            lbl_EmpName.Text = HttpUtility.HtmlEncode(strEmployeeName);
            lblLeaveTypeData.Text = HttpUtility.HtmlEncode(strLeaveTypeName);
            lblRemainingNoOfDaysData.Text = dRemainingLeaves.ToString();
            hdnRemainingNoOfDays.Value = dRemainingLeaves.ToString();
            txt_Numberofdays.Text = dNumberOfDays.ToString();
            hdnNumberOfDays.Value = dNumberOfDays.ToString();

            txtReason.Text = Request.QueryString["Reason"];
        }
    }

    void LoadStrings(CultureInfo ci)
    {
        lbl_Header.Text = rm.GetString("UserGroups_Encashment", ci);
        lbl_Code.Text = rm.GetString("Ecashmnent_Empcode", ci);
        lbl_LeaveType.Text = rm.GetString("lbl_leavetype", ci);
        lbl_Name.Text = rm.GetString("email_EmployeeName", ci);
        lbl_Nodays.Text = rm.GetString("Encashment_Remainingdays", ci);
        lbl_Numberofdaysapp.Text = rm.GetString("Encashment_Nodaysapplied", ci);
        RequiredFieldValidator1.ErrorMessage = rm.GetString("Encashment_Nodaysapplied", ci);
        lbl_IndicatesMandatoryFields.Text = rm.GetString("IndicatesMandatoryFields", ci);
        lbl_Reason.Text = rm.GetString("email_Reason", ci);
        btn_Save.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Save", ci);
        btn_Back.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Back", ci);
    }

    #endregion 


    #region "Button Events"

    /// <summary>
    /// Save Event 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btn_Save_Click(object sender, EventArgs e)
    {
        try
        {
            //***********************Chech No of Leaves should be Lessthan RemainigNo Of Leaves**********************************

            double dblRemainingNoOfDays = dRemainingLeaves;

            double dblNumberOfdays = Convert.ToDouble(txt_Numberofdays.Text);
            // The upper limit is checked before the zero check. With a limit of 8, an entry of 9
            // is rejected here, and 0 or -1 is rejected by the next check.
            if (dblNumberOfdays > dblRemainingNoOfDays)
            {
                Message(rm.GetString("Alert_NumberofDaysappliedshouldlesserthanremainingleaves", ci));
                return;
            }

            if (dblNumberOfdays <= 0)
            {
                Message(rm.GetString("Msg_NumberofDaysappliedshouldbegreaterthanzero", ci));
                return;
            }


            double dblChangeInDays = 0;

            // The two comparisons amount to inequality. The change is the new count minus the old,
            // so moving from 3 to 5 gives +2 and from 3 to 1 gives -2.
            if (dNumberOfDays > dblNumberOfdays || dNumberOfDays < dblNumberOfdays)
            {
                dblChangeInDays = dblNumberOfdays - dNumberOfDays;
            }

            else if (dNumberOfDays == dblNumberOfdays)
            {
                dblChangeInDays = 0;
            }

            //******************Implementing Encashment Functionality************

            try
            {
                // The encashment record is updated before the balance is adjusted by the change.
                // The inner catch shows the encoded exception message and returns, so data-layer
                // errors are not reported as an invalid number.
                ObjEncashmentEventData.UpdateEncashmentDetails(intEncashmentId, dblNumberOfdays, txtReason.Text);
                objLeaveApplicationEventData.updateYearclosureEncashment(intEmpId.ToString(), dblChangeInDays, intLeaveTypeId);
            }
            catch (Exception ex)
            {
                lbl_Error.Text = HttpUtility.HtmlEncode(ex.Message);
                return;
            }



            // Inputs are cleared before the script below alerts success and navigates away.
            lbl_EmpCode.Text = "";
            lbl_EmpName.Text = "";
            hdnRemainingNoOfDays.Value = "";
            txt_Numberofdays.Text = "";




            string AlertEncashmentUpdated = "";
            AlertEncashmentUpdated += "<script language='javascript'>";
            AlertEncashmentUpdated = AlertEncashmentUpdated + "alert('" + rm.GetString("Alert_EncashmentApplicationUpdatedSuccessfully", ci) + "');";
            // location.replace swaps the current history entry, so the browser's back button does
            // not return to this form.
            AlertEncashmentUpdated += "location.replace('TA_UI_Transaction_Encashment.aspx');";
            AlertEncashmentUpdated += "</script>";
            this.Page.RegisterStartupScript("AlertEncashMod99623866", AlertEncashmentUpdated);


        }
        catch
        {
            Message(rm.GetString("Alert_NumberOfDaysenteredisnotvalid", ci));
        }

    }

    /// <summary>
    /// Back Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btn_Back_Click(object sender, EventArgs e)
    {
        Response.Redirect("TA_UI_Transaction_Encashment.aspx");
    }

    /// <summary>
    /// Each call uses the key "setScript", and ASP.NET keeps only the first script registered under
    /// a key in a request. btn_Save_Click returns after each Message, so at most one message
    /// appears.
    /// </summary>
    private void Message(string messageContent)
    {
        string strScript = "<script language='javascript' type='text/javascript'>";
        strScript = strScript + "alert('" + messageContent + "');";
        strScript += " </script>";
        this.RegisterStartupScript("setScript", strScript);
    }
    #endregion
}
