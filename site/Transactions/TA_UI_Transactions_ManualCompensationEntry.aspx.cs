using System;

/// <summary>
/// The comp-off requests a user may edit (the rights of the edit page; an individual user his own, any other user those of
/// the employees of his org levels), each linking the edit page, which returns here.
/// </summary>
public partial class Transactions_TA_UI_Transactions_ManualCompensationEntry : Base.BasePage
{
    LeaveApplicationEventData objLeaveApplication = new LeaveApplicationEventData();
    Cls_CheckUser objCheckUser = new Cls_CheckUser();

    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        if (objCheckUser.checkRights(254, Convert.ToInt32(Session["userGroup_Id"]), "addPrv").Tables[0].Rows.Count == 0)
            Response.Redirect("TransactionLandingPage.aspx");
        string nodes = new Rpt_Common().getNodes(Convert.ToInt32(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));
        int ownId = objCheckUser.CheckIndividualUser(Convert.ToString(Session["UserGroupName"])) == 1 ? Convert.ToInt32(Session["EmpAutoId"]) : 0;
        grvCompensation.DataSource = objLeaveApplication.SelectCompensationDetails(nodes, ownId);
        grvCompensation.DataBind();
    }
}
