using System;
using System.Data;

/// <summary>Year settings: the active year.</summary>
public partial class YearSettingsEventData
{
    /// <summary>
    /// The active year: YearSettings_Id (also as YearSettingsId), FromDate, ToDate, YearSettingFromDate/YearSettingToDate
    /// ("yyyy/MM/dd"), SearchFromDate, StartMonth/EndMonth (English month names) and StartYear/EndYear.
    /// </summary>
    public DataSet GetActiveYearSettings()
    {
        return DataAccess.Select(
            "SELECT YearSettings_Id, YearSettings_Id AS YearSettingsId, FromDate, ToDate, DATE_FORMAT(FromDate, '%Y/%m/%d') AS YearSettingFromDate, " +
            "DATE_FORMAT(ToDate, '%Y/%m/%d') AS YearSettingToDate, DATE_FORMAT(FromDate, '%Y/%m/%d') AS SearchFromDate, " +
            "ELT(MONTH(FromDate), 'January', 'February', 'March', 'April', 'May', 'June', 'July', 'August', 'September', 'October', 'November', 'December') AS StartMonth, " +
            "YEAR(FromDate) AS StartYear, " +
            "ELT(MONTH(ToDate), 'January', 'February', 'March', 'April', 'May', 'June', 'July', 'August', 'September', 'October', 'November', 'December') AS EndMonth, " +
            "YEAR(ToDate) AS EndYear FROM YearSettings WHERE IsActive = 1");
    }
}
