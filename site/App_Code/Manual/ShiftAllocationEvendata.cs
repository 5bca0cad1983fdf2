using System;
using System.Data;

public partial class ShiftAllocationEvendata
{
    /// <summary>The employee ids (EmployeeAutoId) of the XML, comma-separated.</summary>
    public string GetCommaSeparatedValues(string strXml)
    {
        return ManualEntryData.IdList(ManualEntryData.Ids(strXml, "EmployeeAutoId"));
    }

    /// <summary>Takes the employees of the XML (EmployeeAutoId) out of the user's selection and returns the employees left in it.</summary>
    public DataSet DeleteEmpFromTempTable(string strXml, int intLoginEmployeeId)
    {
        DataAccess.Execute("DELETE FROM TempEmpShiftDetails WHERE LoginEmployeeId = @p0 AND FIND_IN_SET(EmpID, @p1)",
            intLoginEmployeeId, GetCommaSeparatedValues(strXml));
        return DataAccess.Select("SELECT EmpID, EmployeeId, EmployeeName, LoginEmployeeId FROM TempEmpShiftDetails WHERE LoginEmployeeId = @p0 ORDER BY EmployeeId",
            intLoginEmployeeId);
    }
}
