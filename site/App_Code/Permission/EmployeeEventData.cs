using System;
using System.Data;

/// <summary>Members of the employee business class that the mail-address picker calls.</summary>
public partial class EmployeeEventData
{
    /// <summary>
    /// The active employees under the level nodes (comma list), by name and code (parts; empty: any), with their mail
    /// address (EmailId, empty when none). A group other than SuperAdmin sees only grades at or below its grade level.
    /// </summary>
    public DataSet SelectEmployeeEmailId(string nodes, string employeeName, string employeeCode, string userGroupName, string gradeLevel)
    {
        return DataAccess.Select(
            "SELECT e.Employee_Id, e.Employee_Code_Id, e.EmployeeName, COALESCE(e.Email, '') AS EmailId, l.LevelName " +
            "FROM Employee e JOIN OrgLevel l ON l.Level_Id = e.Level_Id LEFT JOIN Grade g ON g.Grade_Id = e.Grade_Id " +
            "WHERE e.IsActive = 1 AND FIND_IN_SET(e.Level_Id, @p0) AND (@p1 = '' OR e.EmployeeName LIKE CONCAT('%', @p1, '%')) " +
            "AND (@p2 = '' OR e.Employee_Code_Id LIKE CONCAT('%', @p2, '%')) " +
            "AND (@p3 = 'SuperAdmin' OR @p4 = '' OR g.GradeLevel >= @p4) ORDER BY e.Employee_Code_Id",
            nodes ?? "", (employeeName ?? "").Trim(), (employeeCode ?? "").Trim(), userGroupName ?? "", gradeLevel ?? "");
    }
}
