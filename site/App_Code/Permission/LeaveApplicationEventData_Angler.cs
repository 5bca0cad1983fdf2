using System;
using System.Data;
using System.Globalization;

/// <summary>Members of the leave application business class that the permission sanction page calls.</summary>
public partial class LeaveApplicationEventData_Angler
{
    /// <summary>
    /// The employee's approvers: Reporting_To and Leave_Sanc_Authority (ids, empty when none) with their names
    /// ReportingToEmployee and SanctioningEmployee.
    /// </summary>
    public DataTable GetApprovalAuthorityIds(int employeeId)
    {
        DataSet ds = DataAccess.Select(
            "SELECT COALESCE(CAST(e.ReportingTo AS CHAR), '') AS Reporting_To, COALESCE(r.EmployeeName, '') AS ReportingToEmployee, " +
            "COALESCE(CAST(e.SanctioningAuthority AS CHAR), '') AS Leave_Sanc_Authority, COALESCE(s.EmployeeName, '') AS SanctioningEmployee " +
            "FROM Employee e LEFT JOIN Employee r ON r.Employee_Id = e.ReportingTo LEFT JOIN Employee s ON s.Employee_Id = e.SanctioningAuthority " +
            "WHERE e.Employee_Id = @p0", employeeId);
        return ds.Tables[0];
    }

    /// <summary>
    /// Marks the employee's processed attendance from fromDate to toDate (dates in the data layer's "yyyy/MM/dd" or the
    /// user's "dd/MM/yyyy") with the flag, 0 meaning "to be processed again".
    /// </summary>
    public int UpdateProcessedDataFlag(int employeeId, string fromDate, string toDate, int flag)
    {
        return DataAccess.Execute(
            "UPDATE ProcessedData SET IsProcessed = @p3 WHERE Employee_Id = @p0 AND ProcessDate BETWEEN @p1 AND @p2",
            employeeId, ParseDate(fromDate), ParseDate(toDate), flag);
    }

    /// <summary>The mail template (ScriptText) of a task.</summary>
    public DataTable GetEmailScripts(string task)
    {
        return DataAccess.Select("SELECT Task, ScriptText FROM EmailScripts WHERE Task = @p0", task).Tables[0];
    }

    /// <summary>The employee's name ("" when there is no such employee).</summary>
    public string GetEmployeeName(int empId)
    {
        return Convert.ToString(DataAccess.Scalar("SELECT EmployeeName FROM Employee WHERE Employee_Id = @p0", empId));
    }

    /// <summary>Keeps a mail that could not be sent (for the module, about the application id) to be sent later.</summary>
    public int InsertLeaveApplicationDetailsInEmailTrigger(int applicationId, string fromId, string toId, string ccId, string subject,
        string body, string attachment, string module)
    {
        return DataAccess.Execute(
            "INSERT INTO EmailTrigger (Application_Id, FromId, ToId, CCId, Subject, Body, Attachment, Module, CreatedOn) " +
            "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, NOW())",
            applicationId, fromId, toId, ccId, subject, body, attachment, module);
    }

    static DateTime ParseDate(string date)
    {
        return DateTime.ParseExact(date.Trim().Split(' ')[0], new[] { "yyyy/MM/dd", "dd/MM/yyyy", "dd/MMM/yyyy", "yyyy-MM-dd" },
            CultureInfo.InvariantCulture, DateTimeStyles.None);
    }
}
