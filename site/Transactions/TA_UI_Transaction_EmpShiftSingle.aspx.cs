/*
 * Answers with plain text instead of a rendered page. Page_Load takes the employee code from the
 * EmployeeCodeID query string and calls loadEmployeeDetails. That method looks the employee up,
 * then clears, and when found refills, the shift detail rows keyed by the signed-in user's
 * EmpAutoID, setting session flags in both cases. Page_Load then writes either the session ID or
 * "Invalid EmployeeCode" and ends the response. Every branch assigns strSessionID, so the written
 * body is never left unset.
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

public partial class Transactions_EmpShiftSingle : Base.BasePage
{
    # region "Variable declarations"

    ResourceManager rm;
    CultureInfo ci;
    cls_Common objCommon = new cls_Common();
    ShiftAllocationEvendata objShiftAllocation =new ShiftAllocationEvendata();
    string EmployeeCode="";
    string strSessionID;
    int intLeave, intpermission, intOnduty;
    # endregion

    # region PageLoad

    /// <summary>
    /// LoadEvent
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected override void Page_Load(System.Object sender, System.EventArgs e)
    {
        // Forces a full garbage collection on every request before any other work.
        GC.Collect();
        base.Page_Load(sender, e);
        string source_Language = Convert.ToString(Session["Session_ActiveLanguage"]);
        rm = new ResourceManager(source_Language, Assembly.Load("App_GlobalResources"));
        ci = Thread.CurrentThread.CurrentCulture;
        // Without the query value, EmployeeCode stays empty and is still passed to the lookup.
        if (Request.QueryString["EmployeeCodeID"] != null)
        {
            EmployeeCode = Convert.ToString(Request.QueryString["EmployeeCodeID"]);
        }

        loadEmployeeDetails();
        // Response.End stops page processing here, so the reply body is only this string and no
        // page markup follows.
        Response.Write(strSessionID);
        Response.End();
    }

    # endregion

    # region METHODS

    private void loadEmployeeDetails()
    {
        DataSet dsEmployee = new DataSet();
        dsEmployee = objShiftAllocation.GetEmployeeUsingCode(EmployeeCode, Convert.ToString(Session["UserGroupName"]),Convert.ToInt32(Session["EmpAutoID"]));
        // Both failure shapes, no tables at all or an empty first table, take the same path:
        // delete, mark invalid, set the flags.
        if (dsEmployee.Tables.Count > 0)
        {
            if (dsEmployee.Tables[0].Rows.Count > 0)
            {

                int intEmpID = 0;
                string strEmpCode = "";
                string strEmpName = "";
                int intParentLevelId = 0;
                // Only the first row is used. Employee_ID and parentLevelID must be non-null
                // integers, since Convert.ToInt32 throws on DBNull.
                intEmpID = Convert.ToInt32(dsEmployee.Tables[0].Rows[0]["Employee_ID"]);
                strEmpCode = Convert.ToString(dsEmployee.Tables[0].Rows[0]["Employee_Code_Id"]);
                strEmpName = Convert.ToString(dsEmployee.Tables[0].Rows[0]["EmployeeName"]);
                intParentLevelId = Convert.ToInt32(dsEmployee.Tables[0].Rows[0]["parentLevelID"]);
                // The delete runs before the insert, and both are keyed by the signed-in user's
                // EmpAutoID rather than by the looked-up employee.
                objShiftAllocation.DeleteEmpShiftDetails(Convert.ToInt32(Session["EmpAutoID"]));
                objShiftAllocation.InsertEmpDetails(intEmpID, strEmpCode, strEmpName, Convert.ToInt32(Session["EmpAutoID"]));

                //Set Session Values
                DataSet dsEmpDetails = new DataSet();
                dsEmpDetails = objShiftAllocation.SelectEmployeeDetails(Convert.ToInt32(Session["EmpAutoID"]));
                // The reloaded details go into session for later requests, and parentLevelID is
                // stored as text under currentSession.
                Session["EmpDetails"] = dsEmpDetails;
                Session["CheckRecordsAddInPopUP"] = "TEst";
                Session["ISSingleorMultiple"] = "IsSingle";
                Session["DataAddedby"] = "IsSingle";
                Session["currentSession"] = Convert.ToString(intParentLevelId);
                // Returning the session ID is what the caller receives as the success reply.
                strSessionID = Convert.ToString(Session.SessionID);
            }
            else    //Employee not found then delete session data and clear necessary fields
            {
                // Same delete as the found case but with no insert; EmpDetails and currentSession
                // keep whatever values they had before.
                objShiftAllocation.DeleteEmpShiftDetails(Convert.ToInt32(Session["EmpAutoID"]));
                strSessionID = "Invalid EmployeeCode";
                Session["CheckRecordsAddInPopUP"] = "TEst";
                Session["DataAddedby"] = "IsSingle";
                Session["ISSingleorMultiple"] = "IsSingle";
            }
        }
        else
        {
            objShiftAllocation.DeleteEmpShiftDetails(Convert.ToInt32(Session["EmpAutoID"]));
            strSessionID = "Invalid EmployeeCode";
            Session["CheckRecordsAddInPopUP"] = "TEst";
            Session["DataAddedby"] = "IsSingle";
            Session["ISSingleorMultiple"] = "IsSingle";
        }
    }
    #endregion
}
