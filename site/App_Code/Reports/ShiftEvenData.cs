using System;
using System.Data;

/// <summary>Shift data: the shift list of the report filters.</summary>
public partial class ShiftEvenData
{
    /// <summary>
    /// The shifts of the processed attendance (Shift_Id, Shift_Name), "No Shift" (Shift_Id -1) for the days without one;
    /// with level rights other than "0", only those worked at the levels of the rights.
    /// </summary>
    public DataSet SelectShift(string userGroupName, string levelRights, int shiftId)
    {
        string levels = Convert.ToString(levelRights) == "" || Convert.ToString(levelRights) == "0" ? "" : new Rpt_Common().getNodes(Convert.ToInt32(levelRights), "0");
        return DataAccess.Select(
            "SELECT DISTINCT IFNULL(a.ShiftId, -1) AS Shift_Id, IFNULL(a.ShiftName, 'No Shift') AS Shift_Name FROM ProcessedAttendance a " +
            "JOIN Employee e ON e.Employee_Id = a.Employee_Id WHERE (@p0 = '' OR FIND_IN_SET(e.Level_Id, @p0) > 0) " +
            "AND (@p1 = 0 OR a.ShiftId = @p1) ORDER BY Shift_Id = -1, Shift_Name", levels, shiftId);
    }
}
