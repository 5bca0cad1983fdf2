/*
 * Handles AJAX calls that add or remove an employee's shift-allocation entry, chosen by the Mode
 * query value on the first request. Insert first looks up the employee's code and name, then
 * stores them with the acting user's id; Delete passes just the two ids. A failure writes "Fail"
 * and success writes nothing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Transactions_AjaxShiftAllocation : Base.BasePage
{

    #region Declaration
    string EmpCode = "";
    string EmpName = "";
    string Mode = "";
    int Empid;
    int loginEmployeeId;
    ShiftAllocationEvendata obj = new ShiftAllocationEvendata();
    #endregion

    #region Page Load
    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        if (!Page.IsPostBack)
        {
            if (Session["EmpAutoID"] != null)
            {
                loginEmployeeId = int.Parse(Session["EmpAutoID"].ToString());
            }
            Empid = Convert.ToInt32(Request.QueryString["EmpId"].ToString());
            Mode = Request.QueryString["Mode"].ToString();
        }
        // On a postback the query values are not read, so Mode keeps its empty default and neither
        // action runs.
        if (Mode == "Insert")
        {
            InsertEmpDetails();
        }
        if (Mode == "Delete")
        {
            DeleteEmpDetails();
        }
    }
    #endregion

    #region Insert data
    public void InsertEmpDetails()
    {
        try
        {
            DataSet ds = new DataSet();
            ds = obj.GetEmployee(Empid);
            // Only the first returned row is used; an empty result throws and the caller sees
            // "Fail".
            EmpCode = ds.Tables[0].Rows[0]["Employee_Code_Id"].ToString();
            EmpName = ds.Tables[0].Rows[0]["Employee Name"].ToString();
            obj.InsertEmpDetails(Empid, EmpCode, EmpName, loginEmployeeId);
        }
        catch (Exception e)
        {
            Response.Write("Fail");
        }

    }
    #endregion

    #region Delete data
    public void DeleteEmpDetails()
    {

        try
        {
            obj.DeleteEmpDetails(Empid, loginEmployeeId);
        }
        catch (Exception e)
        {
            Response.Write("Fail");
        }

    }
    #endregion
}
