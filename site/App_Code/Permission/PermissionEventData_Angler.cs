using System;
using System.Data;

/// <summary>
/// Permissions (short leave in hours) as the permission sanction pages read and change them: the lists for sanction,
/// one application with its employee, the conversation, the status change and the approvers' mail addresses.
/// </summary>
public partial class PermissionEventData_Angler
{
    const string SanctionListSql =
        "SELECT p.Permission_Id, p.Employee_Id, e.Employee_Code_Id, e.EmployeeName, l.LevelName, " +
        "DATE_FORMAT(p.Permission_AppliedDate, '%d/%m/%Y') AS Permission_AppliedDate, p.Permission_Date, p.Permission_FromTime, " +
        "p.Permission_ToTime, p.Permission_Hours, p.Permission_Status, p.Permission_Reason " +
        "FROM Permission p JOIN Employee e ON e.Employee_Id = p.Employee_Id JOIN OrgLevel l ON l.Level_Id = e.Level_Id " +
        "WHERE (@p0 IS NULL OR @p0 = '' OR FIND_IN_SET(e.Level_Id, @p0)) AND (@p1 IS NULL OR p.Permission_Status = @p1) " +
        "AND p.Permission_Date BETWEEN DATE(@p2) AND DATE(@p3) AND (@p4 = '' OR e.SwipeCardNo LIKE CONCAT('%', @p4, '%')) " +
        "AND (@p5 = '' OR e.EmployeeName LIKE CONCAT('%', @p5, '%')) AND (@p6 = '' OR e.Employee_Code_Id LIKE CONCAT('%', @p6, '%')) ";

    /// <summary>
    /// The permissions of every employee under the level nodes (comma list; null or empty: all levels) with the status
    /// (null: any) dated from..to, filtered by swipe card, name and code (parts; empty: any).
    /// </summary>
    public DataTable GetPermissionSanctionDetailsForSuperAdmin(string levelNodes, string status, DateTime fromDate, DateTime toDate,
        string swipeCardNo, string employeeName, string employeeCodeId, string userGroupName, short parentLevelId)
    {
        return Named(DataAccess.Select(SanctionListSql + "ORDER BY p.Permission_Date, p.Permission_Id",
            levelNodes, status, fromDate, toDate, swipeCardNo ?? "", employeeName ?? "", employeeCodeId ?? ""), "PermissionSanction");
    }

    /// <summary>As GetPermissionSanctionDetailsForSuperAdmin, for the employees the approver is reporting-to or sanctioning authority of.</summary>
    public DataTable GetPermissionSanctionDetails(int empAutoId, string levelNodes, string status, DateTime fromDate, DateTime toDate,
        string swipeCardNo, string employeeName, string employeeCodeId, string userGroupName, int parentLevelId)
    {
        return Named(DataAccess.Select(SanctionListSql + "AND (e.ReportingTo = @p7 OR e.SanctioningAuthority = @p7) ORDER BY p.Permission_Date, p.Permission_Id",
            levelNodes, status, fromDate, toDate, swipeCardNo ?? "", employeeName ?? "", employeeCodeId ?? "", empAutoId), "PermissionSanction");
    }

    /// <summary>One row: the number of employees whose sanctioning authority the employee is.</summary>
    public DataSet CheckSanctioningPerson(int empAutoId)
    {
        return DataAccess.Select("SELECT COUNT(*) AS Cnt FROM Employee WHERE SanctioningAuthority = @p0 AND IsActive = 1", empAutoId);
    }

    /// <summary>One row: the number of employees who report to the employee.</summary>
    public DataSet CheckReportingPerson(int empAutoId)
    {
        return DataAccess.Select("SELECT COUNT(*) AS Cnt FROM Employee WHERE ReportingTo = @p0 AND IsActive = 1", empAutoId);
    }

