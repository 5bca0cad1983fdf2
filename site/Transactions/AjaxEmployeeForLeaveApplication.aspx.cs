/*
 * Answers an AJAX request on the first load with the employees available for a leave application,
 * written as XML, and then ends the response so no page markup follows. It takes the parent level
 * from the session, resolves that level's node list with the user's level rights, and then queries
 * the employees and the successive-days count. The count is kept in the session, and the text
 * "Fail" replaces the XML when there is no level or no rows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Transactions_AjaxEmployeeForLeaveApplication : Base.BasePage
{

    #region Declaration
    DataSet dsEmployees = new DataSet();
    LeaveApplicationEventData objLeaveApplicationEventData = new LeaveApplicationEventData();
    int DaysForSuccessive;
    #endregion

    #region Page Load
    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        if (!IsPostBack)
        {
            try
            {
                int parentLevelId;
                // ParentLevelID wins when present and is copied to LeaveParentLevelID, so later
                // requests without it fall back to the same level; with neither set,
                // Convert.ToInt32 of null gives 0 and the reply is "Fail".
                if (Session["ParentLevelID"] == null)
                {
                    parentLevelId = Convert.ToInt32(Session["LeaveParentLevelID"]);
                }
                else
                {
                    parentLevelId = Convert.ToInt32(Session["ParentLevelID"]);
                    Session["LeaveParentLevelID"]=Convert.ToInt32(Session["ParentLevelID"]);
                }
                if (parentLevelId != 0)
                {
                    Rpt_Common rptCommon = new Rpt_Common();
                    string strNodeId = "";
                    if (parentLevelId != 0)
                    {
                        strNodeId = rptCommon.getNodes(parentLevelId, Convert.ToString(Session["LevelRights"]));
                    }
                    dsEmployees = objLeaveApplicationEventData.GetEmployeeForLeaveApplication(Convert.ToInt32(Session["EmpAutoId"]), strNodeId, Convert.ToString(Session["UserGroupName"]), Convert.ToString(Session["GradeLevel"]), parentLevelId);
                    DaysForSuccessive = objLeaveApplicationEventData.GetSuccessiveDaysCount(parentLevelId);
                    if (dsEmployees.Tables.Count > 0)
                    {
                        Session["DaysForSuccessive"] = DaysForSuccessive;
                        // Renaming the first table makes GetXml write each row as a Details
                        // element.
                        dsEmployees.Tables[0].TableName = "Details";
                        if (dsEmployees.Tables["Details"].Rows.Count > 0)
                        {
                            Response.Clear();
                            Response.ContentType = "text/xml";
                            Response.Write(dsEmployees.GetXml());
                            dsEmployees.Dispose();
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
                Response.Write(ex.Message);
            }
            // Response.End stops the request here, so a result with no tables at all produces an
            // empty response.
            Response.End();
        }
    }
    #endregion
}
