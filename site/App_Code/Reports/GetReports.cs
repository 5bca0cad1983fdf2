using System;
using System.Data;
using System.Globalization;

/// <summary>
/// The report data of the attendance reports: the company header, the monthly (vertical, detailed and horizontal),
/// buffer summary and Tally selects over the processed daily attendance, and the saved filters of the e-mail scheduler.
/// Each select returns one table named "Table", as the report pages read it.
/// </summary>
public class GetReports
{
    /// <summary>The header printed above a report: the company of the org level (one row, column CompanyName).</summary>
    public DataTable getHeader(int parentLevelId)
    {
        return DataAccess.Select(
            "SELECT c.CompanyName FROM OrgLevel o JOIN Company c ON c.Company_Id = o.CompanyId WHERE o.Level_Id = @p0",
            parentLevelId).Tables[0];
    }

    /// <summary>The filters a report schedule saved (Tables[0]) and its report type (Tables[1]).</summary>
    public DataSet GetEmailSchedulerFilterDetails(int scheduleId)
    {
        return DataAccess.Select(
            "SELECT EmployeeName, EmployeeCategory, EmployeeType, DesignationID, EmployeeID, EmployeeID AS empid, EmpSwipeCard, " +
            "Shift AS shift, Gender, MinWorkHours, DataLoading, ParentID FROM EmailSchedulerFilter WHERE ScheduleId = @p0; " +
            "SELECT ReportType FROM EmailSchedulerFilter WHERE ScheduleId = @p0", scheduleId);
    }

    /// <summary>Monthly attendance, one row per employee and day (the Torveza edition's report has the same columns).</summary>
    public DataSet SelectMonthlyAttendance_Torveza(string minWorkHours, string fromDate, string toDate, string employeeName, string level,
        string empId, int empCategory, int empType, string userGroupName, string gradeLevel, string swipeCard, int parentLevelId,
        int designationId, string gender, int shift, int dataLoading, long empAutoId, int export)
    {
        return SelectElletixMonthlyAttendanceReport("Proc_TA_RptElletixMonthlyAttendance", minWorkHours, fromDate, toDate, employeeName, level,
            empId, empCategory, empType, userGroupName, gradeLevel, swipeCard, parentLevelId, designationId, gender, shift, dataLoading,
            empAutoId, export);
    }

    /// <summary>
    /// Monthly attendance by one of the two report procedures (Proc_TA_RptElletixMonthlyAttendance or
    /// Proc_TA_RptElletixDetailedMonthlyAttendance), one row per employee and day.
    /// </summary>
    public DataSet SelectElletixMonthlyAttendanceReport(string procName, string minWorkHours, string fromDate, string toDate, string employeeName,
        string level, string empId, int empCategory, int empType, string userGroupName, string gradeLevel, string swipeCard, int parentLevelId,
        int designationId, string gender, int shift, int dataLoading, long empAutoId, int export)
    {
        if (procName != "Proc_TA_RptElletixMonthlyAttendance" && procName != "Proc_TA_RptElletixDetailedMonthlyAttendance")
            throw new ArgumentException("Unknown report procedure: " + procName);
        return DataAccess.Select("CALL " + procName + "(@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17)",
            Text(minWorkHours), ToDate(fromDate), ToDate(toDate), Text(employeeName), Text(level), Text(empId), empCategory, empType,
            Text(userGroupName), Text(gradeLevel), Text(swipeCard), parentLevelId, designationId, Text(gender), shift, dataLoading, empAutoId, export);
    }

