using System;
using System.Data;

/// <summary>Shift exchange: the shift allocated to an employee on a day (table ShiftAllocation).</summary>
public partial class ShiftExchangeEventData
{
    /// <summary>The shift id of the employee (by code) on the day given as year, month and day; 0 when none is allocated.</summary>
    public int SelectShiftId(string empCode, string year, string month, string day)
    {
        DateTime date = new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day));
        return Convert.ToInt32(DataAccess.Scalar(
            "SELECT a.ShiftId FROM ShiftAllocation a JOIN Employee e ON e.Employee_Id = a.Employee_Id WHERE e.Employee_Code_Id = @p0 AND a.ShiftDate = @p1",
            empCode, date) ?? 0);
    }

    /// <summary>The name of a shift.</summary>
    public string SelectShiftName(int shiftId)
    {
        return Convert.ToString(DataAccess.Scalar("SELECT ShiftName FROM Shift WHERE ShiftId = @p0", shiftId));
    }
}
