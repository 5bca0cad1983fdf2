using System;
using System.Data;

/// <summary>Transportation routes (the bus of a bus-late group entry).</summary>
public partial class cls_Master_Transportation
{
    /// <summary>The route of the id, or every route when the id is empty.</summary>
    public DataSet SelectTransportationRouteDetails(string strRouteId)
    {
        return DataAccess.Select("SELECT Id, Route_Name FROM TransportationRoute WHERE @p0 = '' OR Id = @p0 ORDER BY Route_Name", strRouteId ?? "");
    }
}
