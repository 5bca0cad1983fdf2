using System;

/// <summary>Leave encashments.</summary>
public partial class EncashmentEventData
{
    /// <summary>Sets the days and the reason of one encashment; the number of rows changed.</summary>
    public int UpdateEncashmentDetails(int encashmentId, double numberOfDays, string reason)
    {
        return DataAccess.Execute("UPDATE LeaveEncashment SET NoOfDays = @p1, Reason = @p2 WHERE Encashment_Id = @p0",
            encashmentId, numberOfDays, reason);
    }
}
