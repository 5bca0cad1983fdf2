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
