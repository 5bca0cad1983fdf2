using System;
using System.Data;
using System.Globalization;

/// <summary>Helpers of the leave business classes: the dates the pages pass as text (the compressed work hours read them too), and the year settings they name.</summary>
public static class LeaveArea
{
    static readonly string[] Formats = { "yyyy/MM/dd", "dd/MMM/yyyy", "yyyy-MM-dd", "M/d/yyyy", "M/d/yyyy h:mm:ss tt", "yyyy/MM/dd HH:mm:ss" };

    /// <summary>A date the pages give as text: DateConvertion's forms, short dates or Convert.ToString(DateTime) of en-US.</summary>
    public static DateTime ToDate(string text)
    {
        DateTime d;
        if (DateTime.TryParseExact(Convert.ToString(text).Trim(), Formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
            return d.Date;
        return DateTime.Parse(text, CultureInfo.GetCultureInfo("en-US")).Date;
    }

    /// <summary>The year setting: the one named, or the active one for 0 or less.</summary>
    public static int YearId(int yearSettingsId)
    {
        if (yearSettingsId > 0)
            return yearSettingsId;
        return Convert.ToInt32(DataAccess.Scalar("SELECT YearSettings_Id FROM YearSettings WHERE IsActive = 1 ORDER BY YearSettings_Id DESC LIMIT 1") ?? 0);
    }

    /// <summary>The year setting a date lies in (0: none).</summary>
    public static int YearIdOf(DateTime date)
    {
        return Convert.ToInt32(DataAccess.Scalar("SELECT YearSettings_Id FROM YearSettings WHERE @p0 BETWEEN DATE(FromDate) AND ToDate ORDER BY YearSettings_Id DESC LIMIT 1", date) ?? 0);
    }

    /// <summary>The leave policy an employee is under on a date (0: none).</summary>
    public static int PolicyId(int employeeId, DateTime date)
    {
        return Convert.ToInt32(DataAccess.Scalar(
            "SELECT LeavePolicy_Id FROM EmployeeLeavePolicy WHERE Employee_Id = @p0 AND @p1 BETWEEN FromDate AND COALESCE(ToDate, '9999-12-31') " +
            "ORDER BY FromDate DESC LIMIT 1", employeeId, date) ?? 0);
    }

    /// <summary>The DataSet itself, or one without tables when its first table has no rows (the pages answer "Fail" then).</summary>
    public static DataSet NoTableWhenEmpty(DataSet ds)
    {
        return ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds : new DataSet();
    }

    /// <summary>The statuses whose days count as taken.</summary>
    public const string Taken = "('Pending', 'Forwarded', 'Approved')";
}
