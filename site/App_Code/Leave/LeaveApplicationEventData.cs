using System;
using System.Data;

/// <summary>
/// Leave applications: what the leave application form asks for (employees, leave types, balances, holidays, comp-off).
/// Days count as taken while an application is Pending, Forwarded or Approved.
/// </summary>
public partial class LeaveApplicationEventData
{
    /// <summary>
    /// The employees the user may apply leave for: himself only in a self-service group; otherwise the active employees
    /// of the levels given (comma-separated), all of them for SuperAdmin and groups with special rights, else those of his grade or below.
    /// </summary>
    public DataSet GetEmployeeForLeaveApplication(int EmpAutoId, string strNodeId, string UserGroupName, string GradeLevel, int parentLevelId)
    {
        const string columns = "SELECT e.Employee_Id, e.Employee_Code_Id, e.EmployeeName, e.Level_Id AS LevelId, o.LevelName " +
            "FROM Employee e JOIN OrgLevel o ON o.Level_Id = e.Level_Id LEFT JOIN Grade g ON g.Grade_Id = e.Grade_Id ";
        DataSet group = DataAccess.Select("SELECT IsIndividual, HasSpecialRights FROM UserGroup WHERE UserGroupName = @p0", UserGroupName);
        bool individual = group.Tables[0].Rows.Count > 0 && Convert.ToBoolean(group.Tables[0].Rows[0]["IsIndividual"]);
        bool allGrades = UserGroupName == "SuperAdmin" || (group.Tables[0].Rows.Count > 0 && Convert.ToBoolean(group.Tables[0].Rows[0]["HasSpecialRights"]));
        if (individual)
            return DataAccess.Select(columns + "WHERE e.Employee_Id = @p0 AND e.IsActive = 1", EmpAutoId);
        int gradeLevel;
        int.TryParse(GradeLevel, out gradeLevel);
        return DataAccess.Select(columns +
            "WHERE e.IsActive = 1 AND FIND_IN_SET(e.Level_Id, @p0) > 0 AND (@p1 = 1 OR COALESCE(g.GradeLevel, 99) >= @p2 OR e.Employee_Id = @p3) " +
            "ORDER BY e.EmployeeName", strNodeId, allGrades ? 1 : 0, gradeLevel, EmpAutoId);
    }

    /// <summary>Days that must lie between successive leave applications, from the leave settings of the level's company (0: none).</summary>
    public int GetSuccessiveDaysCount(int parentLevelId)
    {
        return Convert.ToInt32(DataAccess.Scalar(
            "SELECT s.DaysForSuccessive FROM OrgLevel o JOIN LeaveSettings s ON s.CompanyId = o.CompanyId WHERE o.Level_Id = @p0", parentLevelId) ?? 0);
    }

    /// <summary>An employee with his level and the mail ids of himself, his reporting-to and his sanctioning authority.</summary>
    public DataSet GetEmployeeDetails(int EmpId)
    {
        return DataAccess.Select(
            "SELECT e.Employee_Id, e.Employee_Code_Id, e.EmployeeName, SUBSTRING_INDEX(e.EmployeeName, ' ', 1) AS Employee_FirstName, " +
            "TRIM(SUBSTRING(e.EmployeeName, CHAR_LENGTH(SUBSTRING_INDEX(e.EmployeeName, ' ', 1)) + 1)) AS Employee_LastName, " +
            "e.Level_Id AS LevelId, o.LevelName AS levelName, e.CompanyId, e.Email AS EmailId, e.MobileNo AS Mobile_Number, e.DateOfJoining, " +
            "r.Email AS ReportingToEmailID, s.Email AS ApprovalAuthorityEmailID " +
            "FROM Employee e JOIN OrgLevel o ON o.Level_Id = e.Level_Id LEFT JOIN Employee r ON r.Employee_Id = e.ReportingTo " +
            "LEFT JOIN Employee s ON s.Employee_Id = e.SanctioningAuthority WHERE e.Employee_Id = @p0", EmpId);
    }

