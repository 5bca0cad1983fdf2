/*
 * Sets up a filter screen: labels come from the session's resource table, and on the first request
 * the employee category and type lists are filled. Users that CheckIndividualUser scores 1 or more
 * get an emptied filter placeholder and a hidden details section instead. A session without a
 * language is redirected to index.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Base;
using System.Globalization;
using System.Threading;
using System.Resources;
using System.Reflection;


public class Transactions_TA_UI_Transaction_YearClosure_Modify : BasePage
{
    protected System.Web.UI.WebControls.Label lblYearClosureModify;
    protected System.Web.UI.WebControls.TextBox txtEmployeeName;
    protected System.Web.UI.WebControls.TextBox txtEmployeeId;
    protected System.Web.UI.WebControls.Label lblEmpCategory;
    protected System.Web.UI.WebControls.DropDownList ddlEmpCatagory;
    protected System.Web.UI.WebControls.Label lblEmpType;
    protected System.Web.UI.WebControls.DropDownList ddlEmpType;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divEmployeeDetails;
    protected UserControls_TA_uc_OrgLevelFilter_Updated TA_uc_OrgLevel_Filter1;
    protected System.Web.UI.WebControls.PlaceHolder PlaceHolderYearClosure;
    protected System.Web.UI.WebControls.Button btn_View;
    protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;

    ResourceManager rm;
    CultureInfo ci;
    EmployeeEventData objEmployee = new EmployeeEventData();

    Cls_CheckUser objCheckUser = new Cls_CheckUser();
    /// <summary>
    /// Assigned only on the first request; post backs call CheckIndividualUser again.
    /// </summary>
    int intIndividualUser;

    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);

        if (Session["Session_ActiveLanguage"] == null)
        {
            // Response.Redirect(string) ends the response, so the code below does not run for such
            // a session.
            Response.Redirect("../index.aspx");
        }
        else
        {
            string strCultureName = Convert.ToString(Session["Session_ActiveLanguage"]);
            rm = new System.Resources.ResourceManager(strCultureName, System.Reflection.Assembly.Load("App_GlobalResources"));
            ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            LoadStrings(ci);

        }

        if (!Page.IsPostBack)
        {
            intIndividualUser = objCheckUser.CheckIndividualUser(Convert.ToString(Session["UserGroupName"]));
            // The return skips binding the lists for these users.
            if (intIndividualUser >= 1)
            {
                PlaceHolderYearClosure.Controls.Clear();
                divEmployeeDetails.Visible = false;
                return;
            }

            BindingEmployeeCategoryandType();
        }
        else if (objCheckUser.CheckIndividualUser(Convert.ToString(Session["UserGroupName"])) >= 1)
        {
            // The markup rebuilds the filter on every post back: it goes again.
            PlaceHolderYearClosure.Controls.Clear();
        }
    }

    private void LoadStrings(CultureInfo ci)
    {
        btn_View.Text = rm.GetString("btn_View", ci);
        lblYearClosureModify.Text = rm.GetString("lbl_YearClosureModify", ci);
        // Each list needs a first item, taken from the markup, whenever this runs, which is on
        // every request.
        ddlEmpCatagory.Items[0].Text = rm.GetString("Select", ci);
        ddlEmpType.Items[0].Text = rm.GetString("Select", ci);
    }
    private void BindingEmployeeCategoryandType()
    {
        DataSet dsEmployeeCategory = new DataSet();
        // Each list is rebound only when its query returns rows; otherwise the items already in
        // the list stay.
        dsEmployeeCategory = objEmployee.SelectCategoryDetailsEmployee("");

        if (dsEmployeeCategory != null)
        {
            if (dsEmployeeCategory.Tables[0].Rows.Count > 0)
            {
                this.ddlEmpCatagory.DataSource = dsEmployeeCategory;
                this.ddlEmpCatagory.DataTextField = "CategoryName";
                this.ddlEmpCatagory.DataValueField = "CategoryId";
                this.ddlEmpCatagory.DataBind();
            }
            dsEmployeeCategory.Dispose();
            foreach (ListItem li in ddlEmpCatagory.Items)
            {
                // Each item's title repeats its text so that long names show as a tooltip.
                li.Attributes.Add("title", li.Text);
            }

        }
        DataSet dsEmployeeType = new DataSet();
        dsEmployeeType = objEmployee.SelectTypeDetailsEmployee("");

        if (dsEmployeeType != null)
        {
            if (dsEmployeeType.Tables[0].Rows.Count > 0)
            {
                this.ddlEmpType.DataSource = dsEmployeeType;
                this.ddlEmpType.DataTextField = "TypeName";
                this.ddlEmpType.DataValueField = "TypeId";
                this.ddlEmpType.DataBind();
            }
            dsEmployeeType.Dispose();
            foreach (ListItem li in ddlEmpType.Items)
            {
                li.Attributes.Add("title", li.Text);
            }

        }
    }

}
