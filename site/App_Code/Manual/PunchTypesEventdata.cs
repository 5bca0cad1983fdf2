using System;
using System.Data;

/// <summary>The punch types a terminal records.</summary>
public partial class PunchTypesEventdata
{
    /// <summary>The punch types (text PunchType, value PunchType_Value) of the terminal for in ("I") or out ("O") punches.</summary>
    public DataSet Select_PunchTypeDetailsByTerminalId(int intReaderId, string strInOut)
    {
        return DataAccess.Select("SELECT PunchType, PunchType_Value FROM PunchType WHERE Reader_Id = @p0 AND Direction = @p1 ORDER BY PunchType_Id",
            intReaderId, strInOut);
    }
}
