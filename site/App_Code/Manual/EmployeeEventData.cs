using System;
using System.Data;

public partial class EmployeeEventData
{
    /// <summary>
    /// Mode "S": the date of joining (DateOfJoining) of the employee of the code. Mode "G": the employees of the XML (EmpID)
    /// who joined after the date (EmployeeAutoId).
    /// </summary>
    public DataSet GetEmployeeDateOfJoining(string strEmployeeCode, string strXml, string strDate, string strMode)
    {
        if (strMode == "G")
            return ManualEntryData.Exclusions(
                "SELECT CAST(Employee_Id AS SIGNED) AS EmployeeAutoId FROM Employee WHERE FIND_IN_SET(Employee_Id, @p0) AND DateOfJoining > @p1",
                ManualEntryData.IdList(ManualEntryData.Ids(strXml, "EmpID")), ManualEntryData.ToDate(strDate));
        return DataAccess.Select("SELECT DateOfJoining FROM Employee WHERE Employee_Code_Id = @p0", strEmployeeCode);
    }

    /// <summary>The reporting-to (Reporting_To) and sanctioning authority (Leave_Sanc_Authority) ids of the employee of the code.</summary>
    public DataSet GetReportingToSanctionAuthorityByCodeID(string strEmployeeCode)
    {
        return DataAccess.Select("SELECT ReportingTo AS Reporting_To, SanctioningAuthority AS Leave_Sanc_Authority FROM Employee WHERE Employee_Code_Id = @p0",
            strEmployeeCode);
    }

    /// <summary>The employee's first name (the first word of the name) and last name (the rest).</summary>
    public DataSet Select_EmployeeDetailsNewbyId(int intEmployeeId)
    {
        return DataAccess.Select(
            "SELECT Employee_Id, Employee_Code_Id, SUBSTRING_INDEX(EmployeeName, ' ', 1) AS Employee_FirstName, " +
            "TRIM(SUBSTRING(EmployeeName, LENGTH(SUBSTRING_INDEX(EmployeeName, ' ', 1)) + 1)) AS Employee_LastName FROM Employee WHERE Employee_Id = @p0",
            intEmployeeId);
    }
}
