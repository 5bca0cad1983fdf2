using System;
using System.Data;

/// <summary>Members of the permission business class that the compressed work hours pages call.</summary>
public partial class PermissionEventData
{
    /// <summary>The mail address (EmailId) of the employee's reporting-to; no row when none.</summary>
    public DataSet SelectMailIdOfReportingTo(int empAutoId)
    {
        return DataAccess.Select(
            "SELECT r.Email AS EmailId FROM Employee e JOIN Employee r ON r.Employee_Id = e.ReportingTo WHERE e.Employee_Id = @p0", empAutoId);
    }

    /// <summary>The mail address (EmailId) of the employee's sanctioning authority; no row when none.</summary>
    public DataSet SelectMailIdOfSanctionAuthority(int empAutoId)
    {
        return DataAccess.Select(
            "SELECT s.Email AS EmailId FROM Employee e JOIN Employee s ON s.Employee_Id = e.SanctioningAuthority WHERE e.Employee_Id = @p0", empAutoId);
    }
}
