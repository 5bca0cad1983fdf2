using System;
using System.Data;

/// <summary>
/// The manual time entries of the employees of the user's org levels (as the group select picks them), newest first:
/// the page the manual time entry add page returns to.
/// </summary>
public partial class Transactions_TA_UI_Transactions_ManualTimeEntry : Base.BasePage
{
    ManualEntryEventData objManualEntry = new ManualEntryEventData();

    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        string nodes = new Rpt_Common().getNodes(Convert.ToInt32(Session["parentLevelId"]), Convert.ToString(Session["LevelRights"]));
        DataView entries = objManualEntry.GetManualEntrySanctionDetailsForSuperAdmin(Convert.ToInt32(Session["EmpAutoId"]), nodes, "All", "", "", 0, 0,
            "1900/01/01", "9999/12/31", "", Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(Session["parentLevelId"])).DefaultView;
        entries.Sort = "ManualTimeEntry_Id DESC";
        grvManualTimeEntry.DataSource = entries;
        grvManualTimeEntry.DataBind();
    }
}
