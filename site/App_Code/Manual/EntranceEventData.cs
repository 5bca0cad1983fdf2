using System;
using System.Data;

/// <summary>Entrances and their in and out terminals (readers).</summary>
public partial class EntranceEventData
{
    public DataSet SelectEntranceDetailsForManualTimeEntry()
    {
        return DataAccess.Select("SELECT Entrance_Id, Entrance_Name FROM Entrance ORDER BY Entrance_Id");
    }

    /// <summary>The terminals of the entrance for the direction "In" or "Out".</summary>
    public DataSet SelectEntranceINOUTDetailsByIDview(int intEntranceId, string strDirection)
    {
        return DataAccess.Select("SELECT Reader_Id, Terminal_Name FROM Terminal WHERE Entrance_Id = @p0 AND Direction = @p1 ORDER BY Reader_Id",
            intEntranceId, strDirection);
    }
}
