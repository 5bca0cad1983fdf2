using System;
using System.Data;

/// <summary>Leave applications (the newer pages).</summary>
public partial class LeaveApplicationEventData_Angler
{
    /// <summary>The approved leave of the active year of an employee, given by id or by employee code.</summary>
    public DataSet LoadEmployeeLeaveAvailed(string EmployeeId)
    {
        int id;
        string by = int.TryParse(EmployeeId, out id) ? "e.Employee_Id = @p0" : "e.Employee_Code_Id = @p0";
        return DataAccess.Select(
            "SELECT a.LeaveApplication_Id, COALESCE(t.LeaveTypeName, h.HolidayName, a.LeaveSource) AS LeaveTypeName, a.FromDate, a.ToDate, " +
            "a.NumberOfDays, a.Status, a.Reason FROM LeaveApplication a JOIN Employee e ON e.Employee_Id = a.Employee_Id " +
            "JOIN YearSettings y ON y.IsActive = 1 LEFT JOIN LeaveType t ON t.LeaveType_Id = a.LeaveType_Id LEFT JOIN Holiday h ON h.Holiday_Id = a.Holiday_Id " +
            "WHERE " + by + " AND a.Status = 'Approved' AND a.FromDate BETWEEN DATE(y.FromDate) AND y.ToDate ORDER BY a.FromDate",
            int.TryParse(EmployeeId, out id) ? (object)id : EmployeeId);
    }
}
