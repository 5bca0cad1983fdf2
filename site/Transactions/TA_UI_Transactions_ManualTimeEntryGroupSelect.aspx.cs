/*
 * On first load it lists, as check boxes, the active employees whose Level_Id is in the node list
 * of the user's org levels. On Add it rebuilds the login's list from the checked boxes, reads that
 * list back into the session and opens the add page with fl=1.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

/// <summary>
/// Picks the employees of a group manual time entry (the page the group entry's "Add" button opens): the picked employees
/// become the user's selection list and Session["GroupEmployees"], which TA_UI_Transactions_ManualTimeEntryAdd.aspx?fl=1 lists.
/// </summary>
public partial class Transactions_TA_UI_Transactions_ManualTimeEntryGroupSelect : Base.BasePage
{
    ShiftAllocationEvendata objShiftAllocation = new ShiftAllocationEvendata();

    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        // Without add rights on page 26 the user is sent to the landing page; Response.Redirect
        // ends the request here, so nothing below runs.
        if (new Cls_CheckUser().checkRights(26, Convert.ToInt32(Session["userGroup_Id"]), "addPrv").Tables[0].Rows.Count == 0)
            Response.Redirect("TransactionLandingPage.aspx");
        // Filling only on the first load keeps the posted check box states; a rebind would clear
        // them before btnAdd_Click reads them.
        if (!IsPostBack)
        {
            string nodes = new Rpt_Common().getNodes(Convert.ToInt32(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));
            cblEmployees.DataSource = DataAccess.Select(
                "SELECT Employee_Id, CONCAT(Employee_Code_Id, ' - ', EmployeeName) AS Employee FROM Employee WHERE IsActive = 1 AND FIND_IN_SET(Level_Id, @p0) " +
                "ORDER BY Employee_Code_Id", nodes);
            cblEmployees.DataTextField = "Employee";
            cblEmployees.DataValueField = "Employee_Id";
            cblEmployees.DataBind();
        }
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        int loginEmpAutoId = Convert.ToInt32(Session["EmpAutoId"]);
        // Called before the inserts, under the same login id that SelectEmployeeDetails reads back
        // below.
        objShiftAllocation.DeleteEmpShiftDetails(loginEmpAutoId);
        foreach (ListItem item in cblEmployees.Items)
        {
            if (!item.Selected)
                continue;
            // Rows[0] needs the item's employee id to still exist; each checked item costs one
            // query.
            DataRow dr = DataAccess.Select("SELECT Employee_Code_Id, EmployeeName FROM Employee WHERE Employee_Id = @p0", Convert.ToInt32(item.Value)).Tables[0].Rows[0];
            objShiftAllocation.InsertEmpDetails(Convert.ToInt32(item.Value), Convert.ToString(dr["Employee_Code_Id"]), Convert.ToString(dr["EmployeeName"]), loginEmpAutoId);
        }
        Session["GroupEmployees"] = objShiftAllocation.SelectEmployeeDetails(loginEmpAutoId);
        Session["CheckRecordsAddInPopUP"] = "GroupSelect";
        Response.Redirect("TA_UI_Transactions_ManualTimeEntryAdd.aspx?fl=1");
    }
}