    /// <summary>
    /// The leave types (not loss of pay) of the policy the employee is under for the period, with their rules and the
    /// applications of the type in the month of the from date; one row with 0 first when the period spans two policies.
    /// </summary>
    public DataSet GetLeaveTypesOfEmployees(int EmpId, string LeaveFromDate, string LeaveToDate)
    {
        DateTime from = LeaveArea.ToDate(LeaveFromDate), to = LeaveArea.ToDate(LeaveToDate);
        long policies = Convert.ToInt64(DataAccess.Scalar(
            "SELECT COUNT(DISTINCT LeavePolicy_Id) FROM EmployeeLeavePolicy WHERE Employee_Id = @p0 AND FromDate <= @p2 AND COALESCE(ToDate, '9999-12-31') >= @p1",
            EmpId, from, to));
        if (policies > 1)
            return DataAccess.Select("SELECT 0 AS LeaveType_Id, 'CrossLeavePolicy' AS LeaveTypeName");
        return DataAccess.Select(
            "SELECT t.LeaveType_Id, t.LeaveTypeName, t.LeaveTypeCode, d.NoOfDays, d.RequiredPeriod, d.Borrow, d.MaxInstancesMonth, " +
            "(SELECT COUNT(*) FROM LeaveApplication a WHERE a.Employee_Id = @p0 AND a.LeaveType_Id = t.LeaveType_Id AND a.Status IN " + LeaveArea.Taken +
            " AND a.FromDate BETWEEN @p1 - INTERVAL (DAYOFMONTH(@p1) - 1) DAY AND LAST_DAY(@p1)) AS InstancesInMonth, t.IsCompOff " +
            "FROM EmployeeLeavePolicy ep JOIN LeavePolicyDetail d ON d.LeavePolicy_Id = ep.LeavePolicy_Id JOIN LeaveType t ON t.LeaveType_Id = d.LeaveType_Id " +
            "WHERE ep.Employee_Id = @p0 AND ep.FromDate <= @p2 AND COALESCE(ep.ToDate, '9999-12-31') >= @p1 AND t.IsLOP = 0 AND t.IsActive = 1 " +
            "ORDER BY t.LeaveType_Id", EmpId, from, to);
    }

    /// <summary>The loss-of-pay leave types of the employee's policy on the from date, with the LOP days left in that year.</summary>
    public DataSet GetLOPLeaveTypeDetails(int EmpId, string LeaveFromDate, string LeaveToDate)
    {
        DateTime from = LeaveArea.ToDate(LeaveFromDate);
        return LOPDays(EmpId, -1, from, LeaveArea.YearIdOf(from));
    }

    /// <summary>
    /// The loss-of-pay days left (policy maximum less days taken in the year) of one LOP type, or of all for -1;
    /// the year named, or the one of the from date for 0. No table when there is no such LOP type.
    /// </summary>
    public DataSet GetRemainingNoOfLOP(int EmpId, int LeaveTypeId, string LeaveFromDate, string LeaveToDate, int YearSettingsId)
    {
        DateTime from = LeaveArea.ToDate(LeaveFromDate);
        int year = YearSettingsId > 0 ? YearSettingsId : LeaveArea.YearIdOf(from);
        return LeaveArea.NoTableWhenEmpty(LOPDays(EmpId, LeaveTypeId, from, year));
    }

