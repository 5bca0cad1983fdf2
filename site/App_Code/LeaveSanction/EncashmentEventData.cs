using System;
using System.Data;

/// <summary>Leave encashments.</summary>
public partial class EncashmentEventData
{
    /// <summary>Sets the days and the reason of one encashment; the number of rows changed.</summary>
    public int UpdateEncashmentDetails(int encashmentId, double numberOfDays, string reason)
    {
        return DataAccess.Execute("UPDATE LeaveEncashment SET NoOfDays = @p1, Reason = @p2 WHERE Encashment_Id = @p0",
            encashmentId, numberOfDays, reason);
    }

    /// <summary>The days stored of one encashment (0 when there is none).</summary>
    public double GetEncashmentDays(int encashmentId)
    {
        return Convert.ToDouble(DataAccess.Scalar("SELECT NoOfDays FROM LeaveEncashment WHERE Encashment_Id = @p0", encashmentId));
    }

    /// <summary>
    /// The approved encashments of the active year (those the encashment edit moves the quota of) of the employee and of the
    /// employees reporting to or sanctioned by him. Columns: Encashment_Id, Employee_Id, Employee_Code_Id, EmployeeName,
    /// LeaveType_Id, LeaveTypeName, NoOfDays, Reason.
    /// </summary>
    public DataTable GetEncashmentDetails(int empAutoId)
    {
        return SelectEncashmentDetails(empAutoId);
    }

    /// <summary>The approved encashments of the active year of every employee (SuperAdmin or special rights).</summary>
    public DataTable GetEncashmentDetailsForSuperAdmin()
    {
        return SelectEncashmentDetails(null);
    }

    static DataTable SelectEncashmentDetails(int? empAutoId)
    {
        DataSet ds = DataAccess.Select(
            "SELECT le.Encashment_Id, le.Employee_Id, e.Employee_Code_Id, e.EmployeeName, le.LeaveType_Id, lt.LeaveTypeName, le.NoOfDays, le.Reason " +
            "FROM LeaveEncashment le JOIN Employee e ON e.Employee_Id = le.Employee_Id JOIN LeaveType lt ON lt.LeaveType_Id = le.LeaveType_Id " +
            "JOIN YearSettings y ON y.YearSettings_Id = le.YearSettings_Id AND y.IsActive = 1 WHERE le.Status = 'Approved' " +
            "AND (@p0 IS NULL OR e.Employee_Id = @p0 OR e.ReportingTo = @p0 OR e.SanctioningAuthority = @p0) " +
            "ORDER BY e.Employee_Code_Id, le.ApplicationDate DESC", empAutoId);
        ds.Tables[0].TableName = "Encashment";
        return ds.Tables[0];
    }
}