    /// <summary>
    /// The horizontal monthly attendance: one row per employee (EMPLOYEEID, EMPLOYEEName, Designation) with, for day i = 1..31
    /// of the period (day 1 the from date), Attn_Day{i} (status code), Shift_Day{i}, In_Day{i}, Out_Day{i} ("00:00" when none),
    /// TWH_Day{i} (hours worked) and LateIn_Day{i}; empty for days after the to date.
    /// </summary>
    public DataSet SelectMonthlyAttendanceDetailReport(string minWorkHours, string fromDate, string toDate, string employeeName, string level,
        string empId, int empCategory, int empType, string userGroupName, string gradeLevel, string swipeCard, int parentLevelId,
        int designationId, string gender, int shift, int dataLoading, int empAutoId)
    {
        DataTable days = SelectElletixMonthlyAttendanceReport("Proc_TA_RptElletixMonthlyAttendance", minWorkHours, fromDate, toDate, employeeName,
            level, empId, empCategory, empType, userGroupName, gradeLevel, swipeCard, parentLevelId, designationId, gender, shift, dataLoading,
            empAutoId, 0).Tables[0];
        DataTable table = new DataTable("Table");
        table.Columns.Add("EMPLOYEEID");
        table.Columns.Add("EMPLOYEEName");
        table.Columns.Add("Designation");
        string[] fields = { "Attn_Day", "Shift_Day", "In_Day", "Out_Day", "TWH_Day", "LateIn_Day" };
        foreach (string field in fields)
            for (int i = 1; i <= 31; i++)
                table.Columns.Add(field + i);
        DataSet ds = new DataSet();
        ds.Tables.Add(table);
        if (days.Rows.Count == 0)
            return ds;
        DateTime first = ToDate(fromDate) ?? DateTime.Today;
        DataRow row = null;
        foreach (DataRow day in days.Rows)
        {
            if (row == null || Convert.ToString(row["EMPLOYEEID"]) != Convert.ToString(day["EMPLOYEE_ID"]))
            {
                row = table.NewRow();
                row["EMPLOYEEID"] = day["EMPLOYEE_ID"];
                row["EMPLOYEEName"] = day["EMPNAME"];
                row["Designation"] = day["Designation"];
                table.Rows.Add(row);
            }
            int i = (DateTime.ParseExact(Convert.ToString(day["DATE"]), "dd/MM/yyyy", CultureInfo.InvariantCulture) - first).Days + 1;
            if (i < 1 || i > 31)
                continue;
            row["Attn_Day" + i] = day["StatusCode"];
            row["Shift_Day" + i] = day["Shift_Name"];
            row["In_Day" + i] = Convert.ToString(day["INTIME"]) == "" ? "00:00" : day["INTIME"];
            row["Out_Day" + i] = Convert.ToString(day["OUTTIME"]) == "" ? "00:00" : day["OUTTIME"];
            row["TWH_Day" + i] = day["HRSWORK"];
            row["LateIn_Day" + i] = day["LATEIN"];
        }
        return ds;
    }

    /// <summary>The buffer utilisation summary: one row per employee and month of the period.</summary>
    public DataSet SelectBufferSummary(string fromDate, string toDate, string empId, string employeeName, string level, string userGroupName,
        string gradeLevel, string swipeCard, int parentLevelId, int designationId, string gender, int empCategory, int empType, int empAutoId)
    {
        return DataAccess.Select("CALL Proc_TA_RptBufferSummary(@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)",
            ToDate(fromDate), ToDate(toDate), Text(empId), Text(employeeName), Text(level), Text(userGroupName), Text(gradeLevel), Text(swipeCard),
            parentLevelId, designationId, Text(gender), empCategory, empType, empAutoId);
    }

    /// <summary>The day counts per employee that the Tally attendance voucher takes.</summary>
    public DataSet Select_DetailAttendanceforExportTally(string fromDate, string toDate, string empId, string employeeName, string level,
        string userGroupName, string gradeLevel, string swipeCard, int parentLevelId, int designationId, string gender, int empCategory,
        int empType, int empAutoId)
    {
        return DataAccess.Select("CALL Proc_TA_RptAttendanceForTally(@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)",
            ToDate(fromDate), ToDate(toDate), Text(empId), Text(employeeName), Text(level), Text(userGroupName), Text(gradeLevel), Text(swipeCard),
            parentLevelId, designationId, Text(gender), empCategory, empType, empAutoId);
    }

    /// <summary>A date as the pages pass it ("yyyy/MM/dd" or "dd/MMM/yyyy"); null when empty.</summary>
    static DateTime? ToDate(string date)
    {
        if (string.IsNullOrEmpty(date) || date.Trim().Length == 0)
            return null;
        return DateTime.Parse(date.Trim(), CultureInfo.InvariantCulture).Date;
    }

    /// <summary>A filter text as sent: trimmed, the apostrophes the pages double for SQL made single again.</summary>
    static string Text(string value)
    {
        return Convert.ToString(value).Trim().Replace("''", "'");
    }
}