    static DataSet LOPDays(int empId, int leaveTypeId, DateTime from, int yearId)
    {
        return DataAccess.Select(
            "SELECT x.LeaveType_Id, x.LeaveTypeName, x.MaxLOPDays, CAST(x.Taken AS DECIMAL(6,2)) AS LOPDaysTaken, " +
            "CAST(x.MaxLOPDays - x.Taken AS DECIMAL(6,2)) AS RemainingNoOfLOPDays FROM (" +
            "SELECT t.LeaveType_Id, t.LeaveTypeName, d.NoOfDays AS MaxLOPDays, COALESCE((SELECT SUM(a.NumberOfDays) FROM LeaveApplication a " +
            "JOIN YearSettings y ON y.YearSettings_Id = @p3 WHERE a.Employee_Id = @p0 AND a.LeaveType_Id = t.LeaveType_Id AND a.Status IN " + LeaveArea.Taken +
            " AND a.FromDate BETWEEN DATE(y.FromDate) AND y.ToDate), 0) AS Taken " +
            "FROM LeavePolicyDetail d JOIN LeaveType t ON t.LeaveType_Id = d.LeaveType_Id " +
            "WHERE d.LeavePolicy_Id = @p2 AND t.IsLOP = 1 AND (@p1 = -1 OR t.LeaveType_Id = @p1)) x ORDER BY x.LeaveType_Id",
            empId, leaveTypeId, LeaveArea.PolicyId(empId, from), yearId);
    }

    /// <summary>
    /// The restricted holidays (filter "Y") of the year for every level or the employee's level, one (holidayId) or all (-1),
    /// that the employee has not applied for yet.
    /// </summary>
    public DataSet GetRestrictedHoliday(string filter, int holidayId, string UserGroupName, int LevelId, int ApplicationYearsetting, int parentLevelId, int EmpId)
    {
        return DataAccess.Select(
            "SELECT h.Holiday_Id, h.HolidayName, DATE_FORMAT(h.HolidayDate, '%Y/%m/%d') AS HolidayDate " +
            "FROM Holiday h JOIN YearSettings y ON y.YearSettings_Id = @p0 " +
            "WHERE h.IsRestricted = @p1 AND (@p2 = -1 OR h.Holiday_Id = @p2) AND h.HolidayDate BETWEEN DATE(y.FromDate) AND y.ToDate " +
            "AND (h.Level_Id = 0 OR h.Level_Id = @p3) AND NOT EXISTS (SELECT 1 FROM LeaveApplication a WHERE a.Employee_Id = @p4 " +
            "AND a.Holiday_Id = h.Holiday_Id AND a.Status IN " + LeaveArea.Taken + ") ORDER BY h.HolidayDate",
            LeaveArea.YearId(ApplicationYearsetting), filter, holidayId, LevelId, EmpId);
    }

    /// <summary>The encashable leave types of the employee's quota in the active year, with the days left.</summary>
    public DataSet SelectLeavetypeByEncashment(string EmpId)
    {
        return Remaining(Convert.ToInt32(EmpId), -1, LeaveArea.YearId(0), true);
    }

    /// <summary>
    /// Whether the employee may take the leave type in the period by his service: "N" when the type asks no required
    /// period, "Y" when he has served it by the from date, else "RequiredPeriodNotCompleted" with the date he may from.
    /// No table when the type is not in his policy on the from date.
    /// </summary>
    public DataSet GetEmployeeRequiredPeriod(int EmpId, int LeaveTypeId, string LeaveFromDate, string LeaveToDate)
    {
        return LeaveArea.NoTableWhenEmpty(DataAccess.Select(
            "SELECT CASE WHEN d.RequiredPeriod = 0 THEN 'N' WHEN e.DateOfJoining IS NULL OR e.DateOfJoining + INTERVAL d.RequiredPeriod DAY <= @p2 THEN 'Y' " +
            "ELSE 'RequiredPeriodNotCompleted' END AS RemainingNoOfLeaves, d.RequiredPeriod, " +
            "DATE_FORMAT(e.DateOfJoining + INTERVAL d.RequiredPeriod DAY, '%Y/%m/%d') AS EligibleFrom " +
            "FROM Employee e JOIN EmployeeLeavePolicy ep ON ep.Employee_Id = e.Employee_Id AND @p2 BETWEEN ep.FromDate AND COALESCE(ep.ToDate, '9999-12-31') " +
            "JOIN LeavePolicyDetail d ON d.LeavePolicy_Id = ep.LeavePolicy_Id AND d.LeaveType_Id = @p1 WHERE e.Employee_Id = @p0",
            EmpId, LeaveTypeId, LeaveArea.ToDate(LeaveFromDate)));
    }

