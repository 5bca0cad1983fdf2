/*
 * Serves a popup request that adds or removes one employee through ShiftAllocationEvendata, chosen
 * by the Mode query parameter. The session's employee id and the query EmpId and Mode are read on
 * a non-postback request. Insert looks up the employee's code and name first, Delete passes only
 * the ids, and either one writes "Fail" if it throws.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Resources;
using Base;
using System.Data.SqlClient;
public partial class Transactions_AjaxShiftExchangePopUp : Base.BasePage
{
    int Empid;
    int loginEmployeeId;
    string EmpCode = "";
    string EmpName = "";
    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender,e);

            if (!Page.IsPostBack)
            {
                if (Session["EmpAutoID"] != null)
                {
                    // Stays 0 when the session has no EmpAutoID; this value is passed as the
                    // acting employee to both insert and delete.
                    loginEmployeeId = int.Parse(Session["EmpAutoID"].ToString());
                }

                Empid = Convert.ToInt32(Request.QueryString["EmpId"].ToString());
                Mode = Request.QueryString["Mode"].ToString();
            }

            // The match is case-sensitive, and a Mode other than "Insert" or "Delete" does
            // nothing.
            if (Mode == "Insert")
            {
                InsertEmpDetails();
            }

            if (Mode == "Delete")
            {
                DeleteEmpDetails();
            }
     }


    #region ShiftEmps
    private string Mode = "";
    ShiftAllocationEvendata obj = new ShiftAllocationEvendata();
    public void InsertEmpDetails()
    {
        DataSet dsEmployeeInfo = new DataSet();
        try
        {
            dsEmployeeInfo = obj.GetEmployee(Empid);

            // Expects at least one row with Employee_Code_Id and "Employee Name" columns; with no
            // row the lookup throws and the reply is "Fail".
            EmpCode = dsEmployeeInfo.Tables[0].Rows[0]["Employee_Code_Id"].ToString();
            EmpName = dsEmployeeInfo.Tables[0].Rows[0]["Employee Name"].ToString();
                
            obj.InsertEmpDetails(Empid, EmpCode, EmpName, loginEmployeeId);
        }
        catch (Exception ex)
        {
            Response.Write("Fail");
        }


    }

    public void DeleteEmpDetails()
    {
        try
        {
            obj.DeleteEmpDetails(Empid, loginEmployeeId);
        }
        catch (Exception ex)
        {
            Response.Write("Fail");
        }
    }
    #endregion

}
