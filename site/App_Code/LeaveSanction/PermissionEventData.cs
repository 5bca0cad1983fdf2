using System;
using System.Data;
using System.Globalization;

/// <summary>Permissions (short leave in hours).</summary>
public partial class PermissionEventData
{
    /// <summary>
    /// The permission applications of one employee (the permission list of a user without admin rights), filtered by
    /// name, code, the permission dates from/to (typed in the date format given) and card number (null or "": no filter).
    /// </summary>
    public DataTable GetPermissionApplications(int empAutoId, string employeeName, string employeeCodeId, string fromDate, string toDate,
        string swipeCardNo, string dateFormat)
    {
        return SelectPermissionApplications(empAutoId, employeeName, employeeCodeId, fromDate, toDate, swipeCardNo, dateFormat);
    }

    /// <summary>The permission applications of every employee (SuperAdmin or special rights), with the same filters.</summary>
    public DataTable GetPermissionApplicationsForSuperAdmin(string employeeName, string employeeCodeId, string fromDate, string toDate,
        string swipeCardNo, string dateFormat)
    {
        return SelectPermissionApplications(null, employeeName, employeeCodeId, fromDate, toDate, swipeCardNo, dateFormat);
    }

    static DataTable SelectPermissionApplications(int? empAutoId, string employeeName, string employeeCodeId, string fromDate, string toDate,
        string swipeCardNo, string dateFormat)
    {
        cls_Common common = new cls_Common();
        string from = common.DateConvertion(dateFormat, fromDate);
        string to = common.DateConvertion(dateFormat, toDate);
        DataSet ds = DataAccess.Select(
            "SELECT p.Permission_Id, p.Employee_Id, e.Employee_Code_Id, e.EmployeeName, o.LevelName, p.Permission_AppliedDate, p.Permission_Date, " +
            "p.Permission_FromTime, p.Permission_ToTime, p.Permission_Hours, p.Permission_Reason, p.Permission_Status, p.Remarks " +
            "FROM Permission p JOIN Employee e ON e.Employee_Id = p.Employee_Id LEFT JOIN OrgLevel o ON o.Level_Id = e.Level_Id " +
            "WHERE (@p0 IS NULL OR p.Employee_Id = @p0) AND (@p1 = '' OR e.EmployeeName LIKE CONCAT('%', @p1, '%')) " +
            "AND (@p2 = '' OR e.Employee_Code_Id LIKE CONCAT('%', @p2, '%')) AND (@p3 IS NULL OR p.Permission_Date >= @p3) " +
            "AND (@p4 IS NULL OR p.Permission_Date <= @p4) AND (@p5 = '' OR e.SwipeCardNo LIKE CONCAT('%', @p5, '%')) " +
            "ORDER BY p.Permission_Date DESC, p.Permission_FromTime DESC",
            empAutoId, (employeeName ?? "").Trim(), (employeeCodeId ?? "").Trim(), ToDate(from), ToDate(to), (swipeCardNo ?? "").Trim());
        ds.Tables[0].TableName = "Permission";
        return ds.Tables[0];
    }

    static object ToDate(string convertedDate)
    {
        if (string.IsNullOrEmpty(convertedDate))
            return null;
        return DateTime.Parse(convertedDate, CultureInfo.InvariantCulture).Date;
    }
}
