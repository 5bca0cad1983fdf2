using System;
using System.Data;

/// <summary>Members of the year settings business class that the compressed work hours pages call.</summary>
public partial class YearSettingsEventData
{
    /// <summary>The active year: StartMonth and EndMonth as English month names, StartYear and EndYear.</summary>
    public DataSet GetActiveYearSettings()
    {
        return DataAccess.Select(
            "SELECT YearSettings_Id, ELT(MONTH(FromDate), 'January', 'February', 'March', 'April', 'May', 'June', 'July', 'August', " +
            "'September', 'October', 'November', 'December') AS StartMonth, YEAR(FromDate) AS StartYear, " +
            "ELT(MONTH(ToDate), 'January', 'February', 'March', 'April', 'May', 'June', 'July', 'August', " +
            "'September', 'October', 'November', 'December') AS EndMonth, YEAR(ToDate) AS EndYear FROM YearSettings WHERE IsActive = 1");
    }
}
