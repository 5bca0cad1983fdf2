using System;
using System.Data;

public partial class PermissionEventData
{
    /// <summary>The mail (EmailId) and id of the employee's reporting-to person; no row when there is none.</summary>
    public DataSet SelectMailIdOfReportingTo(int intEmployeeId)
    {
        return DataAccess.Select("SELECT r.Employee_Id, r.Email AS EmailId FROM Employee e JOIN Employee r ON r.Employee_Id = e.ReportingTo WHERE e.Employee_Id = @p0",
            intEmployeeId);
    }

    /// <summary>The mail (EmailId) and id of the employee's sanctioning authority; no row when there is none.</summary>
    public DataSet SelectMailIdOfSanctionAuthority(int intEmployeeId)
    {
        return DataAccess.Select("SELECT s.Employee_Id, s.Email AS EmailId FROM Employee e JOIN Employee s ON s.Employee_Id = e.SanctioningAuthority WHERE e.Employee_Id = @p0",
            intEmployeeId);
    }
}
