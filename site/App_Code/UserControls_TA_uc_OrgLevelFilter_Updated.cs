using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// The org-level filter (UserControls/TA_uc_OrgLevelFilter_Updated.ascx): lists the level of the signed-in user and the
/// levels under it (within the group's level rights) and writes the chosen level to Session["parentLevelId"] on every
/// request, before the page's Load, as the pages that hold it read it.
/// </summary>
public class UserControls_TA_uc_OrgLevelFilter_Updated : UserControl
{
    protected DropDownList ddlOrgLevel;

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        Page.PreLoad += Page_PreLoad;
    }

    void Page_PreLoad(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            int levelId = Convert.ToInt32(DataAccess.Scalar("SELECT Level_Id FROM Employee WHERE Employee_Id = @p0", Convert.ToInt32(Session["EmpAutoId"])));
            string nodes = new Rpt_Common().getNodes(levelId, Convert.ToString(Session["LevelRights"]));
            DataSet ds = DataAccess.Select("SELECT Level_Id, LevelName FROM OrgLevel WHERE FIND_IN_SET(Level_Id, @p0) ORDER BY Level_Id", nodes);
            ddlOrgLevel.DataSource = ds.Tables[0];
            ddlOrgLevel.DataTextField = "LevelName";
            ddlOrgLevel.DataValueField = "Level_Id";
            ddlOrgLevel.DataBind();
        }
        if (ddlOrgLevel.SelectedValue != "")
            Session["parentLevelId"] = Convert.ToInt32(ddlOrgLevel.SelectedValue);
    }
}
