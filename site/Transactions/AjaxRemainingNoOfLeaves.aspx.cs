/*
 * Answers an AJAX request with leave-balance data for one employee and leave type, written
 * straight to the response instead of rendering the page. The query-string dates are converted
 * with the session date format and passed to GetEmployeeRequiredPeriod. When that result's first
 * row flags RemainingNoOfLeaves as "N" or "Y", the remaining balance for the requested year
 * setting is fetched. A zero balance is then answered with "BorrowExist" or "BorrowNotExist", and
 * any other balance with the balance DataSet as XML. Other period results are sent back as XML
 * themselves, and empty results produce "Fail".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class Transactions_AjaxRemainingNoOfLeaves : Base.BasePage
{
    LeaveApplicationEventData objLeaveApplicationEventData = new LeaveApplicationEventData();

    DataSet dsRemainingNoOfleaves = new DataSet();
    DataSet dsRequiredPeriod = new DataSet();
    cls_Common objclsCommon = new cls_Common();
    /// <summary>
    /// Stays 0 when the ApplicationYear parameter is missing or empty, and 0 is then passed to the
    /// balance lookup.
    /// </summary>
    int intYearSettingsId;

    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);

        // Rejects an empty employee, an empty leave type, or the "-Select-" placeholder of an
        // unchosen dropdown.
        if (Request.QueryString["EmpId"].ToString() == "" || Request.QueryString["leaveTypeId"].ToString() == "" || Request.QueryString["leaveTypeId"].ToString() == "-Select-")
            Response.Write("Fail");
        else
        {
            int intEmpId = Convert.ToInt32(Request.QueryString["EmpId"]);
            int intLeaveTypeId = Convert.ToInt32(Request.QueryString["leaveTypeId"]);

            string strFromDate;
            string strToDate;

            strFromDate = Request.QueryString["LeaveFromDate"].ToString();
            strToDate = Request.QueryString["LeaveToDate"].ToString();

            // Rewrites the user-entered dates from the session's date format so Convert.ToDateTime
            // can parse them below; they are then re-emitted with ToShortDateString in the current
            // culture.
            strFromDate = objclsCommon.DateConvertion(Session["MDateFormat"].ToString(), strFromDate);
            strToDate = objclsCommon.DateConvertion(Session["MDateFormat"].ToString(), strToDate);
            try
            {

                dsRequiredPeriod = objLeaveApplicationEventData.GetEmployeeRequiredPeriod(intEmpId, intLeaveTypeId,
                    Convert.ToDateTime(strFromDate).ToShortDateString().ToString(), Convert.ToDateTime(strToDate).ToShortDateString().ToString());

                if (dsRequiredPeriod.Tables.Count > 0)
                {
                    // The name "Details" sets the element names in GetXml output and is the name
                    // used to look the table up again in the else branch.
                    dsRequiredPeriod.Tables[0].TableName = "Details";

                    // The "N"/"Y" flag in the first row selects the balance lookup. Any other
                    // value there means the period result itself is the answer.
                    if (dsRequiredPeriod.Tables[0].Rows.Count > 0 && (dsRequiredPeriod.Tables[0].Rows[0]["RemainingNoOfLeaves"].ToString() == "N" || dsRequiredPeriod.Tables[0].Rows[0]["RemainingNoOfLeaves"].ToString() == "Y"))
                    {
                        if (Request.QueryString["ApplicationYear"] != String.Empty && Request.QueryString["ApplicationYear"] != null)
                        {
                            intYearSettingsId = Convert.ToInt32(Request.QueryString["ApplicationYear"].ToString());
                        }
                        dsRemainingNoOfleaves = objLeaveApplicationEventData.GetRemainingNumberOfLeavesForLeaveApplication
                            (intEmpId, intLeaveTypeId, intYearSettingsId);

                        if (dsRemainingNoOfleaves.Tables.Count > 0 && dsRemainingNoOfleaves.Tables[0].Rows.Count > 0)
                        {
                            if (dsRemainingNoOfleaves.Tables[0].Rows.Count > 0)
                            {
                                dsRemainingNoOfleaves.Tables[0].TableName = "Details";

                                if (dsRemainingNoOfleaves.Tables["Details"].Rows.Count > 0)
                                {
                                    // The test compares the formatted text, not a number. "0.00"
                                    // or "0.0" leads to the borrow check, while a zero rendered as
                                    // "0" would be sent as XML like any non-zero balance.
                                    if (dsRemainingNoOfleaves.Tables["Details"].Rows[0]["RemainingNoOfLeaves"].ToString() == "0.00"
                                        || dsRemainingNoOfleaves.Tables["Details"].Rows[0]["RemainingNoOfLeaves"].ToString() == "0.0")
                                    {
                                        DataSet dschkBorrow = new DataSet();
                                        dschkBorrow = objLeaveApplicationEventData.CheckBorrowExists(intEmpId, intLeaveTypeId);
                                        // A boolean Borrow column renders as "True" or "False"
                                        // through ToString; anything other than "True" counts as
                                        // no borrow.
                                        if (dschkBorrow.Tables[0].Rows[0]["Borrow"].ToString() == "True")
                                        {
                                            Response.Clear();
                                            Response.ContentType = "text/xml";
                                            Response.Write("BorrowExist");
                                            dschkBorrow.Dispose();
                                        }
                                        else
                                        {
                                            Response.Clear();
                                            Response.ContentType = "text/xml";
                                            Response.Write("BorrowNotExist");
                                            dschkBorrow.Dispose();
                                        }
                                    }
                                    else
                                    {
                                        Response.Clear();
                                        Response.ContentType = "text/xml";
                                        // The client receives the balance rows as XML under
                                        // <Details> elements, whereas every other outcome is a
                                        // bare text token with the same content type.
                                        Response.Write(dsRemainingNoOfleaves.GetXml());
                                        dsRemainingNoOfleaves.Dispose();
                                    }
                                }
                            }
                        }
                        else
                        {
                            Response.Clear();
                            Response.ContentType = "text/xml";
                            Response.Write("Fail");

                        }

                    }
                    else
                    {
                        // The table was renamed to "Details" above, so this lookup by name reaches
                        // Tables[0].
                        if (dsRequiredPeriod.Tables["Details"].Rows.Count > 0)
                        {
                            Response.Clear();
                            Response.ContentType = "text/xml";
                            Response.Write(dsRequiredPeriod.GetXml());
                            dsRequiredPeriod.Dispose();
                        }
                        else
                        {
                            Response.Clear();
                            Response.ContentType = "text/xml";
                            Response.Write("Fail");
                        }
                    }

                }
                else
                {
                    Response.Clear();
                    Response.ContentType = "text/xml";
                    Response.Write("Fail");

                }
            }
            catch (Exception ex)
            {
                // No Response.Clear is done here, so the exception text is appended to whatever
                // was already written.
                Response.Write(ex.Message);
            }
        }
        // Ends the response so the page's own markup is not appended to the token or XML sent to
        // the AJAX caller.
        Response.End();
    }
}
