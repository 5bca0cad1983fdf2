using System;
using System.Data;

/// <summary>Members of the leave business class that the permission sanction page calls.</summary>
public partial class LeaveEventData
{
    /// <summary>The items of a comma-separated list, empty ones dropped (an empty list gives no item).</summary>
    public string[] commaStringToArray(string list)
    {
        return (list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
