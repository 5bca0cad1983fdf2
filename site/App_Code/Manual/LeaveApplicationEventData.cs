using System;
using System.Data;

public partial class LeaveApplicationEventData
{
    /// <summary>The mail template (ScriptText) of the task; no row when there is none.</summary>
    public DataTable GetEmailScripts(string strTaskName)
    {
        return DataAccess.Select("SELECT TaskName, ScriptText FROM EmailScripts WHERE TaskName = @p0", strTaskName).Tables[0];
    }

    /// <summary>The employee's names, code, mail, org level and the mails of the reporting-to person and the sanctioning authority.</summary>
    public DataSet GetEmployeeDetails(int intEmployeeId)
    {
        return DataAccess.Select(
            "SELECT e.Employee_Id, e.Employee_Code_Id, SUBSTRING_INDEX(e.EmployeeName, ' ', 1) AS Employee_FirstName, " +
            "TRIM(SUBSTRING(e.EmployeeName, LENGTH(SUBSTRING_INDEX(e.EmployeeName, ' ', 1)) + 1)) AS Employee_LastName, e.Email AS EmailId, " +
            "e.MobileNo AS Mobile_Number, e.Level_Id AS LevelID, o.LevelName AS levelName, r.Email AS ReportingToEmailID, s.Email AS ApprovalAuthorityEmailID " +
            "FROM Employee e JOIN OrgLevel o ON o.Level_Id = e.Level_Id LEFT JOIN Employee r ON r.Employee_Id = e.ReportingTo " +
            "LEFT JOIN Employee s ON s.Employee_Id = e.SanctioningAuthority WHERE e.Employee_Id = @p0", intEmployeeId);
    }

    /// <summary>
    /// A compensation-off request with its employee: Employee_Id is the employee code shown, E_Employee_ID the employee's id;
    /// ApplicationDate and FromDate (the duty date) as "dd/MM/yyyy" (the session date format of the site).
    /// </summary>
    public DataSet SelectCompensationDatabyid(int intCompensationId)
    {
        return DataAccess.Select(
            "SELECT c.Compensation_Id, e.Employee_Code_Id AS Employee_Id, e.EmployeeName AS Employee_FirstName, c.Employee_Id AS E_Employee_ID, " +
            "DATE_FORMAT(c.ApplicationDate, '%d/%m/%Y') AS ApplicationDate, DATE_FORMAT(c.FromDate, '%d/%m/%Y') AS FromDate, c.DayWorked, " +
            "TIME_FORMAT(c.InTime, '%H:%i') AS InTime, TIME_FORMAT(c.OutTime, '%H:%i') AS OutTime, c.WorkedHours, c.Comp_Status, c.Reason, c.Process_RecID " +
            "FROM CompensationOff c JOIN Employee e ON e.Employee_Id = c.Employee_Id WHERE c.Compensation_Id = @p0", intCompensationId);
    }
}