    /// <summary>
    /// The quota, days taken and days left (quota + carried forward - encashed - taken) of one leave type, or all for -1,
    /// in the year named (the active one for 0). A comp-off type asked for by itself: the approved comp-off credits of the
    /// year as its quota. No table when the employee has no quota of it.
    /// </summary>
    public DataSet GetRemainingNumberOfLeavesForLeaveApplication(int EmpId, int LeaveTypeId, int YearSettingsId)
    {
        int year = LeaveArea.YearId(YearSettingsId);
        if (LeaveTypeId != -1 && DataAccess.Scalar("SELECT 1 FROM LeaveType WHERE LeaveType_Id = @p0 AND IsCompOff = 1", LeaveTypeId) != null)
            return LeaveArea.NoTableWhenEmpty(DataAccess.Select(
                "SELECT x.LeaveType_Id, x.LeaveTypeName, x.LeaveTypeCode, CAST(x.Credit AS DECIMAL(6,2)) AS NoOfDays, CAST(0 AS DECIMAL(6,2)) AS EncashedDays, " +
                "CAST(x.Taken AS DECIMAL(6,2)) AS LeavesTaken, CAST(x.Credit - x.Taken AS DECIMAL(6,2)) AS RemainingNoOfLeaves FROM (" +
                "SELECT t.LeaveType_Id, t.LeaveTypeName, t.LeaveTypeCode, COALESCE((SELECT SUM(c.CompOffDays) FROM CompOff c WHERE c.Employee_Id = @p0 " +
                "AND c.Comp_Status = 'Approved' AND c.DutyDate BETWEEN DATE(y.FromDate) AND y.ToDate), 0) AS Credit, " +
                "COALESCE((SELECT SUM(a.NumberOfDays) FROM LeaveApplication a WHERE a.Employee_Id = @p0 AND a.LeaveType_Id = t.LeaveType_Id " +
                "AND a.Status IN " + LeaveArea.Taken + " AND a.FromDate BETWEEN DATE(y.FromDate) AND y.ToDate), 0) AS Taken " +
                "FROM LeaveType t JOIN YearSettings y ON y.YearSettings_Id = @p2 WHERE t.LeaveType_Id = @p1 " +
                "AND EXISTS (SELECT 1 FROM EmployeeLeavePolicy ep JOIN LeavePolicyDetail d ON d.LeavePolicy_Id = ep.LeavePolicy_Id " +
                "WHERE ep.Employee_Id = @p0 AND d.LeaveType_Id = t.LeaveType_Id)) x", EmpId, LeaveTypeId, year));
        return LeaveArea.NoTableWhenEmpty(Remaining(EmpId, LeaveTypeId, year, false));
    }

    static DataSet Remaining(int empId, int leaveTypeId, int yearId, bool encashableOnly)
    {
        return DataAccess.Select(
            "SELECT q.LeaveType_Id, t.LeaveTypeName, t.LeaveTypeCode, CAST(q.NoOfDays + q.CarryForward AS DECIMAL(6,2)) AS NoOfDays, q.EncashedDays, " +
            "CAST(COALESCE(x.Taken, 0) AS DECIMAL(6,2)) AS LeavesTaken, " +
            "CAST(q.NoOfDays + q.CarryForward - q.EncashedDays - COALESCE(x.Taken, 0) AS DECIMAL(6,2)) AS RemainingNoOfLeaves " +
            "FROM LeaveQuota q JOIN LeaveType t ON t.LeaveType_Id = q.LeaveType_Id LEFT JOIN (" +
            "SELECT a.LeaveType_Id, SUM(a.NumberOfDays) AS Taken FROM LeaveApplication a JOIN YearSettings y ON y.YearSettings_Id = @p2 " +
            "WHERE a.Employee_Id = @p0 AND a.Status IN " + LeaveArea.Taken + " AND a.FromDate BETWEEN DATE(y.FromDate) AND y.ToDate GROUP BY a.LeaveType_Id" +
            ") x ON x.LeaveType_Id = q.LeaveType_Id " +
            "WHERE q.Employee_Id = @p0 AND q.YearSettings_Id = @p2 AND (@p1 = -1 OR q.LeaveType_Id = @p1) AND (@p3 = 0 OR t.IsEncashable = 1) " +
            "ORDER BY q.LeaveType_Id", empId, leaveTypeId, yearId, encashableOnly ? 1 : 0);
    }

