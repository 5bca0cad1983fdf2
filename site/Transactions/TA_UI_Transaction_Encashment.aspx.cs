using System;
using System.Data;
using System.Web;

/// <summary>
/// The encashments a user may modify (every employee's for SuperAdmin or special rights, else his own and those of the employees
/// reporting to or sanctioned by him), each linking TA_UI_Transaction_EncashmentModify.aspx with the query string it reads.
/// </summary>
public partial class Transactions_TA_UI_Transaction_Encashment : Base.BasePage
{
    EncashmentEventData objEncashmentEventData = new EncashmentEventData();

    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        if (Convert.ToString(Session["UserGroupName"]) == "SuperAdmin" || Convert.ToString(Session["HasSpecialRights"]) == "True")
            grvEncashment.DataSource = objEncashmentEventData.GetEncashmentDetailsForSuperAdmin();
        else
            grvEncashment.DataSource = objEncashmentEventData.GetEncashmentDetails(Convert.ToInt32(Session["EmpAutoId"]));
        grvEncashment.DataBind();
    }

    protected string ModifyUrl(object dataItem)
    {
        DataRowView dr = (DataRowView)dataItem;
        return "TA_UI_Transaction_EncashmentModify.aspx?EmployeeId=" + dr["Employee_Id"] + "&LeaveTypeId=" + dr["LeaveType_Id"] +
            "&LeaveTypeName=" + HttpUtility.UrlEncode(Convert.ToString(dr["LeaveTypeName"])) + "&EmployeeCodeId=" + HttpUtility.UrlEncode(Convert.ToString(dr["Employee_Code_Id"])) +
            "&EmployeeName=" + HttpUtility.UrlEncode(Convert.ToString(dr["EmployeeName"])) + "&NoOfDays=" + dr["NoOfDays"] + "&EncashmentId=" + dr["Encashment_Id"] +
            "&Reason=" + HttpUtility.UrlEncode(Convert.ToString(dr["Reason"]));
    }
}
