using System;
using System.Data;

/// <summary>Members of the year settings business class that the permission sanction page calls.</summary>
public partial class YearSettingsEventData
{
    /// <summary>The active year: StartMonth and EndMonth (English month names), StartYear and EndYear.</summary>
    public DataSet GetActiveYearSettings()
    {
        return DataAccess.Select(
            "SELECT YearSettings_Id, FromDate, ToDate, MONTHNAME(FromDate) AS StartMonth, YEAR(FromDate) AS StartYear, " +
            "MONTHNAME(ToDate) AS EndMonth, YEAR(ToDate) AS EndYear FROM YearSettings WHERE IsActive = 1");
    }
}