    /// <summary>"True" in Borrow when the employee's policy of today lets him take the leave type beyond his quota.</summary>
    public DataSet CheckBorrowExists(int EmpId, int LeaveTypeId)
    {
        return DataAccess.Select(
            "SELECT IF(EXISTS(SELECT 1 FROM EmployeeLeavePolicy ep JOIN LeavePolicyDetail d ON d.LeavePolicy_Id = ep.LeavePolicy_Id " +
            "WHERE ep.Employee_Id = @p0 AND d.LeaveType_Id = @p1 AND d.Borrow = 1 AND CURDATE() BETWEEN ep.FromDate AND COALESCE(ep.ToDate, '9999-12-31')), " +
            "'True', 'False') AS Borrow", EmpId, LeaveTypeId);
    }

    /// <summary>The restricted holidays taken (applied and not rejected) in the year, of one holiday or all (-1), with the yearly maximum.</summary>
    public DataSet GetNumberOfHolidaysTaken(int EmpId, int holidayId, int YearSettingsId)
    {
        return DataAccess.Select(
            "SELECT (SELECT COUNT(*) FROM LeaveApplication a JOIN Holiday h ON h.Holiday_Id = a.Holiday_Id JOIN YearSettings y ON y.YearSettings_Id = @p2 " +
            "WHERE a.Employee_Id = @p0 AND a.Status IN " + LeaveArea.Taken + " AND (@p1 = -1 OR a.Holiday_Id = @p1) " +
            "AND h.HolidayDate BETWEEN DATE(y.FromDate) AND y.ToDate) AS NumberOfDays, " +
            "COALESCE((SELECT p.MaxRestrictedHolidays FROM EmployeeLeavePolicy ep JOIN LeavePolicy p ON p.LeavePolicy_Id = ep.LeavePolicy_Id " +
            "WHERE ep.Employee_Id = @p0 ORDER BY ep.FromDate DESC LIMIT 1), 0) AS MaxRestrictedHolidays",
            EmpId, holidayId, LeaveArea.YearId(YearSettingsId));
    }

    /// <summary>
    /// Comp-off days left: approved comp-off credits for days worked in the year (up to the date, when given)
    /// less comp-off leave taken in the year.
    /// </summary>
    public DataSet GetCompOffDays(int EmpId, int YearSettingsId, string ToDate)
    {
        object upTo = string.IsNullOrEmpty(ToDate) ? (object)null : LeaveArea.ToDate(ToDate);
        return DataAccess.Select(
            "SELECT CAST(COALESCE((SELECT SUM(c.CompOffDays) FROM CompOff c WHERE c.Employee_Id = @p0 AND c.Comp_Status = 'Approved' " +
            "AND c.DutyDate BETWEEN DATE(y.FromDate) AND y.ToDate AND (@p2 IS NULL OR c.DutyDate <= @p2)), 0) - " +
            "COALESCE((SELECT SUM(a.NumberOfDays) FROM LeaveApplication a JOIN LeaveType t ON t.LeaveType_Id = a.LeaveType_Id WHERE a.Employee_Id = @p0 " +
            "AND t.IsCompOff = 1 AND a.Status IN " + LeaveArea.Taken + " AND a.FromDate BETWEEN DATE(y.FromDate) AND y.ToDate), 0) AS DECIMAL(6,2)) AS CompOffDays " +
            "FROM YearSettings y WHERE y.YearSettings_Id = @p1", EmpId, LeaveArea.YearId(YearSettingsId), upTo);
    }
}