    /// <summary>The permission with its employee (mail address, code, name, level, designation).</summary>
    public DataTable GetPermissionByPermissionId(int permissionId)
    {
        return Named(DataAccess.Select(
            "SELECT p.Permission_Id, p.Employee_Id, e.Employee_Code_Id, e.Email AS EmailId, e.EmployeeName AS Employee_FirstName, " +
            "NULL AS Employee_lastname, l.LevelName AS name, e.Level_Id AS LevelId, e.DesignationId, p.Permission_Date, " +
            "p.Permission_FromTime, p.Permission_ToTime, p.Permission_Hours, p.Permission_Reason, p.Permission_Status, p.Remarks " +
            "FROM Permission p JOIN Employee e ON e.Employee_Id = p.Employee_Id JOIN OrgLevel l ON l.Level_Id = e.Level_Id " +
            "WHERE p.Permission_Id = @p0", permissionId), "PermissionDetails");
    }

    /// <summary>Adds a comment to the permission's conversation (commentsBy: 0 applicant, 1 reporting-to, 2 sanctioning, 3 other).</summary>
    public int UpdatePermissionApplicationConversation(int permissionId, string status, int commentsBy, string remarks, int empAutoId)
    {
        return DataAccess.Execute(
            "INSERT INTO PermissionConversation (Permission_Id, TimeStamp, CommentsBy, Emp_Id, Comments) VALUES (@p0, NOW(), @p1, @p2, @p3)",
            permissionId, commentsBy.ToString(), empAutoId, Unquote(remarks));
    }

    /// <summary>Sets the status and remarks; records who forwarded, or who sanctioned and when.</summary>
    public int UpdatePermissionSanction(int permissionId, string status, string remarks, int empAutoId)
    {
        return DataAccess.Execute(
            "UPDATE Permission SET Permission_Status = @p1, Remarks = @p2, " +
            "ForwardedBy = IF(@p1 = 'Forwarded', @p3, ForwardedBy), " +
            "SanctionedBy = IF(@p1 IN ('Approved', 'Rejected'), @p3, SanctionedBy), " +
            "SanctionDate = IF(@p1 IN ('Approved', 'Rejected'), NOW(), SanctionDate) WHERE Permission_Id = @p0",
            permissionId, status, Unquote(remarks), empAutoId);
    }

    /// <summary>The conversation of a permission, oldest first.</summary>
    public DataSet GetPermissionConversation(int permissionId)
    {
        return DataAccess.Select(
            "SELECT Conversation_Id, Permission_Id, TimeStamp, CommentsBy, Emp_Id, Comments FROM PermissionConversation " +
            "WHERE Permission_Id = @p0 ORDER BY TimeStamp, Conversation_Id", permissionId);
    }

    /// <summary>The sanctioning authority of the employee: EmailId, Employee_Id (no row when none).</summary>
    public DataSet SelectMailIdOfSanctionAuthority(int employeeId)
    {
        return DataAccess.Select(
            "SELECT a.Email AS EmailId, a.Employee_Id FROM Employee e JOIN Employee a ON a.Employee_Id = e.SanctioningAuthority WHERE e.Employee_Id = @p0",
            employeeId);
    }

    /// <summary>The reporting-to person of the employee: EmailId, Employee_Id (no row when none).</summary>
    public DataSet SelectMailIdOfReportingTo(int employeeId)
    {
        return DataAccess.Select(
            "SELECT a.Email AS EmailId, a.Employee_Id FROM Employee e JOIN Employee a ON a.Employee_Id = e.ReportingTo WHERE e.Employee_Id = @p0",
            employeeId);
    }

    // The pages double single quotes for the SQL of old; parameters take the text as typed.
    static string Unquote(string text)
    {
        return text == null ? null : text.Replace("''", "'");
    }

    // The pages keep these tables in view state, which needs a table name.
    static DataTable Named(DataSet ds, string name)
    {
        DataTable dt = ds.Tables[0];
        ds.Tables.Remove(dt);
        dt.TableName = name;
        return dt;
    }
}
