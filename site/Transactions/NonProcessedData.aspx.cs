/*
 * Builds per-request context for the non-processed data transactions page and holds a rights
 * check. Page_Load runs the base page load, then reads the active language, employee ID and user
 * group name from session, and builds a ResourceManager and culture from them. UserRights asks
 * checkRights with 7 and the session's userGroup_Id, and sends the user to
 * TransactionLandingPage.aspx when the first returned table has no rows.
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
using DevExpress.Web;

public partial class Transactions_NonProcessedData : Base.BasePage
{
    # region Class Instances
    NonProcessed objNonProcessed = new NonProcessed();
    Cls_CheckUser objCheckUser = new Cls_CheckUser();
    # endregion

    #region Variable Declaration

    DataSet ds_Checkuser = new DataSet();     
    DataSet ds_NonProcessed = new DataSet();

    # endregion

    #region "Variable Declaration"

    private ResourceManager rm;
    private CultureInfo ci;
    int EmployeeID;
    string source_Language;
    string gstrUserGroupName=string.Empty;
    string strScript = string.Empty;
   
    # endregion

    #region "Page Event Handlers"

    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);

        source_Language = Convert.ToString(Session["Session_ActiveLanguage"]);
        rm=new ResourceManager(source_Language,Assembly.Load("App_GlobalResources"));
        ci = Thread.CurrentThread.CurrentCulture;
        
        // Session must hold EmpAutoID as numeric text; a missing entry becomes an empty string,
        // which Convert.ToInt32 rejects with a FormatException.
        EmployeeID=Convert.ToInt32(Convert.ToString(Session["EmpAutoID"]));
        gstrUserGroupName = Convert.ToString(Session["UserGroupName"]);
       
    }

    #endregion 

    #region Functions

    #region Validate Rights
    void UserRights()//user rights
    {
        // Only the row count of the first table matters: any row grants access, and the contents
        // are never read.
        ds_Checkuser = objCheckUser.checkRights(7, Convert.ToInt32(Session["userGroup_Id"]), "");

        if (ds_Checkuser.Tables[0].Rows.Count > 0)
        {
            // No need to relocate at First time
        }
        else
        {
            // Response.Redirect with one argument also ends the current response, so nothing after
            // this call runs.
            Response.Redirect("TransactionLandingPage.aspx");
        }
    }
	#endregion

	#endregion
}
