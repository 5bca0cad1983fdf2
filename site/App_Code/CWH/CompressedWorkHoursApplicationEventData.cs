using System;
using System.Data;
using System.Globalization;
using System.IO;

/// <summary>
/// Compressed work hours applications: the offered hours, applying, the lists of the application and approval pages,
/// the sanction of several applications at once, and deleting. Every status change is kept in the status history.
/// </summary>
public class CompressedWorkHoursApplicationEventData
{
    const string SanctionColumns =
        "SELECT a.CWH_App_Id, e.Employee_Code_Id AS EmployeeID, e.EmployeeName AS Employee_Name, a.ApplicationDate, a.FromDate, a.ToDate, " +
        "CAST(a.CompressedWorkHour + 0E0 AS CHAR) AS CompressedWorkHour, a.Reason, a.Status, 0 AS SelectedRecords " +
        "FROM CompressedWorkHoursApplication a JOIN Employee e ON e.Employee_Id = a.Employee_Id WHERE a.IsDeleted = 0";

    /// <summary>The compressed hours a new application offers, as a number ("9.5").</summary>
    public string GetCompressedHoursConfig()
    {
        object hours = DataAccess.Scalar("SELECT CompressedHours FROM CompressedWorkHoursConfig ORDER BY Config_Id LIMIT 1");
        return Convert.ToDecimal(hours ?? 0m).ToString("0.##", CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Stores an application of the employee with the code for the period (dates as cls_Common.DateConvertion gives them).
    /// Returns the new id, -1 when the employee already has an application (not rejected) over part of the period,
    /// 0 when there is no such employee.
    /// </summary>
    public int InsertCompressedWorkHoursApplication(string employeeCodeId, DateTime applicationDate, string fromDate, string toDate,
        string reason, string status, int createdBy, string yearSettingsId, float compressedHours)
    {
        object employeeId = DataAccess.Scalar("SELECT Employee_Id FROM Employee WHERE Employee_Code_Id = @p0", employeeCodeId);
        if (employeeId == null)
            return 0;
        DateTime from = LeaveArea.ToDate(fromDate), to = LeaveArea.ToDate(toDate);
        int existing = Convert.ToInt32(DataAccess.Scalar(
            "SELECT COUNT(*) FROM CompressedWorkHoursApplication WHERE Employee_Id = @p0 AND IsDeleted = 0 AND Status <> 'Rejected' " +
            "AND FromDate <= @p2 AND ToDate >= @p1", employeeId, from, to));
        if (existing > 0)
            return -1;
        int yearId;
        object year = int.TryParse(yearSettingsId, out yearId) ? (object)yearId : null;
        return Convert.ToInt32(DataAccess.Scalar(
            "INSERT INTO CompressedWorkHoursApplication (Employee_Id, ApplicationDate, FromDate, ToDate, CompressedWorkHour, Reason, Status, " +
            "YearSettings_Id, CreatedBy) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8); SET @id = LAST_INSERT_ID(); " +
            "INSERT INTO CompressedWorkHoursStatusHistory (CWH_App_Id, Status, CompressedWorkHour, ChangedBy) VALUES (@id, @p6, @p4, @p8); SELECT @id;",
            employeeId, applicationDate.Date, from, to, (decimal)compressedHours, reason, status, year, createdBy));
    }

    /// <summary>The applications of every employee (application list of administrators), by code, name and period.</summary>
    public DataSet GetCWHApplicationsForAdmin(string employeeId, string employeeName, string fromDate, string toDate, string dateFormat)
    {
        return SelectApplications(null, employeeId, employeeName, fromDate, toDate, dateFormat);
    }

    /// <summary>The applications of one employee (application list of the other users) over the period.</summary>
    public DataSet GetCWHApplications(int empAutoId, string fromDate, string toDate, string dateFormat)
    {
        return SelectApplications(empAutoId, null, null, fromDate, toDate, dateFormat);
    }

    DataSet SelectApplications(int? empAutoId, string employeeId, string employeeName, string fromDate, string toDate, string dateFormat)
    {
        return DataAccess.Select(
            "SELECT a.CWH_App_Id, e.Employee_Code_Id AS EmployeeID, e.EmployeeName AS Employee_Name, " +
            "DATE_FORMAT(a.ApplicationDate, '%d/%m/%Y') AS ApplicationDate, DATE_FORMAT(a.FromDate, '%d/%m/%Y') AS FromDate, " +
            "DATE_FORMAT(a.ToDate, '%d/%m/%Y') AS ToDate, CAST(a.CompressedWorkHour + 0E0 AS CHAR) AS CompressedWorkHour, a.Reason, a.Status " +
            "FROM CompressedWorkHoursApplication a JOIN Employee e ON e.Employee_Id = a.Employee_Id WHERE a.IsDeleted = 0 " +
            "AND (@p0 IS NULL OR a.Employee_Id = @p0) AND (@p1 IS NULL OR e.Employee_Code_Id LIKE CONCAT('%', @p1, '%')) " +
            "AND (@p2 IS NULL OR e.EmployeeName LIKE CONCAT('%', @p2, '%')) AND (@p3 IS NULL OR a.ToDate >= @p3) AND (@p4 IS NULL OR a.FromDate <= @p4) " +
            "ORDER BY a.FromDate DESC, a.CWH_App_Id DESC",
            empAutoId, Blank(employeeId), Blank(employeeName), TypedDate(fromDate, dateFormat), TypedDate(toDate, dateFormat));
    }

    /// <summary>Deletes an application (kept in the table, marked deleted, with a history row).</summary>
    public int DeleteCompressedWorkHoursApplication(int applicationId, int empAutoId)
    {
        return DataAccess.Execute(
            "UPDATE CompressedWorkHoursApplication SET IsDeleted = 1, ModifiedBy = @p1, ModifiedOn = NOW() WHERE CWH_App_Id = @p0 AND IsDeleted = 0; SET @n = ROW_COUNT(); " +
            "INSERT INTO CompressedWorkHoursStatusHistory (CWH_App_Id, Status, ChangedBy) SELECT @p0, 'Deleted', @p1 FROM DUAL WHERE @n > 0;",
            applicationId, empAutoId);
    }

    /// <summary>
    /// Applications for the approval of an administrator: every employee of the levels and the levels under them (a
    /// comma-separated list, or null for all), by status ("All" or "-Select Status-" for every status), code, name, category, type (0: any), swipe card
    /// and a period the application overlaps (an empty date: no bound on that side).
    /// </summary>
    public DataTable GetCWHSanctionDetailsForSuperAdmin(int empAutoId, string levelId, string status, string employeeId, string employeeName,
        int categoryId, int typeId, string fromDate, string toDate, string swipeCard, string userGroupName, short parentLevelId)
    {
        return SelectSanction(null, levelId, status, employeeId, employeeName, categoryId, typeId,
            fromDate == "" ? DateTime.MinValue : LeaveArea.ToDate(fromDate), toDate == "" ? DateTime.MaxValue : LeaveArea.ToDate(toDate), swipeCard);
    }

    /// <summary>As GetCWHSanctionDetailsForSuperAdmin, for the employees who report to the approver or whom the approver sanctions.</summary>
    public DataTable GetCWHSanctionDetails(int empAutoId, string levelId, string status, string employeeId, string employeeName,
        int categoryId, int typeId, DateTime fromDate, DateTime toDate, string swipeCard, string userGroupName, short parentLevelId)
    {
        return SelectSanction(empAutoId, levelId, status, employeeId, employeeName, categoryId, typeId, fromDate, toDate, swipeCard);
    }

    DataTable SelectSanction(int? approverId, string levelId, string status, string employeeId, string employeeName,
        int categoryId, int typeId, DateTime fromDate, DateTime toDate, string swipeCard)
    {
        if (status == "All" || status == "-Select Status-")
            status = null;
        DataTable table = DataAccess.Select(
            "WITH RECURSIVE Levels AS (SELECT Level_Id FROM OrgLevel WHERE FIND_IN_SET(Level_Id, @p1) " +
            "UNION SELECT o.Level_Id FROM OrgLevel o JOIN Levels l ON o.ParentLevel_Id = l.Level_Id) " + SanctionColumns +
            " AND (@p0 IS NULL OR e.ReportingTo = @p0 OR e.SanctioningAuthority = @p0) AND (@p1 IS NULL OR e.Level_Id IN (SELECT Level_Id FROM Levels)) " +
            "AND (@p2 IS NULL OR a.Status = @p2) AND (@p3 IS NULL OR e.Employee_Code_Id LIKE CONCAT('%', @p3, '%')) " +
            "AND (@p4 IS NULL OR e.EmployeeName LIKE CONCAT('%', @p4, '%')) AND (@p5 = 0 OR e.CategoryId = @p5) AND (@p6 = 0 OR e.TypeId = @p6) " +
            "AND a.ToDate >= @p7 AND a.FromDate <= @p8 AND (@p9 IS NULL OR e.SwipeCardNo = @p9) ORDER BY a.FromDate, e.Employee_Code_Id",
            approverId, Blank(levelId == null ? null : levelId.Replace(" ", "")), Blank(status), Blank(employeeId), Blank(employeeName),
            categoryId, typeId, fromDate.Date, toDate.Date, Blank(swipeCard)).Tables[0];
        table.TableName = "CompressedWorkHours";
        return table;
    }

    /// <summary>
    /// Gives every application of the XML (DataTable.WriteXml of rows with CWH_App_Id and CompressedWorkHour) the status,
    /// the remarks and, when it is a number, the hours. An application that is rejected or already has the status is left
    /// as it is and counted as processed. One row: UpdateCount, ProcessedDataCount.
    /// </summary>
    public DataSet UpdateCompressedWorkHoursSanction_Group(string status, string remarks, int approverEmpAutoId, string xml)
    {
        DataSet rows = new DataSet();
        rows.ReadXml(new StringReader(xml));
        int updated = 0, processed = 0;
        if (rows.Tables.Count > 0)
        {
            foreach (DataRow row in rows.Tables[0].Rows)
            {
                int id = Convert.ToInt32(row["CWH_App_Id"]);
                decimal hours;
                object newHours = rows.Tables[0].Columns.Contains("CompressedWorkHour")
                    && decimal.TryParse(Convert.ToString(row["CompressedWorkHour"]), NumberStyles.Number, CultureInfo.InvariantCulture, out hours)
                    ? (object)hours : null;
                if (SetStatus(id, status, remarks, approverEmpAutoId, newHours, null) > 0)
                    updated++;
                else if (DataAccess.Scalar("SELECT 1 FROM CompressedWorkHoursApplication WHERE CWH_App_Id = @p0 AND IsDeleted = 0", id) != null)
                    processed++;
            }
        }
        DataTable result = new DataTable("Result");
        result.Columns.Add("UpdateCount", typeof(int));
        result.Columns.Add("ProcessedDataCount", typeof(int));
        result.Rows.Add(updated, processed);
        DataSet ds = new DataSet();
        ds.Tables.Add(result);
        return ds;
    }

    /// <summary>Approves a pending application.</summary>
    public int ApproveCWHApplication(int cwhId, int empAutoId)
    {
        return SetStatus(cwhId, "Approved", null, empAutoId, null, "Pending");
    }

    /// <summary>Rejects a pending application.</summary>
    public int RejectCWHApplication(int cwhId, int empAutoId)
    {
        return SetStatus(cwhId, "Rejected", null, empAutoId, null, "Pending");
    }

    // Changes the status of an application that is not deleted, not rejected, not already in the status (and in the
    // required status when one is given) and adds the history row; returns 1 when it changed, else 0.
    int SetStatus(int id, string status, string remarks, int by, object hours, string requiredStatus)
    {
        return Convert.ToInt32(DataAccess.Scalar(
            "UPDATE CompressedWorkHoursApplication SET Status = @p1, Remarks = @p2, ModifiedBy = @p3, ModifiedOn = NOW(), " +
            "CompressedWorkHour = COALESCE(@p4, CompressedWorkHour) WHERE CWH_App_Id = @p0 AND IsDeleted = 0 AND Status <> 'Rejected' " +
            "AND Status <> @p1 AND (@p5 IS NULL OR Status = @p5); SET @n = ROW_COUNT(); " +
            "INSERT INTO CompressedWorkHoursStatusHistory (CWH_App_Id, Status, CompressedWorkHour, Remarks, ChangedBy) " +
            "SELECT CWH_App_Id, Status, CompressedWorkHour, Remarks, @p3 FROM CompressedWorkHoursApplication WHERE CWH_App_Id = @p0 AND @n > 0; " +
            "SELECT @n;",
            id, status, remarks, by, hours, requiredStatus));
    }

    /// <summary>The level (ParentID) and mail address (EmailId) of the employee of an application, for the approval mail.</summary>
    public DataSet SelectInsertedValueGetBack(string employeeId, DateTime applicationDate, string fromDate, string toDate, string cwhId)
    {
        return DataAccess.Select(
            "SELECT e.Level_Id AS ParentID, e.Email AS EmailId, a.Status FROM CompressedWorkHoursApplication a " +
            "JOIN Employee e ON e.Employee_Id = a.Employee_Id WHERE a.CWH_App_Id = @p0", cwhId);
    }

    static string Blank(string value)
    {
        return string.IsNullOrEmpty(value) || value.Trim().Length == 0 ? null : value.Trim();
    }

    // A date typed in the user's format, or null when empty or not a date.
    static object TypedDate(string text, string format)
    {
        DateTime date;
        if (Blank(text) == null || !DateTime.TryParseExact(text.Trim(), format, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            return null;
        return date;
    }
}
