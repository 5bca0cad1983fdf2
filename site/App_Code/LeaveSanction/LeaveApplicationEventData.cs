using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;

/// <summary>Leave applications: the approver's sanction list, the leave import, the remaining leave and the encashment balance.</summary>
public partial class LeaveApplicationEventData
{
    static readonly CultureInfo EnUs = CultureInfo.GetCultureInfo("en-US");

    /// <summary>
    /// Every employee's leave applications (SuperAdmin or special rights). The dates are text ("M/d/yyyy" or "yyyy/MM/dd");
    /// the other filters are as in GetLeaveSanctionDetails.
    /// </summary>
    public DataTable GetLeaveSanctionDetailsForSuperAdmin(int empAutoId, string levelId, string status, string fromDate, string toDate,
        string swipeCardNo, string employeeName, string employeeCodeId, string userGroupName, short parentLevelId, int pageIndex, int pageSize)
    {
        return SelectLeaveSanctionDetails(null, levelId, status, DateTime.Parse(fromDate, EnUs), DateTime.Parse(toDate, EnUs),
            swipeCardNo, employeeName, employeeCodeId, parentLevelId);
    }

    /// <summary>
    /// The leave applications an approver sanctions: those of the employees whose reporting-to or sanctioning authority
    /// the approver is. Filters: levelId a comma-separated list of org levels (null: the levels under parentLevelId),
    /// status (null or "All": every status), leave period overlapping from..to, card number, name and code (contained).
    /// Columns: LeaveApplication_Id, Employee_Id, Employee_Code_Id, EmployeeName, LevelName, ApplicationDate,
    /// Duration ("M/d/yyyy - M/d/yyyy"), FromDate, ToDate, NumberOfDays, LeaveTypeName, Reason, Status.
    /// </summary>
    public DataTable GetLeaveSanctionDetails(int empAutoId, string levelId, string status, DateTime fromDate, DateTime toDate,
        string swipeCardNo, string employeeName, string employeeCodeId, string userGroupName, short parentLevelId, int pageIndex, int pageSize)
    {
        return SelectLeaveSanctionDetails(empAutoId, levelId, status, fromDate, toDate, swipeCardNo, employeeName, employeeCodeId, parentLevelId);
    }

    static DataTable SelectLeaveSanctionDetails(int? approverId, string levelId, string status, DateTime fromDate, DateTime toDate,
        string swipeCardNo, string employeeName, string employeeCodeId, short parentLevelId)
    {
        string levels = levelId;
        if (levels == null && parentLevelId > 0)
            levels = new Rpt_Common().getNodes(parentLevelId, "0");
        if (status == "All")
            status = null;
        DataSet ds = DataAccess.Select(
            "SELECT la.LeaveApplication_Id, e.Employee_Id, e.Employee_Code_Id, e.EmployeeName, o.LevelName, la.ApplicationDate, " +
            "CONCAT(DATE_FORMAT(la.FromDate, '%c/%e/%Y'), ' - ', DATE_FORMAT(la.ToDate, '%c/%e/%Y')) AS Duration, la.FromDate, la.ToDate, " +
            "la.NumberOfDays, COALESCE(lt.LeaveTypeName, h.HolidayName, la.LeaveSource) AS LeaveTypeName, la.Reason, la.Status " +
            "FROM LeaveApplication la JOIN Employee e ON e.Employee_Id = la.Employee_Id LEFT JOIN OrgLevel o ON o.Level_Id = e.Level_Id " +
            "LEFT JOIN LeaveType lt ON lt.LeaveType_Id = la.LeaveType_Id LEFT JOIN Holiday h ON h.Holiday_Id = la.Holiday_Id " +
            "WHERE (@p0 IS NULL OR e.ReportingTo = @p0 OR e.SanctioningAuthority = @p0) AND (@p1 IS NULL OR FIND_IN_SET(e.Level_Id, @p1) > 0) " +
            "AND (@p2 IS NULL OR la.Status = @p2) AND la.FromDate <= @p4 AND la.ToDate >= @p3 " +
            "AND (@p5 = '' OR e.SwipeCardNo LIKE CONCAT('%', @p5, '%')) AND (@p6 = '' OR e.EmployeeName LIKE CONCAT('%', @p6, '%')) " +
            "AND (@p7 = '' OR e.Employee_Code_Id LIKE CONCAT('%', @p7, '%')) ORDER BY la.ApplicationDate DESC, la.LeaveApplication_Id DESC",
            approverId, levels, status, fromDate.Date, toDate.Date, (swipeCardNo ?? "").Trim(), (employeeName ?? "").Trim(), (employeeCodeId ?? "").Trim());
        ds.Tables[0].TableName = "LeaveSanction";
        return ds.Tables[0];
    }

