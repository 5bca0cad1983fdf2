using System;
using System.Data;

public partial class YearSettingsEventData
{
    /// <summary>The active year: StartMonth and EndMonth (English month names), StartYear, EndYear.</summary>
    public DataSet GetActiveYearSettings()
    {
        return DataAccess.Select(
            "SELECT YearSettings_Id, FromDate, ToDate, ELT(MONTH(FromDate), 'January', 'February', 'March', 'April', 'May', 'June', 'July', 'August', " +
            "'September', 'October', 'November', 'December') AS StartMonth, YEAR(FromDate) AS StartYear, ELT(MONTH(ToDate), 'January', 'February', " +
            "'March', 'April', 'May', 'June', 'July', 'August', 'September', 'October', 'November', 'December') AS EndMonth, YEAR(ToDate) AS EndYear " +
            "FROM YearSettings WHERE IsActive = 1");
    }
}
