using System;
using System.Data;

/// <summary>Members of the leave business class that the compressed work hours pages call.</summary>
public partial class LeaveApplicationEventData
{
    /// <summary>The user group of an employee (GroupName).</summary>
    public DataSet GetEmployeeGroupName(int empAutoId)
    {
        return DataAccess.Select(
            "SELECT g.UserGroupName AS GroupName FROM Employee e JOIN UserGroup g ON g.UserGroup_Id = e.UserGroup_Id WHERE e.Employee_Id = @p0", empAutoId);
    }

    /// <summary>
    /// An employee's names, code, level, mail and mobile, with the mail of the reporting-to (ReportingToEmailID) and of
    /// the sanctioning authority (ApprovalAuthorityEmailID).
    /// </summary>
    public DataSet GetEmployeeDetails(int empAutoId)
    {
        return DataAccess.Select(
            "SELECT SUBSTRING_INDEX(e.EmployeeName, ' ', 1) AS Employee_FirstName, " +
            "TRIM(SUBSTRING(e.EmployeeName, CHAR_LENGTH(SUBSTRING_INDEX(e.EmployeeName, ' ', 1)) + 1)) AS Employee_LastName, " +
            "e.Employee_Code_Id, o.LevelName AS levelName, e.Level_Id AS LevelID, e.Email AS EmailID, e.MobileNo AS Mobile_Number, " +
            "r.Email AS ReportingToEmailID, s.Email AS ApprovalAuthorityEmailID FROM Employee e " +
            "JOIN OrgLevel o ON o.Level_Id = e.Level_Id LEFT JOIN Employee r ON r.Employee_Id = e.ReportingTo " +
            "LEFT JOIN Employee s ON s.Employee_Id = e.SanctioningAuthority WHERE e.Employee_Id = @p0", empAutoId);
    }

    /// <summary>The mail template of the name (ScriptText); no row when there is none.</summary>
    public DataTable GetEmailScripts(string scriptName)
    {
        return DataAccess.Select("SELECT ScriptName, ScriptText FROM EmailScripts WHERE ScriptName = @p0", scriptName).Tables[0];
    }

    /// <summary>How many active employees report to the employee (RecordsCount).</summary>
    public DataSet GetRecordsCountLeaveReportingTo(int empAutoId)
    {
        return DataAccess.Select("SELECT COUNT(*) AS RecordsCount FROM Employee WHERE ReportingTo = @p0 AND IsActive = 1", empAutoId);
    }

    /// <summary>How many active employees the employee sanctions (RecordsCount).</summary>
    public DataSet GetRecordsCountLeaveSanction(int empAutoId)
    {
        return DataAccess.Select("SELECT COUNT(*) AS RecordsCount FROM Employee WHERE SanctioningAuthority = @p0 AND IsActive = 1", empAutoId);
    }
}