    /// <summary>
    /// Remaining leave (RemainingNoOfLeaves) of an employee and leave type in the active year: the quota plus carry-forward,
    /// less the days encashed and the days of pending, forwarded and approved applications. No row without a quota.
    /// </summary>
    public DataSet GetRemainingNumberOfLeave(string employeeId, int leaveTypeId)
    {
        return DataAccess.Select(
            "SELECT q.NoOfDays + q.CarryForward - q.EncashedDays - COALESCE((SELECT SUM(la.NumberOfDays) FROM LeaveApplication la " +
            "WHERE la.Employee_Id = q.Employee_Id AND la.LeaveType_Id = q.LeaveType_Id AND la.YearSettings_Id = q.YearSettings_Id " +
            "AND la.Status IN ('Pending', 'Forwarded', 'Approved')), 0) AS RemainingNoOfLeaves " +
            "FROM LeaveQuota q JOIN YearSettings y ON y.YearSettings_Id = q.YearSettings_Id AND y.IsActive = 1 " +
            "WHERE q.Employee_Id = @p0 AND q.LeaveType_Id = @p1", Convert.ToInt32(employeeId), leaveTypeId);
    }

    /// <summary>Moves the days encashed of the employee's leave type in the active year (the year-closure balance) by the days given.</summary>
    public int updateYearclosureEncashment(string employeeId, double days, int leaveTypeId)
    {
        return DataAccess.Execute(
            "UPDATE LeaveQuota q JOIN YearSettings y ON y.YearSettings_Id = q.YearSettings_Id AND y.IsActive = 1 " +
            "SET q.EncashedDays = q.EncashedDays + @p2 WHERE q.Employee_Id = @p0 AND q.LeaveType_Id = @p1",
            Convert.ToInt32(employeeId), leaveTypeId, days);
    }

    static readonly string[] ImportDateFormats = { "dd/MM/yyyy", "d/M/yyyy", "yyyy-MM-dd", "dd-MMM-yyyy", "d-MMM-yyyy" };

    /// <summary>
    /// Imports leave applications from the XML of the import page (rows dtLeave: Sl.no, Employee_Code_Id, FromDate, ToDate
    /// (dd/MM/yyyy, yyyy-MM-dd or dd-MMM-yyyy), LeaveType (code or name), NumberOfDays, Reason). Every row is checked first;
    /// only when all are valid is each stored as an approved leave application sanctioned by the importer; blank lines are
    /// skipped. A row is invalid when the employee is unknown or inactive (or, for an importer other than SuperAdmin, neither
    /// the importer nor reporting to or sanctioned by the importer), the leave type is unknown, a date is not valid or To is before From, the dates fall outside one year
    /// setting, the days are not a number above zero and at most the days of the period, or the employee already has leave
    /// on these dates. Answer: the invalid rows (table InvalidRows with Employee_Id, Employee_Code_Id, ... and Error) when
    /// there are any, else one table Message whose Message starts with "Msg:" when rows were stored.
    /// </summary>
    public DataSet ImportLeaveApplication(string xml, long importerId, string userGroupName)
    {
        DataSet input = new DataSet();
        input.ReadXml(new StringReader(xml ?? ""));
        DataTable invalid = new DataTable("InvalidRows");
        foreach (string c in new[] { "Sl.no", "Employee_Id", "Employee_Code_Id", "FromDate", "ToDate", "LeaveType", "NumberOfDays", "Reason", "Error" })
            invalid.Columns.Add(c);
        List<object[]> valid = new List<object[]>();
        DataTable rows = input.Tables.Contains("dtLeave") ? input.Tables["dtLeave"] : new DataTable();
        foreach (DataRow dr in rows.Rows)
        {
            string code = Field(dr, "Employee_Code_Id"), from = Field(dr, "FromDate"), to = Field(dr, "ToDate"),
                type = Field(dr, "LeaveType"), days = Field(dr, "NumberOfDays"), reason = Field(dr, "Reason");
            if (code + from + to + type + days + reason == "")
                continue;
            object employeeId = null;
            object[] leave;
            string error = ImportError(importerId, userGroupName, code, from, to, type, days, reason, out employeeId, out leave);
            if (error != null)
                invalid.Rows.Add(Field(dr, "Sl.no"), employeeId, code, from, to, type, days, reason, error);
            else
                valid.Add(leave);
        }
        DataSet result = new DataSet();
        if (invalid.Rows.Count > 0)
        {
            result.Tables.Add(invalid);
            return result;
        }
        foreach (object[] leave in valid)
            DataAccess.Execute(
                "INSERT INTO LeaveApplication (Employee_Id, LeaveType_Id, LeaveSource, YearSettings_Id, ApplicationDate, FromDate, ToDate, NumberOfDays, " +
                "Reason, Status, SanctionedBy, SanctionDate) VALUES (@p0, @p1, @p2, @p3, NOW(), @p4, @p5, @p6, @p7, 'Approved', @p8, NOW())", leave);
        DataTable message = result.Tables.Add("Message");
        message.Columns.Add("Message");
        message.Rows.Add(valid.Count > 0 ? "Msg: " + valid.Count + " leave application(s) imported." : "No leave data found in the file.");
        return result;
    }

