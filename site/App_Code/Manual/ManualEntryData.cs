using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;

/// <summary>
/// Conversions the manual-entry classes share: the dates and times the pages pass as text, and the employee ids
/// of the XML tables the pages write (DataTable/DataSet.WriteXml).
/// </summary>
public static class ManualEntryData
{
    /// <summary>A date the data layer is given ("yyyy/MM/dd", "dd/MMM/yyyy" or "M/d/yyyy"): the date, or DBNull when empty.</summary>
    public static object ToDate(string text)
    {
        if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
            return DBNull.Value;
        return DateTime.Parse(text.Trim(), CultureInfo.InvariantCulture).Date;
    }

    /// <summary>A time of day as typed ("09:30", "09:30 AM "): the time, or DBNull when empty.</summary>
    public static object ToTime(string text)
    {
        if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
            return DBNull.Value;
        return DateTime.Parse(text.Trim(), CultureInfo.InvariantCulture).TimeOfDay;
    }

    /// <summary>The rows of the first table of an XML written by WriteXml (no table: none).</summary>
    public static DataTable ReadTable(string xml)
    {
        DataSet ds = new DataSet();
        if (!string.IsNullOrEmpty(xml))
            ds.ReadXml(new StringReader(xml));
        return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
    }

    /// <summary>The integer values of a column (name matched case-insensitively) of the first table of the XML.</summary>
    public static List<long> Ids(string xml, string column)
    {
        List<long> ids = new List<long>();
        DataTable dt = ReadTable(xml);
        if (!dt.Columns.Contains(column))
            return ids;
        foreach (DataRow dr in dt.Rows)
        {
            long id;
            if (long.TryParse(Convert.ToString(dr[column]), out id) && !ids.Contains(id))
                ids.Add(id);
        }
        return ids;
    }

    /// <summary>The ids as a comma-separated list for FIND_IN_SET.</summary>
    public static string IdList(List<long> ids)
    {
        return string.Join(",", ids.ConvertAll(i => i.ToString(CultureInfo.InvariantCulture)).ToArray());
    }

    /// <summary>A one-column table "Table" of the employees (EmployeeAutoId, BIGINT) that a select gives for the ids.</summary>
    public static DataSet Exclusions(string sql, params object[] values)
    {
        DataSet ds = DataAccess.Select(sql, values);
        ds.Tables[0].TableName = "Table";
        return ds;
    }
}
