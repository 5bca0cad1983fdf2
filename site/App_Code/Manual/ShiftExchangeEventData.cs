using System;
using System.Data;

public partial class ShiftExchangeEventData
{
    /// <summary>The employees of the XML (EmpID) who have no shift allocated on the date (EmployeeAutoId).</summary>
    public DataSet SelectShiftId_Group(string strYear, string strMonth, string strDay, string strXml)
    {
        DateTime date = new DateTime(Convert.ToInt32(strYear), Convert.ToInt32(strMonth), Convert.ToInt32(strDay));
        return ManualEntryData.Exclusions(
            "SELECT CAST(e.Employee_Id AS SIGNED) AS EmployeeAutoId FROM Employee e WHERE FIND_IN_SET(e.Employee_Id, @p0) " +
            "AND NOT EXISTS (SELECT 1 FROM ShiftAllocation s WHERE s.Employee_Id = e.Employee_Id AND s.ShiftDate = @p1)",
            ManualEntryData.IdList(ManualEntryData.Ids(strXml, "EmpID")), date);
    }
}