    static string Field(DataRow dr, string column)
    {
        return dr.Table.Columns.Contains(column) ? Convert.ToString(dr[column]).Trim() : "";
    }

    /// <summary>Checks one import row; the reason it is invalid, else null with the values of the row to store in leave.</summary>
    static string ImportError(long importerId, string userGroupName, string code, string from, string to, string type, string days,
        string reason, out object employeeId, out object[] leave)
    {
        leave = null;
        employeeId = DataAccess.Scalar("SELECT Employee_Id FROM Employee WHERE Employee_Code_Id = @p0 AND IsActive = 1", code);
        if (employeeId == null)
            return "Unknown employee";
        if (userGroupName != "SuperAdmin" && Convert.ToInt64(DataAccess.Scalar(
            "SELECT COUNT(*) FROM Employee WHERE Employee_Id = @p0 AND (Employee_Id = @p1 OR ReportingTo = @p1 OR SanctioningAuthority = @p1)",
            employeeId, importerId)) == 0)
            return "Employee not under the importer";
        DataSet dsType = DataAccess.Select("SELECT LeaveType_Id, IsLOP FROM LeaveType WHERE IsActive = 1 AND (LeaveTypeCode = @p0 OR LeaveTypeName = @p0)", type);
        if (dsType.Tables[0].Rows.Count == 0)
            return "Unknown leave type";
        DateTime fromDate, toDate;
        if (!DateTime.TryParseExact(from, ImportDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out fromDate)
            || !DateTime.TryParseExact(to, ImportDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out toDate))
            return "Invalid date";
        if (toDate < fromDate)
            return "To date before from date";
        object yearId = DataAccess.Scalar("SELECT YearSettings_Id FROM YearSettings WHERE DATE(FromDate) <= @p0 AND DATE(ToDate) >= @p1", fromDate, toDate);
        if (yearId == null)
            return "Dates outside a year setting";
        decimal numberOfDays;
        if (!decimal.TryParse(days, NumberStyles.Number, CultureInfo.InvariantCulture, out numberOfDays) || numberOfDays <= 0
            || numberOfDays > (decimal)(toDate - fromDate).TotalDays + 1)
            return "Invalid number of days";
        if (Convert.ToInt64(DataAccess.Scalar(
            "SELECT COUNT(*) FROM LeaveApplication WHERE Employee_Id = @p0 AND Status IN ('Pending', 'Forwarded', 'Approved') AND FromDate <= @p2 AND ToDate >= @p1",
            employeeId, fromDate, toDate)) > 0)
            return "Leave already applied for these dates";
        DataRow leaveType = dsType.Tables[0].Rows[0];
        leave = new object[] { employeeId, leaveType["LeaveType_Id"], Convert.ToBoolean(leaveType["IsLOP"]) ? "LOP" : "Leave", yearId, fromDate, toDate,
            numberOfDays, reason, importerId };
        return null;
    }
}
