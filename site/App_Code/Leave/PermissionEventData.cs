using System;
using System.Data;

/// <summary>Permissions: short leave in hours ("HH:MM"), limited a month by the permission rules of the leave policy.</summary>
public partial class PermissionEventData
{
    /// <summary>The permission rules of the leave policy the employee is under today: most hours and instances a month.</summary>
    public DataSet GetMaxNoOfHours_ByLeavePolicy(int EmpId)
    {
        return DataAccess.Select(
            "SELECT pp.Permission_MaxHrs_Month, pp.Permission_MaxInstances_Month, pp.Permission_MaxHrs_Day FROM EmployeeLeavePolicy ep " +
            "JOIN PermissionPolicy pp ON pp.LeavePolicy_Id = ep.LeavePolicy_Id " +
            "WHERE ep.Employee_Id = @p0 AND CURDATE() BETWEEN ep.FromDate AND COALESCE(ep.ToDate, '9999-12-31')", EmpId);
    }

    /// <summary>The permissions (not rejected or cancelled) of the employee in the month of the date: how many, and their hours as "HH:MM".</summary>
    public DataSet GetHoursAlreadyTaken(int EmpId, DateTime permissionDate)
    {
        return DataAccess.Select(
            "SELECT x.InstancesTaken, CONCAT(LPAD(FLOOR(x.Minutes / 60), 2, '0'), ':', LPAD(MOD(x.Minutes, 60), 2, '0')) AS HoursTakenInMinutes FROM (" +
            "SELECT COUNT(*) AS InstancesTaken, CAST(COALESCE(SUM(SUBSTRING_INDEX(Permission_Hours, ':', 1) * 60 + SUBSTRING_INDEX(Permission_Hours, ':', -1)), 0) AS SIGNED) AS Minutes " +
            "FROM Permission WHERE Employee_Id = @p0 AND Permission_Status IN " + LeaveArea.Taken +
            " AND Permission_Date BETWEEN @p1 - INTERVAL (DAYOFMONTH(@p1) - 1) DAY AND LAST_DAY(@p1)) x", EmpId, permissionDate.Date);
    }
}
