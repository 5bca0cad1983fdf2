/*
 * Answers a query-string request for an employee's remaining LOP days for a leave type and date
 * range. It writes either the XML of the returned DataSet or the plain text "Fail", then ends the
 * response so no page markup follows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public partial class Transactions_AjaxRemainingNoOfLOPDays : Base.BasePage
{
    LeaveApplicationEventData objLeaveApplicationEventData = new LeaveApplicationEventData();
    DataSet dsRemainingNoOfLOPDays = new DataSet();
    cls_Common objclsCommon = new cls_Common();
    /// <summary>
    /// Stays 0 when the ApplicationYear parameter is absent or empty.
    /// </summary>
    int intYearSettingsId;

    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender,e);
        // An empty employee id or leave type, or a leave type that still holds the placeholder
        // "-Select-", is answered with "Fail" without calling the data layer.
        if (Request.QueryString["EmpId"].ToString() == "" || Request.QueryString["leaveTypeId"].ToString() == "" || Request.QueryString["leaveTypeId"].ToString() == "-Select-")
        {
            Response.Write("Fail");
        }  
        else
        {
            int intEmpId = Convert.ToInt32(Request.QueryString["EmpId"]);
            int intLeaveTypeId = Convert.ToInt32(Request.QueryString["leaveTypeId"]);
            string strLeaveDate = Request.QueryString["LeaveFromDate"].ToString();
            string strLeaveToDate = Request.QueryString["LeaveToDate"].ToString();

            // Both dates go through DateConvertion with the session's MDateFormat before
            // Convert.ToDateTime parses them in the current culture.
            strLeaveDate = objclsCommon.DateConvertion(Session["MDateFormat"].ToString(), strLeaveDate);
            strLeaveToDate = objclsCommon.DateConvertion(Session["MDateFormat"].ToString(), strLeaveToDate);
            if (Request.QueryString["ApplicationYear"] != string.Empty && Request.QueryString["ApplicationYear"] != null)
            {
                intYearSettingsId = Convert.ToInt32(Request.QueryString["ApplicationYear"].ToString());
            }

            try
            {
                // The parsed dates are passed on as current-culture short date strings.
                dsRemainingNoOfLOPDays = objLeaveApplicationEventData.GetRemainingNoOfLOP(intEmpId, intLeaveTypeId, Convert.ToDateTime(strLeaveDate).ToShortDateString().ToString(), Convert.ToDateTime(strLeaveToDate).ToShortDateString().ToString(),intYearSettingsId);

                if (dsRemainingNoOfLOPDays.Tables.Count > 0 && dsRemainingNoOfLOPDays.Tables[0].Rows.Count > 0)
                {
                    // Renaming the table makes each row appear as a Details element in the XML;
                    // the inner row check repeats the outer one.
                    dsRemainingNoOfLOPDays.Tables[0].TableName = "Details";

                    if (dsRemainingNoOfLOPDays.Tables["Details"].Rows.Count > 0)
                    {
                        Response.Clear();
                        Response.ContentType = "text/xml";
                        Response.Write(dsRemainingNoOfLOPDays.GetXml());
                        dsRemainingNoOfLOPDays.Dispose();
                    }
                }
                else
                {
                    Response.Clear();
                    Response.ContentType = "text/xml";
                    Response.Write("Fail");
                }
            }
            catch
            {
                Response.Clear();
                Response.ContentType = "text/xml";
                Response.Write("Fail");
            }
        }
        // Reached on every path, so only the text written above is sent back.
        Response.End();
    }
}
