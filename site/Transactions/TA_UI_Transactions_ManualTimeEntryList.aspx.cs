/*
 * Prepares the manual time entry list page. On the first load only, it runs the base page check
 * and sets the menu entry. On every request it loads the label texts from the resource set named
 * by the session's active language, using the thread culture. It also sets the site map provider
 * from the session, and hides the Import and Export controls when the session's Demo value is
 * "Express".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Threading;


public partial class Transactions_TA_UI_Transactions_ManualTimeEntryList : Base.BasePage
{
    cls_Common objClassCommon = new cls_Common();
    private ResourceManager rm;

    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        if (!Page.IsPostBack)
        {
            base.CheckPages(0);
            objClassCommon.menu("ManualEntries", "26");
        }
        string Languages = Convert.ToString(Session["Session_ActiveLanguage"]);
        // The session language names the resource base set, so a language without a matching
        // resource set in App_GlobalResources cannot be loaded here.
        rm = new ResourceManager(Languages, Assembly.Load("App_GlobalResources"));
        CultureInfo ci = Thread.CurrentThread.CurrentCulture;
        site.SiteMapProvider = Convert.ToString(Session["SiteMapProvider"]);
        // Runs on postbacks too, so the labels are set again on every request from the current
        // session language.
        LoadStrings(ci);
        if (Convert.ToString(Session["Demo"]) != string.Empty && Convert.ToString(Session["Demo"]) == "Express")
        {
            Import.Visible = false;
            Export.Visible = false;
        }

    }

    private void LoadStrings(CultureInfo ci)
    {
        lbl_HeaderManualEntry.Text = rm.GetString("UserGroups_ManualTimeEntry", ci);
        lbl_ManualTimeEntry.Text = rm.GetString("UserGroups_ManualTimeEntry", ci);       
        lblDiscrepancy.Text = rm.GetString("Discrepancy_Entry", ci);
        lbl_ManualTimeEntryImport.Text = rm.GetString("Transaction_ManualTimeEntryImport", ci);
        lbl_ManualTimeEntryExport.Text = rm.GetString("Transaction_ManualTimeEntryExport", ci);
    }
}
